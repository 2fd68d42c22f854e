/*
 * Creates design parameter builders for each member design type, and saves or loads them to a
 * binary stream. DesignParameterCriteria bundles a LoadCaseSummary with a rebar-unit flag. Create
 * picks the builder class from the design type: concrete builders get the whole criteria, and all
 * other builders get only the case summary. Write stores a marker, the type as a short, the
 * builder's own data and the marker again. Read follows that same order, builds the builder from
 * the stored type with default criteria, then lets the builder read its own data.
 */
using System.Collections.Generic;
using System.IO;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Members
{
    /// <summary>
    ///  'DesignParameterCriteria' class holds the Criteria for 'ParameterFactory' class, so we can have one parameter rather than a bunch of each.
    /// </summary>
    public class DesignParameterCriteria
    {
        /// <summary>
        /// Built once in the static constructor; Read uses it to create builders while loading.
        /// </summary>
        private static readonly DesignParameterCriteria mDefault;

        public static DesignParameterCriteria Default => mDefault;
        
        private readonly LoadCaseSummary mCaseSummary;
        private readonly bool mUseMetricRebar;

        static DesignParameterCriteria()
        {
            // The default pairs LoadCaseSummary.Default (every flag false) with the rebar flag
            // off.
            mDefault = new DesignParameterCriteria(LoadCaseSummary.Default, false);
        }
        
        public DesignParameterCriteria(LoadCaseSummary caseSummary, bool useMetricRebar)
        {
            // Create passes criteria.CaseSummary straight to most builders, so a summary is
            // required here.
            Debugging.AssertObject(caseSummary, "caseSummary sent to DesignParameterCriteria");

            mCaseSummary = caseSummary;
            mUseMetricRebar = useMetricRebar;
        }

        public LoadCaseSummary CaseSummary => mCaseSummary;
        public bool UseMetricRebar => mUseMetricRebar;
    }

    public class LoadCaseSummary
    {
        private static readonly LoadCaseSummary mDefault;

        public static LoadCaseSummary Default => mDefault;
        
        private readonly bool mHaveStrengthResults;
        private readonly bool mHaveAllowableResults;
        private readonly bool mHaveStrengthLoads;
        private readonly bool mHaveAllowableLoads;

        static LoadCaseSummary()
        {
            // With every flag false, both LRFDDesignMakesSense and ASDDesignMakesSense come out
            // true, because neither kind of load is present.
            mDefault = new LoadCaseSummary(false, false, false, false);
        }
        
        public LoadCaseSummary(bool haveStrengthResults, bool haveAllowableResults, bool haveStrengthLoads, bool haveAllowableLoads)
        {
            mHaveStrengthResults = haveStrengthResults;
            mHaveAllowableResults = haveAllowableResults;
            mHaveStrengthLoads = haveStrengthLoads;
            mHaveAllowableLoads = haveAllowableLoads;
        }

        public bool HaveStrengthResults => mHaveStrengthResults;
        public bool HaveAllowableResults => mHaveAllowableResults;
        public bool HaveStrengthLoads => mHaveStrengthLoads;
        public bool HaveAllowableLoads => mHaveAllowableLoads;

        /// <summary>
        /// LRFD is reasonable when strength results exist or when there are no allowable loads.
        /// Example: no strength results but allowable loads present gives false || !true = false.
        /// </summary>
        public bool LRFDDesignMakesSense => HaveStrengthResults || !HaveAllowableLoads;
        /// <summary>
        /// Mirrors LRFDDesignMakesSense: ASD is ruled out only when strength loads exist and there
        /// are no allowable results.
        /// </summary>
        public bool ASDDesignMakesSense => HaveAllowableResults || !HaveStrengthLoads;
    }

    /// <summary>the 'ParameterFactory' class</summary>
    public static class ParameterFactory
    {
        /// <summary>
        /// The list of enum values is built only on the first read of Types.
        /// </summary>
        private static System.Lazy<IReadOnlyList<MemberDesignType>> mTypes = IXRARIX.Core.Utility.EnumHelpers.BuildLazyCollection<MemberDesignType>(true);

        /// <summary>
        /// Concrete columns and beams use the same builder class, told apart by the bool (true for
        /// column). Only that builder sees UseMetricRebar, since the others receive just the case
        /// summary. An unlisted design type throws.
        /// </summary>
        public static ParametersBuilder Create(DesignParameterCriteria criteria, MemberDesignType designType)
        {
            switch (designType)
            {
                case MemberDesignType.ConcreteColumn:
                    return new IXRARIX.Design.Members.Concrete.ConcreteParametersBuilder(criteria, true);

                case MemberDesignType.ConcreteBeam:
                    return new IXRARIX.Design.Members.Concrete.ConcreteParametersBuilder(criteria, false);

                case MemberDesignType.Generic:
                    return new IXRARIX.Design.Members.Generic.GenericParameters.Builder(criteria.CaseSummary);

                case MemberDesignType.ColdForm:
                    return new IXRARIX.Design.Members.CFS.CFSParameters.Builder(criteria.CaseSummary);

                case MemberDesignType.Wood:
                    return new IXRARIX.Design.Members.Wood.WoodParameters.Builder(criteria.CaseSummary);

                case MemberDesignType.Steel:
                    return new IXRARIX.Design.Members.Steel.SteelParameters.Builder(criteria.CaseSummary);

                case MemberDesignType.Aluminum:
                    return new IXRARIX.Design.Members.Aluminum.AluminumParameters.Builder(criteria.CaseSummary);

                default:
                    throw new IXRARIXException("designType type not recognized");
            }
        }

        public static void Write(BinaryWriter stream, ParametersBuilder builder)
        {
            // The same marker is written before and after the payload so that reading can check
            // the stream is still aligned after the builder's data.
            stream.Write(20180515);
            // Stored as a short and cast back on read, so enum values must fit in 16 bits and keep
            // their numbers for saved data to load.
            stream.Write((short)builder.DesignType);
            builder.Write(stream);
            stream.Write(20180515);
        }
        
        public static ParametersBuilder Read(BinaryReader stream, IReadReference project)
        {
            int fileVersion = ReadFile.CheckVersion(stream, "ParameterFactory", 20180515);
            var designType = (MemberDesignType)stream.ReadInt16();
            // Criteria are not saved, so a loaded builder always starts from
            // DesignParameterCriteria.Default (no results or loads, rebar flag off) before reading
            // its fields.
            var builder = Create(DesignParameterCriteria.Default, designType);
            builder.Read(stream, project);
            ReadFile.DoubleCheckVersion(stream, fileVersion);
            return builder;
        }

        public static IReadOnlyList<MemberDesignType> Types => mTypes.Value;

        /// <summary>
        /// Display label for a design type; like Create, it throws for any value without its own
        /// case.
        /// </summary>
        public static string Name(this MemberDesignType type)
        {
            switch(type)
            {
            case MemberDesignType.ConcreteColumn:
                return "Concrete Column";

            case MemberDesignType.ConcreteBeam:
                return "Concrete Beam";


            case MemberDesignType.Generic:
                return "Generic";

            case MemberDesignType.ColdForm:
                return "Cold Form Steel";

            case MemberDesignType.Wood:
                return "Wood";

            case MemberDesignType.Steel:
                return "Steel";

            case MemberDesignType.Aluminum:
                return "Aluminum";

            default:
                throw new IXRARIXException("Add a new MemberDesignType?");
            }
        }
    }
}
