using System;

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

        /// <summary>
        /// The model length of one screen pixel in the active view; the view sets it as it zooms.
        /// </summary>
        public static double PixelSize { get; set; } = 1.0;

        /// <summary>
        /// The height in pixels of one line of label text.
        /// </summary>
        public static double SingleCharacterHeight { get; set; } = 14.0;

        /// <summary>
        /// Raised when the graphic preferences (sizes, colours) changed, so that shared meshes and
        /// brushes are built again.
        /// </summary>
        public static event EventHandler PreferencesChangedEvent;

        public static void OnPreferencesChanged()
        {
            PreferencesChangedEvent?.Invoke(null, EventArgs.Empty);
        }
    }
}
