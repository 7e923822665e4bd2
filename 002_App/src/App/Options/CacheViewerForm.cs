/*
 * Lets the user recolour a set of eighteen swatch controls through one shared colour dialog, then
 * dismiss the form with or without a call to InitializeWindow. Each swatch click handler seeds
 * colorDialog with that swatch's back colour, shows it with this form passed as owner, and then
 * copies the dialog's colour back onto the same swatch. The handlers share no state other than
 * colorDialog, so the seed-then-show-then-read order inside each handler decides which colour the
 * dialog opens on and what the swatch ends up with.
 */
using System;
using System.Windows.Forms;
using App.Dialogs;
using System.Runtime.CompilerServices;

namespace App.Options
{
    public partial class CacheViewerForm : Form, IDialog
    {
        /// <summary>
        /// Every swatch handler follows the same three steps against the one shared colour dialog,
        /// colorDialog, and differs only in which swatch control it reads and writes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor2_Click(object sender, EventArgs e)
        {
            // colorDialog is shared by every handler and keeps the last colour read from it, so
            // seeding it first makes it open on this swatch's colour rather than on the colour of
            // whichever swatch was edited before.
            SetColorDialogColor(colorDialog, GetControlBackColor(VGA8OOOKTK3));
            // The read-back on the next line comes after this call, so the swatch is only written
            // once the show call has returned.
            ShowCommonDialog(colorDialog, this);
            // The value returned by the show call is not examined here, so the swatch always
            // receives whatever colour the dialog reports afterwards. If that colour is still the
            // seeded one, for example red seeded and red read back, the swatch keeps its own
            // colour.
            SetControlBackColor(VGA8OOOKTK3, GetColorDialogColor(colorDialog));
        }

        /// <summary>
        /// Same seed, show and write-back order as the handler above, applied to swatch
        /// swatch1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor1_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch1));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch1, GetColorDialogColor(colorDialog));
        }

        /// <summary>
        /// Handler N is wired to swatchN for every N from 1 to 18 except 2, whose swatch is
        /// VGA8OOOKTK3. A swatch added or renamed needs the same three calls with the control
        /// changed in both the first and the last line.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor3_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch3));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch3, GetColorDialogColor(colorDialog));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor9_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch9));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch9, GetColorDialogColor(colorDialog));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor8_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch8));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch8, GetColorDialogColor(colorDialog));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor7_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch7));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch7, GetColorDialogColor(colorDialog));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor6_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch6));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch6, GetColorDialogColor(colorDialog));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor5_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch5));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch5, GetColorDialogColor(colorDialog));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor4_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch4));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch4, GetColorDialogColor(colorDialog));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor11_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch11));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch11, GetColorDialogColor(colorDialog));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor10_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch10));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch10, GetColorDialogColor(colorDialog));
        }

        /// <summary>
        /// The handlers appear out of numeric order. Only the control each one names tells them
        /// apart, so the order of declaration has no effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor17_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch17));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch17, GetColorDialogColor(colorDialog));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor16_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch16));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch16, GetColorDialogColor(colorDialog));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor15_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch15));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch15, GetColorDialogColor(colorDialog));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor14_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch14));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch14, GetColorDialogColor(colorDialog));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor13_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch13));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch13, GetColorDialogColor(colorDialog));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor12_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch12));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch12, GetColorDialogColor(colorDialog));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor18_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(colorDialog, GetControlBackColor(swatch18));
            ShowCommonDialog(colorDialog, this);
            SetControlBackColor(swatch18, GetColorDialogColor(colorDialog));
        }

        /// <summary>
        /// This handler has an empty body, so any event wired to it is accepted and nothing on the
        /// form changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoNothing(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This handler calls HideControl only, without InitializeWindow, which is the one
        /// difference from ApplyAndClose_Click. Swatch colours picked before it runs stay on the
        /// controls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseButton_Click(object sender, EventArgs e)
        {
            HideControl(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyAndClose_Click(object sender, EventArgs e)
        {
            // InitializeWindow runs before HideControl, while the form is still shown. It is the
            // only step that separates this button from the plain close button.
            InitializeWindow();
            HideControl(this);
        }
    }
}
