/*
 * Supplies the progress title: while a double-pipeline progress has its analysis step open, the
 * title is that step's status, otherwise "Working".
 */
using System.Diagnostics.CodeAnalysis;
using IXRARIX.Core.Utility;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Data.Pipeline.DoublePipeline;

namespace IXRARIX.VisualPlate.Controls
{
    public class ProgressVM : LightProgressVM
    {
        #region Methods

        /// <summary>
        /// Declared with new, so it replaces the base GetTitle only for calls made through
        /// ProgressVM.
        /// </summary>
        public static new string GetTitle(IEventTaskProgress progress)
        {
            var dual = progress as IDoublePipelineProgress;

            if (dual != null && dual.AnalysisProgress.IsOpen)
            {
                return dual.AnalysisStatus;
            }

            return "Working";
        }

        #endregion
    }
}
