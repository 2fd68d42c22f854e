/*
 * Shows the statics check of one result case for a single global degree of freedom. The check
 * object and the direction are fixed at construction. Each property reads the applied total,
 * reaction total, balance or percent error for that direction from the check every time it is
 * read. UnitsAttribute switches the three totals to moment units for rotational directions.
 */
using System.ComponentModel;
using IXRARIX.Core.Engineering;
using IXRARIX.Data;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.VisualPlate.Management.ViewModels.Results
{
    public class UIStaticsCheck : UIObject
    {
        private readonly IXRARIX.FEA.Results.StaticsCheck mCheck;
        /// <summary>
        /// Fixed per instance; UIResultCase keeps one instance for each of DZ, RX and RY rather
        /// than retargeting one.
        /// </summary>
        private readonly GlobalDOF mDOF;

        /// <summary>
        /// UIResultCase builds these only when the case has a statics check, and passes the same
        /// check for all three directions.
        /// </summary>
        public UIStaticsCheck(IXRARIX.FEA.Results.StaticsCheck check, GlobalDOF dof)
        {
            mCheck = check;
            mDOF = dof;
        }

        [Category("Statics Check")]
        [Units(ETUnit.FORCE_UNIT, ETUnitRange.ANY_VALUE)]
        [Description("Shows the total applied load in the above direction for this load case. Use this to \r\ndouble-check the value of your loads. Moments are summed about the coordinate system origin.")]
        [DisplayName("Applied")]
        public double Applied
        {
            get { return mCheck.Applied(mDOF); }
        }

        [Category("Statics Check")]
        [Units(ETUnit.FORCE_UNIT, ETUnitRange.ANY_VALUE)]
        [Description("Shows the sum of the reaction in the direction chosen above, at all \r\nsupports for this load case. Moments are summed about the origin.")]
        [DisplayName("Reactions")]
        public double Reaction
        {
            get { return mCheck.Reaction(mDOF); }
        }

        [Category("Statics Check")]
        [Units(ETUnit.FORCE_UNIT, ETUnitRange.ANY_VALUE)]
        [Description("Shows the difference between the applied loads and the reactions in the direction shown \r\nabove.  Normally this should be zero, or close to zero. A nonzero value could indicate \r\nnonlinear behavior, a mechanism, large displacements, or other conditions assumed negligible \r\nin the analysis. You should determine WHY this is nonzero and decide if it's a problem or not.")]
        [DisplayName("Balance")]
        public double Balance
        {
            get { return mCheck.Balance(mDOF); }
        }

        [Category("Statics Check")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.ANY_VALUE)]
        [Description("Shows the percent difference between the applied loads and the reactions, in the direction chosen \r\nabove, for this load case. Normally this will be zero or very close to zero. Values in the range of \r\n0 to 3% are typical in large, complicated projects, and are generally not cause for concern. Larger \r\nerrors are caused by nonlinear behavior and you will need to decide if the results are valid or \r\nnot by inspecting the results carefully. Large displacements are not supported.")]
        [DisplayName("% Error")]
        public double PercentError
        {
            get { return mCheck.PercentError(mDOF); }
        }

        public override UnitsAttribute UnitsAttribute(string propertyName)
        {
            // Percent error is not in this list, so it keeps its unitless attribute. For a
            // rotational DOF such as RX, the totals are sums of moments, so the moment unit
            // replaces the declared force unit. DZ falls through to the declared force unit.
            if (propertyName == "Applied" || propertyName == "Reaction" || propertyName == "Balance")
            {
                if (DegreesOfFreedom.IsRotation(mDOF))
                {
                    return new UnitsAttribute(ETUnit.MOMENT_UNIT, Core.Units.ETUnitRange.ANY_VALUE);
                }
            }
            return base.UnitsAttribute(propertyName);
        }
    }



}
