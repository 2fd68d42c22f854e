/*
 * Defines the preference types a settings store can hold: booleans, bounded integers, strings or
 * file paths, options from a list, physical values with units and limits, colors and fonts. Each
 * one stores its default, starts at that default, and converts its value to and from text:
 * ValueText gives the stored form, and SetValue parses it back. When the text is not a valid
 * value, SetValue returns false and leaves the value unchanged, so a bad saved entry never
 * overwrites a good one. ResetDefault puts back the value given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Annotations;

namespace IXRARIX.Data.Preferences
{
    /// <summary>
    /// A named user preference with a default; stored as its ValueText and restored by SetValue.
    /// </summary>
    public abstract class BasePreference : IPreferenceItem
    {
        /// <summary>
        /// The name identifies the preference in storage as well as on screen, so renaming one
        /// loses its saved value.
        /// </summary>
        protected BasePreference(string name, string toolTip = null)
        {
            Name = name;
            ToolTip = toolTip;
        }

        public string Name { get; }

        /// <summary>
        /// Settable so a category can attach a tooltip when the preference is added.
        /// </summary>
        public string ToolTip { get; set; }

        public abstract void ResetDefault();

        /// <summary>
        /// Sets the value from its text; false (and no change) if the text is not a valid value.
        /// </summary>
        public abstract bool SetValue(string text);

        /// <summary>
        /// The text stored for the preference; SetValue must accept what this returns so a save
        /// followed by a load gives back the same value.
        /// </summary>
        public abstract string ValueText { get; }

        /// <summary>
        /// For example, a BoolPreference named "Grid" shown as YesNo gives "Grid: Yes".
        /// </summary>
        public override string ToString() => Name + ": " + ValueText;
    }

    //----------------------------------------------------------------------------------------------

    public class BoolPreference : BasePreference, IBoolPreference
    {
        /// <summary>
        /// The words the value is shown with.
        /// </summary>
        public enum Display
        {
            TrueFalse,
            YesNo
        }

        private readonly bool mDefault;
        private readonly Display mDisplay;

        public BoolPreference(string name, bool defaultValue, Display display = Display.TrueFalse, string toolTip = null) : base(name, toolTip)
        {
            mDefault = defaultValue;
            mDisplay = display;
            BoolValue = defaultValue;
        }

        public bool BoolValue { get; set; }

        public override void ResetDefault() => BoolValue = mDefault;

        /// <summary>
        /// The display choice affects only the output words; SetValue accepts either pair.
        /// </summary>
        public override string ValueText => mDisplay == Display.YesNo ? (BoolValue ? "Yes" : "No") : (BoolValue ? "True" : "False");

        public override bool SetValue(string text)
        {
            // Trimming and lower-casing make " YES " and "True" both valid; null falls to the
            // default branch and is rejected.
            switch (text?.Trim().ToLowerInvariant())
            {
                case "yes":
                case "true":
                    BoolValue = true;
                    return true;
                case "no":
                case "false":
                    BoolValue = false;
                    return true;
                default:
                    return false;
            }
        }
    }

    //----------------------------------------------------------------------------------------------

    public class IntPreference : BasePreference, IIntPreference
    {
        private readonly int mDefault;

        public IntPreference(string name, int defaultValue, int minimum, int maximum, string toolTip = null) : base(name, toolTip)
        {
            mDefault = defaultValue;
            Minimum = minimum;
            Maximum = maximum;
            IntValue = defaultValue;
        }

        public int Minimum { get; }
        public int Maximum { get; }
        public int IntValue { get; set; }

        public override void ResetDefault() => IntValue = mDefault;

        public override string ValueText => IntValue.ToString(CultureInfo.InvariantCulture);

        public override bool SetValue(string text)
        {
            // The limits are inclusive, so with 1 to 10, "10" is accepted and "11" is rejected;
            // NumberStyles.Integer rejects thousands separators such as "1,000", and text beyond
            // the int range fails TryParse.
            if (!int.TryParse(text?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) || value < Minimum || value > Maximum)
                return false;
            IntValue = value;
            return true;
        }
    }

    //----------------------------------------------------------------------------------------------

    public class StringPreference : BasePreference, IStringPreference
    {
        private readonly string mDefault;

        /// <summary>
        /// fileExtensions, when given, makes this a file path chosen among files of those
        /// extensions (a file-dialog filter).
        /// </summary>
        public StringPreference(string name, string defaultValue, string fileExtensions = null) : base(name)
        {
            // The constructor passes no tooltip to the base, so any tooltip must be set
            // afterwards.
            mDefault = defaultValue;
            FileExtensions = fileExtensions;
            Text = defaultValue;
        }

        public string Text { get; set; }
        public bool IsFile => FileExtensions != null;
        public string FileExtensions { get; }

        public override void ResetDefault() => Text = mDefault;

        public override string ValueText => Text;

        public override bool SetValue(string text)
        {
            // Any other text, including the empty string, is accepted as it is.
            if (text == null)
                return false;
            Text = text;
            return true;
        }
    }

    //----------------------------------------------------------------------------------------------

    /// <summary>
    /// One choice among named options, held as its index.
    /// </summary>
    public class OptionPreference : BasePreference, IOptionPreference
    {
        private readonly int mDefault;

        public OptionPreference(string name, int defaultOption, params string[] options) : base(name)
        {
            // The options are copied into a new list, so later changes to the caller's array do
            // not affect them.
            Options = options.ToList();
            mDefault = defaultOption;
            CurrentOption = defaultOption;
        }

        public int CurrentOption { get; set; }
        /// <summary>
        /// CurrentOption must be a valid index into Options, or reading this throws.
        /// </summary>
        public string CurrentText => Options[CurrentOption];
        public List<string> Options { get; }

        public override void ResetDefault() => CurrentOption = mDefault;

        /// <summary>
        /// The option's text is stored rather than its index, so a saved choice survives the
        /// options being reordered.
        /// </summary>
        public override string ValueText => CurrentText;

        public override bool SetValue(string text)
        {
            // The match is exact and case-sensitive; when two options have the same text, the
            // first one's index is chosen.
            int index = Options.IndexOf(text);
            if (index < 0)
                return false;
            CurrentOption = index;
            return true;
        }
    }

    //----------------------------------------------------------------------------------------------

    /// <summary>
    /// A physical value, held in internal units, shown and typed in display units.
    /// </summary>
    public class PhysicalPreference : BasePreference, IPhysicalPreference
    {
        private readonly double mDefault;
        private readonly int mDecimals;

        /// <summary>
        /// defaultValue, minimum and maximum are in internal units; decimals sets how many places
        /// ValueText shows.
        /// </summary>
        public PhysicalPreference(string name, double defaultValue, ETUnit unit, double minimum, double maximum, int decimals) : base(name)
        {
            mDefault = defaultValue;
            UnitType = unit;
            Minimum = minimum;
            Maximum = maximum;
            mDecimals = decimals;
            DoubleValue = defaultValue;
        }

        public double DoubleValue { get; set; }
        public ETUnit UnitType { get; }
        public double Minimum { get; }
        public double Maximum { get; }

        public override void ResetDefault() => DoubleValue = mDefault;

        /// <summary>
        /// Shown without a unit label, so the stored text is just the number in the current unit
        /// system.
        /// </summary>
        public override string ValueText => Unit.show(UnitType, DoubleValue, ETUnitFormat.NICE_UNIT, mDecimals, ETShowUnit.NO_UNIT);

        public override bool SetValue(string text)
        {
            if (!Unit.parse(UnitType, text, out double value))
                return false;
            // A value typed in display units may round a limit; allow that rounding.
            if ((value < Minimum && !DoubleUtility.Equals(value, Minimum)) || (value > Maximum && !DoubleUtility.Equals(value, Maximum)))
                return false;
            // Clamping turns a value that was accepted only because it rounded to a limit into
            // exactly that limit: with limits 72 to 1200, a parsed 1200.0000001 that equals 1200
            // within tolerance is stored as 1200.
            DoubleValue = Math.Min(Maximum, Math.Max(Minimum, value));
            return true;
        }
    }

    //----------------------------------------------------------------------------------------------

    public class ColorPreference : BasePreference, IColorPreference
    {
        private readonly IXRARIXColor mDefault;

        public ColorPreference(string name, IXRARIXColor defaultValue) : base(name)
        {
            mDefault = defaultValue;
            ColorValue = defaultValue;
        }

        public IXRARIXColor ColorValue { get; set; }

        public override void ResetDefault() => ColorValue = mDefault;

        /// <summary>
        /// This text must be one that IXRARIXColor.TryParse accepts for the value to survive a save
        /// and load.
        /// </summary>
        public override string ValueText => ColorValue.ToString();

        public override bool SetValue(string text)
        {
            if (!IXRARIXColor.TryParse(text, out IXRARIXColor color))
                return false;
            ColorValue = color;
            return true;
        }
    }

    //----------------------------------------------------------------------------------------------

    public class FontPreference : BasePreference, IFontPreference
    {
        private readonly IXRARIXFont mDefault;

        /// <summary>
        /// fixedSize: the user may change the family and style but not the size.
        /// </summary>
        public FontPreference(string name, IXRARIXFont defaultValue, bool fixedSize) : base(name)
        {
            mDefault = defaultValue;
            FixedSize = fixedSize;
            FontValue = defaultValue;
        }

        public IXRARIXFont FontValue { get; set; }
        public bool FixedSize { get; }

        public override void ResetDefault() => FontValue = mDefault;

        public override string ValueText => FontValue.ToString();

        public override bool SetValue(string text)
        {
            // Null text is rejected before Parse is called; text that Parse cannot read gives null
            // and is rejected too.
            IXRARIXFont font = text == null ? null : IXRARIXFont.Parse(text);
            if (font == null)
                return false;
            // With a fixed size, only the family and style come from the text and the size is
            // always the default's, whatever size the text held.
            FontValue = FixedSize ? new IXRARIXFont(font.Family, mDefault.Size, font.Style) : font;
            return true;
        }
    }
}
