/*
 * Lists the splice types in a fixed order and gives each one a display name. Name throws for any
 * value its switch does not cover, so a new splice type needs both a case there and an entry in
 * SpliceTypes.
 */
using System.Collections.Generic;

namespace IXRARIX.Design.Members.Concrete
{
    public static class ConcreteEnums
    {
        public static IReadOnlyList<SpliceType> SpliceTypes { get; } =
            new[] { SpliceType.Normal, SpliceType.Tangential, SpliceType.Bearing, SpliceType.Mechanical };

        public static string Name(SpliceType type)
        {
            switch (type)
            {
                case SpliceType.Normal: return "Normal Lap";
                case SpliceType.Tangential: return "Tangential Lap";
                case SpliceType.Bearing: return "End Bearing";
                case SpliceType.Mechanical: return "Mechanical";
                default: throw new Core.Utility.IXRARIXException("Add a new splice type?");
            }
        }
    }
}
