namespace Items3
{
    public static class AxisExtensions
    {
        /// <summary>
        /// True for an axis whose values are stored in the dump at an address of their own (a
        /// DeviceRecord); callers treat such an axis as a DeviceRecord right after asking.
        /// </summary>
        public static bool CanSerialize(this Axis axis) => axis is DeviceMessages.DeviceRecord;
    }
}
