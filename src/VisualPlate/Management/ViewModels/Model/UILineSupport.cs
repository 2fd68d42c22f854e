/*
 * Presents a Member as a line support in a property grid. Edits to name, support type and spring
 * stiffness are not written to the member. Instead each setter puts a copy of the wrapped member,
 * carrying the change, into Template, which a caller reads and ClearTemplates discards. The two
 * end points are exposed through UILocation wrappers over the member's nodes. When built as a
 * template, the member gets two distinct nodes, Length is hidden and Name is shown as a name
 * prefix.
 */
using System.Collections.Generic;
using System.ComponentModel;
using IXRARIX.Data;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Geometry;

namespace IXRARIX.VisualPlate.Management.ViewModels.Model
{
    [DisplayName("Line Support")]
    public class UILineSupport : UIObject, IUIMember
    {
        private Member mOriginal;
        private Member mTemplate;
        private bool mIsTemplate;

        public UILineSupport(Member m, LoadCase currentCase, bool isTemplate = false)
        {
            Debugging.AssertObject(m, "member sent to UILineSupport");
            mOriginal = m;
            mTemplate = null;
            mIsTemplate = isTemplate;
            // For a template, missing nodes are created. Nearly coincident nodes (squared distance
            // under 1e-3) are pulled apart by placing Node2 1000 units along X from Node1, so two
            // nodes both at (0,0) end up at (0,0) and (1000,0). These steps change the member
            // passed in.
            if (mIsTemplate && m.Node1 == null) { m.Node1 = new Node(); }
            if (mIsTemplate && m.Node2 == null) { m.Node2 = new Node(); }
            if (mIsTemplate && m.Node1.DistanceSquaredTo(m.Node2) < 1e-3)
            {
                m.Node2.X = m.Node1.X + 1000;
            }
            mUILocation1 = new UILocation(m.Node1, "Start");
            mUILocation2 = new UILocation(m.Node2, "End");
        }

        /// <summary>
        /// Only the wrapped member is swapped. The location wrappers stay on their old nodes until
        /// ClearTemplates points them at this member's nodes.
        /// </summary>
        public void Update(Member m)
        {
            mOriginal = m;
        }

        [Category("General")]
        [DisplayName("Name")]
        [Description("Enter a descriptive name for the line support.  Good names help you locate and sort results and filter graphic views.")]
        public string Name
        {
            get { return mOriginal.Name; }
            set
            {
                // Setting the current name leaves no template. A new name produces a fresh copy of
                // the original that carries it.
                mTemplate = null;
                if (value != Name)
                {
                    mTemplate = new Member(mOriginal);
                    mTemplate.Name = value;
                }
            }
        }

        [Category("Support Properties")]
        [DisplayName("Support")]
        [Description("Moment fixity at the base of the support.  Custom stiffness can be accomplished using a specified spring stiffness.")]
        public LineSupportType SupportType
        {
            get { return mOriginal.LineSupportType; }
            set
            {
                mTemplate = null;
                if (value != mOriginal.LineSupportType)
                {
                    mTemplate = new Member(mOriginal);
                    mTemplate.LineSupportType = value;
                }
            }
        }

        [Category("Support Properties")]
        [DisplayName("Spring Stiffness")]
        [Description("What is the flexural stiffness to be used for the spring at the support base.  Stiffness is per unit length.")]
        [Units(ETUnit.LINEAR_ROTATIONAL_STIFFNESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double SpringStiffness
        {
            get { return mOriginal.LineSupportSpringStiffness; }
            set
            {
                // Unlike the other setters, this one makes no comparison, so any assignment yields
                // a template copy.
                mTemplate = new Member(mOriginal);
                mTemplate.LineSupportSpringStiffness = value;
            }
        }

        UILocation mUILocation1;
        UILocation mUILocation2;

        #region geometry
        public UILocation Location1
        {
            get { return mUILocation1; }
        }

        public UILocation Location2
        {
            get { return mUILocation2; }
        }


        [Category("General")]
        [DisplayName("Length")]
        [Description("Total length of the support, defined by the end point locations.")]
        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double BeamLength
        {
            get { return mOriginal.Length; }
        }



        #endregion
        [Browsable(false)]
        public Member WrappedMember
        {
            get { return mOriginal; }
        }

        [Browsable(false)]
        public Member Template
        {
            get { return mTemplate; }
        }

        /// <summary>
        /// Drops the pending member copy and both location templates, then rebinds the locations to
        /// the current member's nodes, as needed after Update.
        /// </summary>
        public void ClearTemplates()
        {
            mTemplate = null;
            mUILocation1.Template = null;
            mUILocation2.Template = null;
            mUILocation1.Wrapped = mOriginal.Node1;
            mUILocation2.Wrapped = mOriginal.Node2;
        }

        public override bool Visible(string propertyName, string categoryName)
        {
            bool visible = true;
            switch (propertyName)
            {
                // Any property not named here is visible, and the base rules are not consulted.
                // Spring stiffness is shown only when the support type is Spring.
                case "BeamLength": visible = !mIsTemplate; break;
                case "SpringStiffness": visible = SupportType == LineSupportType.Spring; break;
            }
            return visible;
        }

        public override string DisplayName(string propertyName)
        {
            if (mIsTemplate && propertyName == "Name") { return "Name Prefix"; }
            return base.DisplayName(propertyName);
        }

        public override bool IsPropertyReadOnly(string propertyName)
        {
            return base.IsPropertyReadOnly(propertyName);
        }

        /// <summary>
        /// Label-to-value map for the support type drop-down. It is built from ModelEnumns on first
        /// use and shared by all instances.
        /// </summary>
        static readonly System.Lazy<IReadOnlyDictionary<string, System.Enum>> mSupportTypeMap = MakeLazyMap(ModelEnumns.LineSupportTypes, s => ModelEnumns.Name(s));

        public override System.Collections.Generic.IReadOnlyDictionary<string, System.Enum> EnumConverter(string propertyName)
        {
            if (propertyName == "SupportType")
            {
                return mSupportTypeMap.Value;
            }
            // Only SupportType gets a converter; every other property gets null.
            return null;
        }
    }
}
