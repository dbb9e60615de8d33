using System.Runtime.CompilerServices;

// The tests drive the test runner and the progress bar handler as the add-in does.
[assembly: InternalsVisibleTo("Tests")]
