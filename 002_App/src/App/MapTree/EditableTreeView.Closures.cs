/*
 * Closure classes for EditableTreeView carry captured state (a target PageNavigator, the tree, and
 * sometimes a group node) into edit handlers. Each handler renames the target, sizes its Page with
 * cols and its PendingPage with rows, updates the tree, and raises editRequested. A
 * LocalizedException shows a warning box instead of propagating.
 */
using System;
using System.Windows.Forms;
using App.Graphing.Data;
using App.Navigation;
using DocumentModel;
using Diagnostics;
using Localization3;
using TreeViewNodes;

namespace App.MapTree
{
  public partial class EditableTreeView : System.Windows.Forms.TreeView {

    private sealed partial class DelegateInvokers {

      private sealed class EditorCallback {
        public object Context;
        public string TargetName;

        /// <summary>
        /// Uses exact, case-sensitive string equality.
        /// </summary>
        public bool MatchesName(DocumentNode node){
          return node.Name == TargetName;
        }
      }
    }

    private sealed class ActionState {
      public PageNavigator Target;
      public EditableTreeView Tree;

      public void ApplyEdit(string text, int cols, int rows){
        try {
          try {
            Target.Name=text;
            Target.Page.SetSize(cols);
            Target.PendingPage.SetSize(rows);

            Tree.ResolveGroupAdapter(Target);

            if (Tree.editRequested!=null) Tree.editRequested (Tree, null);
          } catch(LocalizedException ex){
            MessageBox.Show (ex.Message, StringTable.GetFormatName(46170), 
              MessageBoxButtons.OK, 
              MessageBoxIcon.Exclamation);
          }
        } finally {
          // Runs whether the edit succeeded or failed with a message, so listeners are notified
          // either way.
          if (Tree.editRequested!=null) Tree.editRequested (Tree, null);
        }
      }
    }

    private sealed class NodeState {
      public PageNavigator Target;
      public DocumentNode Group;
      public EditableTreeView Tree;

      public void ApplyAndMove(string text, int cols, int rows){
        try {
          try {
            Target.Name=text;
            Target.Page.SetSize(cols);
            Target.PendingPage.SetSize(rows);

            // If the group's first element has a different title, the move is rejected. The return
            // still passes through the finally, so editRequested fires.
            if (Group.FindElement(0).GetTitle2()!=Target.GetTitle2()) {
              MessageBox.Show (StringTable.GetFormatName(46194));
              return;
            }

            // Replaces the name just set from text. If the selected node is not a ProjectTreeNode,
            // the cast yields null and the NullReferenceException is caught silently.
            Target.Name=(Tree.SelectedNode as ProjectTreeNode).Document.Name;
            (Tree.SelectedNode as ProjectTreeNode).CreateChildNode(Target);
            // True only when exactly one size is 1. For example, cols=1 and rows=3 calls nodeList,
            // but cols=1 and rows=1 does not.
            if (cols==1 ^ rows==1){
              if (Tree.nodeList!=null) Tree.nodeList(Target);
            }

            if (Tree.editRequested!=null) {
              Tree.editRequested (Tree, null);
            }
          } catch(LocalizedException ex){
            MessageBox.Show (ex.Message, StringTable.GetFormatName(46326), 
              MessageBoxButtons.OK, 
              MessageBoxIcon.Exclamation);
          } catch (NullReferenceException) {
          }
        } finally {
          if (Tree.editRequested!=null) Tree.editRequested (Tree, null);
        }
      }
    }

    private sealed class NodeRenameEditor {
      public PageNavigator Target;
      public EditableTreeView Tree;

      /// <summary>
      /// There is no finally, so editRequested fires only on success. Exceptions other than
      /// LocalizedException reach the caller.
      /// </summary>
      public void ApplyEdits(string text, int cols, int rows){
        try {
          Target.Name=text;
          Target.Page.SetSize(cols);
          Target.PendingPage.SetSize(rows);

          (Tree.SelectedNode as ContextTreeNode).CreateChildBinding(Target);

          if (Tree.editRequested!=null) {
            Tree.editRequested (Tree, null);
          }
        } catch(LocalizedException ex){
          MessageBox.Show (ex.Message, StringTable.GetFormatName(46350), 
            MessageBoxButtons.OK, 
            MessageBoxIcon.Exclamation);
        }
      }
    }
  }
}
