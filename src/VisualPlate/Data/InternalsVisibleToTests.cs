// The model's edits that only the controller makes (AddArea, ModifyAreas, ModifyVertices...) are
// internal; the tests make them as the controller does.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("VisualPlate.Tests")]
