namespace IXRARIX.Core.Units
{
    /// <summary>
    /// The physical kind of a value. Values are held in the internal units (inch, kip, second,
    /// radian) and shown in the current display units (see Unit).
    /// </summary>
    public enum ETUnit
    {
        UNITLESS_UNIT,
        LENGTH_SMALL_UNIT,
        LENGTH_LARGE_UNIT,
        AREA_SMALL_UNIT,
        AREA_LARGE_UNIT,
        VOLUME_UNIT,
        INERTIA_UNIT,
        SECTION_MODULUS_UNIT,
        WARPING_CONSTANT_UNIT,
        ANGLE_UNIT,
        FORCE_UNIT,
        LINEAR_FORCE_UNIT,
        MOMENT_UNIT,
        LINEAR_MOMENT_UNIT,
        PRESSURE_UNIT,
        STRESS_UNIT,
        DENSITY_UNIT,
        THERMAL_COEFFICIENT_UNIT,
        TIME_UNIT,
        VELOCITY_UNIT,
        ROTATIONAL_STIFFNESS_UNIT,
        LINEAR_ROTATIONAL_STIFFNESS_UNIT
    }

    /// <summary>
    /// The values a physical input accepts.
    /// </summary>
    public enum ETUnitRange
    {
        ANY_VALUE,
        POSITIVE_VALUE,
        NOT_NEGATIVE_VALUE,
        NOT_ZERO_VALUE,
        SPECIFIED_RANGE
    }

    /// <summary>
    /// How a physical value is printed: NICE_UNIT rounds to the significant digits of the display
    /// unit.
    /// </summary>
    public enum ETUnitFormat
    {
        NICE_UNIT
    }

    /// <summary>
    /// Whether the unit name follows a printed value.
    /// </summary>
    public enum ETShowUnit
    {
        NO_UNIT,
        SHOW_UNIT
    }
}
