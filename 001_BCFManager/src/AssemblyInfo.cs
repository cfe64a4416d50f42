[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BCFManager.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BCFManager.Example")]
