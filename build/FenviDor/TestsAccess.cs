// The tests reach the compiler's internal builders (008), as the add-in's own code does.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("FenviDor.Tests")]
