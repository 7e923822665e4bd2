using System.Reflection;
using System.Runtime.Versioning;
using System.Resources;

[assembly: AssemblyVersion("1.1.*")]
