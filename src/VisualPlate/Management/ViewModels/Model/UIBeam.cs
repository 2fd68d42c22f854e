/*
 * Presents one line stiffener member for editing in a property grid and turns each edit into a
 * pending change instead of altering the member. Setters build a copy of the member in Template, a
 * cloned base shape in SectionTemplate, or raise a flag asking for the blob dialog or
 * ShapeBuilder. The setters that copy the member first set Template back to null, so only the
 * latest such edit is held. The caller reads these, applies them, and calls ClearTemplates, which
 * also rebinds both end location wrappers to the current member's nodes.
 */
namespace IXRARIX.VisualPlate.Management.ViewModels.Model
{
    using IXRARIX.Data;
    using IXRARIX.Data.Materials;
    using IXRARIX.Data.Shapes;
    using IXRARIX.VisualPlate.Data.Loads;
    using IXRARIX.VisualPlate.Data.Structure;
    using IXRARIX.Core.Interfaces;
    using IXRARIX.Core.Units;
    using IXRARIX.Core.Utility;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Linq;
    using System;
    using IXRARIX.Core.Utility.Reflection;

    [DisplayName("Line Stiffener")]
    public class UIBeam : UIObject, IUIMember
    {
        /// <summary>
        /// For a template, missing end nodes are created and coincident ends are pulled apart so
        /// the template has a usable length; the two locations then wrap the member's nodes,
        /// labelled Start and End.
        /// </summary>
        public UIBeam(Member m, LoadCase currentCase, bool isTemplate = false)
        {
            Debugging.AssertObject(m, "member sent to UIBeam");

            mOriginal = m;
            mTemplate = null;
            mIsTemplate = isTemplate;

            if (mIsTemplate && m.Node1 == null)
            {
                m.Node1 = new Node();
            }

            if (mIsTemplate && m.Node2 == null)
            {
                m.Node2 = new Node();
            }

            // Ends whose squared distance is below 1E-3 count as coincident; e.g. with both nodes
            // at X = 0, Node2.X becomes 1000, while Node2's other coordinates stay as they were.
            if (mIsTemplate && m.Node1.DistanceSquaredTo(m.Node2) < 1E-3)
                m.Node2.X = m.Node1.X + 1000.0;

            mUILocation1 = new UILocation(m.Node1, "Start");
            mUILocation2 = new UILocation(m.Node2, "End");
        }

        /// <summary>
        /// Replaces the wrapped member only; the location wrappers keep the old nodes until
        /// ClearTemplates rebinds them.
        /// </summary>
        public void Update(Member m)
        {
            mOriginal = m;
        }

        /// <summary>
        /// Unlike the property setters, both Update overloads write the section straight into the
        /// wrapped member; an ISection is wrapped together with the current section into a new
        /// MemberSection.
        /// </summary>
        public void Update(ISection section)
        {
            MemberSection wrappedSection = new MemberSection(mOriginal.Section, section);
            mOriginal.Section = wrappedSection;
        }

        public void Update(MemberSection section)
        {
            mOriginal.Section = section;
        }

        [Description("Enter a descriptive name for the stiffener.  Good names help you locate and sort results and filter graphic views.")]
        [Category("General")]
        [DisplayName("Name")]
        public string Name
        {
            get { return mOriginal.Name; }
            // Only a differing name creates a template copy; assigning the current name leaves
            // Template null, which reads as no change.
            set
            {
                mTemplate = null;
                if (value != Name)
                {
                    mTemplate = new Member(mOriginal);
                    mTemplate.Name = value;
                }
            }
        }

