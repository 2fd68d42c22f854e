namespace IXRARIX.UI.Filters
{
    /// <summary>
    /// How the model is drawn: members as lines, or with their true cross-sections.
    /// </summary>
    public enum GraphicQuality { LINE_VIEW, PICTURE_VIEW }

    /// <summary>
    /// How a filter colours the objects; the objects' own colours only, so far.
    /// </summary>
    public enum ColorMode { ObjectColor }
}
