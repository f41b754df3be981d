// Lets the tests, and only them, set what the store stand-in says the user owns.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
