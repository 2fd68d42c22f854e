/*
 * Sets out the steel member checks a specification provides: shear, tension, compression, bending,
 * combined, composite and torsion. It also provides helpers for Cb and composite deflection
 * scaling. Each check takes a SteelShape and demand values and returns a CheckUnity.
 */
using IXRARIX.Core.Engineering;
using IXRARIX.Design.Results;

namespace IXRARIX.Design.Members.Steel
{
    public interface ISteelSpec
    {
        CheckUnity CheckShear(SteelShape shape, double shearForce, bool isWeak);

        CheckUnity CheckShearAngle(SteelShape angle, double shearForce, bool isGeoYDirection);

        CheckUnity CheckTension(SteelShape shape, double tensionForce);

        CheckUnity CheckCompression(SteelShape shape, double compressionForce, double KLz, double KLy, double KLtor, bool checkContrainedFTB);

        CheckUnity CheckStrongBending(SteelShape shape, double Mz, double Fx, double Lb, double Cb);

        CheckUnity CheckWeakBending(SteelShape shape, double My, double Fx, double Lb);

        /// <summary>
        /// Returns a plain double. The bending checks take Cb or Cbz as a double argument, so a
        /// caller can pass this result straight in.
        /// </summary>
        double CalculateCb(SteelShape shape, double Mmax, double MA, double MB, double MC, bool isReverseCurvature);

        CheckUnity CheckCombined(SteelShape shape, double Fx, double Mz, double My, Model.BracingLengths lengths, double Cbz, bool checkContrainedFTB);

        DeflectionScale CalcCompositeDeflectionScale(SteelShape shape, CompositeBeamParameters cb, double span, int Nstuds);

        CheckUnity CheckCompositeBending(SteelShape shape, CompositeBeamParameters cb, double Mz, double Lb, double L, int Nstuds);

        CheckUnity CheckCompositeDetailing(SteelShape shape, CompositeBeamParameters cb);

        /// <summary>
        /// Takes unity values from other checks rather than forces, together with the torque, the
        /// optional twist values and the length.
        /// </summary>
        CheckUnity CheckCombinedTorsion(SteelShape shape, double unityFx, double unityMz, double unityMy, double unityVz, double unityVy, double Tu, double? phi1, double? phi2, double? phi3, double L);

        CheckUnity CheckTorsionShear(SteelShape shape, double Tx, double? phi1, double? phi3, double L);

        /// <summary>
        /// Here phi2 is a required double, while the torsion shear and combined torsion checks
        /// accept nullable twists.
        /// </summary>
        CheckUnity CheckTorsionNormal(SteelShape shape, double phi2);

        CheckUnity CheckSeismicCompact(SteelShape shape, SteelParameters sp, bool hasFlexure, double Pu, Framing framing);
    }
}
