using System.Collections.Immutable;
using IXRARIX.Core.Units;

namespace IXRARIX.Design.Results
{
    /// <summary>
    /// The outcome of one design check: the unity (demand over capacity, failing above 1.0), the
    /// code reference it comes from, and the values and warnings a report shows with it. It is
    /// immutable: WithDetail and WithWarning return a copy, so checks can be built in one chain.
    /// </summary>
    public sealed class CheckUnity
    {
        /// <summary>
        /// One reported value with its unit, for example "s,clear min" = 1.5 in.
        /// </summary>
        public sealed class Detail
        {
            public Detail(string name, double value, ETUnit unit)
            {
                Name = name;
                Value = value;
                Unit = unit;
            }

            public string Name { get; }
            public double Value { get; }
            public ETUnit Unit { get; }
        }

        private readonly double mUnity;
        private readonly string mReference;
        private readonly ImmutableList<Detail> mDetails;
        private readonly ImmutableList<string> mWarnings;

        public CheckUnity(double unity, string reference) : this(unity, reference, ImmutableList<Detail>.Empty, ImmutableList<string>.Empty)
        {
        }

        private CheckUnity(double unity, string reference, ImmutableList<Detail> details, ImmutableList<string> warnings)
        {
            mUnity = unity;
            mReference = reference;
            mDetails = details;
            mWarnings = warnings;
        }

        public double Unity => mUnity;
        public string Reference => mReference;
        public ImmutableList<Detail> Details => mDetails;
        public ImmutableList<string> Warnings => mWarnings;

        public CheckUnity WithDetail(string name, double value, ETUnit unit)
        {
            return new CheckUnity(mUnity, mReference, mDetails.Add(new Detail(name, value, unit)), mWarnings);
        }

        public CheckUnity WithWarning(string warning)
        {
            return new CheckUnity(mUnity, mReference, mDetails, mWarnings.Add(warning));
        }
    }
}
