/*
 * Builds runtime types in one dynamic assembly and module that are created once and shared by
 * every call. DefineProxyType gives each type a unique name, lets the caller's callback fill in
 * the members, then finishes the type.
 */
namespace DynamicTypeBuilding
{
    /// <summary>
    /// 子类辅助类
    /// </summary>
    public static class DynamicProxyBuilder
    {
        static readonly System.Reflection.Emit.AssemblyBuilder assemblyBuilder;
        static readonly System.Reflection.Emit.ModuleBuilder moduleBuilder;
        static readonly System.ComponentModel.ComponentResourceManager resources;

        static DynamicProxyBuilder()
        {
            resources = new System.ComponentModel.ComponentResourceManager(typeof(DynamicProxyBuilder));

            assemblyBuilder = System.AppDomain.CurrentDomain.DefineDynamicAssembly(
                new System.Reflection.AssemblyName("jdMrMr"), System.Reflection.Emit.AssemblyBuilderAccess.Run);

            moduleBuilder = assemblyBuilder.DefineDynamicModule("eFqzzz");
        }

        public static System.Type DefineProxyType(object typeName, System.Action<System.Reflection.Emit.TypeBuilder> cb)
        {

            System.Reflection.Emit.TypeBuilder type;
            // The lock makes callers that share the single module define and finish their types
            // one at a time.
            lock (assemblyBuilder)
            {
                // The Guid without its dashes is 32 hex characters, so two types built for the
                // same typeName, e.g. "Person", still get different full names. A typeName that is
                // not a string throws InvalidCastException here.
                type = moduleBuilder.DefineType(
                    System.Guid.NewGuid().ToString().Replace("-", "") + "_" + (string)typeName);
                cb(type);
                // The callback must have declared everything before CreateType, because the
                // finished type can no longer be changed.
                return type.CreateType();
            }
        }
    }

}
