/*
 * Presents one AreaLoad to a property inspector as categorised, editable properties without ever
 * writing to that load. Every getter reads the wrapped original. Each setter either builds a fresh
 * copy of the original carrying just the one new value and keeps it as the pending template, or
 * clears the template when the value already matches. Template exposes that copy and ResetTemplate
 * discards it. EnumConverter supplies display names for the two enum properties, and Visible hides
 * rows that do not fit the current shape or pressure kind. Edge positions are derived from the
 * centre and the shape's extent, so moving an edge moves the whole load.
 */
using System;

using System.ComponentModel;
using System.Windows;
using System.Collections.Generic;

using IXRARIX.Data;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core;
using IXRARIX.Core.Geometry;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.Core.Utility;

namespace IXRARIX.VisualPlate.Management.ViewModels.Loads
{
    /// <summary>
    /// Overrides the UIObject hooks EnumConverter and Visible, and holds one original and at most
    /// one pending template at a time.
    /// </summary>
    [DisplayName("Area Load")]
    public class UIAreaLoad : UIObject
    {
        /// <summary>
        /// This class never writes to it after construction. All getters, including edges and the
        /// resultant, read from it, so a pending template's values are not what the inspector
        /// shows.
        /// </summary>
        private AreaLoad mOriginal; // the original data
        /// <summary>
        /// Null when nothing is pending. Each setter starts from a new copy of mOriginal, not from
        /// this template, so only the latest single edit survives: setting Width and then Height
        /// leaves a template with only the new Height.
        /// </summary>
        private AreaLoad mTemplate; // template for editting original

        /// <summary>
        /// Parent of the original when that parent is a ServiceCase; the as cast leaves it null for
        /// any other parent type.
        /// </summary>
        private ServiceCase mParentServiceCase;

        /// <summary>
        /// orig must not be null, since its Parent is read here; no template exists until a setter
        /// runs.
        /// </summary>
        public UIAreaLoad(AreaLoad orig)
            : base()
        {
            mOriginal = orig;
            mTemplate = null;
            mParentServiceCase = orig.Parent as ServiceCase;
        }

        [Category("Load Definition")]
        [DisplayName("Load Type")]
        [Description("The type of area load.")]
        public AreaLoad.AreaLoadType Type
        {
            get { return mOriginal.Type; }
            // A new shape may have zero or negative size fields, so they are filled from the
            // current load area before the template is kept. Setting the same type as the original
            // clears any pending template.
            set
            {
                mTemplate = null;
                if (value != mOriginal.Type)
                {
                    mTemplate = new AreaLoad(mOriginal);
                    mTemplate.Type = value;
                    // A shape with no size of its own yet takes the place of the load's region: on
                    // its centre, of its area.
                    if (mOriginal.Center != null)
                        mTemplate.Center = mOriginal.Center;
                    // Side of a square with the same area as the current load; a LoadArea of 16
                    // gives 4.
                    double side = Math.Sqrt(mOriginal.LoadArea);
                    // Radius of the circle with that area: 4 / sqrt(pi) is about 2.257, and pi
                    // times 2.257 squared is about 16. Only sizes at zero or below are replaced;
                    // positive sizes carried by the copy are kept.
                    if (mTemplate.Radius <= 0.0)
                        mTemplate.Radius = side / Math.Sqrt(Math.PI);
                    if (mTemplate.Width <= 0.0)
                        mTemplate.Width = side;
                    if (mTemplate.Height <= 0.0)
                        mTemplate.Height = side;
                    // Half of the smaller of the radius and half the smaller width. With the
                    // numbers above, min(2.257, 4 / 2) / 2 = 1, which keeps the ring or tube wall
                    // inside the shape.
                    if (mTemplate.Thickness <= 0.0)
                        mTemplate.Thickness = Math.Min(mTemplate.Radius, Math.Min(mTemplate.Width, mTemplate.Height) / 2.0) / 2.0;
                }
            }
        }

        /// <summary>
        /// Display names for the pressure kinds, handed out by EnumConverter for the LoadType
        /// property.
        /// </summary>
        static Dictionary<string, System.Enum> areaPressureLoadTypeMap = new Dictionary<string, System.Enum>()
        {
            { "Uniform Pressure", AreaLoad.PressureType.Uniform },
            { "Linear Pressure in X", AreaLoad.PressureType.LinearX },
            { "Linear Pressure in Y", AreaLoad.PressureType.LinearY },
        };

