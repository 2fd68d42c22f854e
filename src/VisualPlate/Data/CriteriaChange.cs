using System.Runtime.CompilerServices;

namespace IXRARIX.VisualPlate.Data
{
    /// <summary>
    /// Records how criteria differ between an original design and a template; only mesh-affecting
    /// settings are tracked here.
    /// </summary>
    public class CriteriaChange : Change
    {
        public bool MeshChanged { get; private set; }

        public CriteriaChange() : base(ChangeType.Criteria) { }

        public void Compare(Criteria original, Criteria template)
        {
            // Any difference in element count or overlap thickness handling requires rebuilding
            // the mesh; other criteria never set this.
            MeshChanged = 
                original.ApproximateElementCount != template.ApproximateElementCount ||
                original.OverlapThicknessType != template.OverlapThicknessType;
        }
    }
}
