using Interaction;
using System;
using System.Windows.Forms;
using Views2;
using Editors;
using Controls.Events;
namespace Controls.Views
{
	public interface GridCell
	{
		/// <summary>
		/// GetController and SetController are a get and set method pair. FindBinding&lt;T&gt; restricts T to reference
		/// types implementing ComponentBase.
		/// </summary>
		ValueEditorControl GetController();
		void SetController(ValueEditorControl editor);
		InteractiveItemList GetSubscriptions();
		void Subscribe(ComponentBase listener);
		void Unsubscribe(ComponentBase listener);
		ComponentBase FindBinding(Type type);
		T FindBinding<T>() where T : class, ComponentBase;
		ViewElement View
		{
			get;
			set;
		}
		PageCaching.PageCache Model
		{
			get;
			set;
		}
		GridCell CreateCopy();
	}
}
