/*
 * Sets out the wood member checks a specification provides, each taking a WoodShape and
 * WoodParameters and returning a CheckUnity. It also provides helpers for the load duration
 * factor, the modulus of elasticity factor with its details, and a size warning string. The Detail
 * alias shortens the nested CheckUnity.Detail type used in that tuple.
 */
using System.Collections.Generic;

using IXRARIX.Data.Shapes;
using IXRARIX.Design.Results;
using Detail = IXRARIX.Design.Results.CheckUnity.Detail;

namespace IXRARIX.Design.Members.Wood
{
    public interface IWoodSpec
    {
        CheckUnity CheckShear(WoodShape shape, WoodParameters wp, double V, bool isVx, double CD);

        CheckUnity CheckTension(WoodShape shape, WoodParameters wp, double Fx, double CD);

        CheckUnity CheckCompression(WoodShape shape, WoodParameters wp, double Fx, double CD, double KLz, double KLy);

        CheckUnity CheckStrongBending(WoodShape shape, WoodParameters wp, double Mz, Model.BracingLengths lengths, double CD);

        CheckUnity CheckWeakBending(WoodShape shape, WoodParameters wp, double My, double CD, double memberLength);

        CheckUnity CheckCombined(WoodShape shape, WoodParameters wp, double Fx, double Mz, double My, Model.BracingLengths lengths, double CD);

        CheckUnity CheckBearing(WoodShape shape, WoodParameters wp, double V, bool atStart);
        /// <summary>
        /// Most checks take CD as a double, the same type this returns for a demand parent.
        /// </summary>
        double LoadDurationFactor(IXRARIX.Design.Model.DemandParent resultParent);
        (double factor, IEnumerable<Detail> detail) ModulusOfElasticityFactor(WoodShape shape, WoodParameters wp, bool isWeak);
        string SizeWarning(WoodShape shape);
    }
}
