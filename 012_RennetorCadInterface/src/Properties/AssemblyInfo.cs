using System.Runtime.CompilerServices;

// The Inventor host example and the tests call the request service as the simulation side does.
[assembly: InternalsVisibleTo("InventorHost")]
[assembly: InternalsVisibleTo("Tests")]
