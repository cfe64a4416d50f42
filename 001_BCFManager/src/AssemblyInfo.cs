[assembly: System.Reflection.AssemblyVersion("7.2.0.0")] // VersionGlobals.sDisplayVersion
[assembly: System.Reflection.AssemblyFileVersion("7.2.0.0")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BCFManager.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BCFManager.Example")]
