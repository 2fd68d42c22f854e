/*
 * Shows a MeshSettings in a property grid: thickness and the self-weight flag are read from the
 * original, and an edit to either one produces a copy in Template holding just that change. The
 * material comes from the open project's model and cannot be edited here. Update replaces the
 * original but leaves any pending Template in place.
 */
namespace IXRARIX.VisualPlate.Management.ViewModels.Model
{
    using System.ComponentModel;

    using IXRARIX.Core.Utility;
    using IXRARIX.Core.Utility.Reflection;
    using IXRARIX.Core.Units;
    using IXRARIX.Data;
    using IXRARIX.VisualPlate.Data.Structure;

    public class UIMeshSettings : IXRARIX.Data.UIObject
    {
        private MeshSettings mOriginal;

        /// <summary>
        /// A copy carrying the last edit, or null. Each setter starts again from the original, so
        /// editing the thickness and then the self-weight flag leaves only the self-weight change.
        /// </summary>
        private MeshSettings mTemplate;

        public UIMeshSettings(MeshSettings orig)
        {
            Debugging.AssertObject(orig, "Meshing Info sent to UIMeshingInfo");
            mOriginal = orig;
            mTemplate = null;
        }

        [Category("Analysis Info.")]
        [DisplayName("Thickness")]
        [Description("Specify the thickness used for the plate elements generated during meshing of this area.  This thickness must be large enough to provide adequate reinforcing cover.")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double MeshThickness
        {
            get
            {
                return mOriginal.Thickness;
            }
            set
            {
                // The template is reset first, so entering the current thickness cancels the
                // pending edit.
                mTemplate = null;
                if (!DoubleUtility.Equals(value, MeshThickness))
                {
                    mTemplate = new MeshSettings(mOriginal);
                    mTemplate.Thickness = value;
                }
            }
        }

        [Category("Analysis Info.")]
        [DisplayName("Material")]
        [Description("The material for the plate elements in the model. It can be modified in the Project Settings.")]
        public string MeshMaterial
        {
            get
            {
                // Shows the project model's material name, not anything stored in MeshSettings.
                return VP.Controller.Project.Model.Material.ShortName;
            }
        }

        [Category("Loading")]
        [DisplayName("Add Self Weight")]
        [Description("Should the weight of the materials in the model be included automatically in the dead load case?")]
        [BooleanText("Yes", "No")]
        public bool IncludeSelfWeight
        {
            get
            {
                return mOriginal.IncludeSelfWeight;
            }

            set
            {
                mTemplate = null;
                // As with thickness, choosing the current value leaves Template null.
                if (value != IncludeSelfWeight)
                {
                    mTemplate = new MeshSettings(mOriginal);
                    mTemplate.IncludeSelfWeight = value;
                }
            }
        }

        [Browsable(false)]
        public MeshSettings Template
        {
            get
            {
                return mTemplate;
            }

            set
            {
                mTemplate = value;
            }
        }

        public void Update(MeshSettings mesh)
        {
            // Only the original is swapped. If an edit made against the old settings should not
            // survive, clear Template through its setter.
            mOriginal = mesh;
        }

        public override bool Visible(string propertyName, string categoryName)
        {
            if (propertyName == "IncludeSelfWeight")
            {
                // Always shown, whatever the base would decide for this name.
                return true;
            }
            return base.Visible(propertyName, categoryName);
        }
    }
}
