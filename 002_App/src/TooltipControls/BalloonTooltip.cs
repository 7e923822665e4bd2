/*
 * Shows hover help for grid cells. On mouse enter it looks up a TooltipTextFormatter page in the
 * cell model's PageCache, writes its text to the grid's status bar, and applies this object's
 * stored title, icon, balloon flag and colors to the grid's ToolTip. On mouse leave it clears the
 * status text, but only when such a formatter exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CellEvents;
using GridBase;
using GridControls;
using Controls.Views;
using PageCaching;

namespace TooltipControls
{
    public class BalloonTooltip : InteractiveControlBase
    {
        public static readonly object Instance = new BalloonTooltip();

        public override void OnMouseEnter(CellReference a, EventArgs b)
        {
            base.OnMouseEnter(a, b);
            // The base handler runs before the tooltip is shown.
            ShowTooltip(a, b);
        }

        public override void OnMouseLeave(CellReference a, EventArgs b)
        {
            base.OnMouseLeave(a, b);
            HideTooltip(a, b);
        }
        #region ToolTip Shim
        /// <summary>
        /// The title is held as object and cast back to string in GetTitle; only SetTitle writes
        /// it, so the value is a string or null.
        /// </summary>
        private object _toolTip;

        public string GetTitle()
        {
            return (string)_toolTip;
        }

        public void SetTitle(string value)
        {
            _toolTip = value;
        }

        private ToolTipIcon _toolTipIcon;

        public ToolTipIcon GetIcon()
        {
            return _toolTipIcon;
        }

        public void SetIcon(ToolTipIcon value)
        {
            _toolTipIcon = value;
        }

        private bool _balloon;

        public bool IsBalloon
        {
            get { return _balloon; }
            set { _balloon = value; }
        }

        private Color _BackColor;

        public Color BackColor
        {
            get { return _BackColor; }
            set { _BackColor = value; }
        }

        private Color _ForeColor;

        public Color ForeColor
        {
            get { return _ForeColor; }
            set { _ForeColor = value; }
        }

        protected virtual void ShowTooltip(CellReference sender, EventArgs e)
        {
            // The sender's Element must be a GridCell whose Model is a PageCache, or the casts
            // throw InvalidCastException; a missing formatter page gives null.
            TooltipTextFormatter formatter = (TooltipTextFormatter)((PageCache)((GridCell)sender.Element).Model).FindPage(typeof(TooltipTextFormatter));
            if (formatter == null)
            {
                return;
            }
            string text = (string)formatter.GetText(sender);
            // Null or empty text leaves both the status bar and the ToolTip unchanged.
            if (text == null || text.Length <= 0)
            {
                return;
            }
            GridBase2 grid = (GridBase2)sender.Grid;
            grid.SetStatusText(text);
            {
                var withBlock = (ToolTip)grid.ToolTip;
                withBlock.ToolTipTitle = GetTitle();
                withBlock.ToolTipIcon = GetIcon();
                withBlock.IsBalloon = IsBalloon;
                // Color fields default to Color.Empty, so unset colors keep the ToolTip's existing
                // ones.
                if (BackColor.IsEmpty == false)
                {
                    withBlock.BackColor = BackColor;
                }
                if (ForeColor.IsEmpty == false)
                {
                    withBlock.ForeColor = ForeColor;
                }
            }
        }


        protected virtual void HideTooltip(CellReference sender, EventArgs e)
        {
            // This uses the same formatter lookup as ShowTooltip, so status text is cleared only
            // for cells that could have set it.
            if (((PageCache)((GridCell)sender.Element).Model).FindPage(typeof(TooltipTextFormatter)) == null)
            {
                return;
            }
            ((GridBase2)sender.Grid).SetStatusText(null);
        }
        #endregion
    }
}
