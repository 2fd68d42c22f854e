using System.ComponentModel;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;

namespace IXRARIX.Data.TwoD
{
    public partial class MeshRefinement
    {
        /// <summary>
        /// The refinement of a point as the property grid edits it, in place: zero stands for no
        /// refinement. Any other value builds a refinement, which the model checks.
        /// </summary>
        public class Builder : UIObject
        {
            public Builder(MeshRefinement refinement)
            {
                Assign(refinement);
            }

            [Category("Mesh Refinement")]
            [DisplayName("Max Element Area")]
            [Description("The largest plate element the mesh may have around this point, or zero for no refinement.")]
            [Units(ETUnit.AREA_LARGE_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE)]
            public double MaximumElementArea { get; set; }

            public void Assign(MeshRefinement refinement)
            {
                MaximumElementArea = refinement?.MaximumElementArea ?? 0.0;
            }

            public MeshRefinement ToImmutable()
            {
                return MaximumElementArea == 0.0 ? null : new MeshRefinement(MaximumElementArea);
            }
        }
    }
}
