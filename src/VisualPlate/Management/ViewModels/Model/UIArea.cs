/*
 * Wraps an Area so its settings can be shown and edited in a property grid, with category,
 * description and unit attributes on each property. Getters read the wrapped area, but setters
 * never change it: each setter copies the original into mTemplate and applies the one change
 * there, which the caller reads through Template. The wrapped area is only replaced when Update is
 * called. The boundary's center and its mesh settings are wrapped in their own UI objects, which
 * keep their own templates. Visible hides properties by shape type, hole flag and support kind,
 * and EnumConverter supplies display-text maps for Type and Support.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;
using System.ComponentModel;
using IXRARIX.Core.Interfaces;
using System.Drawing.Design;

namespace IXRARIX.VisualPlate.Management.ViewModels.Model
{
    [DisplayName("Model Boundary")]
    public class UIArea : UIObject
    {
        /// <summary>
        /// The area currently on display. The property setters never write to it; only Update and
        /// UpdateMesh change it.
        /// </summary>
        private Area mOriginal;
        /// <summary>
        /// An edited copy of mOriginal holding one pending change, or null when there is none. It
        /// is exposed through Template.
        /// </summary>
        private Area mTemplate;

        /// <summary>
        /// Created once from the original area's mesh. UpdateMesh refreshes this object in place
        /// rather than replacing it.
        /// </summary>
        private readonly UIMeshSettings mUIMesh;

        private List<string> mSpanDirection = new List<string>();

        /// <summary>
        /// Wraps the center vertex. TemplateCenter reads the pending edit from this wrapper's own
        /// Template.
        /// </summary>
        private UILocation mUILocation;

        /// <summary>
        /// Maps display text to shape values. EnumConverter returns it for the "Type" property.
        /// </summary>
        public static Dictionary<string, Enum> mShapeMap = new Dictionary<string, Enum>
        {
            { "User Drawn",         Area.AreaType.CustomizedVertexList },
            { "Rectangle",          Area.AreaType.Rectangle },
            { "Circle",             Area.AreaType.Circle },
            { "Polygon",            Area.AreaType.EqualSidedPolygon }
        };

        /// <summary>
        /// Maps display text to support values. EnumConverter returns it for the "Support"
        /// property.
        /// </summary>
        public static Dictionary<string, Enum> mSupportMap = new Dictionary<string, Enum> {
            { "None",Area.AreaSupport.None},
            { "Rigid",Area.AreaSupport.Rigid},
            { "Flexible",Area.AreaSupport.Flexible},
        };

        public UIArea(Area a)
        {
            // The area is checked here because the lines below dereference it straight away.
            Debugging.AssertObject(a, "area sent to UIArea");
            this.mOriginal = a;
            mUIMesh = new UIMeshSettings(mOriginal.Mesh);
            // When the area has no explicit Center, a new vertex named "Center" is built at the
            // centroid, so the location editor always has a point. This code does not assign it
            // back to the area.
            var center = mOriginal.Center == null ? new Vertex("Center", mOriginal.Centroid) : mOriginal.Center;
            mUILocation = new UILocation(center, "Center");
            // A fresh wrapper starts with no pending edit.
            mTemplate = null;
        }

        [Category("General")]
        [Description("Enter a descriptive name for the model boundary.  Good names make it easier to keep track of results.")]
        public string Name 
        { 
            get => mOriginal.Name; 
            set 
            {
                // The template is cleared first, so entering the current name leaves Template
                // null. Any pending edit to another property is also dropped, so at most one
                // change is pending at a time.
                mTemplate = null;
                if (value != this.Name)
                {
                    // The new name goes to a copy built from the original, so mOriginal and the
                    // displayed value stay the same until Update swaps in an area.
                    mTemplate = new Area(mOriginal);
                    mTemplate.Name = value;
                }
            }
        }

        [DisplayName("Hole?")]
        [BooleanText("Yes", "No")]
        [Category("General")]
        [Description("Is this boundary to be treated as a hole?")]
        public bool IsHole 
        { 
            get => mOriginal.IsHole; 
            set 
            {
                mTemplate = null;
                if(value != this.IsHole)
                {
                    this.mTemplate = new Area(mOriginal);
                    mTemplate.IsHole = value;
                }
            } 
        }

        private bool TryParse(string value, out Vertex vert)
        {
            // Finds a vertex whose ToString text equals value, and the first match wins. With no
            // match or no vertices, vert is null and the method returns false.
            vert = mOriginal.Vertices.FirstOrDefault(v => v.ToString() == value);
            return vert != null;
        }

        [Description("The shape of the model boundary.")]
        [DisplayName("Shape Type")]
        [Category("Boundary Size & Shape")]
        public Area.AreaType Type 
        { 
            get => mOriginal.Type; 
        }

        [Category("Boundary Size & Shape")]
        [Description("Hight of the model boundary in the global Y direction.")]
        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [DisplayName("Height")]
        public double Height 
        { 
            get => mOriginal.Height; 
            set 
            {
                mTemplate = null;
                // If value counts as equal to the current height under DoubleUtility.Equals, no
                // template is made. Any other value produces a copy carrying the new height.
                if(!DoubleUtility.Equals(value, this.Height))
                {
                    mTemplate = new Area(mOriginal);
                    mTemplate.Height = value;
                }
            } 
        }

        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("Width of the model boundary in the global X direction.")]
        [Category("Boundary Size & Shape")]
        [DisplayName("Width")]
        public double Width 
        { 
            get => mOriginal.Width;

            set 
            {
                mTemplate = null;
                if(!DoubleUtility.Equals(value, this.Width))
                {
                    mTemplate = new Area(this.mOriginal);
                    mTemplate.Width = value;
                }
            } 
        }

        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("Radius of the model boundary.")]
        [DisplayName("Radius")]
        [Category("Boundary Size & Shape")]
        public double Radius 
        { 
            get => mOriginal.Radius; 
            set 
            {
                mTemplate = null;
                if(!DoubleUtility.Equals(value, this.Radius))
                {
                    mTemplate = new Area(mOriginal);
                    mTemplate.Radius = value;
                }
            }
        }

        [Category("Boundary Size & Shape")]
        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("Single side length of the polygon boundary.")]
        [DisplayName("Side Length")]
        public double SideLength 
        { 
            get => mOriginal.SideLength;
            set 
            {
                mTemplate = null;
                if(!DoubleUtility.Equals(value, this.SideLength))
                {
                    this.mTemplate = new Area(mOriginal);
                    mTemplate.SideLength = value;
                }
            } 
        }

        [Category("Boundary Size & Shape")]
        [IntValueRange(10, 3)]
        [DisplayName("Sides")]
        [Description("Number of sides the polyhon has.")]
        public int Sides 
        { 
            get => mOriginal.SideCount; 
            set 
            {
                mTemplate = null;
                // Both ints are widened to double for the comparison. For example, going from 5
                // sides to 6 differs, so a template with SideCount 6 is made.
                if(!DoubleUtility.Equals(value, this.Sides))
                {
                    mTemplate = new Area(mOriginal);
                    mTemplate.SideCount = value;
                }
            }
        }

        [Description("Rotation angle for the local coordiante system of the polygon.")]
        [IntValueRange(10,3)]
        [Units(ETUnit.ANGLE_UNIT, ETUnitRange.ANY_VALUE)]
        [Category("Boundary Size & Shape")]
        [DisplayName("Theta")]
        public double Theta 
        { 
            get => this.mOriginal.Theta; 
            set 
            {
                mTemplate = null;
                if(!DoubleUtility.Equals(value, this.Theta))
                {
                    mTemplate = new Area(mOriginal);
                    mTemplate.Theta = value;
                }
            }
        }

        [DisplayName("Support Type")]
        [Category("Full Area Support")]
        [Description("The type of support to apply to the entire \r\nboundary area.  This can be used to model a\r\nbearing type support.")]
        public Area.AreaSupport Support
        { 
            get => mOriginal.Support;
            set 
            {
                // Unlike the other setters, this one neither clears nor compares first. A template
                // is built even when value equals the current support.
                mTemplate = new Area(mOriginal);
                mTemplate.Support = value;
            }
        }

        [Description("The stiffness of the supporting media.  For\r\na soil type bearing this would be the subgrade\r\nmodulus.  It has units of force/length per \r\nsupported area or force per length cubed.")]
        [Units(ETUnit.DENSITY_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [DisplayName("Support Stiffness")]
        [Category("Full Area Support")]
        public double SupportSubgrade 
        { 
            get => mOriginal.SupportSubgrade; 
            set 
            {
                mTemplate = null;
                // Same clear-then-compare pattern as the size setters. Setting the current
                // stiffness leaves no pending edit.
                if(!DoubleUtility.Equals(value, this.SupportSubgrade))
                {
                    mTemplate = new Area(mOriginal);
                    mTemplate.SupportSubgrade = value;
                }
            }
        }

        /// <summary>
        /// Read-only: the location wrapper is made in the constructor and never replaced.
        /// </summary>
        public UILocation Location { get => this.mUILocation; }

        public UIMeshSettings MeshSettings { get => mUIMesh; }

        [Category("Information")]
        [Description("Shows the gross area of the selected area.")]
        [DisplayName("Gross Area")]
        [Units(IXRARIX.Core.Units.ETUnit.AREA_LARGE_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double GrossArea
        {
            get => mOriginal.NetArea;
        }

        [Category("Information")]
        [Description("Shows the centroid of the selected area.")]
        [Units(IXRARIX.Core.Units.ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.ANY_VALUE)]
        [DisplayName("Centroid")]
        public string Centroid 
        { 
            get 
            { 
                IPoint3D centroid = mOriginal.Centroid;
                // Only the Z value carries the unit label, so the text reads as one coordinate
                // triple with a single unit at the end; the numbers carry no thousands separator.
                return $"({IPoint3DExtensions.PrintLength(centroid.X)}, {IPoint3DExtensions.PrintLength(centroid.Y)}"
                    + $", {IPoint3DExtensions.PrintLength(centroid.Z, ETShowUnit.SHOW_UNIT)})"; 
            } 
        }

        [Browsable(false)]
        public Area WrappedArea { get => mOriginal; }

        [Browsable(false)]
        public Area Template { get => mTemplate; }

        /// <summary>
        /// Only mOriginal is swapped. mTemplate, the mesh wrapper and the location wrapper keep
        /// their state, so a pending template still reflects the earlier area until ClearTemplates
        /// runs.
        /// </summary>
        public void Update(Area area) 
        { 
            this.mOriginal = area;
        }

        public void UpdateMesh(MeshSettings mesh)
        {
            // Unlike the property setters, this writes straight to the wrapped area. The mesh
            // wrapper is then refreshed so both hold the same settings.
            this.mOriginal.Mesh = mesh;
            this.mUIMesh.Update(mesh);
        }

        [Browsable(false)]
        public Vertex TemplateCenter 
        {
            get
            {
                // A location template that is not a Vertex yields null through the as cast, the
                // same result as having no template.
                if (this.mUILocation.Template != null)
                {
                    return this.mUILocation.Template as Vertex;
                }
                return null;
            }
        }

        /// <summary>
        /// Clears the area and mesh templates. The location wrapper's template is left as it is.
        /// </summary>
        public void ClearTemplates()
        {
            this.mTemplate = null;
            this.mUIMesh.Template = null;
        }

        override public bool Visible(string propertyName, string categoryName)
        {
            // In the "Analysis Info." and "Loading" categories, a hole hides every property. A
            // non-hole falls through to the per-property checks below.
            if (categoryName == "Analysis Info." || categoryName == "Loading") if (this.IsHole) return false;
            // Each shape-specific property is shown only for its shapes. For example, Radius shows
            // for Circle and EqualSidedPolygon, Theta for EqualSidedPolygon and Rectangle,
            // Location for all but user-drawn, and SupportSubgrade only when Support is Flexible.
            if (propertyName == "Width" || propertyName == "Height") return Type == IXRARIX.VisualPlate.Data.Structure.Area.AreaType.Rectangle;
            else if (propertyName == "Radius") return Type == IXRARIX.VisualPlate.Data.Structure.Area.AreaType.Circle || Type == IXRARIX.VisualPlate.Data.Structure.Area.AreaType.EqualSidedPolygon;
            else if (propertyName == "Location") return Type != IXRARIX.VisualPlate.Data.Structure.Area.AreaType.CustomizedVertexList;
            else if (propertyName == "SideLength") return Type == IXRARIX.VisualPlate.Data.Structure.Area.AreaType.EqualSidedPolygon;
            else if (propertyName == "Sides") return Type == IXRARIX.VisualPlate.Data.Structure.Area.AreaType.EqualSidedPolygon;
            else if (propertyName == "Theta") return Type == IXRARIX.VisualPlate.Data.Structure.Area.AreaType.EqualSidedPolygon || Type == IXRARIX.VisualPlate.Data.Structure.Area.AreaType.Rectangle;
            else if (propertyName == "MeshSettings") return !this.IsHole;
            else if (propertyName == "SupportSubgrade") return this.Support == Area.AreaSupport.Flexible;
            // Properties not named above, such as Name, are left to the base class.
            return base.Visible(propertyName, categoryName);
        }

        override public IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
        {
            // Any property other than Type and Support gets null, meaning there is no display-text
            // map for it.
            if (propertyName == "Type") return mShapeMap;
            if (propertyName == "Support") return mSupportMap;
            return null;
        }

    }
}
