/*
 * Property-grid adapter for concrete column design, built on UIBaseConcreteParams. Cover, splice
 * type, slenderness, Parme beta and the moment magnifiers are editable, while the pattern and bar
 * summaries are read-only text from the committed column reinforcement. Setters follow the base
 * pattern: they clear mTemplate and rebuild it from mOriginal only when the value changes. Unlike
 * the beam adapter, this one leaves the Axial category visible and files the metric bar option
 * under Column Reinforcement.
 */
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;
using System.Collections.Generic;
using System.ComponentModel;

namespace IXRARIX.Design.Members.Concrete
{
    [DisplayName("Concrete Column Design")]
    public class UIConcreteColumnParams : UIBaseConcreteParams
    {
        public UIConcreteColumnParams(ConcreteParametersBuilder parameters, IEnumerable<double> LLReductions) : base(parameters, LLReductions)
        {
        }

        /// <summary>
        /// Stores the whole reinforcement object in a new copy of mOriginal with no comparison, so
        /// a pending template always results.
        /// </summary>
        public void SetReinforcement(IColumnReinforcement reinforcement)
        {
            UpdateTemplate();
            mTemplate.ColumnReinforcement = reinforcement;
        }

        [DialogControl]
        [Category("Column Reinforcement")]
        [DisplayName("Define")]
        public string Reinforcement => "Reinforcement...";

        [DisplayName("  Pattern")]
        [Category("Column Reinforcement")]
        public string ReinfPattern => mOriginal.ColumnReinforcement.IsRectanglePattern() ? "Rectangluar" : "Round";

        [DisplayName("  Longit. Bars")]
        [Category("Column Reinforcement")]
        public string LongitBarDetails 
            => mOriginal.ColumnReinforcement.LongitudinalBarDetails();

        [DisplayName("  Confinement")]
        [Category("Column Reinforcement")]
        public string ConfinBarDetails
            => mOriginal.ColumnReinforcement.ConfinementBarDetails();

        [DisplayName("Cover")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("Clear distance between the face of the column and the confining steel.")]
        [Category("Column Reinforcement")]
        public double ColumnCover
        {
            get => mOriginal.ColumnCover;
            set
            {
                mTemplate = null;
                // Compared with the committed cover through DoubleUtility.Equals rather than ==.
                if (!DoubleUtility.Equals(mOriginal.ColumnCover, value))
                {
                    UpdateTemplate();
                    mTemplate.ColumnCover = value;
                }
            }
        }

        [DisplayName("Splice Type")]
        [Description("Splice method used for main longitudinal reinforcement.\r\nDetailed bars will be checked to see if they fit in the column \r\nbased on the splice type selected.")]
        [Category("Column Reinforcement")]
        public SpliceType SpliceType
        {
            get => mOriginal.SpliceType;
            set
            {
                mTemplate = null;
                // Compares through the getter, which reads mOriginal, so the check is against the
                // committed splice type.
                if (this.SpliceType != value)
                {
                    UpdateTemplate();
                    mTemplate.SpliceType = value;
                }
            }
        }

        [Description("Allow column sections to exceed a KL/r < 100 limit?")]
        [DisplayName("Allow Slender?")]
        [Category("Axial")]
        [BooleanText("Yes","No")]
        public bool AllowSlender
        {
            get => mOriginal.AllowSlender;
            set
            {
                mTemplate = null;
                // Compares through the getter, which reads the committed flag.
                if (this.AllowSlender != value)
                {
                    this.UpdateTemplate();
                    mTemplate.AllowSlender = value;
                }
            }
        }

        [Description("Enter the Parme interaction equation beta coefficient. Used to analyze biaxial bending of concrete columns.")]
        [DisplayName("Parme Beta")]
        [Category("Axial")]
        [Units(ETUnit.UNITLESS_UNIT,ETUnitRange.POSITIVE_VALUE)]
        public double ParmeBeta
        {
            get => mOriginal.ParmeBeta;
            set
            {
                mTemplate = null;
                // Must be positive per its Units range, and is compared with DoubleUtility.Equals.
                if (!DoubleUtility.Equals(this.ParmeBeta, value))
                {
                    this.UpdateTemplate();
                    mTemplate.ParmeBeta = value;
                }
            }
        }

        [DisplayName("Moment Magnifier, z")]
        [Description("The combined delta-ns and delta-s moment magnifier used for the case where sidesway is allowed (unbraced frame). \r\nIn the case of braced frames, this factor is only delta-ns.")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Category("Axial")]
        public double MagnifierZ
        {
            get => mOriginal.MagnifierZ;
            set
            {
                mTemplate = null;
                // The z and y magnifiers are separate factors, each stored in its own builder
                // field.
                if (!DoubleUtility.Equals(this.MagnifierZ, value))
                {
                    this.UpdateTemplate();
                    mTemplate.MagnifierZ = value;
                }
            }
        }

        [Category("Axial")]
        [DisplayName("Moment Magnifier, y")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("The combined delta-ns and delta-s moment magnifier used for the case where sidesway is allowed (unbraced frame). \r\nIn the case of braced frames, this factor is only delta-ns.")]
        public double MagnifierY
        {
            get => mOriginal.MagnifierY;
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(this.MagnifierY, value))
                {
                    this.UpdateTemplate();
                    mTemplate.MagnifierY = value;
                }
            }
        }

        public override bool Visible(string propertyName, string categoryName)
        {
            // Only the deflection categories are hidden here; Axial stays visible for columns.
            if (categoryName == "Deflections - Strong (dy)")
                return false;
            if (categoryName == "Deflections - Weak (dz)")
                return false;

            return base.Visible(propertyName, categoryName);
        }

        public override string Category(string propertyName)
        {
            var category = base.Category(propertyName);
            // The base class gives the metric bar option its own category; columns show it under
            // Column Reinforcement.
            if (category == "UseMetricBars")
                return "Column Reinforcement";
            return category;
        }

        public override IReadOnlyDictionary<string, System.Enum> EnumConverter(string propertyName)
        {
            // SpliceType choices come from the lazy dictionary below; other enums fall through to
            // the base class.
            if (propertyName == "SpliceType")
                return mSpliceTypeDictionary.Value;
            return base.EnumConverter(propertyName);
        }

        /// <summary>
        /// Built on first use and shared by all instances. Each entry of ConcreteEnums.SpliceTypes
        /// is mapped through ConcreteEnums.Name.
        /// </summary>
        private static System.Lazy<IReadOnlyDictionary<string, System.Enum>> mSpliceTypeDictionary
            = MakeLazyMap(ConcreteEnums.SpliceTypes, st => ConcreteEnums.Name(st));
    }
}