        [Description("Selects the source to use for the stiffener cross-section.")]
        [DisplayName("Source")]
        [Category("Shape")]
        [StringComboBox()]
        public string Source
        {
            // Custom blobs are shown by their own section name and every other source by its
            // display text, so the value matches an entry offered by StringDropDownOptions.
            get
            {
                ShapeSource source = mOriginal.Section.Source;
                if (source == ShapeSource.CustomBlob)
                    return mOriginal.Section.SectionName;
                else
                    return MemberSection.ShapeSourceDisplay[source];
            }
            set
            {
                // The text is matched in order as a source display name, the custom blob entry,
                // the ShapeBuilder entry, or else a section name of an existing line stiffener.
                // All pending state is cleared first, so reselecting the current source leaves
                // nothing pending.
                string newSource = value;
                mTemplate = null;
                mSectionTemplate = null;
                mNeedBlobDialog = false;
                mNeedShapeBuilder = false;

                if (Source != newSource)
                {
                    // A known source gets its default section, and only a clone of that section's
                    // base shape is kept as the pending section.
                    if (MemberSection.ShapeSourceMap.ContainsKey(newSource))
                    {
                        ShapeSource src = MemberSection.ShapeSourceMap[newSource];
                        MemberSection section = MemberSection.CreateDefault(src);
                        Debugging.CheckCondition(src != ShapeSource.CustomBlob);
                        mSectionTemplate = section.CloneOfBaseShape();
                    }
                    else if (newSource == ("<Add Custom Blob...>"))
                    {
                        // This text and the ShapeBuilder text must equal the entries added in
                        // StringDropDownOptions; opening the dialog is left to whoever reads
                        // NeedBlobDialog.
                        mNeedBlobDialog = true;
                    }
                    else if (newSource == ("<ShapeBuilder...>"))
                    {
                        mNeedShapeBuilder = true;
                    }
                    else
                    {
                        // Any other text is taken as a section name from the model's line
                        // stiffeners; when several share the name, the first one found supplies
                        // the shape.
                        Member m = VP.Controller.Project.Model.LineStiffeners.FirstOrDefault(
                            (bm) =>
                            {
                                return bm.Section.SectionName == newSource;
                            }
                        );
                        Debugging.CheckCondition(m != null);
                        if (m != null)
                        {
                            mSectionTemplate = m.Section.CloneOfBaseShape();
                        }
                    }
                }
            }
        }

