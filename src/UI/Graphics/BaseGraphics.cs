namespace IXRARIX.UI.Graphics
{
    /// <summary>
    /// What all graphic views share.
    /// </summary>
    public static class BaseGraphics
    {
        /// <summary>
        /// The kind of the view shown now.
        /// </summary>
        public static GraphicMode ActiveViewType { get; set; } = GraphicMode.Model;
    }
}
