namespace Mapping.Addresses
{
    public interface IAddressMap
    {
        /// <summary>
        /// Declared as a plain EventHandler, so the arguments carry no detail of the change and
        /// subscribers re-read the map.
        /// </summary>
        event System.EventHandler MapChanged;
        string GetLabel();
        int Address { get; set; }
        global::Elements2.BoundItem GetTarget();
        void SetTarget(global::Elements2.BoundItem target);
        global::ArrayMatrices.ArrayMatrix Lookup(global::Children.EntityContext context);
        global::ArrayMatrices.ArrayMatrix Resolve(global::Children.EntityContext context);
        global::ArrayMatrices.ArrayMatrix GetValues(global::Children.EntityContext context);
        void Store(global::Children.EntityContext context, global::ArrayMatrices.ArrayMatrix values);
        void Replace(global::Children.EntityContext context, global::ArrayMatrices.ArrayMatrix values);
        void Remove(global::Children.EntityContext context, global::ArrayMatrices.ArrayMatrix values);
        void Flush(global::Children.EntityContext context);
    }
}
