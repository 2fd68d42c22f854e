using IXRARIX.Core.Pipeline;
using IXRARIX.Core.Utility;
using IXRARIX.FEA.LoadGeneration;
using IXRARIX.VisualPlate.Data.Loads;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXRARIX.VisualPlate.Data.LoadGeneration
{
    /// <summary>
    /// The controller class for generating area loads
    /// </summary>
    internal class AreaLoadController
    {
        private CancellationToken? mCheckCancel;
        private EventTaskProgress mProgress;
        private int mLoadsFinished;
        private int mTotalLoads;

        /// <summary>
        /// Default constructor
        /// </summary>
        internal AreaLoadController()
        {
            mCheckCancel = null;
            mProgress = null;
            mLoadsFinished = 0;
            mTotalLoads = 0;
        }

        /// <summary>
        /// Generates area loads from the given input data for the associated project state.
        /// Status and log information are reported through the progress mechanism
        /// provided by the user. Cancellation is requested through the interrupt mechanism provided
        /// by the user.
        /// </summary>
        /// <param name="input">The load input data</param>
        /// <returns>A pipeline result for the load data</returns>
        internal LoadGenerationResult Generate(LoadGenerationInput input)
        {
            // One generator per area load; the null argument and the empty line list passed later
            // mean loads are spread onto plates only.
            var loadGenerators =
                input.Loads.Select(a=> new AreaLoadGenerator<AreaLoad, IDLine, IDPlate>(a, null, input.Criteria)).ToList();

            StartProgress(loadGenerators.Count);

            // Membrane-only plates are left out, so they never receive area loads. The list is
            // immutable because every worker reads it at once.
            var safePlates =
                input
                .Plates.Where(p => !p.MembraneOnly)
                .Select(p => new IDPlate(p, p.ID))
                .ToImmutableList();

            var locker = new object();
            var parOptions = new ParallelOptions();
            // Without a token the loop runs with default options and cannot be cancelled from
            // outside.
            if (mCheckCancel.HasValue)
                parOptions.CancellationToken = mCheckCancel.Value;
            // Each thread keeps its own count of finished loads and adds it to the shared progress
            // once, under the lock, when its share of the loop ends.
            Parallel.ForEach(
                loadGenerators,
                parOptions,
                () => 0,
                (worker, loop, subtotal) =>
                {
                    // Cancellation surfaces as an exception out of Parallel.ForEach, so no result
                    // object is built and progress is not reset.
                    CheckCancel();
                    bool result = worker.GenerateLoads(safePlates, Enumerable.Empty<IDLine>(), Performance.Normal, ()=>CheckCancel());
                    // A failed generator stops the loop; generators not yet started then hold no
                    // plate loads, but the error check below returns first.
                    if (!result) loop.Stop();
                    return subtotal + 1;
                },
                (finalResult) => { lock (locker) { IncrementProgress(finalResult); } }
            );

            // The first failing generator in input order wins, not the first to fail in time.
            var error = loadGenerators.FirstOrDefault(w => w.Errors.Count() > 0);
            if (error != null)
                return new LoadGenerationResult(error.Errors[0]); //just show first error

            // Keyed by load ID, so two loads sharing an ID throw here.
            var plateLoads = loadGenerators.ToImmutableDictionary(x => x.Load.ID, w => w.PlateLoads.ToImmutableList());
            var warnings = loadGenerators.SelectMany(g => g.Warnings).ToList();
            LogWarnings(warnings);
            SummaryLogMessage(plateLoads.Count);

            // Progress is reset only on success; the error return above leaves it showing the last
            // reported fraction. The result's log holds the warnings, not the summary lines.
            CloseProgress();
            return (LoadGenerationResult)((IPipelineResult)new LoadGenerationResult(plateLoads)).WithLog(new PipelineLog(warnings));
        }

        /// <summary>
        /// Sets the progress object for the load generation controller
        /// </summary>
        /// <param name="progress"></param>
        internal void SetProgress(EventTaskProgress progress)
        {
            this.mProgress = progress;
        }

        /// <summary>
        /// Sets the token used to check for cancellation of the load generation
        /// </summary>
        /// <param name="cancel">The cancel token</param>
        internal void SetCancel(CancellationToken cancel)
        {
            this.mCheckCancel = cancel;
        }

        //progress reporting helper methods

        private void StartProgress(int totalToGenerate)
        {
            mLoadsFinished = 0;
            mTotalLoads = totalToGenerate;
            if (mProgress != null)
            {
                var caption = "Calculating Area Loads";
                mProgress.StartNew(caption);
                mProgress.ReportProgress(caption, 0);
            }
        }

        /// <summary>
        /// Resetting is left to the progress object; with none set this does nothing.
        /// </summary>
        private void CloseProgress()
        {
            if (mProgress != null)
                mProgress.Reset();
        }

        /// <summary>
        /// Called once per thread, so a thread that ran 3 loads adds 3 at once; with 10 loads in
        /// all the bar then jumps to 0.3.
        /// </summary>
        private void IncrementProgress(int done)
        {
            mLoadsFinished += done;
            // A zero total skips reporting and avoids dividing by zero.
            if (mProgress != null && mTotalLoads > 0)
            {
                double prog = (double)mLoadsFinished / (double)mTotalLoads;
                var caption = $"Calculating Area Loads: {mLoadsFinished} of {mTotalLoads}";
                mProgress.ReportProgress(caption, prog);
            }
        }

        /// <summary>
        /// Each assignment to LogMessage emits one log entry, so warnings are written one by one in
        /// generator order.
        /// </summary>
        private void LogWarnings(IEnumerable<string> warnings)
        {
            if (mProgress != null)
                foreach (var w in warnings)
                    mProgress.LogMessage = w;
        }

        private void SummaryLogMessage(int gPlateLoads)
        {
            if (mProgress != null)
            {
                mProgress.LogMessage = $"Finished generating {mTotalLoads} area loads";
                mProgress.LogMessage = $"Generated {gPlateLoads} plate loads";
            }
        }

        /// <summary>
        /// Passed into each generator so long runs can stop mid-load as well as between loads.
        /// </summary>
        private void CheckCancel()
        {
            if (mCheckCancel != null)
                mCheckCancel.Value.ThrowIfCancellationRequested();
        }
    }
}
