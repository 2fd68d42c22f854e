using IXRARIX.Core.Geometry;
using IXRARIX.Design.Members.Concrete;

namespace IXRARIX.Design.Plates.Concrete
{
    /// <summary>
    /// The editable slab and wall design settings of a mesh. UseOneLayer and UseMetricBars
    /// convert the reinforcement when they change, so the bars always match them.
    /// </summary>
    public sealed class ConcreteSlabParameterBuilder
    {
        /// <summary>
        /// ACI 318-19 two-way slab with the default two mats, shrinkage and temperature minimum
        /// steel (0.0018 both ways, split between the faces) and x-bars along global X.
        /// </summary>
        public ConcreteSlabParameterBuilder()
        {
            CodeType = ConcreteCodes.Specification.ACI318_19;
            Enabled = true;
            MinimumSteelOption = MinimumSteelOption.SlabST;
            CheckFlexuralAsMin = true;
            SpacingCheckOption = SpacingCheckOption.TWOWAYSLAB;
            MinimumSteelPlacement = MinimumSteelPlacement.Split;
            XdirectionRhoMin = 0.0018;
            YdirectionRhoMin = 0.0018;
            Reinforcement = TwoMatReinforcement.Default;
            RebarXVector = ImmutableVector.GlobalX;
            EnviroParameters = EnvironmentalParameters.Default;
        }

        public ConcreteSlabParameterBuilder(ConcreteSlabParameterBuilder other)
        {
            CodeType = other.CodeType;
            HighSeismic = other.HighSeismic;
            UseSeismicOverstrength = other.UseSeismicOverstrength;
            Enabled = other.Enabled;
            MinimumSteelOption = other.MinimumSteelOption;
            CheckFlexuralAsMin = other.CheckFlexuralAsMin;
            SpacingCheckOption = other.SpacingCheckOption;
            MinimumSteelPlacement = other.MinimumSteelPlacement;
            IsXVerticalDirection = other.IsXVerticalDirection;
            XdirectionRhoMin = other.XdirectionRhoMin;
            YdirectionRhoMin = other.YdirectionRhoMin;
            mUseMetricBars = other.mUseMetricBars;
            Reinforcement = other.Reinforcement;
            RebarXVector = other.RebarXVector;
            EnviroParameters = other.EnviroParameters;
        }

        public ConcreteCodes.Specification CodeType { get; set; }
        public bool HighSeismic { get; set; }
        public bool UseSeismicOverstrength { get; set; }
        public bool Enabled { get; set; }
        public MinimumSteelOption MinimumSteelOption { get; set; }
        public bool CheckFlexuralAsMin { get; set; }
        public SpacingCheckOption SpacingCheckOption { get; set; }
        public MinimumSteelPlacement MinimumSteelPlacement { get; set; }
        public bool IsXVerticalDirection { get; set; }
        public double XdirectionRhoMin { get; set; }
        public double YdirectionRhoMin { get; set; }
        public ISlabReinforcement Reinforcement { get; set; }
        /// <summary>
        /// The direction of the x-bars, as entered (not normalised).
        /// </summary>
        public ImmutableVector RebarXVector { get; set; }
        public EnvironmentalParameters EnviroParameters { get; set; }

        /// <summary>
        /// Setting it converts the bars to the closest sizes of the chosen system.
        /// </summary>
        public bool UseMetricBars
        {
            get { return mUseMetricBars; }
            set
            {
                mUseMetricBars = value;
                Reinforcement = value ? Reinforcement.ToMetric() : Reinforcement.ToImperial();
            }
        }

        /// <summary>
        /// True for a single mat. Setting it turns the reinforcement into one or two mats.
        /// </summary>
        public bool UseOneLayer
        {
            get { return Reinforcement is SingleMatReinforcement; }
            set { Reinforcement = value ? Reinforcement.ToOneLayer() : Reinforcement.ToTwoLayers(); }
        }

        public void SetCustomRebarXVector(double x, double y, double z)
        {
            RebarXVector = new ImmutableVector(x, y, z);
        }

        private bool mUseMetricBars;
    }
}
