/*
 * Reduces plate results to ranges of one quantity at a time. For each plate,
 * PlateResultExtensions.Range takes the values that a selector reads at each of its locations, in
 * a given unit, and Summaries.Envelope then combines the plates' ranges. PlateExtremes builds
 * every summary from one list of results. It passes that list on to PlateGlobalForceSummary and to
 * three PlateResultExtremes: the bottom plane in global axes, and the middle plane in global and
 * in local axes. The Principal properties return the global objects.
 */
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Units;

namespace IXRARIX.Core.Engineering.Results
{
    /// <summary>
    /// The ranges of the global plate moments and shears over one plate's locations, or the
    /// envelope of several (empty for none).
    /// </summary>
    public class PlateGlobalForceSummary
    {
        /// <summary>
        /// A single result is wrapped in a one-element array and goes through the list constructor.
        /// </summary>
        public PlateGlobalForceSummary(IPlateResult result) : this(new[] { result })
        {
        }

        public PlateGlobalForceSummary(IEnumerable<IPlateResult> results)
        {
            // The input is turned into a list once because each of the five quantities below
            // enumerates it, and a lazy sequence would be evaluated again each time.
            var list = results.ToList();
            // Moments use LINEAR_MOMENT_UNIT and shears use LINEAR_FORCE_UNIT, and Of passes the
            // unit both to each plate's range and to the envelope.
            MomentX = Of(list, PlateGlobalForce.MomentX, ETUnit.LINEAR_MOMENT_UNIT);
            MomentY = Of(list, PlateGlobalForce.MomentY, ETUnit.LINEAR_MOMENT_UNIT);
            MomentXY = Of(list, PlateGlobalForce.MomentXY, ETUnit.LINEAR_MOMENT_UNIT);
            ShearX = Of(list, PlateGlobalForce.ShearX, ETUnit.LINEAR_FORCE_UNIT);
            ShearY = Of(list, PlateGlobalForce.ShearY, ETUnit.LINEAR_FORCE_UNIT);
        }

        /// <summary>
        /// Combines summaries that are already built, quantity by quantity, without reading any
        /// plate results again.
        /// </summary>
        public PlateGlobalForceSummary(IEnumerable<PlateGlobalForceSummary> summaries)
        {
            var list = summaries.ToList();
            // Each quantity is enveloped on its own, so the MomentX maximum and the ShearX maximum
            // may come from different summaries.
            MomentX = Summaries.Envelope(list.Select(s => s.MomentX), ETUnit.LINEAR_MOMENT_UNIT);
            MomentY = Summaries.Envelope(list.Select(s => s.MomentY), ETUnit.LINEAR_MOMENT_UNIT);
            MomentXY = Summaries.Envelope(list.Select(s => s.MomentXY), ETUnit.LINEAR_MOMENT_UNIT);
            ShearX = Summaries.Envelope(list.Select(s => s.ShearX), ETUnit.LINEAR_FORCE_UNIT);
            ShearY = Summaries.Envelope(list.Select(s => s.ShearY), ETUnit.LINEAR_FORCE_UNIT);
        }

        /// <summary>
        /// Reads component f at each location of a plate to get that plate's range, then envelopes
        /// the ranges of all plates in the same unit.
        /// </summary>
        private static ResultRange Of(List<IPlateResult> list, PlateGlobalForce f, ETUnit unit) => Summaries.Envelope(list.Select(r => PlateResultExtensions.Range(r, l => l[f], unit)), unit);

        public ResultRange MomentX { get; }
        public ResultRange MomentY { get; }
        public ResultRange MomentXY { get; }
        public ResultRange ShearX { get; }
        public ResultRange ShearY { get; }
    }

