/*
 * Collects the extreme values of one result case into unit-tagged ResultRange objects. Extremes
 * builds the point-support and line-support ranges by enveloping one range per result, and hands
 * plate and line-stiffener results to PlateExtremes and BeamExtremes. BeamExtremes either derives
 * its ranges from line-stiffener results or envelopes the ranges of several existing BeamExtremes.
 * Empty result lists give ResultRange.Empty with the right unit instead of failing, and all values
 * are fixed in the constructors.
 */
namespace IXRARIX.VisualPlate.Data.Results
{
	using System.Collections.Generic;
	using System.Linq;
	
	using IXRARIX.Core.Engineering.Results;

	using IXRARIX.Core.Units;
	
	using IXRARIX.Core.Utility;

	/// <summary>
	/// Encapsulates the result extremes for ComputerModel.
	/// </summary>
	public class Extremes
	{
		private readonly PlateExtremes plates;
		private readonly ResultRange pointSupportFZ;
		private readonly ResultRange pointSupportMX;
		private readonly ResultRange pointSupportMY;
		private readonly ResultRange lineSupportFz;
		private readonly ResultRange lineSupportMoment;
		private readonly ResultRange dz;
		private readonly BeamExtremes beam;

		public PlateExtremes Plates => this.plates;

		public ResultRange PointSupportFZ => this.pointSupportFZ;

		public ResultRange PointSupportMX => this.pointSupportMX;

		public ResultRange PointSupportMY => this.pointSupportMY;

		public ResultRange LineSupportFz => this.lineSupportFz;

		public ResultRange LineSupportMoment => this.lineSupportMoment;

		public ResultRange DZ => this.dz;

		public BeamExtremes Beam => this.beam;
		
		/// <summary>
		/// Constructs a new Extremes from the provided <see cref="ResultCase"/>.
		/// </summary>
		public Extremes(ResultCase rc)
		{
			this.plates = new PlateExtremes(rc.PlateResults);
			this.pointSupportFZ = Build(rc.PointSupportResults, r => r.ForceZ, ETUnit.FORCE_UNIT);
			this.pointSupportMX = Build(rc.PointSupportResults, r => r.MomentX, ETUnit.MOMENT_UNIT);
			this.pointSupportMY = Build(rc.PointSupportResults, r => r.MomentY, ETUnit.MOMENT_UNIT);
			this.lineSupportFz = Build(rc.LineSupportResults, r => r.ForceZ, ETUnit.FORCE_UNIT);
			this.lineSupportMoment = Build(rc.LineSupportResults, r => r.Moment, ETUnit.MOMENT_UNIT);
			this.beam = new BeamExtremes(rc.LineStiffenerResults);
			// This must run after the beam is built because it reads this.Beam; it merges the
			// plates' global DZ range with the beams' displacement range into one range.
			this.dz = this.plates.GlobalDisplacements.DZ.Envelope(this.Beam.Displacement);
		}

		/// <summary>
		/// Each result becomes a range of its single value, named after that result, and these
		/// ranges are folded pairwise with Envelope; for forces 4, -2 and 7, the first two are
		/// enveloped, then that result with 7.
		/// </summary>
		private static ResultRange Build<T>(IReadOnlyList<T> results, System.Func<T, double> getValue, ETUnit unit) where T : Result
		{
			// Aggregate without a seed throws on an empty sequence, so an empty list takes the
			// else branch and gets an empty range that keeps the unit.
			if (results.Any())
			{
				return results
						.Select(result => new ResultRange(getValue(result), unit, result.Name))
						.Map(ranges => ranges.Aggregate((r1, r2) => r1.Envelope(r2)));
			}
			else
			{
				return ResultRange.Empty(unit);
			}
		}
	}

	/// <summary>
	/// Encapsulates the beam-like extremes for Case.
	/// </summary>
	public class BeamExtremes
	{
		private readonly ResultRange shear;
		private readonly ResultRange moment;
		private readonly ResultRange displacement;
		private readonly ResultRange torsion;
		private readonly ResultRange fbmy;
		private readonly ResultRange fbpy;
		private readonly ResultRange fbmz;
		private readonly ResultRange fbpz;

