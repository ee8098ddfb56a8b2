using System.Runtime.CompilerServices;

// The tests reach the validators and totalers, which EFPCore finds by reflection.
[assembly: InternalsVisibleTo("Syvetix.Tests")]
