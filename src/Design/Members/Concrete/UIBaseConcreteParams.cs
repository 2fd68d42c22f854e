/*
 * Base property-grid adapter for concrete design parameters, shared by the beam and column
 * adapters. Getters read the committed mOriginal builder. Setters clear mTemplate, and only when
 * the value differs they call UpdateTemplate to copy mOriginal into a fresh builder and set the
 * one field there, so mTemplate holds the latest pending edit or null. The overrides answer
 * per-property queries for enum choices, drop-down strings, category names, visibility and
 * read-only state. GetOrderedCategories returns the order built once in the static constructor.
 */
using System.Collections.Generic;
using System.ComponentModel;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;
using System.Collections.Immutable;

namespace IXRARIX.Design.Members.Concrete
{
    public abstract class UIBaseConcreteParams : UIDesignParameters<ConcreteParametersBuilder>
    {
        protected UIBaseConcreteParams(ConcreteParametersBuilder parameters, IEnumerable<double> LLReductions) : base(parameters, LLReductions)
        {
        }

        [Description("The specification used for code checks and design.")]
        [Category("Concrete")]
        [DisplayName("Specification")]
        public ConcreteCodes.Specification CodeType
        {
            get => mOriginal.CodeType;
            set
            {
                // Cleared first, so setting the committed value back discards any pending
                // template.
                mTemplate = null;
                if (mOriginal.CodeType != value)
                {
                    this.UpdateTemplate();
                    mTemplate.CodeType = value;
                }
            }
        }

        [DisplayName("High Seismic?")]
        [BooleanText("Yes", "No")]
        [Category("Concrete")]
        [Description("When this box is checked, lower capacity reduction factors (phi) will be used. See ACI 21.2.4")]
        public bool HighSeismic
        {
            get => mOriginal.HighSeismic;
            set
            {
                mTemplate = null;
                if (mOriginal.HighSeismic != value)
                {
                    this.UpdateTemplate();
                    mTemplate.HighSeismic = value;
                }
            }
        }

        [Category("Concrete")]
        [StringComboBox]
        [DisplayName("Member Type")]
        [Description("The type of member that is being designed.")]
        public string MemberType
        {
            // Maps the IsColumn flag onto the two strings offered by StringDropDownOptions.
            get => mOriginal.IsColumn ? "Column" : "Beam";
            set
            {
                // Unlike the other setters, this one neither clears nor compares: it always builds
                // a new template, and any string other than "Column" makes the member a beam.
                this.UpdateTemplate();
                mTemplate.IsColumn = value == "Column";
            }
        }

        [BooleanText("Yes","No")]
        [Description("Use metric rebar sizes during design checks?  \r\nUnits for length and stress fields are set globally in the Project Units Dialog.")]
        [Category("UseMetricBars")]
        [DisplayName("Use Metric Bars?")]
        public bool UseMetricBars
        {
            get { return mOriginal.UseMetricBars; }
            set {
                mTemplate = null;
                if (this.UseMetricBars != value)
                {
                    UpdateTemplate();
                    mTemplate.UseMetricBars = value;
                }
            }
        }

        public override IReadOnlyDictionary<string, System.Enum> EnumConverter(string propertyName)
        {
            // CodeType choices come from the lazy map of member specifications built in the static
            // constructor.
            if (propertyName == "CodeType")
            {
                return mCodeTypeMap.Value;
            }
            return base.EnumConverter(propertyName);
        }

        public override string Category(string propertyName)
        {
            var category = base.Category(propertyName);

            // Properties left in the placeholder category "Change This" are shown under Concrete.
            if (category == "Change This")
                return "Concrete";

            return category;
        }

        public override IReadOnlyList<string> StringDropDownOptions(string propertyName)
        {
            if (propertyName == "MemberType")
                return new List<string> { "Beam", "Column" };

            return base.StringDropDownOptions(propertyName);
        }

        public override bool Visible(string propertyName,string categoryName)
        {
            // The whole Bracing category and ShapeCategory are hidden, and HighSeismic shows only
            // for ACI 318 specifications, judged from the committed code type.
            if (categoryName == "Bracing")
                return false;

            if (propertyName == "ShapeCategory")
                return false;

            if (propertyName == "HighSeismic")
                return ConcreteCodes.IsACI318Spec(mOriginal.CodeType);
            
            return base.Visible(propertyName,categoryName);
        }

        protected override void UpdateTemplate()
        {
            // Each call replaces mTemplate with a new copy of mOriginal, so any earlier template
            // edits are dropped.
            mTemplate = new ConcreteParametersBuilder(this.mOriginal);
        }

        public override ImmutableList<string> GetOrderedCategories()
        {
            return mCategoryOrder;
        }

        public override bool IsPropertyReadOnly(string propertyName)
        {
            // The specification can be locked through IsCodeReadOnly, which itself is hidden from
            // the grid.
            if (propertyName == "CodeType")
                return IsCodeReadOnly;

            return base.IsPropertyReadOnly(propertyName);
        }

        [Browsable(false)]
        public bool IsCodeReadOnly { get; set; }

        static UIBaseConcreteParams()
        {
            // Built once for all instances; the map itself is filled on first use.
            mCodeTypeMap = MakeLazyMap(ConcreteCodes.MemberSpecifications,
                s => ConcreteCodes.Name(s));
            // The category order that GetOrderedCategories returns.
            mCategoryOrder = ImmutableList<string>.Empty.Add("Concrete").Add("Size Constraints").Add("Beam Details").Add("Reinforcement");
        }

        private static readonly System.Lazy<IReadOnlyDictionary<string, System.Enum>> mCodeTypeMap;

        private static readonly ImmutableList<string> mCategoryOrder;
    }
}