        [DisplayName("Parametric Shape")]
        [DialogControl()]
        [Description(@"Parametric shapes are standard shapes that allow you to define the 
dimensions.  They are often used for concrete analysis.")]
        [Category("Shape")]
        public string ParametricShape { get { return mOriginal.Section.SectionName; } }

        [Description(@"Selects the database shape to use.  These shapes are derived from 
industry-standardtables.  The shapes are loosely related to material 
type, but in VisualPlate, materialis specified separately.")]
        [DialogControl()]
        [DisplayName("Type")]
        [Category("Shape")]
        public string DatabaseShape { get { return mOriginal.Section.SectionName; } }

        [DisplayName("Custom Blob")]
        [Category("Shape")]
        [Description(@"Custom blobs let you define the properties of a cross section without defining 
its dimensions.You should consider using IXRARIX ShapeBuilder to create a custom 
named shape that persists for other projects and may also work for design unity 
checks.  There are many limitations to custom blob members, as you cannot 
taper them or design them, and they are available in the acitve project only.")]
        [DialogControl()]
        public string BlobShape => mOriginal.Section.SectionName;

        [Description(@"Select a predefined material from the material database.  Common materials have 
default properties.  Some materials allow you to specify strengths or other properties.")]
        [DisplayName("Name")]
        [Category("Material")]
        [DialogControl()]
        public string Material { get { return mOriginal.Material.ShortName; } }


        public Material GetMaterial()
        {
            return mOriginal.Material;
        }

        /// <summary>
        /// Always builds a template copy, even for the material already assigned, replacing any
        /// pending copy.
        /// </summary>
        public void SetMaterial(Material mat)
        {
            mTemplate = new Member(mOriginal);
            mTemplate.Material = mat;
        }

        [Description("Vertical location (Global-Z) of the stiffener center of gravity relative to the centerline of the plate model.")]
        [DisplayName("Vertical Offset")]
        [Category("Shape")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.ANY_VALUE)]
        public double Offset
        {
            get { return mOriginal.OffsetZ; }
            // The comparison is exact, so any differing value, however small, yields a template.
            set
            {
                mTemplate = null;
                if (value != mOriginal.OffsetZ)
                {
                    mTemplate = new Member(mOriginal);
                    mTemplate.OffsetZ = value;
                }
            }

        }

        [Description(@"Rotates the stiffener's local coordinate system about the local x axis.  
The sign convention follows the right-hand-rule.  Certain loads 
and results are defined with respect to the local coordinate system.
For most shapes leaving the rotation angle zero will result in the
member being loaded and bent about its strong axis.  Some shapes have
principal axes that are not aligned with geometric axes and to bend
the shape about its geometric axes, this rotation angle should equal 
the principal axis angle.")]
        [DisplayName("Rotation")]
        [Category("Shape")]
        [Units(ETUnit.ANGLE_UNIT, ETUnitRange.ANY_VALUE)]
        public double Theta
        {
            get { return mOriginal.Theta; }
            set
            {
                mTemplate = null;
                // Compared through DoubleUtility.Equals rather than with != as Offset is.
                if (!DoubleUtility.Equals(value, Theta))
                {
                    mTemplate = new Member(mOriginal);
                    mTemplate.Theta = value;
                }
            }
        }

        [Description(@"Angle between the section's geometric x axis, and its major principal axis (ccw +). 
Helpful for aligning unsymmetric shapes.")]
        [DisplayName("Principal Angle")]
        [Category("Shape")]
        [Units(ETUnit.ANGLE_UNIT)]
        public double PrincipalAngle
        {
            get
            {
                return mOriginal.Section.PrincipalAngle;
            }

        }

        [Description("Moment of inertia about the member's local Y axis (includes offset).")]
        [Category("Shape")]
        [Units(ETUnit.INERTIA_UNIT)]
        public double Iy { get { return mOriginal.Iy; } }


        [Description("Moment of inertia about the member's local Z axis (includes offset).")]
        [Category("Shape")]
        [Units(ETUnit.INERTIA_UNIT)]
        public double Iz { get { return mOriginal.Iz; } }

        public UILocation Location1
        {
            get { return mUILocation1; }
        }

        public UILocation Location2
        {
            get { return mUILocation2; }
        }


        [Description("Total length of the stiffener, defined by the end point locations.")]
        [DisplayName("Length")]
        [Category("General")]
        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double BeamLength { get { return mOriginal.Length; } }

        [Description(@"Indicates whether or not the wall self-weight needs to be added in addition to the applied loads in all calculations.")]
        [DisplayName("Add Self Weight")]
        [Category("General")]
        [BooleanText("Yes", "No")]
        public bool NeedSelfWeight
        {
            get { return mOriginal.NeedSelfWeight; }
            set
            {
                mTemplate = null;
                if (value != NeedSelfWeight)
                {
                    mTemplate = new Member(mOriginal);
                    mTemplate.NeedSelfWeight = value;
                }
            }
        }

        [Browsable(false)]
        public Member WrappedMember
        {
            get { return mOriginal; }
        }

        [Browsable(false)]
        public Member Template => mTemplate;

        /// <summary>
        /// Drops every pending change, including the end location templates, and rebinds the
        /// location wrappers to the wrapped member's current nodes, which matters after
        /// Update(Member) has swapped the member.
        /// </summary>
        public void ClearTemplates()
        {
            mTemplate = null;
            mUILocation1.Template = null;
            mUILocation2.Template = null;
            mUILocation1.Wrapped = mOriginal.Node1;
            mUILocation2.Wrapped = mOriginal.Node2;
            mSectionTemplate = null;
            mNeedBlobDialog = false;
            mNeedShapeBuilder = false;
        }

        [Browsable(false)]
        public ISection SectionTemplate { get { return mSectionTemplate; } }

        [Browsable(false)]
        public bool NeedBlobDialog { get { return mNeedBlobDialog; } }

        [Browsable(false)]
        public bool NeedShapeBuilder { get { return mNeedShapeBuilder; } }

        /// <summary>
        /// Source options are every shape source display name, with custom blob replaced by its add
        /// entry, then the ShapeBuilder entry, then up to five section names from the model's line
        /// stiffeners, skipping rigid links.
        /// </summary>
        public override IReadOnlyList<string> StringDropDownOptions(string propertyName)
        {
            if (propertyName == ("Source"))
            {
                var rval = new List<string>();
                foreach (var kvp in MemberSection.ShapeSourceDisplay)
                {
                    if (kvp.Key == ShapeSource.CustomBlob)
                        rval.Add("<Add Custom Blob...>");
                    else
                        rval.Add(kvp.Value);
                }
                rval.Add("<ShapeBuilder...>");
                {
                    // Reverse then Take(5) lists the last five stiffeners first; e.g. sections A
                    // to F in model order give F, E, D, C, B. Names may repeat when stiffeners
                    // share a section name.
                    var modelSections =
                        VP.Controller.Project.Model.LineStiffeners.Select(bm => bm.Section).Where(s => s.Source != ShapeSource.RigidLink).Reverse().Take(5);
                    foreach (MemberSection s in modelSections)
                    {
                        rval.Add(s.SectionName);
                    }
                }
                return rval;
            }

            return base.StringDropDownOptions(propertyName);
        }

        /// <summary>
        /// Shape name rows appear only for the matching source, Length and Weight rows are hidden
        /// for templates, the principal angle shows only when nonzero, and all other properties
        /// stay visible.
        /// </summary>
        public override bool Visible(string propertyName, string categoryName)
        {
            bool retVal = true;
            if (!retVal)
            {
                return retVal;
            }

            switch (propertyName)
            {
                case "ParametricShape":
                    retVal = mOriginal.Section.Source == ShapeSource.StandardParametric;
                    break;
                case "DatabaseShape":
                    retVal = mOriginal.Section.Source == ShapeSource.DatabaseShape;
                    break;
                case "BlobShape":
                    retVal = mOriginal.Section.Source == ShapeSource.CustomBlob;
                    break;
                case "Length":
                case "Weight":
                    retVal = !mIsTemplate;
                    break;
                case "PrincipalAngle":
                    retVal = DoubleUtility.NotZero(PrincipalAngle);
                    break;
                case "NeedSelfWeight":
                    return true;
            }
            return retVal;
        }

        /// <summary>
        /// Template instances relabel Name as Name Prefix.
        /// </summary>
        public override string DisplayName(string propertyName)
        {
            if (mIsTemplate && propertyName == ("Name"))
                return "Name Prefix";
            return base.DisplayName(propertyName);
        }

        public override bool IsPropertyReadOnly(string propertyName)
        {
            return base.IsPropertyReadOnly(propertyName);
        }

        /// <summary>
        /// The member being presented; reads come from it and the property setters leave it
        /// unchanged.
        /// </summary>
        private Member mOriginal;
        /// <summary>
        /// Pending edited copy of mOriginal, or null when nothing is pending.
        /// </summary>
        private Member mTemplate;
        private UILocation mUILocation1;
        private UILocation mUILocation2;
        private ISection mSectionTemplate; // a clone of the base shape for a member section to-be
        /// <summary>
        /// Request flags set only by the Source setter; every Source assignment and ClearTemplates
        /// clear them.
        /// </summary>
        private bool mNeedBlobDialog;
        private bool mNeedShapeBuilder;
        /// <summary>
        /// Fixed at construction; it changes node setup, Length and Weight visibility and the Name
        /// label.
        /// </summary>
        private bool mIsTemplate;
    }
}