        [Category("Load Definition")]
        [DisplayName("Pressure Type")]
        [Description("The type of pressure to apply.")]
        public AreaLoad.PressureType LoadType
        {
            get { return mOriginal.PressureLoadType; }
            // Unlike the other setters, this one creates a template even when the value equals the
            // original's, and it does no size or value adjustment.
            set
            {
                mTemplate = new AreaLoad(mOriginal);
                mTemplate.PressureLoadType = value;
            }
        }

        [Category("Load Definition")]
        [DisplayName("Resultant")]
        [Description("Resultant force for the applied load")]
        [Units(IXRARIX.Core.Units.ETUnit.FORCE_UNIT)]
        public double LoadResultant
        {
            // Computed from the original on every read, so it reflects the committed load, not the
            // template.
            get { return mOriginal.CalculateResultant(); }
        }

        [Category("Load Magnitude")]
        [DisplayName("Uniform Pressure")]
        [Description("Uniform Z-direction pressure for this load.  Use negative value for downward gravity loads and positive value for uplift loads.")]
        [Units(IXRARIX.Core.Units.ETUnit.PRESSURE_UNIT)]
        public double InspectorW
        {
            get { return mOriginal.StartPressure; }
            // Writes the value to both ends so the pressure is constant. Visible shows this row
            // only for uniform pressure and shows the start/end pair for the linear kinds.
            set
            {
                mTemplate = null;
                // Doubles are compared with DoubleUtility.Equals rather than ==. An equal value
                // leaves no template, which also drops any earlier pending edit.
                if (!DoubleUtility.Equals(value, mOriginal.StartPressure))
                {
                    mTemplate = new AreaLoad(mOriginal);
                    mTemplate.StartPressure = value;
                    mTemplate.EndPressure = value;
                }
            }
        }

