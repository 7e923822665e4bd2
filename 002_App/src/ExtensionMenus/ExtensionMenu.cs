/*
 * Builds a context menu for a map entity from a set of extensions, and binds each extension's
 * hotkeys through the presenter. The constructor lets every extension register shortcuts that act
 * on whatever item the invoker holds as active when the key is pressed. Each show arranges the
 * extensions into a tree keyed by the parent type they declare through IAsyncGroupProvider<T>,
 * flattens it root-first, and appends each extension's items. The built menu stays in a field so
 * that CloseMenu and Reset can hide it later.
 */
using System;
using MenuHotkeys;
using MapHotkeyHandlers;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Addressing;
using ContextMenus2;
using Docking.Hotkeys;
using DocumentViewer;
using Dragging;
using DumpViewCursors;

namespace ExtensionMenus
{
    internal class ExtensionMenu : ICanvas
    {
        private readonly DocumentPresenter presenter;

        private readonly List<IExtension> extensions;

        private StyledContextMenu menu;

        public ExtensionMenu(IEnumerable<IExtension> extensions, DocumentPresenter presenter, ControlInvokerBase invoker)
        {
            this.presenter = presenter;
            this.extensions = extensions.ToList();
            this.extensions.ForEach(delegate (IExtension e)
            {
                e.Initialize(delegate (KeyCombination hotkey, MapEntityCallback callback)
                {
                    presenter.BindShortcut(hotkey, delegate
                    {
                        // The active item is read at key-press time, not at registration; when it
                        // is null the callback is skipped.
                        MapEntity entity = (MapEntity)invoker.ActiveItem;
                        if (entity != null)
                        {
                            callback(entity);
                        }
                    });
                });
            });
        }

        public void ShowMenu(MapEntity entity, Point? position = null)
        {
            // A fresh menu is built on every call and replaces the one that CloseMenu refers to.
            menu = new StyledContextMenu();
            // ToDictionary throws if two extensions share the same concrete type.
            Dictionary<Type, MenuNode> nodesByType = extensions.Select(CreateNode).ToDictionary(node => node.NodeType);
            foreach (MenuNode node in nodesByType.Values)
            {
                if (node.ParentType != null)
                {
                    // The parent type must itself be one of the extensions, or the indexer throws
                    // KeyNotFoundException.
                    nodesByType[node.ParentType].Children.Add(node);
                }
            }
            // Roots are visited in dictionary order, each followed by its descendants; root A with
            // child B and grandchild C yields A, B, C.
            List<IExtension> extensionInstances = nodesByType.Values
                .Where(node => node.ParentType == null)
                .SelectMany(node => node.EnumerateChildren())
                .ToList();
            foreach (IExtension e in extensionInstances)
            {
                List<ToolStripItem> list = e.GetMenuItems(entity).ToList<ToolStripItem>();
                // A separator is added only when earlier items exist and this group brings items,
                // so the menu never starts with one or shows an empty group.
                if (e is GroupMarker && menu.Items.Count != 0 && list.Count != 0)
                {
                    menu.Items.Add(new ToolStripSeparator());
                }
                menu.Items.AddRange(list.ToArray());
            }
            position = position ?? new Point(Cursor.Position.X, Cursor.Position.Y);
            if (menu.Items.Count > 0)
            {
                menu.Show(presenter.MainForm, position.Value);
                // Selecting the first item lets keyboard navigation start inside the menu.
                menu.Items[0].Select();
            }
        }

        void ICanvas.Show(MapEntity map, Point? position) => ShowMenu(map, position);

        void ICanvas.Reset() => CloseMenu();

        public void CloseMenu()
        {
            if (menu == null || !menu.Visible)
            {
                return;
            }
            menu.Hide();
        }

        private static MenuNode CreateNode(IExtension extension)
        {
            MenuNode node = new MenuNode();
            node.Value = extension;
            node.NodeType = extension.GetType();
            // An extension with no IAsyncGroupProvider<> interface gets a null parent and becomes
            // a root.
            node.ParentType = extension.GetType().GetInterfaces()
                .Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IAsyncGroupProvider<>))
                .Select(t => t.GetGenericArguments()[0])
                .FirstOrDefault();
            return node;
        }

        private class MenuNode
        {
            public object Value;

            public Type NodeType;

            public Type ParentType;

            public readonly List<MenuNode> Children;

            public MenuNode()
            {
                Children = new List<MenuNode>();
            }

            /// <summary>
            /// Pre-order: the node itself, then each child's subtree in insertion order.
            /// </summary>
            public IEnumerable<IExtension> EnumerateChildren()
            {
                yield return (IExtension)Value;
                foreach (MenuNode child in Children)
                {
                    foreach (IExtension extension in child.EnumerateChildren())
                    {
                        yield return extension;
                    }
                }
            }
        }
    }
}
