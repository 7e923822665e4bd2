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
		/// ViewSource is a get and set method pair. GetListener&lt;T&gt; restricts T to reference
		/// types implementing ComponentBase.
		/// </summary>
		ValueEditorControl ViewSource();
		void ViewSource(ValueEditorControl editor);
		InteractiveItemList ModelSource();
		void AddListener(ComponentBase listener);
		void RemoveListener(ComponentBase listener);
		ComponentBase GetListener(Type type);
		T GetListener<T>() where T : class, ComponentBase;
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
		GridCell Fork();
	}
}
