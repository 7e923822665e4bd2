/*
 * Writes each point of the cached point collection into a value encoder at a computed offset, and
 * runs two prompt commands that report a style value through the project session. The three render
 * methods share the same offset loop and differ only in how each value is written: through
 * ApplyScale, through the encoder's WriteClamped, or through SetViewport. The two commands read a
 * value, format a message from the string table, pass a forwarding action to ExecuteAction, then
 * revalidate the selection and rebuild the presenter through RefreshPresenter, which replaces the
 * shared cacheKey.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using App.Graphing.Addressing;
using App.Graphing.Bindings;
using App.Graphing.Formatting;
using App.Graphing.ProjectModels;
using App.Graphing.Selections;
using Contexts2;
using ClickableControls;
using Localization3;
using ProjectWorkspace;
using ValueEncoding2;

namespace App.Drawing
{
    public partial class ChartBridge
    {
        /// <summary>
        /// Writes every point with ApplyScale, using only the computed offset and the given scale.
        /// </summary>
        private void RenderPoints(double scale)
        {
            PointCollection points = (PointCollection)cachedRegion;
            ValueEncoder encoder = new ValueEncoder((ObjectLink)GetDefaultValue(GetController(GetCurrentItem(Parent))), (DataFormatAdapter)GetLabel(GetOwner(GetFirstItem(Parent))));
            IEnumerator<Point> enumerator = points.GetEnumerator();
            // The finally block disposes the enumerator even when a write throws partway through
            // the collection.
            try
            {
                while (MoveNextItem(enumerator))
                {
                    Point point = enumerator.Current;
                    int offset = GetPort(GetOwner(GetFirstItem(Parent)));
                    // The offset is a row-major position: base plus (y times GetSize plus x) times
                    // GetIndex. For example, base 100, size 8, index 4 and point (3, 2) give 100 +
                    // (2*8 + 3)*4 = 176.
                    offset += (point.Y * GetSize(GetSelectedItem(GetOwner(GetFirstItem(Parent)))) + point.X) * GetIndex(GetLabel(GetOwner(GetFirstItem(Parent))));
                    ApplyScale(encoder, offset, scale);
                }
            }
            finally
            {
                if (enumerator != null) DisposeResource(enumerator);
            }
        }

        /// <summary>
        /// Reads the secondary style value, formats it with the owner's name into a message, and
        /// passes state.Forward to ExecuteAction with that message.
        /// </summary>
        private void ShowDialog(IClickable clickable)
        {
            DialogState state = new DialogState();
            state.Owner = this;
            // When the controlled element is hidden, only pending work is flushed: no message, no
            // action and no presenter refresh.
            if (!IsVisible(GetControlled(Parent)))
            {
                FlushPending();
                return;
            }
            // The value is stored on the state object so that the deferred Forward call can read
            // it when the session runs the action.
            state.val = (double)GetItems(GetSecondaryStyle());
            string message = (string)FormatMessage(StringTable.GetFormatName(37902), GetName(GetOwner(GetFirstItem(Parent))), (object)state.val);
            ((ProjectSession)GetNextItem(Parent)).ExecuteAction(new Action(state.Forward), message, false, false);
            // The selection is validated before the presenter is rebuilt, so the new presenter is
            // built after that validation.
            ValidateSelection();
            RefreshPresenter();
        }

        private void RenderPointsWithScale(double scale)
        {
            PointCollection points = (PointCollection)cachedRegion;
            ValueEncoder encoder = new ValueEncoder((ObjectLink)GetDefaultValue(GetController(GetCurrentItem(Parent))), (DataFormatAdapter)GetLabel(GetOwner(GetFirstItem(Parent))));
            IEnumerator<Point> enumerator = points.GetEnumerator();
            try
            {
                while (MoveNextItem(enumerator))
                {
                    Point point = enumerator.Current;
                    int offset = GetPort(GetOwner(GetFirstItem(Parent)));
                    offset += (point.Y * GetSize(GetSelectedItem(GetOwner(GetFirstItem(Parent)))) + point.X) * GetIndex(GetLabel(GetOwner(GetFirstItem(Parent))));
                    // Passes the owner's offset and scale with the true flag, so each write goes
                    // through the encoder's clamped path.
                    encoder.WriteClamped(offset, scale, GetOffset(GetOwner(GetFirstItem(Parent))), GetScale(GetOwner(GetFirstItem(Parent))), true);
                }
            }
            finally
            {
                if (enumerator != null) DisposeResource(enumerator);
            }
        }

        /// <summary>
        /// Works like ShowDialog but reads the primary style, uses a different message format and
        /// forwards through an AlternateForwarder.
        /// </summary>
        private void ShowPrompt(IClickable clickable)
        {
            AlternateForwarder forwarder = new AlternateForwarder();
            forwarder.Owner = this;
            if (!IsVisible(GetControlled(Parent)))
            {
                FlushPending();
                return;
            }
            forwarder.val = (double)GetItems(GetPrimaryStyle());
            string message = (string)FormatMessage(StringTable.GetFormatName(37954), GetName(GetOwner(GetFirstItem(Parent))), (object)forwarder.val);
            ((ProjectSession)GetNextItem(Parent)).ExecuteAction(new Action(forwarder.Forward), message, false, false);
            ValidateSelection();
            RefreshPresenter();
        }

        private void RenderPointsCompact(double scale)
        {
            PointCollection points = (PointCollection)cachedRegion;
            ValueEncoder encoder = new ValueEncoder((ObjectLink)GetDefaultValue(GetController(GetCurrentItem(Parent))), (DataFormatAdapter)GetLabel(GetOwner(GetFirstItem(Parent))));
            IEnumerator<Point> enumerator = points.GetEnumerator();
            try
            {
                while (MoveNextItem(enumerator))
                {
                    Point point = enumerator.Current;
                    int offset = GetPort(GetOwner(GetFirstItem(Parent)));
                    offset += (point.Y * GetSize(GetSelectedItem(GetOwner(GetFirstItem(Parent)))) + point.X) * GetIndex(GetLabel(GetOwner(GetFirstItem(Parent))));
                    // Sends the same owner offset and scale as the clamped variant, but through
                    // SetViewport instead of the encoder.
                    SetViewport(encoder, offset, scale, GetOffset(GetOwner(GetFirstItem(Parent))), GetScale(GetOwner(GetFirstItem(Parent))));
                }
            }
            finally
            {
                if (enumerator != null) DisposeResource(enumerator);
            }
        }

        public void RefreshPresenter()
        {
            // No presenter is built while active or when there is no parent; cacheKey keeps its
            // previous value in both cases.
            if (GetIsActive()) return;
            if (Parent == null) return;
            // Each call replaces cacheKey with a new presenter built from the current controller
            // and owner, then control states are applied from it.
            cacheKey = new MapPresenter((DocumentModel2)GetController(GetCurrentItem(Parent)), (DataRecord)GetOwner(GetFirstItem(Parent)));
            ApplyControlStates();
        }
    }
}
