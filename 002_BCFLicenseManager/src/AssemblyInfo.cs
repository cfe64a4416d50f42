[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BCFManager.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BCF_Manager")]
