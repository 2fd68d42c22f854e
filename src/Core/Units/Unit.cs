using System;
using System.Collections.Generic;
using System.Globalization;

namespace IXRARIX.Core.Units
{
    /// <summary>
    /// The display unit systems.
    /// </summary>
    public enum ETUnitSystem
    {
        US,
        METRIC
    }

    /// <summary>
    /// Converts values between the internal units and the display units of the current unit system
    /// and prints them. Internal units: inch, kip, second and radian, so stresses and pressures
    /// are ksi, densities kip/in^3, moments kip-in.
    /// </summary>
    public static class Unit
    {
        private const double FT = 12.0;          // in per ft
        private const double MM = 1.0 / 25.4;    // in per mm
        private const double KN = 0.224808943;   // kip per kN

        /// <summary>
        /// One display unit: its name and how many internal units it holds.
        /// </summary>
        private sealed class DisplayUnit
        {
            public readonly string Name;
            public readonly double InternalPerUnit;
            public readonly int SignificantDigits;

            public DisplayUnit(string name, double internalPerUnit, int significantDigits = 4)
            {
                Name = name;
                InternalPerUnit = internalPerUnit;
                SignificantDigits = significantDigits;
            }
        }

        private static readonly Dictionary<ETUnit, DisplayUnit> sUS = new Dictionary<ETUnit, DisplayUnit>
        {
            { ETUnit.UNITLESS_UNIT, new DisplayUnit("", 1.0) },
            { ETUnit.LENGTH_SMALL_UNIT, new DisplayUnit("in", 1.0) },
            { ETUnit.LENGTH_LARGE_UNIT, new DisplayUnit("ft", FT) },
            { ETUnit.AREA_SMALL_UNIT, new DisplayUnit("in^2", 1.0) },
            { ETUnit.AREA_LARGE_UNIT, new DisplayUnit("ft^2", FT * FT) },
            { ETUnit.VOLUME_UNIT, new DisplayUnit("ft^3", FT * FT * FT) },
            { ETUnit.INERTIA_UNIT, new DisplayUnit("in^4", 1.0) },
            { ETUnit.SECTION_MODULUS_UNIT, new DisplayUnit("in^3", 1.0) },
            { ETUnit.WARPING_CONSTANT_UNIT, new DisplayUnit("in^6", 1.0) },
            { ETUnit.ANGLE_UNIT, new DisplayUnit("deg", Math.PI / 180.0) },
            { ETUnit.FORCE_UNIT, new DisplayUnit("K", 1.0) },
            { ETUnit.LINEAR_FORCE_UNIT, new DisplayUnit("K/ft", 1.0 / FT) },
            { ETUnit.MOMENT_UNIT, new DisplayUnit("K-ft", FT) },
            { ETUnit.LINEAR_MOMENT_UNIT, new DisplayUnit("K-ft/ft", 1.0) },
            { ETUnit.PRESSURE_UNIT, new DisplayUnit("psf", 0.001 / (FT * FT)) },
            { ETUnit.STRESS_UNIT, new DisplayUnit("ksi", 1.0) },
            { ETUnit.DENSITY_UNIT, new DisplayUnit("pcf", 0.001 / (FT * FT * FT)) },
            { ETUnit.THERMAL_COEFFICIENT_UNIT, new DisplayUnit("1/F", 1.0) },
            { ETUnit.TIME_UNIT, new DisplayUnit("sec", 1.0) },
            { ETUnit.VELOCITY_UNIT, new DisplayUnit("ft/sec", FT) },
            { ETUnit.ROTATIONAL_STIFFNESS_UNIT, new DisplayUnit("K-ft/rad", FT) },
            { ETUnit.LINEAR_ROTATIONAL_STIFFNESS_UNIT, new DisplayUnit("K-ft/rad/ft", 1.0) },
        };