		public ResultRange Shear => this.shear;

		public ResultRange Moment => this.moment;

		public ResultRange Displacement => this.displacement;

		public ResultRange Torsion => this.torsion;

		public ResultRange Fbmy => this.fbmy;

		public ResultRange Fbpy => this.fbpy;

		public ResultRange Fbmz => this.fbmz;

		public ResultRange Fbpz => this.fbpz;
		
		/// <summary>
		/// Constructs a new BeamExtremes from the provided <see cref="LineStiffenerResult"/>s.
		/// </summary>
		public BeamExtremes(IReadOnlyList<LineStiffenerResult> results)
		{
			// Every range starts empty with its unit, so with no results each property still
			// returns a range.
			this.shear = ResultRange.Empty(ETUnit.FORCE_UNIT);
			this.moment = ResultRange.Empty(ETUnit.MOMENT_UNIT);
			this.displacement = ResultRange.Empty(ETUnit.LENGTH_SMALL_UNIT);
			this.torsion = ResultRange.Empty(ETUnit.MOMENT_UNIT);
			this.fbmz = ResultRange.Empty(ETUnit.STRESS_UNIT);
			this.fbpy = ResultRange.Empty(ETUnit.STRESS_UNIT);
			this.fbpz = ResultRange.Empty(ETUnit.STRESS_UNIT);
			this.fbmy = ResultRange.Empty(ETUnit.STRESS_UNIT);

			// MemberExtremes is built only from a non-empty list and supplies torsion, the four
			// stress ranges and the displacement; shear and moment are worked out below from each
			// result's global values.
			if (results.Any())
			{
				var e = new MemberExtremes(results);
				this.torsion = e.Forces.Mx;
				this.fbmy = e.Stresses.Fbmy;
				this.fbpy = e.Stresses.Fbpy;
				this.fbmz = e.Stresses.Fbmz;
				this.fbpz = e.Stresses.Fbpz;

				// Max and Min throw on an empty list, so each result needs at least one shear and
				// one moment value.
				this.shear = ResultRange.Envelope(results
								.Select(r => GetRange(r.GlobalShears(), ETUnit.FORCE_UNIT, r.Name)));
				this.moment = ResultRange.Envelope(results
								.Select(r => GetRange(r.GlobalMoments(), ETUnit.MOMENT_UNIT, r.Name)));
				this.displacement = e.GlobalDisplacements.DZ;
			}
		}

		/// <summary>
		/// The maximum is passed before the minimum, so values 3, -5 and 1 give the range (3, -5).
		/// </summary>
		private static ResultRange GetRange(IReadOnlyList<double> values, ETUnit unit, string id)
		{
			return new ResultRange(values.Max(), values.Min(), unit, id);
		}

		/// <summary>
		/// Constructs a new BeamExtremes from other BeamExtremes.
		/// </summary>
		public BeamExtremes(IEnumerable<BeamExtremes> extremes)
		{
			// The input sequence is enumerated once per field, eight times in all, so a lazy
			// source is evaluated again each time.
			this.shear = ResultRange.Envelope(extremes
							.Select(rr => rr.Shear));
			this.moment = ResultRange.Envelope(extremes
							.Select(rr => rr.Moment));
			this.displacement = ResultRange.Envelope(extremes
							.Select(rr => rr.Displacement));
			this.torsion = ResultRange.Envelope(extremes
							.Select(rr => rr.Torsion));
			this.fbmz = ResultRange.Envelope(extremes
							.Select(rr => rr.Fbmz));
			this.fbpy = ResultRange.Envelope(extremes
							.Select(rr => rr.Fbpy));
			this.fbpz = ResultRange.Envelope(extremes
							.Select(rr => rr.Fbpz));
			this.fbmy = ResultRange.Envelope(extremes
							.Select(rr => rr.Fbmy));
		}
	}
}
