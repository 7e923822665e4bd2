using System.Reflection;

[assembly: AssemblyVersion("1.1.5464.18623")]
