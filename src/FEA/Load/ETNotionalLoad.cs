/*
 * Holds load-related enums: plate and member load kinds, positions on an element, notional load
 * direction, response combination method and spectrum type.
 */
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Utility;

namespace IXRARIX.FEA.Load
{
    public enum PlateLoadType
    {
        Uniform,

        Linear,

        Hydrostatic,

        LinearMesh,

        TemperatureChange,

        ThermalGradient
    };

    /// <summary>
    /// Several names share a value, as AT_POINT, AT_START and AT_NODE1 all equal 0. They therefore
    /// compare equal, and ToString cannot tell which was meant.
    /// </summary>
    public enum Position { AT_POINT = 0, AT_START = 0, AT_END = 1, AT_NODE1 = 0, AT_NODE2 = 1, AT_NODE3 = 2, AT_NODE4 = 3 };

    public enum ETNotionalLoad { NOT_NOTIONAL, NX_NOTIONAL, NY_NOTIONAL, NZ_NOTIONAL }

    public enum ETResponseMethod { ORIGINAL_METHOD, NRC_METHOD, MODIFIED_METHOD, CQC_METHOD }

    public enum ETSpectra { DISPLACEMENT_SPECTRA, ACCELERATION_SPECTRA, GRAVITY_SPECTRA }

    public enum MemberLoadType
    {
        MEMBER_CONCENTRATED,

        MEMBER_UNIFORM,

        MEMBER_LINEAR,

        MEMBER_TEMPERATURE_CHANGE,

        MEMBER_TEMPERATURE_GRADIENT
    }
}
