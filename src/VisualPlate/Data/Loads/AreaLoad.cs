using IXRARIX.Core.Mesher;

namespace IXRARIX.VisualPlate.Data.Loads
{
    /// <summary>
    /// An area load as the model reads it to place it (Model.AreaLoadGeometryGenerator): on the
    /// whole plate, or on its own region (FullArea, with holes).
    /// </summary>
    public class AreaLoad
    {
        public enum AreaLoadType
        {
            AllBoundariesLoad,
            AreaSpecificLoad
        }

        public AreaLoad(AreaLoadType type, MeshArea fullArea)
        {
            Type = type;
            FullArea = fullArea;
        }

        public AreaLoadType Type { get; }

        /// <summary>
        /// The loaded region; null for a load on all boundaries.
        /// </summary>
        public MeshArea FullArea { get; }
    }
}
