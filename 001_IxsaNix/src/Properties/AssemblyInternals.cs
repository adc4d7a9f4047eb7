[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("IxsaNix.Tests")]
