/*
 * Generates subclasses at runtime whose property setters raise PropertyChanged. CreateProxy asks
 * ProxyTypeCache for the subclass of T, building it on first use through DynamicProxyBuilder. Each
 * public settable virtual or abstract property gets an overriding getter and setter. The setter
 * stores the value and then calls RaisePropertyChanged with the property's mapped name. The static
 * constructor finds that method by its RaisesChangeAttribute marker. GetMappedProperties uses the
 * same MappedNameAttribute rule to key properties by their mapped name.
 */
namespace PropertyProxies
{
    /// <summary>
    /// 数据绑定类
    /// </summary>
    public abstract class NotifyPropertyChangedBase : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// 获取子属性列表
        /// </summary>
        /// <returns>属性列表</returns>
        public System.Collections.Generic.Dictionary<string, System.Reflection.PropertyInfo> GetMappedProperties()
        {
            System.Type valType;
            System.Collections.Generic.Dictionary<string, System.Reflection.PropertyInfo> dic;
            System.Reflection.PropertyInfo[] pis;
            System.Reflection.PropertyInfo pi;
            string pnv;
            // GetType returns the runtime type, so on a proxy this reflects over the generated
            // subclass rather than T.
            valType = this.GetType();
            dic = new System.Collections.Generic.Dictionary<string, System.Reflection.PropertyInfo>();
            pis = valType.GetProperties();
            for (int pisIndex = 0; pisIndex < pis.Length; pisIndex++)
            {
                MappedNameAttribute pit;
                pi = pis[pisIndex];
                // inherit is false here, so a MappedNameAttribute only on an overridden base
                // property is not seen for an override.
                pit = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<MappedNameAttribute>(pi.GetCustomAttributes(typeof(MappedNameAttribute), false)));
                pnv = pit != null ? pit.Name : pi.Name;
                // The indexer overwrites instead of throwing, so when two properties map to the
                // same name the later one in the array wins.
                dic[pnv] = pi;
            }
            return dic;
        }

        private const System.Reflection.MethodAttributes ProxyMethodAttributes = (
            System.Reflection.MethodAttributes.Virtual
            | System.Reflection.MethodAttributes.HideBySig
            | System.Reflection.MethodAttributes.Family
            | System.Reflection.MethodAttributes.FamANDAssem
            | System.Reflection.MethodAttributes.SpecialName
        );


        [RaisesChangeAttribute]
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // The handler added in the constructor keeps PropertyChanged from being null, so this
            // invoke needs no null check.
            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        static readonly System.Reflection.MethodInfo RaisePropertyChangedMethod;

        public static T CreateProxy<T>() where T : NotifyPropertyChangedBase
        {
            // The generated type declares no constructor, so CreateInstance uses its default one,
            // which calls T's parameterless constructor.
            return (T)System.Activator.CreateInstance(ProxyTypeCache<T>.GetOrBuildType(
                cb: (System.Reflection.Emit.TypeBuilder tb) =>
                {
                    System.Reflection.PropertyInfo[] dps;
                    tb.SetParent(typeof(T));
                    dps = typeof(T).GetProperties(
                        System.Reflection.BindingFlags.Instance |
                        System.Reflection.BindingFlags.Public
                    );
                    for (int dpIndex = 0; dpIndex < dps.Length; dpIndex++)
                    {
                        System.Reflection.PropertyInfo dp;
                        dp = dps[dpIndex];
                        // Properties marked ExcludeFromProxyAttribute keep their original
                        // accessors and raise no notification.
                        if (System.Linq.Enumerable.Any(System.Linq.Enumerable.OfType<ExcludeFromProxyAttribute>(dp.GetCustomAttributes(true))))
                        {
                            continue;
                        }
                        System.Reflection.MethodInfo setMethod;
                        System.Reflection.FieldInfo getterSetterField;
                        System.Reflection.Emit.MethodBuilder setterBuilder;
                        System.Reflection.Emit.ILGenerator setterIl;
                        System.Reflection.MethodInfo realGetterMethod;
                        System.Reflection.Emit.MethodBuilder getterBuilder;
                        System.Reflection.Emit.ILGenerator getterIl;
                        System.Reflection.Emit.PropertyBuilder pb;
                        System.Collections.Generic.IEnumerable<MappedNameAttribute> attributes;
                        string name;
                        attributes = System.Linq.Enumerable.OfType<MappedNameAttribute>(dp.GetCustomAttributes(true));
                        // The first MappedNameAttribute's Name is used if one exists. Otherwise
                        // the property's own name is used. This name is used for the generated
                        // accessors, the backing field and the event.
                        name = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Select(attributes, (a) => a.Name)) ?? dp.Name;
                        setMethod = dp.GetSetMethod();
                        // A property with no public setter is left as declared.
                        if (setMethod == null)
                        {
                            continue;
                        }
                        // Only virtual or abstract setters can be overridden. A plain setter would
                        // silently skip notification, so it stops generation with an exception
                        // instead.
                        if (!(setMethod.IsAbstract || setMethod.IsVirtual))
                        {
                            throw new System.InvalidProgramException("属性" + dp.Name + "没有声明为abstract或virtual, 无法自动生成代码, 请将" + typeof(T).Name + "的属性声明-virtual或abstract。");
                        }
                        getterSetterField = null;
                        // An abstract setter has no base body to call, so the proxy keeps the
                        // value in its own private field. A virtual setter keeps using the base
                        // storage.
                        if (setMethod.IsAbstract)
                        {
                            getterSetterField = tb.DefineField("alorkwacoWarTmirke_" + name, dp.PropertyType, System.Reflection.FieldAttributes.Private);
                        }
                        setterBuilder = tb.DefineMethod("set_" + name,
                            (ProxyMethodAttributes | System.Reflection.MethodAttributes.Public),
                            typeof(void),
                            new System.Type[] { dp.PropertyType });
                        setterIl = setterBuilder.GetILGenerator();
                        // 调用set_{Name}方法, 为Name字段赋值
                        setterIl.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                        setterIl.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
                        if (getterSetterField != null)
                        {
                            setterIl.Emit(System.Reflection.Emit.OpCodes.Stfld, getterSetterField);
                        }
                        else
                        {
                            // Call is a non-virtual call, so it runs T's setter body directly
                            // instead of dispatching back into this override.
                            setterIl.Emit(System.Reflection.Emit.OpCodes.Call, setMethod);
                        }

                        // After storing, the setter runs this.RaisePropertyChanged(name). Example:
                        // setting a property mapped as "FullName" raises PropertyChanged with
                        // "FullName", not the CLR property name.
                        setterIl.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                        setterIl.Emit(System.Reflection.Emit.OpCodes.Ldstr, name);
                        // Because Call is non-virtual, this always runs the base
                        // RaisePropertyChanged, even if T overrides it.
                        setterIl.Emit(System.Reflection.Emit.OpCodes.Call, RaisePropertyChangedMethod);
                        setterIl.Emit(System.Reflection.Emit.OpCodes.Ret);

                        // Binding by slot instead of by name lets the override work when the
                        // mapped name differs from the base accessor's name.
                        tb.DefineMethodOverride(setterBuilder, setMethod);

                        // nonPublic is true so a protected or internal getter can also be found
                        // and overridden.
                        realGetterMethod = dp.GetGetMethod(nonPublic: true);
                        getterBuilder = tb.DefineMethod("get_" + name,
                            (ProxyMethodAttributes | System.Reflection.MethodAttributes.Public),
                            dp.PropertyType, System.Type.EmptyTypes
                        );

                        getterIl = getterBuilder.GetILGenerator();
                        getterIl.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                        if (getterSetterField != null)
                        {
                            getterIl.Emit(System.Reflection.Emit.OpCodes.Ldfld, getterSetterField);
                        }
                        else
                        {
                            // The virtual case reads through the base getter, matching the
                            // setter's call to the base setter.
                            getterIl.Emit(System.Reflection.Emit.OpCodes.Call, realGetterMethod);
                        }

                        getterIl.Emit(System.Reflection.Emit.OpCodes.Ret);

                        tb.DefineMethodOverride(getterBuilder, realGetterMethod);

                        // The property is declared under the mapped name, so reflection on the
                        // proxy can find it by that name.
                        pb = tb.DefineProperty(name,
                            System.Reflection.PropertyAttributes.None,
                            dp.PropertyType, System.Type.EmptyTypes
                        );
                        pb.SetGetMethod(getterBuilder);
                        pb.SetSetMethod(setterBuilder);
                    }
                }
            ));
        }

        protected NotifyPropertyChangedBase()
        {
            // Subscribing an empty handler makes the event non-null from construction on.
            PropertyChanged += OnPropertyChangedNoop;
        }

        static NotifyPropertyChangedBase()
        {
            System.Reflection.MethodInfo[] mis;
            mis = typeof(NotifyPropertyChangedBase).GetMethods(
                    System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.Instance);

            // The method is found by its marker attribute, not by name. First throws if no
            // instance method carries RaisesChangeAttribute, which makes the type initializer
            // fail.
            RaisePropertyChangedMethod = System.Linq.Enumerable.First(mis,
                (mi) => System.Linq.Enumerable.Any(mi.GetCustomAttributes(typeof(RaisesChangeAttribute), true)));
        }

        /// <summary>
        /// 当属性值变更时发生
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        // 空处理程序, 保证事件不为null
        void OnPropertyChangedNoop(object sender, System.ComponentModel.PropertyChangedEventArgs e) { }

        /// <summary>
        /// 默认描述属性的名称
        /// </summary>
        protected class MappedNameAttribute : System.Attribute
        {
            /// <summary>
            /// 获取或设置属性的名称
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// 构建一个对象, 用于描述属性的名称 
            /// </summary>
            public MappedNameAttribute(string name)
            {
                Name = name;
            }
        }

        /// <summary>
        /// 不自动生成代码的属性
        /// </summary>
        protected class ExcludeFromProxyAttribute : System.Attribute { }

        /// <summary>
        /// 标记触发属性变更事件的方法
        /// </summary>
        private class RaisesChangeAttribute : System.Attribute { }

        /// <summary>
        /// Being generic, each T gets its own static cachedType and syncRoot. Each proxy type is
        /// therefore built at most once per T.
        /// </summary>
        private static class ProxyTypeCache<T>
        {
            static volatile System.Type cachedType;
            static readonly object syncRoot = new object();
            public static System.Type GetOrBuildType(System.Action<System.Reflection.Emit.TypeBuilder> cb)
            {
                // Double-checked locking: volatile makes a type published by another thread
                // visible, so the lock is taken only before the first build.
                if (cachedType == null)
                {
                    lock (syncRoot)
                    {
                        // Only the first caller's callback is used. Once the type exists,
                        // callbacks passed later are ignored.
                        if (cachedType == null)
                            cachedType = DynamicTypeBuilding.DynamicProxyBuilder.DefineProxyType(typeof(T).Name, cb);
                    }
                }
                return cachedType;
            }
        }
    }
}