    /// <summary>
    /// The stress ranges in one plane of a set of plates: the in-plane stresses in the global or
    /// the local axes, and von Mises (the same in either).
    /// </summary>
    public class PlateResultExtremes
    {
        public PlateResultExtremes(IEnumerable<IPlateResult> results, PlatePlane plane, bool local)
        {
            var list = results.ToList();
            // The local flag picks the PlateLocalStress components, and otherwise the
            // PlateGlobalStress ones, both read at the given plane.
            Sigma_X = local ? Of(list, l => l[PlateLocalStress.SigmaX, plane]) : Of(list, l => l[PlateGlobalStress.SigmaX, plane]);
            Sigma_Y = local ? Of(list, l => l[PlateLocalStress.SigmaY, plane]) : Of(list, l => l[PlateGlobalStress.SigmaY, plane]);
            // Von Mises is read the same way whatever the local flag is.
            VonMises = Of(list, l => l[PlatePrincipalStress.VonMises, plane]);
        }

        /// <summary>
        /// All stresses here use STRESS_UNIT for both the per-plate ranges and the envelope.
        /// </summary>
        private static ResultRange Of(List<IPlateResult> list, System.Func<IPlateResultLocation, double> value) =>
            Summaries.Envelope(list.Select(r => PlateResultExtensions.Range(r, value, ETUnit.STRESS_UNIT)), ETUnit.STRESS_UNIT);

        public ResultRange Sigma_X { get; }
        public ResultRange Sigma_Y { get; }
        public ResultRange VonMises { get; }
    }

    /// <summary>
    /// The global Z displacement range of a set of plates.
    /// </summary>
    public class PlateDisplacementExtremes
    {
        internal PlateDisplacementExtremes(ResultRange dz)
        {
            DZ = dz;
        }

        public ResultRange DZ { get; }
    }

    /// <summary>
    /// The extremes over all plate results of a result case (empty ranges for none).
    /// </summary>
    public class PlateExtremes
    {
        public PlateExtremes(IEnumerable<IPlateResult> results)
        {
            var list = results.ToList();
            // Global Z is wrapped in PlateDisplacementExtremes, while local Z is kept as a bare
            // range; both use LENGTH_SMALL_UNIT.
            GlobalDisplacements = new PlateDisplacementExtremes(Of(list, l => l[PlateDisplacement.GlobalZ], ETUnit.LENGTH_SMALL_UNIT));
            LocalDisplacements = Of(list, l => l[PlateDisplacement.LocalZ], ETUnit.LENGTH_SMALL_UNIT);
            // Bearing pressure is read from a property of each location rather than through an
            // indexer.
            BearingPressure = Of(list, l => l.BearingPressure, ETUnit.PRESSURE_UNIT);
            // The same list is handed on, so every summary here covers the same plates.
            GlobalForces = new PlateGlobalForceSummary(list);
            // The bottom plane is summarised only in global axes, and the middle plane in both
            // global and local axes.
            BottomGlobal = new PlateResultExtremes(list, PlatePlane.BottomPlane, false);
            MiddleGlobal = new PlateResultExtremes(list, PlatePlane.MiddlePlane, false);
            MiddleLocal = new PlateResultExtremes(list, PlatePlane.MiddlePlane, true);
        }

        private static ResultRange Of(List<IPlateResult> list, System.Func<IPlateResultLocation, double> value, ETUnit unit) =>
            Summaries.Envelope(list.Select(r => PlateResultExtensions.Range(r, value, unit)), unit);

        public PlateDisplacementExtremes GlobalDisplacements { get; }
        public ResultRange LocalDisplacements { get; }
        public ResultRange BearingPressure { get; }
        public PlateGlobalForceSummary GlobalForces { get; }
        public PlateResultExtremes BottomGlobal { get; }
        /// <summary>
        /// Returns the same object as BottomGlobal, whose VonMises range serves as the principal
        /// result.
        /// </summary>
        public PlateResultExtremes BottomPrincipal => BottomGlobal;
        public PlateResultExtremes MiddleGlobal { get; }
        public PlateResultExtremes MiddleLocal { get; }
        /// <summary>
        /// Returns the same object as MiddleGlobal.
        /// </summary>
        public PlateResultExtremes MiddlePrincipal => MiddleGlobal;
    }
}
