namespace App.DesignTime {
    using System;
    using System.Windows.Forms;
    
    public partial class DesignContext : System.ComponentModel.ITypeDescriptorContext, System.IServiceProvider
    {
        public static readonly DesignContext NullValue;

        private object container;

        public System.ComponentModel.IContainer Container
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (System.ComponentModel.IContainer)this.container;
            }
        }
        
        public object Instance
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OnComponentChanged()
        {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool OnComponentChanging()
        {
            return true;
        }
        
        public System.ComponentModel.PropertyDescriptor PropertyDescriptor
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object GetService(Type serviceType)
        {
            return null;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DesignContext()
        {
            this.container = new App.Components.ComponentContainer();
            InitializeInstance(this);
        }
        internal static void InitializeInstance(object a) { }
    }
}
namespace App.Components
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
        
    public partial class ComponentContainer : System.ComponentModel.IContainer, System.IDisposable
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Add(System.ComponentModel.IComponent component, string name)
        {
            throw new System.NotSupportedException();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Add(System.ComponentModel.IComponent component)
        {
            throw new System.NotSupportedException();
        }
        
        public System.ComponentModel.ComponentCollection Components
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return new System.ComponentModel.ComponentCollection(new System.ComponentModel.IComponent[0]);
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Remove(System.ComponentModel.IComponent component)
        {
            throw new System.NotSupportedException();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ComponentContainer()
        {
            InitializeInstance(this);
        }
        internal static void InitializeInstance(object a) { }
    }
}
