using SpanPlacement;
using System;
using System.Windows.Forms;
using App.Graphing.Data;
namespace Contexts {
public struct TreeNodeInfo {
    public SpanPlacement.DrawPhase Key;
    public int Index;
    public int Level;
    public string DisplayName;
    public string Tag;
    public App.Graphing.Data.PageNavigator Kind;
    public System.Windows.Forms.TreeNode Node;
    /// <summary>
    /// Clearing the whole struct first lets the fields not passed here start as null or zero.
    /// </summary>
    public TreeNodeInfo(SpanPlacement.DrawPhase key, int index, int level) {
        this = default (TreeNodeInfo);
        Key = key;
        Index = index;
        Level = level;
    }
    /// <summary>
    /// The 2D view's names for Index: the number of cells the map covers in the view.
    /// </summary>
    public int Length => Index;
    public int EndOffset => Index;
}
}
