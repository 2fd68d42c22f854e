/*
 * Exposes a numeric preference value together with its unit type.
 */
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Preferences
{
    public interface IPhysicalPreference : IPreferenceItem
    {
        double DoubleValue { get; }
        ETUnit UnitType { get; }
    }
}
