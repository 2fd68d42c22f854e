namespace IXRARIX.UI.Graphics
{
    /// <summary>
    /// The drawing tool of the model view; plain selection only, so far.
    /// </summary>
    public enum DrawMode { Select }
}
