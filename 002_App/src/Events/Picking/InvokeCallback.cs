/*
 * Handler signature that receives the sender and a PointCollection selection.
 */
using App.Graphing.Selections;
namespace Events.Picking
{
	public delegate void InvokeCallback(object sender, PointCollection selection);
}
