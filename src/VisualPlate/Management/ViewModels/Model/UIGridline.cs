/*
 * Edits a column line in a property grid without changing the project's copy. The constructor
 * clones the wrapped ColumnLineXY, and the Name, X and Y setters write only to that clone. A
 * caller can check HasChanged and IsValid, then take ModifiedGridline in place of WrappedGridline.
 * Only one of X or Y is shown, chosen by the original line's direction.
 */
using System.ComponentModel;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;
using IXRARIX.Data.UI;

namespace IXRARIX.VisualPlate.Management.ViewModels.Model
{
    [DisplayName("Column Line")]
    public class UIGridline : UIObject
    {
        /// <summary>
        /// The project's line as received. After construction it is only read: it is the baseline
        /// for HasChanged and the entry left out in IsValid.
        /// </summary>
        private ColumnLineXY mOriginal;
        private ColumnLineXY mTemplate;

        public UIGridline(ColumnLineXY gl)
        {
            Debugging.AssertObject(gl, "gridline sent to UIGridline");
            mOriginal = gl;
            // Every edit goes to this clone, so the original keeps its values while the user
            // edits.
            mTemplate = gl.clone();
        }

        [Category("General")]
        [DisplayName("Name")]
        [Description("Enter a name for the gridline.")]
        public string Name
        {
            get { return mTemplate.Label; }
            set
            {
                if (value != Name)
                {
                    mTemplate.Label = value;
                }
            }
        }

        [Category("Position")]
        [DisplayName("X Coordinate")]
        [Description("The X coordinate of this vertical column line.")]
        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.ANY_VALUE)]
        public double X
        {
            get { return mTemplate.X; }
            set
            {
                if (!DoubleUtility.Equals(value, X))
                {
                    // Both end points move to the new X and keep their own Y values, so the line
                    // stays straight. For example, X = 5 turns (2,0)-(2,10) into (5,0)-(5,10).
                    mTemplate.StartPos = new Point3D(value, mTemplate.StartPos.Y);
                    mTemplate.EndPos = new Point3D(value, mTemplate.EndPos.Y);
                }
            }
        }

        [Category("Position")]
        [DisplayName("Y Coordinate")]
        [Description("The Y coordinate of this horizontal column line.")]
        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.ANY_VALUE)]
        public double Y
        {
            get { return mTemplate.Y; }
            set
            {
                if (!DoubleUtility.Equals(value, Y))
                {
                    mTemplate.StartPos = new Point3D(mTemplate.StartPos.X, value);
                    mTemplate.EndPos = new Point3D(mTemplate.EndPos.X, value);
                }
            }
        }

        [Browsable(false)]
        public ColumnLineXY ModifiedGridline
        {
            get { return mTemplate; }
        }

        [Browsable(false)]
        public ColumnLineXY WrappedGridline
        {
            get { return mOriginal; }
        }

        [Browsable(false)]
        public bool HasChanged
        {
            get 
            {
                // Only the label and the start point are compared. A start point moved from (0,0)
                // to (3,4) gives a squared distance of 25, which counts as a change.
                return mTemplate.Label != mOriginal.Label ||
                    DoubleUtility.NotZero(Core.Interfaces.IPoint3DExtensions.DistanceSquaredTo(mTemplate.StartPos, mOriginal.StartPos)); 
            }
        }

        public override bool Visible(string propertyName, string categoryName)
        {
            if (propertyName == "X")
            {
                // Only the coordinate that can vary for this line is shown: X when Direction is Y,
                // and Y when Direction is X. All other properties follow the base rules.
                return mOriginal.Direction == ColumnLineXY.ETGridLineXYDir.Y;
            }
            if (propertyName == "Y")
            {
                return mOriginal.Direction == ColumnLineXY.ETGridLineXYDir.X;
            }
            return base.Visible(propertyName, categoryName);
        }

        public override bool IsPropertyReadOnly(string propertyName)
        {
            return base.IsPropertyReadOnly(propertyName);
        }

        public string IsValid()
        {
            var gls = VP.Controller.Project.ColumnLines.GridLines;
            // The unmodified line is removed from the list first, so the edited copy is not
            // checked against its own earlier state. The result string comes from
            // ColumnLineXY.IsValid.
            gls.Remove(mOriginal);
            return mTemplate.IsValid(gls);
        }
    }
}
