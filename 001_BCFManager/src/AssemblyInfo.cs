[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BCFManager.Tests")]
