/*
 * Handler signature that carries a RangeChangeEvents.RangeChangeEventArgs.
 */
namespace Events.Visit
{
	public delegate void VisitHandler(object sender, RangeChangeEvents.RangeChangeEventArgs e);
}
