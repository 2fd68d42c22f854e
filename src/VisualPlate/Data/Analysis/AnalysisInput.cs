using IXRARIX.Core.Utility;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Structure.Model;

namespace IXRARIX.VisualPlate.Data.Analysis
{
    /// <summary>
    /// The readonly input data for an analysis
    /// </summary>
    internal class AnalysisInput
    {
        /// <summary>
        /// Read-only views; the analysis must not change the model, loads or criteria it is given.
        /// </summary>
        internal readonly IReadonlyModel Model;
        internal readonly IReadonlyLoadManager LoadManager;
        internal readonly Criteria Criteria;

        /// <summary>
        /// Creates an instance for the given data
        /// </summary>
        /// <param name="model">The finite element model to read from</param>
        /// <param name="manager">The load manager to read from</param>
        /// <param name="criteria">The calculation criteria for the process</param>
        internal AnalysisInput(IReadonlyModel model, IReadonlyLoadManager manager, Criteria criteria)
        {
            // Unlike the load generation input, all three arguments, criteria included, are
            // asserted non-null.
            Debugging.AssertObject(model, "model sent to AnalysisInput");
            Debugging.AssertObject(manager, "load manager sent to AnalysisInput");
            Debugging.AssertObject(criteria, "criteria sent to AnalysisInput");

            this.Model = model;
            this.LoadManager = manager;
            this.Criteria = criteria;
        }
    }
}
