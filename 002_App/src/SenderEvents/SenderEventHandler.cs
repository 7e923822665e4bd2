/*
 * Event handler signature with a GridBase2 sender typed more strongly than object.
 */
namespace SenderEvents
{
    using System;
    using GridControls;

    public delegate void SenderEventHandler(GridBase2 sender, EventArgs e);
}
