// Lets the tests, and only them, set what the store stand-in says the user owns and how the
// user answers the camera permission prompt.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
