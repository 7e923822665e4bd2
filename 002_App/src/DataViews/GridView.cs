using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace DataViews
{
    /// <summary>
    /// A list of items seen through their properties, as the data grid shows it: one item per
    /// row, one property per column. One item at a time is being edited: BeginEdit picks it
    /// (ending the edit of the one before) and SetEditValue writes its properties. Items that are
    /// IEditableObject get BeginEdit/EndEdit/CancelEdit calls.
    /// </summary>
    public class GridView
    {
        private readonly IList list;
        private readonly Type itemType;
        private bool allowNew;
        private int editIndex = -1;
        private bool editIsNew;

        public GridView(IList list) : this(list, null)
        {
        }

        /// <summary>
        /// itemType names the items' type when the list does not tell it (a typed list, a
        /// generic list or the first item).
        /// </summary>
        public GridView(IList list, Type itemType)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }
            this.list = list;
            this.itemType = itemType ?? FindItemType(list);
            IBindingList bindingList = list as IBindingList;
            if (bindingList != null)
            {
                allowNew = bindingList.AllowNew;
                bindingList.ListChanged += (sender, e) => OnListChanged(e);
            }
            else
            {
                allowNew = !list.IsFixedSize && !list.IsReadOnly && this.itemType != null && this.itemType.GetConstructor(Type.EmptyTypes) != null;
            }
        }

        public IList List => list;

        public Type ItemType => itemType;

        /// <summary>
        /// Whether a new item can be added through the grid's new-row entry.
        /// </summary>
        public bool AllowNew
        {
            get { return allowNew; }
            set { allowNew = value; }
        }

        public int Count => list.Count;

        public object this[int index] => list[index];

        public int IndexOf(object item) => list.IndexOf(item);

        /// <summary>
        /// The index of the item being edited, or -1.
        /// </summary>
        public int EditIndex => editIndex;

        public event ListChangedEventHandler ListChanged;

        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            ListChanged?.Invoke(this, e);
        }

        public PropertyDescriptorCollection GetItemProperties()
        {
            ITypedList typed = list as ITypedList;
            if (typed != null)
            {
                return typed.GetItemProperties(null);
            }
            if (itemType == null)
            {
                return PropertyDescriptorCollection.Empty;
            }
            return TypeDescriptor.GetProperties(itemType);
        }

        /// <summary>
        /// The items' property with the name, or null.
        /// </summary>
        public PropertyDescriptor GetItemProperty(string name, StringComparison comparison)
        {
            if (name == null)
            {
                return null;
            }
            foreach (PropertyDescriptor property in GetItemProperties())
            {
                if (string.Equals(property.Name, name, comparison))
                {
                    return property;
                }
            }
            return null;
        }

        public object GetItemValue(int index, PropertyDescriptor property)
        {
            return property.GetValue(list[index]);
        }

        /// <summary>
        /// Makes the item at the index the one being edited, ending the edit of the one before.
        /// The index just past the end adds a new item when AllowNew is set. False when the
        /// earlier edit cannot end or the index has no item.
        /// </summary>
        public bool BeginEdit(int index)
        {
            if (index == editIndex && index >= 0)
            {
                return true;
            }
            if (!EndEdit(false))
            {
                return false;
            }
            bool isNew = false;
            if (index == list.Count && allowNew)
            {
                index = AddNew();
                isNew = index >= 0;
            }
            if (index < 0 || index >= list.Count)
            {
                return false;
            }
            editIndex = index;
            editIsNew = isNew;
            IEditableObject editable = list[index] as IEditableObject;
            if (editable != null)
            {
                editable.BeginEdit();
            }
            return true;
        }

        /// <summary>
        /// Writes a property of the item being edited.
        /// </summary>
        public void SetEditValue(PropertyDescriptor property, object value)
        {
            if (editIndex < 0 || editIndex >= list.Count)
            {
                throw new InvalidOperationException("No item is being edited.");
            }
            object item = list[editIndex];
            property.SetValue(item, value);
            if (!(list is IBindingList))
            {
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, editIndex, property));
            }
        }

        /// <summary>
        /// Ends the edit of the item being edited; with cancel its changes are undone (as far as
        /// the item supports it) and a new item is taken out again. False when the item refuses.
        /// </summary>
        public bool EndEdit(bool cancel)
        {
            if (editIndex < 0)
            {
                return true;
            }
            int index = editIndex;
            if (index >= list.Count)
            {
                editIndex = -1;
                return true;
            }
            IEditableObject editable = list[index] as IEditableObject;
            try
            {
                if (editable != null)
                {
                    if (cancel)
                    {
                        editable.CancelEdit();
                    }
                    else
                    {
                        editable.EndEdit();
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            editIndex = -1;
            if (cancel && editIsNew)
            {
                list.RemoveAt(index);
                if (!(list is IBindingList))
                {
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
                }
            }
            editIsNew = false;
            return true;
        }

        private int AddNew()
        {
            IBindingList bindingList = list as IBindingList;
            if (bindingList != null)
            {
                object added = bindingList.AddNew();
                return list.IndexOf(added);
            }
            if (itemType == null)
            {
                return -1;
            }
            int index = list.Add(Activator.CreateInstance(itemType));
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            return index;
        }

        private static Type FindItemType(IList list)
        {
            foreach (Type type in list.GetType().GetInterfaces())
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>))
                {
                    return type.GetGenericArguments()[0];
                }
            }
            PropertyInfo indexer = list.GetType().GetProperty("Item", new[] { typeof(int) });
            if (indexer != null && indexer.PropertyType != typeof(object))
            {
                return indexer.PropertyType;
            }
            if (list.Count > 0 && list[0] != null)
            {
                return list[0].GetType();
            }
            return null;
        }
    }
}
