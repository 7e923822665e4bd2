/*
 * Enabled and Visible flags, each settable and each paired with its own change event.
 */
namespace Visibility
{
    using System;

    public interface IEnableVisible
    {
        bool Enabled { get; set; }

        bool Visible { get; set; }

        event EventHandler EnabledChanged;

        event EventHandler VisibleChanged;
    }
}
