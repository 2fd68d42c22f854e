/*
 * Wraps a global rotation summary so a property grid can show the extreme rotations about the
 * global X and Y axes as angle-unit result ranges. Both properties read through to the summary's
 * RX and RY on each call, so they show whatever that summary holds at the time it is read.
 */
namespace IXRARIX.VisualPlate.Management.ViewModels.Results
{
    using Core.Engineering.Results;
    using Core.Units;
    using Core.Utility.Reflection;
    using System.ComponentModel;

    public class UIGlobalRotation : UIBaseResult
    {
        #region Members

        /// <summary>
        /// The only state here. Both properties read from this summary; nothing is copied out in
        /// the constructor.
        /// </summary>
        public readonly GlobalRotationSummary RotationResults;

        #endregion // Members

        #region Constructors

        public UIGlobalRotation(GlobalRotationSummary rotations)
        {
            this.RotationResults = rotations;
        }

        #endregion
        #region Properties

        [Description("Shows the extreme rotation about the global X direction, for all nodes in this load case.")]
        [Category("Displacements")]
        [DisplayName("RX")]
        [Units(ETUnit.ANGLE_UNIT, ETUnitRange.ANY_VALUE)]
        public ResultRange RotationX
        {
            get { return this.RotationResults.RX; }
        }

        /// <summary>
        /// Only rotations about X and Y are exposed; no property reads a rotation about Z.
        /// </summary>
        [Category("Displacements")]
        [Description("Shows the extreme rotation about the global Y direction, for all nodes in this load case.")]
        [Units(ETUnit.ANGLE_UNIT, ETUnitRange.ANY_VALUE)]
        [DisplayName("RY")]
        public ResultRange RotationY
        {
            get { return this.RotationResults.RY; }
        }
        #endregion // Properties
    }
}
