using System;
using System.Collections.Generic;
using IXRARIX.Core.Engineering.Plate;

namespace IXRARIX.Core.Engineering.Results
{
    /// <summary>
    /// Plate displacement normal to the plate: along global Z and along the plate's local z.
    /// </summary>
    public enum PlateDisplacement
    {
        GlobalZ,
        LocalZ
    }

    /// <summary>
    /// Plate bending moments and transverse shears per unit width, in the global axes.
    /// </summary>
    public enum PlateGlobalForce
    {
        MomentX,
        MomentY,
        MomentXY,
        ShearX,
        ShearY
    }

    /// <summary>
    /// In-plane plate stresses in the global axes.
    /// </summary>
    public enum PlateGlobalStress
    {
        SigmaX,
        SigmaY,
        TauXY
    }

    /// <summary>
    /// In-plane plate stresses in the plate's local axes.
    /// </summary>
    public enum PlateLocalStress
    {
        SigmaX,
        SigmaY,
        TauXY
    }

    /// <summary>
    /// Stresses worked out from the in-plane stresses, the same in any in-plane axes.
    /// </summary>
    public enum PlatePrincipalStress
    {
        VonMises
    }

    /// <summary>
    /// The face or the mid-surface of a plate at which stresses are given.
    /// </summary>
    public enum PlatePlane
    {
        TopPlane,
        MiddlePlane,
        BottomPlane
    }

    /// <summary>
    /// The results at one location of a plate.
    /// </summary>
    public interface IPlateResultLocation
    {
        double this[PlateDisplacement type] { get; }
        double this[PlateGlobalForce type] { get; }
        double this[PlateGlobalStress type, PlatePlane plane] { get; }
        double this[PlateLocalStress type, PlatePlane plane] { get; }
        double this[PlatePrincipalStress type, PlatePlane plane] { get; }

        /// <summary>
        /// The pressure the plate bears on the ground at this location (zero without a bearing
        /// support).
        /// </summary>
        double BearingPressure { get; }
    }

    /// <summary>
    /// A plate's results with the plate they belong to.
    /// </summary>
    public interface IPlateResult
    {
        IPlate Plate { get; }
        IPlateResultLocation this[PlanarLocation location] { get; }
    }

    /// <summary>
    /// The results at one plate location, fixed at construction. Stresses are given one row per
    /// PlatePlane, each row holding SigmaX, SigmaY and TauXY.
    /// </summary>
    public sealed class PlateResultLocation : IPlateResultLocation
    {
        private readonly double[] mDisplacements;
        private readonly double[] mForces;
        private readonly double[,] mGlobalStresses;
        private readonly double[,] mLocalStresses;

        public PlateResultLocation(double[] displacements, double[] forces, double[,] globalStresses, double[,] localStresses, double bearingPressure)
        {
            mDisplacements = displacements;
            mForces = forces;
            mGlobalStresses = globalStresses;
            mLocalStresses = localStresses;
            BearingPressure = bearingPressure;
        }

        public double this[PlateDisplacement type] => mDisplacements[(int)type];
        public double this[PlateGlobalForce type] => mForces[(int)type];
        public double this[PlateGlobalStress type, PlatePlane plane] => mGlobalStresses[(int)plane, (int)type];
        public double this[PlateLocalStress type, PlatePlane plane] => mLocalStresses[(int)plane, (int)type];
        public double BearingPressure { get; }

        /// <summary>
        /// Von Mises for plane stress: sqrt(sx² - sx·sy + sy² + 3·txy²).
        /// </summary>
        public double this[PlatePrincipalStress type, PlatePlane plane]
        {
            get
            {
                double sx = this[PlateGlobalStress.SigmaX, plane];
                double sy = this[PlateGlobalStress.SigmaY, plane];
                double txy = this[PlateGlobalStress.TauXY, plane];
                return Math.Sqrt(sx * sx - sx * sy + sy * sy + 3.0 * txy * txy);
            }
        }
    }

    /// <summary>
    /// One plate's results in one result case: at each corner, in node order, and at the centroid.
    /// </summary>
    public sealed class ImmutablePlateResult
    {
        private readonly IReadOnlyList<IPlateResultLocation> mCorners;
        private readonly IPlateResultLocation mCentroid;

        public ImmutablePlateResult(IReadOnlyList<IPlateResultLocation> corners, IPlateResultLocation centroid)
        {
            mCorners = corners;
            mCentroid = centroid;
        }

        public IPlateResultLocation this[PlanarLocation location] => location == PlanarLocation.Centroid ? mCentroid : mCorners[location.NodeIndex()];
    }
}
