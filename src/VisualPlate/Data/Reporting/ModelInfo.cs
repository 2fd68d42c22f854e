namespace IXRARIX.VisualPlate.Data.Reporting
{
    /// <summary>
    /// The key of the pictures of the whole model among the images handed to a FullReport.
    /// </summary>
    public static class ModelInfo
    {
    }
}
