/*
 * Callback that receives a TreeNodeInfo, passed under the parameter name map.
 */
namespace MapCallbacks
{
    using Contexts;

    public delegate void ControlCallback(TreeNodeInfo map);
}
