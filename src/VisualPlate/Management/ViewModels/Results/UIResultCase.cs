/*
 * Builds the summary view of one analysis result case for the property grid. The constructor wraps
 * the case's support, stiffener, plate and point-support results in child view models. When the
 * case has a statics check, it also builds one UIStaticsCheck for each of DZ, RX and RY. The
 * Direction drop-down picks which of these StaticsCheck returns, and the choice is held in a
 * static field, so every case view shares it. Visible hides groups the project has no objects for
 * and hides self-weight data when the case has none.
 */
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;
using IXRARIX.VisualPlate.Data.Structure;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace IXRARIX.VisualPlate.Management.ViewModels.Results
{
    [DisplayName("Case Summary")]
    public class UIResultCase : UIBaseResult
    {
        private readonly IXRARIX.VisualPlate.Data.Results.ResultCase mResult;
        private readonly UILineSupportResult mLineSupportReaction;
        private readonly UILineStiffenerResult mLineStiffener;
        private readonly UIPlateResult mPlate;
        private readonly UIPointSupportResult mPointSupport;
        /// <summary>
        /// Static, so a direction chosen on one case carries over to every other case, including
        /// cases built later. It starts at Z forces.
        /// </summary>
        private static GlobalDOF mSelectedStaticsDirection = GlobalDOF.DZ;
        private readonly Dictionary<GlobalDOF, UIStaticsCheck> mStaticsChecks;
        /// <summary>
        /// The keys are the drop-down labels and must match the strings returned by the Direction
        /// getter, so a label set through the setter reads back unchanged.
        /// </summary>
        private static Dictionary<string, GlobalDOF> mStaticsCheckDirectionMap = new Dictionary<string, GlobalDOF>()
        {
            { "Z Forces", GlobalDOF.DZ }, { "X Moment", GlobalDOF.RX }, { "Y Moment", GlobalDOF.RY }
        };

        public UIResultCase(IXRARIX.VisualPlate.Data.Results.ResultCase result)
        {
            mResult = result;
            mLineSupportReaction = new UILineSupportResult(mResult.LineSupportResults, true);
            mLineStiffener = new UILineStiffenerResult(mResult.LineStiffenerResults, mResult.Extremes.Beam);
            // Places the stiffener sub-objects under the same Line Stiffeners category as the
            // properties that expose them.
            mLineStiffener.Force.OverrideAllCategories("Line Stiffeners");
            mLineStiffener.Stress.OverrideAllCategories("Line Stiffeners");
            mLineStiffener.Displacement.OverrideAllCategories("Line Stiffeners");
            mPlate = new UIPlateResult(mResult.PlateResults, true, "Plates");
            mPointSupport = new UIPointSupportResult(mResult.PointSupportResults);
            
            // StaticsCheck
            mStaticsChecks = null;
            var check = result.StaticsCheck;
            if (check != null)
            {
                mStaticsChecks = new Dictionary<GlobalDOF, UIStaticsCheck>();
                // One wrapper per direction, all sharing the same check. The keys must cover every
                // value the Direction setter can store, because StaticsCheck indexes directly.
                mStaticsChecks.Add(GlobalDOF.DZ, new UIStaticsCheck(check, GlobalDOF.DZ));
                mStaticsChecks.Add(GlobalDOF.RX, new UIStaticsCheck(check, GlobalDOF.RX));
                mStaticsChecks.Add(GlobalDOF.RY, new UIStaticsCheck(check, GlobalDOF.RY));
            }
        }

        [Browsable(false)]
        public IXRARIX.VisualPlate.Data.Results.ResultCase WrappedCase
        {
            get { return mResult; }
        }

        #region displacement
		[Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.ANY_VALUE)]
		[Category("Displacements")]
        [Description("Shows the extreme displacement in the global Z direction.")]
        [DisplayName("Displacement")]
        public Core.Engineering.Results.ResultRange DisplacementZ
        {
            // Read as a ResultRange, which UIBaseResult.DisplayValue formats with its unit.
            get { return mResult.Extremes.DZ; }
		}
		#endregion

		#region line support reactions
        [Category("Line Support Reactions")]
        public UILineSupportResult LineSupportReaction
        {
            get { return mLineSupportReaction; }
        }
		#endregion

		#region point supports

		[Category("Point Supports")]
        public UIPointSupportReaction PointSupportResult
        {
            get { return mPointSupport.Reaction; }
        }
		#endregion

		#region line stiffeners
		[Category("Line Stiffeners")]
        public UILineStiffenerForce LineStiffenerForce
        {
            get { return mLineStiffener.Force; }
        }

		[Category("Line Stiffeners")]
        public UILineStiffenerStress LineStiffenerStress
        {
            get { return mLineStiffener.Stress; }
        }

		[Category("Line Stiffeners")]
        public UILineStiffenerDisplacement LineStiffenerDisplacement
        {
            get { return mLineStiffener.Displacement; }
        }
		#endregion

		#region plates
		[Category("Plates")]
        public UIPlateResult PlateResult
        {
            get { return mPlate; }
		}
		#endregion

		#region statics check
        [Category("Statics Check")]
        [StringComboBox]
        [Description("Selects the global direction for Static Check information. The static check shows the sum of forces \r\nand reactions in this direction. For moments, the summation is performed about the global origin.")]
        [DisplayName("Direction")]
        public string Direction
        {
            get
            {
                switch(mSelectedStaticsDirection)
                {
                    case GlobalDOF.DZ: return "Z Forces";
                    case GlobalDOF.RX: return "X Moment";
                    case GlobalDOF.RY: return "Y Moment";
                    default: return null;
                }
            }
            set
            {
                // Only a different label is looked up. A label missing from the map makes the
                // dictionary indexer throw KeyNotFoundException.
                if (value != Direction)
                {
                    mSelectedStaticsDirection = mStaticsCheckDirectionMap[value];
                    // Called after the change so the displayed categories can pick up the check
                    // for the new direction.
                    InvalidateCategories();
                }
            }
        }

        public UIStaticsCheck StaticsCheck
        {
            // Returns null when there is no statics check. Otherwise it returns the entry for the
            // shared selected direction, for example RX after choosing X Moment.
            get { return mStaticsChecks?[mSelectedStaticsDirection]; }
        }
        #endregion

        #region self weight
		[Category("Self Weight")]
        [Units(ETUnit.FORCE_UNIT, ETUnitRange.ANY_VALUE)]
        [Description("Shows the weight of the model (members and plates) in this load \r\ncase.  If the loads are factored, this may also be factored.")]
        [DisplayName("Weight")]
        public double Weight
        {
            get { return mResult.SelfWeight.Length; }
		}

		[Category("Self Weight")]
        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.ANY_VALUE)]
        [Description("Shows the global X location for the center of gravity for this model.  \r\nThis only appears when self-weight is included in the result case.")]
        [DisplayName("X Center")]
        public double CenterX
        {
            // Read as given even when HasSelfWeight is false; Visible hides it in that case.
            get { return mResult.SelfWeightLocation.X; }
		}
        
        [Category("Self Weight")]
        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.ANY_VALUE)]
        [Description("Shows the global Y location for the center of gravity for this model.  \r\nThis only appears when self-weight is included in the result case.")]
        [DisplayName("Y Center")]
        public double CenterY
        {
            get { return mResult.SelfWeightLocation.Y; }
		}

		[Category("Self Weight")]
        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.ANY_VALUE)]
        [Description("Shows the global Z location for the center of gravity for this model.  \r\nThis only appears when self-weight is included in the result case.")]
        [DisplayName("Z Center")]
        public double CenterZ
        {
            get { return mResult.SelfWeightLocation.Z; }
		}
		#endregion
		
		public override IReadOnlyList<string> StringDropDownOptions(string propertyName)
        {
            if (propertyName == "Direction")
            {
                // The drop-down offers exactly the labels the setter can resolve.
                return mStaticsCheckDirectionMap.Keys.ToList();
            }
            return base.StringDropDownOptions(propertyName);
        }
        public override bool Visible(string propertyName, string categoryName)
        {
            bool visible = true;

            // The category test runs first and the property switch below may override it. A Self
            // Weight property not named in the switch keeps the HasSelfWeight result.
            if (categoryName == "Self Weight")
            {
                visible = mResult.HasSelfWeight;
            }

            switch(propertyName)
            {
                case "LineSupportReaction":
                    // Result groups are hidden when the current project has no objects of that
                    // kind, whatever the result case contains.
                    visible = VP.Controller.Project.LineSupports.Any();
                    break;
                case "PointSupportResult":
                    visible = VP.Controller.Project.PointSupports.Any();
                    break;
                case "LineStiffenerForce":
                case "LineStiffenerStress":
                case "LineStiffenerDisplacement":
                    visible = VP.Controller.Project.LineStiffeners.Any();
                    break;
                case "PlateResult":
                    visible = VP.Controller.Project.Areas.Any();
                    break;
                case "Direction":
                    visible = mStaticsChecks != null;
                    break;
                default:
                    break;
            }
            return visible;
        }
    }
}
