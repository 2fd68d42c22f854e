using IXRARIX.Data;

namespace IXRARIX.VisualPlate.Data.Structure
{
    /// <summary>
    /// The base of the objects of the model: nodes, vertices, areas, members, supports, load
    /// points and plates.
    /// </summary>
    public abstract class StructureObject : BaseData
    {
        /// <summary>
        /// What Model.MoveModel moves, and where to.
        /// </summary>
        public enum MoveMethod
        {
            Selected,
            EntireModel,
            EntireModelToGeometricCenter,
            EntireModelOriginAtMinCoordinate
        }

        protected StructureObject(string name)
            : base(name)
        {
        }

        protected StructureObject(StructureObject toCopy)
            : base(toCopy)
        {
        }
    }
}