        private static readonly Dictionary<ETUnit, DisplayUnit> sMetric = new Dictionary<ETUnit, DisplayUnit>
        {
            { ETUnit.UNITLESS_UNIT, new DisplayUnit("", 1.0) },
            { ETUnit.LENGTH_SMALL_UNIT, new DisplayUnit("mm", MM) },
            { ETUnit.LENGTH_LARGE_UNIT, new DisplayUnit("m", 1000.0 * MM) },
            { ETUnit.AREA_SMALL_UNIT, new DisplayUnit("mm^2", MM * MM) },
            { ETUnit.AREA_LARGE_UNIT, new DisplayUnit("m^2", 1.0e6 * MM * MM) },
            { ETUnit.VOLUME_UNIT, new DisplayUnit("m^3", 1.0e9 * MM * MM * MM) },
            { ETUnit.INERTIA_UNIT, new DisplayUnit("mm^4", MM * MM * MM * MM) },
            { ETUnit.SECTION_MODULUS_UNIT, new DisplayUnit("mm^3", MM * MM * MM) },
            { ETUnit.WARPING_CONSTANT_UNIT, new DisplayUnit("mm^6", MM * MM * MM * MM * MM * MM) },
            { ETUnit.ANGLE_UNIT, new DisplayUnit("deg", Math.PI / 180.0) },
            { ETUnit.FORCE_UNIT, new DisplayUnit("kN", KN) },
            { ETUnit.LINEAR_FORCE_UNIT, new DisplayUnit("kN/m", KN / (1000.0 * MM)) },
            { ETUnit.MOMENT_UNIT, new DisplayUnit("kN-m", KN * 1000.0 * MM) },
            { ETUnit.LINEAR_MOMENT_UNIT, new DisplayUnit("kN-m/m", KN) },
            { ETUnit.PRESSURE_UNIT, new DisplayUnit("kPa", KN / (1.0e6 * MM * MM)) },
            { ETUnit.STRESS_UNIT, new DisplayUnit("MPa", 0.001 * KN / (MM * MM)) },
            { ETUnit.DENSITY_UNIT, new DisplayUnit("kN/m^3", KN / (1.0e9 * MM * MM * MM)) },
            { ETUnit.THERMAL_COEFFICIENT_UNIT, new DisplayUnit("1/C", 1.0 / 1.8) },
            { ETUnit.TIME_UNIT, new DisplayUnit("sec", 1.0) },
            { ETUnit.VELOCITY_UNIT, new DisplayUnit("m/sec", 1000.0 * MM) },
            { ETUnit.ROTATIONAL_STIFFNESS_UNIT, new DisplayUnit("kN-m/rad", KN * 1000.0 * MM) },
            { ETUnit.LINEAR_ROTATIONAL_STIFFNESS_UNIT, new DisplayUnit("kN-m/rad/m", KN) },
        };

        /// <summary>
        /// The display unit system; UnitsChanged follows a change.
        /// </summary>
        public static ETUnitSystem System
        {
            get => sSystem;
            set
            {
                if (sSystem != value)
                {
                    sSystem = value;
                    UnitsChanged?.Invoke();
                }
            }
        }
        private static ETUnitSystem sSystem = ETUnitSystem.US;

        public static event Action UnitsChanged;

        private static DisplayUnit Display(ETUnit unit) => (sSystem == ETUnitSystem.US ? sUS : sMetric)[unit];

        /// <summary>
        /// The factor that turns an internal value into a display value.
        /// </summary>
        public static double unitFactor(ETUnit unit) => 1.0 / Display(unit).InternalPerUnit;

        /// <summary>
        /// The internal value of a value given in display units.
        /// </summary>
        public static double toInternal(ETUnit unit, double displayValue) => displayValue * Display(unit).InternalPerUnit;

        /// <summary>
        /// The name of the display unit ("" for unitless).
        /// </summary>
        public static string unitName(ETUnit unit) => Display(unit).Name;

        /// <summary>
        /// The internal value printed in display units. decimals -1 leaves the precision to the
        /// unit: NICE_UNIT keeps its significant digits and drops trailing zeros.
        /// </summary>
        public static string show(ETUnit unit, double value, ETUnitFormat unitFormat = ETUnitFormat.NICE_UNIT, int decimals = -1, ETShowUnit showUnit = ETShowUnit.SHOW_UNIT)
        {
            DisplayUnit display = Display(unit);
            string text = Format(value / display.InternalPerUnit, decimals, display.SignificantDigits);
            return showUnit == ETShowUnit.SHOW_UNIT && display.Name.Length > 0 ? text + " " + display.Name : text;
        }

        /// <summary>
        /// Reads a display value typed by the user (an optional trailing unit name is ignored) and
        /// gives it in internal units; false if the text holds no number.
        /// </summary>
        public static bool parse(ETUnit unit, string text, out double internalValue)
        {
            internalValue = 0.0;
            if (text == null)
                return false;
            string trimmed = text.Trim();
            string name = Display(unit).Name;
            if (name.Length > 0 && trimmed.EndsWith(name, StringComparison.OrdinalIgnoreCase))
                trimmed = trimmed.Substring(0, trimmed.Length - name.Length).Trim();
            if (!double.TryParse(trimmed, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out double value))
                return false;
            internalValue = toInternal(unit, value);
            return true;
        }

        private static string Format(double value, int decimals, int significantDigits)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
                return value.ToString(CultureInfo.CurrentCulture);
            if (decimals >= 0)
                return value.ToString("F" + decimals, CultureInfo.CurrentCulture);
            if (value == 0.0)
                return "0";
            int magnitude = (int)Math.Floor(Math.Log10(Math.Abs(value)));
            int places = Math.Min(10, Math.Max(0, significantDigits - 1 - magnitude));
            double rounded = Math.Round(value, places);
            return rounded == 0.0 ? "0" : rounded.ToString("#,0." + new string('#', places), CultureInfo.CurrentCulture);
        }
    }
}
