using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Units;

namespace IXRARIX.Core.Engineering.Results
{
    /// <summary>
    /// The torsion range of one member result, or the envelope of several (empty for none).
    /// </summary>
    public class MemberForceSummary
    {
        public MemberForceSummary(IMemberResult result) : this(new[] { result })
        {
        }

        public MemberForceSummary(IEnumerable<IMemberResult> results)
        {
            Mx = Summaries.Envelope(results.Select(r => r.GetRange(MemberForce.Mx)), ETUnit.MOMENT_UNIT);
        }

        public MemberForceSummary(IEnumerable<MemberForceSummary> summaries)
        {
            Mx = Summaries.Envelope(summaries.Select(s => s.Mx), ETUnit.MOMENT_UNIT);
        }

        public ResultRange Mx { get; }
    }

    /// <summary>
    /// The bending stress ranges of one member result, or the envelope of several (empty for
    /// none). Fby, for bending about local y, covers the minus and plus z fibres; Fbz, for bending
    /// about local z, the minus and plus y fibres.
    /// </summary>
    public class MemberStressSummary
    {
        public MemberStressSummary(IMemberResult result) : this(new[] { result })
        {
        }

        public MemberStressSummary(IEnumerable<IMemberResult> results)
            : this(Of(results, MemberStress.Fbmy), Of(results, MemberStress.Fbpy), Of(results, MemberStress.Fbmz), Of(results, MemberStress.Fbpz))
        {
        }

        public MemberStressSummary(IEnumerable<MemberStressSummary> summaries)
            : this(Of(summaries, s => s.Fbmy), Of(summaries, s => s.Fbpy), Of(summaries, s => s.Fbmz), Of(summaries, s => s.Fbpz))
        {
        }

        private MemberStressSummary(ResultRange fbmy, ResultRange fbpy, ResultRange fbmz, ResultRange fbpz)
        {
            Fbmy = fbmy;
            Fbpy = fbpy;
            Fbmz = fbmz;
            Fbpz = fbpz;
        }

        public ResultRange Fbmy { get; }
        public ResultRange Fbpy { get; }
        public ResultRange Fbmz { get; }
        public ResultRange Fbpz { get; }
        public ResultRange Fby => Fbmz.Envelope(Fbpz);
        public ResultRange Fbz => Fbmy.Envelope(Fbpy);

        private static ResultRange Of(IEnumerable<IMemberResult> results, MemberStress type) =>
            Summaries.Envelope(results.Select(r => r.GetRange(type)), ETUnit.STRESS_UNIT);

        private static ResultRange Of(IEnumerable<MemberStressSummary> summaries, Func<MemberStressSummary, ResultRange> range) =>
            Summaries.Envelope(summaries.Select(range), ETUnit.STRESS_UNIT);
    }

    /// <summary>
    /// The global Z displacement range of one member result, or the envelope of several (empty
    /// for none).
    /// </summary>
    public class MemberDisplacementSummary
    {
        public MemberDisplacementSummary(IMemberResult result) : this(new[] { result })
        {
        }

        public MemberDisplacementSummary(IEnumerable<IMemberResult> results)
        {
            DZ = Summaries.Envelope(results.Select(r => r.GetRange(MemberDisplacement.GlobalDZ)), ETUnit.LENGTH_SMALL_UNIT);
        }

        public MemberDisplacementSummary(IEnumerable<MemberDisplacementSummary> summaries)
        {
            DZ = Summaries.Envelope(summaries.Select(s => s.DZ), ETUnit.LENGTH_SMALL_UNIT);
        }

        public ResultRange DZ { get; }
    }

    /// <summary>
    /// The force, stress and displacement extremes over a set of member results.
    /// </summary>
    public class MemberExtremes
    {
        public MemberExtremes(IEnumerable<IMemberResult> results)
        {
            var list = results.ToList();
            Forces = new MemberForceSummary(list);
            Stresses = new MemberStressSummary(list);
            GlobalDisplacements = new MemberDisplacementSummary(list);
        }

        public MemberForceSummary Forces { get; }
        public MemberStressSummary Stresses { get; }
        public MemberDisplacementSummary GlobalDisplacements { get; }
    }

    internal static class Summaries
    {
        //--------------------------------------------------------------------------
        /// <summary>
        /// The envelope of any number of ranges; none gives the empty range in the unit.
        /// </summary>
        internal static ResultRange Envelope(IEnumerable<ResultRange> ranges, ETUnit unit) =>
            ranges.Aggregate(ResultRange.Empty(unit), (a, b) => a.Envelope(b));
    }
}
