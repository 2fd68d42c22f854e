using System.Runtime.CompilerServices;

namespace IXRARIX.VisualPlate.Data
{
    /// <summary>
    /// Records how criteria differ between an original design and a template: whether the mesh
    /// size changes, and whether the analysis results go.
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
            // The analysis also reads the mesher's options, the nodal tolerance and the concrete E
            // factor.
            DeleteAnalysisResults = MeshChanged ||
                original.MesherOptions != template.MesherOptions ||
                original.NodalTolerance != template.NodalTolerance ||
                original.ConcreteEFactor != template.ConcreteEFactor;
        }
    }
}
