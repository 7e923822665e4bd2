/*
 * Carries the menu item wrapper that raised a click as event data. The constructor stores it, and
 * GetOwnerMenu casts the object-typed field back to the wrapper type.
 */
using System;

namespace MenuEvents
{
    public partial class MenuItemEventArgs : EventArgs
    {
        private object ownerMenu;

        public MenuWrappers.MenuItemWrapper GetOwnerMenu()
        {
            return ((MenuWrappers.MenuItemWrapper) this.ownerMenu);
        }

        public void SetOwnerMenu(MenuWrappers.MenuItemWrapper a)
        {
            this.ownerMenu = ((MenuWrappers.MenuItemWrapper) a);
        }

        public MenuItemEventArgs(MenuWrappers.MenuItemWrapper a)
        {
            Diagnostics2.Bootstrapper.Initialize();
            InitializeBase(this);
            this.ownerMenu = a;
        }
        internal static void InitializeBase(object a) { }
    }
}
