// The tests alone see the stand-ins' internals (the billing stand-in's paid switch).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
