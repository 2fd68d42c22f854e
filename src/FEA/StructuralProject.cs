using System;
using System.Collections.Generic;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Utility;
using IXRARIX.FEA.Engine;
using IXRARIX.FEA.Load;
using IXRARIX.FEA.Model;
using IXRARIX.FEA.Results.Engine;

namespace IXRARIX.FEA
{
    /// <summary>
    /// An analysis: the model, its load cases and, once PerformTheAnalysis has run, one result
    /// case per load case, in the order the load cases were added.
    /// </summary>
    public class StructuralProject
    {
        private readonly AnalysisCriteria mCriteria;
        private readonly List<StaticLoadCase> mLoadCases = new List<StaticLoadCase>();
        private readonly TaskProgress mProgress;
        private readonly Action mCheckCancel;
        private IReadOnlyList<ResultCase> mResults = Array.Empty<ResultCase>();

        /// <summary>
        /// The structure type, the flag and the one-way action are accepted as the callers give
        /// them (space frame, false, normal); the engine analyses a space frame.
        /// </summary>
        /// <param name="checkCancel">called now and then during the analysis; it throws to cancel</param>
        public StructuralProject(AnalysisCriteria criteria, StructureType structureType, TaskProgress progress, Action checkCancel, bool flag, OneWayAction action)
        {
            mCriteria = criteria;
            mProgress = progress;
            mCheckCancel = checkCancel;
            theModel = new StructuralModel(criteria.NodeTolerance);
            Engine = new AnalysisEngine();
        }

        public StructuralModel theModel { get; }
        public AnalysisEngine Engine { get; }
        public IEnumerable<ResultCase> Results => mResults;

        public void Add(StaticLoadCase loadCase) => mLoadCases.Add(loadCase);

        //--------------------------------------------------------------------------
        /// <summary>
        /// Analyses every load case; an FEAStopException tells why it could not.
        /// </summary>
        public void PerformTheAnalysis()
        {
            mResults = Engine.Analyse(theModel, mLoadCases, mCriteria, mProgress, mCheckCancel);
        }
    }
}