        [Category("Load Magnitude")]
        [DisplayName("Starting Pressure")]
        [Description("Z-direction pressure for this load at its start.  Use negative value for downward gravity loads and positive value for uplift loads.")]
        [Units(IXRARIX.Core.Units.ETUnit.PRESSURE_UNIT)]
        public double InspectorWStart
        {
            get { return mOriginal.StartPressure; }
            // Changes only the start value; EndPressure stays as copied from the original.
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(value, mOriginal.StartPressure))
                {
                    mTemplate = new AreaLoad(mOriginal);
                    mTemplate.StartPressure = value;
                }
            }
        }

        [Category("Load Magnitude")]
        [DisplayName("Ending Pressure")]
        [Description("Z-direction pressure for this load at its end.  Use negative value for downward gravity loads and positive value for uplift loads.")]
        [Units(IXRARIX.Core.Units.ETUnit.PRESSURE_UNIT)]
        public double InspectorWEnd
        {
            get { return mOriginal.EndPressure; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(value, mOriginal.EndPressure))
                {
                    mTemplate = new AreaLoad(mOriginal);
                    mTemplate.EndPressure = value;
                }
            }
        }

        [Category("Load Location")]
        [DisplayName("Starting Coordinate")]
        [Description("Coordinate for this load's start.")]
        [Units(IXRARIX.Core.Units.ETUnit.LENGTH_LARGE_UNIT)]
        public double InspectorXStart
        {
            // Read-only: these coordinates can be viewed but not edited through this class.
            get { return mOriginal.Start; }
        }

        [Category("Load Location")]
        [DisplayName("Ending Coordinate")]
        [Description("Coordinate for this load's end.")]
        [Units(IXRARIX.Core.Units.ETUnit.LENGTH_LARGE_UNIT)]
        public double InspectorXEnd
        {
            get { return mOriginal.End; }
        }

        [Category("Overturning Load")]
        [DisplayName("Moment X")]
        [Description("The net overturning moment to apply with this pressure about the global X axis.")]
        [Units(IXRARIX.Core.Units.ETUnit.MOMENT_UNIT)]
        public double InspectorOverturningMomentX
        {
            get { return mOriginal.Mx; }
            // Same pattern as the pressure setters: copy the original and change only Mx.
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(value, mOriginal.Mx))
                {
                    mTemplate = new AreaLoad(mOriginal);
                    mTemplate.Mx = value;
                }
            }
        }

        [Category("Overturning Load")]
        [DisplayName("Moment Y")]
        [Description("The net overturning moment to apply with this pressure about the global Y axis.")]
        [Units(IXRARIX.Core.Units.ETUnit.MOMENT_UNIT)]
        public double InspectorOverturningMomentY
        {
            get { return mOriginal.My; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(value, mOriginal.My))
                {
                    mTemplate = new AreaLoad(mOriginal);
                    mTemplate.My = value;
                }
            }
        }

        [Category("Size")]
        [DisplayName("Load Area")]
        [Description("Net area of the load")]
        [Units(IXRARIX.Core.Units.ETUnit.AREA_LARGE_UNIT)]
        public double LoadArea
        {
            // Read-only from the original; the Type setter also uses it to size a newly chosen
            // shape.
            get { return mOriginal.LoadArea; }
        }

        /// <summary>
        /// The POSITIVE_VALUE range in the Units attribute is given to the size properties only;
        /// the location properties below carry no range.
        /// </summary>
        [Category("Size")]
        [DisplayName("Radius")]
        [Description("Radius to the outter edge of this load.")]
        [Units(IXRARIX.Core.Units.ETUnit.LENGTH_LARGE_UNIT, IXRARIX.Core.Units.ETUnitRange.POSITIVE_VALUE)]
        public double Radius
        {
            get { return mOriginal.Radius; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(value, mOriginal.Radius))
                {
                    mTemplate = new AreaLoad(mOriginal);
                    mTemplate.Radius = value;
                }
            }
        }
        [Category("Size")]
        [DisplayName("Width-X")]
        [Description("Width of this load in the X direction.")]
        [Units(IXRARIX.Core.Units.ETUnit.LENGTH_LARGE_UNIT, IXRARIX.Core.Units.ETUnitRange.POSITIVE_VALUE)]
        public double Width
        {
            get { return mOriginal.Width; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(value, mOriginal.Width))
                {
                    mTemplate = new AreaLoad(mOriginal);
                    mTemplate.Width = value;
                }
            }
        }

        /// <summary>
        /// Named Height in code but shown as the Y width. SectionHeight reads it for every shape
        /// other than circles and rings.
        /// </summary>
        [Category("Size")]
        [DisplayName("Width-Y")]
        [Description("Width of this load in the Y direction.")]
        [Units(IXRARIX.Core.Units.ETUnit.LENGTH_LARGE_UNIT, IXRARIX.Core.Units.ETUnitRange.POSITIVE_VALUE)]
        public double Height
        {
            get { return mOriginal.Height; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(value, mOriginal.Height))
                {
                    mTemplate = new AreaLoad(mOriginal);
                    mTemplate.Height = value;
                }
            }
        }

        [Category("Size")]
        [DisplayName("Thickness")]
        [Description("The thickness of this tube or ring.")]
        [Units(IXRARIX.Core.Units.ETUnit.LENGTH_LARGE_UNIT, IXRARIX.Core.Units.ETUnitRange.POSITIVE_VALUE)]
        public double Thickness
        {
            get { return mOriginal.Thickness; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(value, mOriginal.Thickness))
                {
                    mTemplate = new AreaLoad(mOriginal);
                    mTemplate.Thickness = value;
                }
            }
        }

        [Category("Location")]
        [DisplayName("X Center")]
        [Description("X coordiate of the center of this load.")]
        [Units(IXRARIX.Core.Units.ETUnit.LENGTH_LARGE_UNIT)]
        public double CenterX
        {
            // Reads Center directly, so the original needs a centre whenever this row is read.
            get { return mOriginal.Center.X; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(value, mOriginal.Center.X))
                {
                    mTemplate = new AreaLoad(mOriginal);
                    // The changed coordinate is written into a new Point3D built from the original
                    // centre, and only that point is given to the template.
                    Point3D pt = new Point3D(mOriginal.Center);
                    pt.X = value;
                    mTemplate.Center = pt;
                }
            }
        }

        [Category("Location")]
        [DisplayName("Y Center")]
        [Description("Y coordiate of the center of this load.")]
        [Units(IXRARIX.Core.Units.ETUnit.LENGTH_LARGE_UNIT)]
        public double CenterY
        {
            get { return mOriginal.Center.Y; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(value, mOriginal.Center.Y))
                {
                    mTemplate = new AreaLoad(mOriginal);
                    Point3D pt = new Point3D(mOriginal.Center);
                    pt.Y = value;
                    mTemplate.Center = pt;
                }
            }
        }

        [Category("Location")]
        [DisplayName("Left")]
        [Description("X coordiate of the left edge of this load.")]
        [Units(IXRARIX.Core.Units.ETUnit.LENGTH_LARGE_UNIT)]
        public double Left
        {
            // The left edge is the centre minus half the extent; a centre X of 10 with a width of
            // 4 gives 8.
            get { return mOriginal.Center.X - SectionWidth / 2.0; }
            set
            {
                mTemplate = null;
                // Compared against the computed edge, because no edge value is stored.
                if (!DoubleUtility.Equals(value, Left))
                {
                    mTemplate = new AreaLoad(mOriginal);
                    Point3D pt = new Point3D(mOriginal.Center);
                    // Solving the getter for the centre keeps the size fixed and moves the load.
                    // Setting Left to 6 with a width of 4 puts the centre at 8, so Right becomes
                    // 10.
                    pt.X = value + SectionWidth / 2.0;
                    mTemplate.Center = pt;
                }
            }
        }

        [Category("Location")]
        [DisplayName("Right")]
        [Description("X coordinate of the right edge of this load.")]
        [Units(IXRARIX.Core.Units.ETUnit.LENGTH_LARGE_UNIT)]
        public double Right
        {
            get { return mOriginal.Center.X + SectionWidth / 2.0; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(value, Right))
                {
                    mTemplate = new AreaLoad(mOriginal);
                    Point3D pt = new Point3D(mOriginal.Center);
                    pt.X = value - SectionWidth / 2.0;
                    mTemplate.Center = pt;
                }
            }
        }

        [Category("Location")]
        [DisplayName("Top")]
        [Description("Y coordiate of the top edge of this load.")]
        [Units(IXRARIX.Core.Units.ETUnit.LENGTH_LARGE_UNIT)]
        public double Top
        {
            // Top is the centre plus half the height, so larger Y is higher. Bottom below
            // subtracts the same half-height.
            get { return mOriginal.Center.Y + SectionHeight / 2.0; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(value, Top))
                {
                    mTemplate = new AreaLoad(mOriginal);
                    Point3D pt = new Point3D(mOriginal.Center);
                    // Inverse of the getter: centre Y = Top minus half the height; for example,
                    // Top 12 with height 4 gives a centre of 10.
                    pt.Y = value - SectionHeight / 2.0;
                    mTemplate.Center = pt;
                }
            }
        }

        [Category("Location")]
        [DisplayName("Botom")]
        [Description("Y coordiate of the bottom edge of this load.")]
        [Units(IXRARIX.Core.Units.ETUnit.LENGTH_LARGE_UNIT)]
        public double Bottom
        {
            get { return mOriginal.Center.Y - SectionHeight / 2.0; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(value, Bottom))
                {
                    mTemplate = new AreaLoad(mOriginal);
                    Point3D pt = new Point3D(mOriginal.Center);
                    // Bottom plus half the height; Bottom 8 with height 4 also gives a centre of
                    // 10.
                    pt.Y = value + SectionHeight / 2.0;
                    mTemplate.Center = pt;
                }
            }
        }

        /// <summary>
        /// Hidden from the inspector; gives callers the wrapped load itself.
        /// </summary>
        [Browsable(false)]
        // wrapped load
        public AreaLoad WrappedLoad
        {
            get { return mOriginal; }
        }

        /// <summary>
        /// Null when no edit is pending; otherwise a copy of the original with the one latest
        /// change.
        /// </summary>
        [Browsable(false)]
        // template for modifications
        public AreaLoad Template
        {
            get { return mTemplate; }
        }

        /// <summary>
        /// Drops the pending edit; the original is untouched either way.
        /// </summary>
        public void ResetTemplate()
        {
            mTemplate = null;
        }

        /// <summary>
        /// Horizontal extent used by the four edge properties: the diameter for circles and rings,
        /// otherwise Width.
        /// </summary>
        private double SectionWidth
        {
            get
            {
                // A radius of 3 gives an extent of 6 in both directions.
                if (mOriginal.Type == AreaLoad.AreaLoadType.Circle || mOriginal.Type == AreaLoad.AreaLoadType.Ring)
                {
                    return mOriginal.Radius * 2.0;
                }
                return mOriginal.Width;
            }
        }

        private double SectionHeight
        {
            get
            {
                if (mOriginal.Type == AreaLoad.AreaLoadType.Circle || mOriginal.Type == AreaLoad.AreaLoadType.Ring)
                {
                    return mOriginal.Radius * 2.0;
                }
                return mOriginal.Height;
            }
        }

        /// <summary>
        /// Display names for the six shape kinds listed, handed out by EnumConverter for the Type
        /// property.
        /// </summary>
        static Dictionary<string, System.Enum> areaLoadTypeMap = new Dictionary<string, System.Enum>()
        {
            { "Circular Load", AreaLoad.AreaLoadType.Circle },
            { "Rectangular Load", AreaLoad.AreaLoadType.Rectangle },
            { "Single Boundary", AreaLoad.AreaLoadType.AreaSpecificLoad },
            { "Ring Load", AreaLoad.AreaLoadType.Ring },
            { "Tube Load", AreaLoad.AreaLoadType.Tube },
            { "All Boundaries", AreaLoad.AreaLoadType.AllBoundariesLoad },
        };

        /// <summary>
        /// Matches on property names as strings, so renaming Type or LoadType also means changing
        /// these checks. Any other name gets null.
        /// </summary>
        public override IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
        {
            if (propertyName == "Type")
                return areaLoadTypeMap;
            if (propertyName == "LoadType")
                return areaPressureLoadTypeMap;
            return null;
        }

        /// <summary>
        /// Decides each row from the original's current Type and PressureLoadType. Rows therefore
        /// change when the original changes, not when a template is made.
        /// </summary>
        public override bool Visible(string propertyName, string categoryName)
        {
            switch (propertyName)
            {
                case "InspectorOverturningMomentX":
                case "InspectorOverturningMomentY":
                    return true;
                case "LoadResultant":
                    return true;
                case "LoadType":
                case "Type":
                case "LoadArea":
                    return true;
                // Uniform pressure shows the single value row. The linear kinds show the start and
                // end pressures and their coordinates instead, so only one of the two sets is
                // visible.
                case "InspectorW":
                    return mOriginal.PressureLoadType == AreaLoad.PressureType.Uniform;

                case "InspectorWStart":
                case "InspectorWEnd":
                    return mOriginal.PressureLoadType != AreaLoad.PressureType.Uniform;
                case "InspectorXStart":
                case "InspectorXEnd":
                    return mOriginal.PressureLoadType != AreaLoad.PressureType.Uniform;

                // Circles and rings are sized by radius and rectangles and tubes by the two
                // widths. Only rings and tubes show a thickness.
                case "Radius":
                    return mOriginal.Type == AreaLoad.AreaLoadType.Circle || mOriginal.Type == AreaLoad.AreaLoadType.Ring;
                case "Width":
                case "Height":
                    return mOriginal.Type == AreaLoad.AreaLoadType.Rectangle || mOriginal.Type == AreaLoad.AreaLoadType.Tube;

                // Centre and edge rows are hidden for the two boundary-based kinds and shown for
                // the other shapes.
                case "CenterX":
                case "CenterY":
                case "Top":
                case "Bottom":
                case "Left":
                case "Right":
                    return mOriginal.Type != AreaLoad.AreaLoadType.AllBoundariesLoad && mOriginal.Type != AreaLoad.AreaLoadType.AreaSpecificLoad;

                case "Thickness":
                    return mOriginal.Type == AreaLoad.AreaLoadType.Tube || mOriginal.Type == AreaLoad.AreaLoadType.Ring;

                // A property name not listed above raises a debug assertion and then falls to the
                // base class, so any new property needs a case here.
                default:
                    Debugging.AssertCondition(false, "propert in UIAreaLoad");
                    break;
            }
            return base.Visible(propertyName, categoryName);
        }
    }
}
