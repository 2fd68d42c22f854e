/*
 * Bundles the read-only model and the meshing criteria, asserting at construction that neither is
 * null; both fields are readonly once set.
 */
using IXRARIX.Core.Utility;
using IXRARIX.VisualPlate.Data.Structure.Model;

namespace IXRARIX.VisualPlate.Data.Meshing
{
    public class MeshingInput
    {
        public readonly IReadonlyModel Model;
        public readonly Criteria Criteria;

        public MeshingInput(IReadonlyModel model, Criteria criteria)
        {
            Debugging.AssertObject(model, "model sent to MeshingInput");
            Debugging.AssertObject(criteria, "criteria sent to MeshingInput");
            Model = model;
            Criteria = criteria;
        }
    }
}
