using IXRARIX.VisualPlate.Data.Stability;

namespace IXRARIX.VisualPlate.Controls
{
    /// <summary>
    /// A line of the stability output: its text, hover text, tables and status.
    /// </summary>
    internal sealed partial class StabilityItem
    {
        public StabilityItem(IStabilityItem item)
            : base(item.Text, null, item.FlyOverText, item.Tables)
        {
            // As in GenericItem: the status first, and the decorations before the cursor.
            mStatusType = MapStabilityStatus(item.Status);
            mImageName = GetImage(StatusType);
            mFontWeight = GetFontWeight(StatusType);
            mStatusColor = GetStatusColor(StatusType);
            mDecorations = GetDecorations();
            mCursor = GetCursor(Decorations);
        }
    }
}
