/*
 * Describes a steel material by its ultimate and yield stresses and its ASTM designation, adding
 * them to IMaterial and IYield.
 */
using IXRARIX.Core.Engineering;
using System.ComponentModel;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Materials
{
    public interface ISteel : IMaterial, IYield
    {   
        /// <summary>
        /// Both stresses are tagged as positive stresses.
        /// </summary>
        [Description("Ultimate stress")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fu { get; }
        [Description("Yield stress")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fy { get; }
        [DisplayName("ASTM Designation")]
        string ASTMDesignation { get; }
    }
}
