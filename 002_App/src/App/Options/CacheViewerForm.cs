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
        /// olD8ZOUvwAG, and differs only in which swatch control it reads and writes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor2_Click(object sender, EventArgs e)
        {
            // Seed the dialog from this swatch first. Because the dialog is shared, skipping this
            // would open it on whatever colour the previously clicked swatch left in it.
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(VGA8OOOKTK3));
            // Passing this form as owner keeps the picker modal over the options window, so the
            // swatch cannot change while it is open.
            ShowCommonDialog(olD8ZOUvwAG, this);
            // The result of ShowCommonDialog is not checked here, so the swatch is always written
            // with whatever colour the dialog holds once it closes.
            SetControlBackColor(VGA8OOOKTK3, GetColorDialogColor(olD8ZOUvwAG));
        }

        /// <summary>
        /// Same seed, show and write-back order as the handler above, applied to swatch
        /// M9g8OFoTpHt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor1_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(M9g8OFoTpHt));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(M9g8OFoTpHt, GetColorDialogColor(olD8ZOUvwAG));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor3_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(R1D8OdMDnxK));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(R1D8OdMDnxK, GetColorDialogColor(olD8ZOUvwAG));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor9_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(xIc8OjTAJL0));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(xIc8OjTAJL0, GetColorDialogColor(olD8ZOUvwAG));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor8_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(XBi8OI4ImZr));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(XBi8OI4ImZr, GetColorDialogColor(olD8ZOUvwAG));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor7_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(RIL8OVuL8et));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(RIL8OVuL8et, GetColorDialogColor(olD8ZOUvwAG));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor6_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(g3O8Os2xIU4));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(g3O8Os2xIU4, GetColorDialogColor(olD8ZOUvwAG));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor5_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(YHO8OLxcb7T));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(YHO8OLxcb7T, GetColorDialogColor(olD8ZOUvwAG));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor4_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(eNu8OlFOpNH));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(eNu8OlFOpNH, GetColorDialogColor(olD8ZOUvwAG));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor11_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(Iyx8O2j5SV6));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(Iyx8O2j5SV6, GetColorDialogColor(olD8ZOUvwAG));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor10_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(KaA8OGFnHAF));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(KaA8OGFnHAF, GetColorDialogColor(olD8ZOUvwAG));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor17_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(Sa78ZN2AC3W));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(Sa78ZN2AC3W, GetColorDialogColor(olD8ZOUvwAG));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor16_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(iMH8ZgsXULF));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(iMH8ZgsXULF, GetColorDialogColor(olD8ZOUvwAG));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor15_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(ctL8ZiqHYk0));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(ctL8ZiqHYk0, GetColorDialogColor(olD8ZOUvwAG));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor14_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(Ue88ZTQFGrE));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(Ue88ZTQFGrE, GetColorDialogColor(olD8ZOUvwAG));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor13_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(HNW8ZvlkGE9));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(HNW8ZvlkGE9, GetColorDialogColor(olD8ZOUvwAG));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor12_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(Sxl8Z8iZRLZ));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(Sxl8Z8iZRLZ, GetColorDialogColor(olD8ZOUvwAG));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickColor18_Click(object sender, EventArgs e)
        {
            SetColorDialogColor(olD8ZOUvwAG, GetControlBackColor(uXh8ZESgfLa));
            ShowCommonDialog(olD8ZOUvwAG, this);
            SetControlBackColor(uXh8ZESgfLa, GetColorDialogColor(olD8ZOUvwAG));
        }

        /// <summary>
        /// Takes the standard event-handler signature and has an empty body, so raising it changes
        /// no state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoNothing(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only hides the window, leaving this instance in place with its swatch colours as they
        /// were last set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseButton_Click(object sender, EventArgs e)
        {
            HideControl(this);
        }

        /// <summary>
        /// Re-initialises first and hides second, so the window is already reset before it leaves
        /// the screen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyAndClose_Click(object sender, EventArgs e)
        {
            // This runs on every click of this action, not only the first.
            InitializeWindow();
            HideControl(this);
        }
    }
}
