/*
 * A single period value; Year is 0, so a default SubscriptionPeriod is Year.
 */
namespace SollaBex.HttpApi.Paid
{
    public enum SubscriptionPeriod
    {
        Year
    }
}
