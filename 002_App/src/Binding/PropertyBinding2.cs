using System;
using System.Reflection;
using System.Resources;
using System.Security;

namespace Binding
{
	/// <summary>
	/// Writes edited cell values back into a bound property.
	/// </summary>
	public class PropertyBinding2 : GridBase.InteractiveControlBase
	{
		
		object member;
		object member2;

		public PropertyBinding2()
		{
		}

		/// <summary>Binds the property of the target object from the start (see SetBinding).</summary>
		public PropertyBinding2(PropertyInfo propertyInfo, object target)
		{
			SetBinding(propertyInfo, target);
		}

        /// <summary>
        /// The OnValueChanged function is called every time the value of
        /// the property, that wants to be monitored, changes.
        /// </summary>
        public override void OnValueChanged(CellEvents.CellReference sender, EventArgs e)
        {
            base.OnValueChanged(sender, e);
            // Without a binding, value changes are ignored after the base handling.
            if (member == null)
                return;
            // The current page must be a PropertyAccessor; its value for the sender cell is
            // written into the bound property.
            object value = ((global::Reflection.Accessors.PropertyAccessor)((PageCaching.PageCache)((global::Controls.Views.GridCell)sender.Element).Model).CurrentPage).GetValue(sender);
            ((PropertyInfo)member).SetValue(member2, value, null);
        }

        /// <summary>
        /// Binds the passed property of the target object, so that
        /// changed cell values are written into it.
        /// </summary>
        protected virtual void SetBinding(PropertyInfo propertyInfo, object target)
        {
            // Target and property are stored as a pair and cleared together by ClearBinding.
            member2 = target;
            member = propertyInfo;
        }

        protected virtual void ClearBinding()
        {
            this.member = null;
            this.member2 = null;
        }
    }
}
