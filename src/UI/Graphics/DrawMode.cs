namespace IXRARIX.UI.Graphics
{
    /// <summary>
    /// The drawing tool of the model view: plain selection, or the kind of object that its clicks
    /// place.
    /// </summary>
    public enum DrawMode { Select, Area, Beam, Wall, Column, LoadPoint }
}
