using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("App")]
[assembly: InternalsVisibleTo("Tests")]
