/*
 * Provides property-grid metadata and editing through reflection, keyed by property name.
 * BrowsableProperties walks the class chain and yields one PropertyRow per visible property. A row
 * stores only the owner and the name, and sends every query back to the owner's virtual members,
 * so a subclass override applies to each row. Editing goes through PropertyRow.SetValue: FromText
 * turns grid text into a typed value, Parse and RangeError check numbers with units, the setter
 * runs, and then OnPropertyChanged raises PropertyChanged. Enum display maps are cached per enum
 * type in a static dictionary shared by all instances.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data.Preferences;

namespace IXRARIX.Data
{
    /// <summary>
    /// The base of the objects shown in a property grid. By default it reads the attributes of the
    /// properties ([DisplayName], [Description], [Category], [Browsable], [ReadOnly], [Units],
    /// [Format], [BooleanText], [DialogControl], [StringComboBox], [IntValueRange]); a subclass
    /// overrides the virtual members, keyed by property name, to change them per object. No UI
    /// type is involved: a grid control reads BrowsableProperties.
    /// </summary>
    public abstract class UIObject : INotifyPropertyChanged
    {
        /// <summary>
        /// The user's choice that Enter moves to the next row of a grid.
        /// </summary>
        public static readonly BoolPreference TreatEnterAsTab = new BoolPreference("Treat Enter as Tab", true, BoolPreference.Display.YesNo, "Enter moves to the next item of a property grid, as Tab does.");

        /// <summary>
        /// Raised by OnPropertyChanged, which both PropertyRow.SetValue and SetDynamicValue call
        /// after a successful write.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when the set of visible rows or their categories may have changed.
        /// </summary>
        [Browsable(false)]
        public Action CategoriesInvalid { get; set; }

        protected void InvalidateCategories()
        {
            // Does nothing when no listener is attached.
            CategoriesInvalid?.Invoke();
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        //------------------------------------------------------------------------------------------
        // Metadata, keyed by property name

        public virtual string DisplayName(string propertyName)
        {
            // Also falls back to the raw name for a name with no matching property, because
            // Attribute returns null when GetProperty finds nothing.
            return Attribute<DisplayNameAttribute>(propertyName)?.DisplayName ?? propertyName;
        }

        public virtual string Description(string propertyName)
        {
            return Attribute<DescriptionAttribute>(propertyName)?.Description ?? string.Empty;
        }

        public virtual string Category(string propertyName)
        {
            return Attribute<CategoryAttribute>(propertyName)?.Category ?? "Misc";
        }

        public virtual bool Visible(string propertyName, string categoryName)
        {
            return true;
        }

        public virtual bool IsPropertyReadOnly(string propertyName)
        {
            PropertyInfo pi = GetProperty(propertyName);
            // Read-only when the name matches no property, when there is no public setter
            // (GetSetMethod without arguments returns only a public one), or when the property
            // carries [ReadOnly(true)].
            return pi == null || pi.GetSetMethod() == null || (Attribute<ReadOnlyAttribute>(propertyName)?.IsReadOnly ?? false);
        }

        public virtual bool CategoryStartsExpanded(string categoryName)
        {
            return true;
        }

        /// <summary>
        /// The categories in the order a grid shows them: by default, in the order of the first
        /// property of each.
        /// </summary>
        public virtual ImmutableList<string> GetOrderedCategories()
        {
            // Distinct keeps the first occurrence, and BrowsableProperties lists base-class
            // properties first, so a base class's categories come before those a subclass adds.
            return BrowsableProperties().Select(p => p.Category).Distinct().ToImmutableList();
        }

        /// <summary>
        /// Display name to value for an enum property (by default every value under its nice
        /// name); null for other properties.
        /// </summary>
        public virtual IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
        {
            Type type = GetProperty(propertyName)?.PropertyType;
            // Unwraps Nullable<T> so that a nullable enum property still gets its list of options.
            type = type == null ? null : Nullable.GetUnderlyingType(type) ?? type;
            if (type == null || !type.IsEnum)
                return null;
            // The map is built once per enum type and then reused by every instance; overrides of
            // this method bypass it. ToDictionary throws if two values have the same nice name.
            return sEnumMaps.GetOrAdd(type, t => Enum.GetValues(t).Cast<Enum>().ToDictionary(e => e.GetNiceName(), e => e));
        }
        private static readonly ConcurrentDictionary<Type, IReadOnlyDictionary<string, Enum>> sEnumMaps = new ConcurrentDictionary<Type, IReadOnlyDictionary<string, Enum>>();

        /// <summary>
        /// The choices of a [StringComboBox] property.
        /// </summary>
        public virtual IReadOnlyList<string> StringDropDownOptions(string propertyName)
        {
            return null;
        }

        /// <summary>
        /// Opens the editor of a [DialogControl] property.
        /// </summary>
        public virtual void ShowDialog(string propertyName)
        {
        }

        public virtual UnitsAttribute UnitsAttribute(string propertyName)
        {
            return Attribute<UnitsAttribute>(propertyName);
        }

        /// <summary>
        /// The format of a physical property: its [Format], else NICE_UNIT with the unit's own
        /// precision.
        /// </summary>
        public void GetFormat(string propertyName, PropertyInfo pi, out ETUnitFormat format, out int decimals)
        {
            // With a null pi the attribute is null, so the defaults apply: NICE_UNIT, and -1
            // decimals for the unit's own precision.
            var attribute = pi?.GetCustomAttribute<FormatAttribute>(true);
            format = attribute?.Format ?? ETUnitFormat.NICE_UNIT;
            decimals = attribute?.Decimals ?? -1;
        }

        /// <summary>
        /// The value as text: physical values in display units, bools by their [BooleanText],
        /// enums by their display names.
        /// </summary>
        public virtual string DisplayValue(string propertyName, bool showUnit)
        {
            // The order of the cases matters. A double goes to unit formatting only when
            // UnitsAttribute returns one; otherwise it reaches the IFormattable case, so 3.5
            // becomes "3.5" in the current culture.
            object value = GetRawValue(propertyName);
            switch (value)
            {
                case null:
                    return string.Empty;
                case string text:
                    return text;
                // Uses the virtual UnitsAttribute, so a subclass can give units to one object
                // without declaring an attribute.
                case double number when UnitsAttribute(propertyName) is UnitsAttribute units:
                    GetFormat(propertyName, GetProperty(propertyName), out ETUnitFormat format, out int decimals);
                    return Unit.show(units.Unit, number, format, decimals, showUnit ? ETShowUnit.SHOW_UNIT : ETShowUnit.NO_UNIT);
                case bool flag:
                    return Attribute<BooleanTextAttribute>(propertyName)?.Text(flag) ?? (flag ? "Yes" : "No");
                case Enum item:
                    // A reverse lookup in the display map. When no entry matches, FirstOrDefault
                    // returns a default pair whose Key is null, so the nice name is used instead.
                    return EnumConverter(propertyName)?.FirstOrDefault(p => Equals(p.Value, item)).Key ?? item.GetNiceName();
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.CurrentCulture);
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// Sets one entry of a dictionary-valued property.
        /// </summary>
        public virtual void SetDynamicValue(string propertyName, string key, object value)
        {
            // Only a value that implements IDictionary is written to; anything else is left alone
            // and no event is raised. The event names the dictionary property, not the key.
            if (GetRawValue(propertyName) is IDictionary dictionary)
            {
                dictionary[key] = value;
                OnPropertyChanged(propertyName);
            }
        }

        //------------------------------------------------------------------------------------------
        // Reflection

        /// <summary>
        /// The property of that name, the most derived one when a subclass hides it.
        /// </summary>
        public PropertyInfo GetProperty(string propertyName)
        {
            // Searches from the most derived type upward with DeclaredOnly, so a property that a
            // subclass hides with new is found first and no ambiguous-match exception occurs. The
            // loop stops before UIObject, so the base class's own properties are never found by
            // name.
            for (Type type = GetType(); type != null && type != typeof(UIObject); type = type.BaseType)
            {
                PropertyInfo pi = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (pi != null)
                    return pi;
            }
            return null;
        }

        public object GetRawValue(string propertyName)
        {
            return GetProperty(propertyName)?.GetValue(this);
        }

        private T Attribute<T>(string propertyName) where T : Attribute
        {
            return GetProperty(propertyName)?.GetCustomAttribute<T>(true);
        }

        /// <summary>
        /// The grid rows: the public properties not marked [Browsable(false)], base class first.
        /// </summary>
        public virtual IEnumerable<IXRARIXPropertyInfo> BrowsableProperties()
        {
            var types = new List<Type>();
            // Inserting at the front orders the chain from the oldest base class to the most
            // derived type.
            for (Type type = GetType(); type != null && type != typeof(UIObject); type = type.BaseType)
                types.Insert(0, type);
            var seen = new HashSet<string>();
            foreach (Type type in types)
            {
                foreach (PropertyInfo pi in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    // Indexers are skipped. A name already seen in a base class is not listed
                    // again, so a hidden property keeps its base-class position but is read
                    // through the derived property.
                    if (pi.GetIndexParameters().Length > 0 || !seen.Add(pi.Name))
                        continue;
                    // The Browsable check uses the most derived property, so a subclass can hide
                    // or show a property it redeclares.
                    if (GetProperty(pi.Name).GetCustomAttribute<BrowsableAttribute>(true)?.Browsable == false)
                        continue;
                    // A row stores only the name, so each read reflects the current value and
                    // metadata of the object.
                    yield return new PropertyRow(this, pi.Name);
                }
            }
        }

        /// <summary>
        /// A map from display names to enum values, built on first use; the names keep the order
        /// of the values.
        /// </summary>
        public static Lazy<IReadOnlyDictionary<string, Enum>> MakeLazyMap<T>(IEnumerable<T> values, Func<T, string> name) where T : Enum
        {
            // The map is built the first time Value is read, not when this is called. Values with
            // the same display name make ToDictionary throw at that point.
            return new Lazy<IReadOnlyDictionary<string, Enum>>(() => values.ToDictionary(v => name(v), v => (Enum)v));
        }

        //------------------------------------------------------------------------------------------

        /// <summary>
        /// A grid row bound to one property of a UIObject.
        /// </summary>
        private sealed class PropertyRow : IXRARIXPropertyInfo
        {
            private readonly UIObject mOwner;

            public PropertyRow(UIObject owner, string id)
            {
                mOwner = owner;
                ID = id;
            }

            /// <summary>
            /// Looked up again on every access rather than cached.
            /// </summary>
            private PropertyInfo Property => mOwner.GetProperty(ID);
            /// <summary>
            /// For example, both double? and double give double here, so the type checks below
            /// treat them alike.
            /// </summary>
            private Type ValueType => Nullable.GetUnderlyingType(PropertyType) ?? PropertyType;

            public string ID { get; }
            public string DisplayName => mOwner.DisplayName(ID);
            public string Description => mOwner.Description(ID);
            public string Category => mOwner.Category(ID);
            public Type PropertyType => Property.PropertyType;
            public bool IsDialogControl => mOwner.Attribute<DialogControlAttribute>(ID) != null;
            public bool IsStringComboBox => mOwner.Attribute<StringComboBoxAttribute>(ID) != null;
            public bool HasUnits => mOwner.UnitsAttribute(ID) != null;
            public string UnitLabel => HasUnits ? Unit.unitName(mOwner.UnitsAttribute(ID).Unit) : null;
            public IntValueRange IntRange => mOwner.Attribute<IntValueRangeAttribute>(ID)?.Range;
            public bool IsPropertyReadOnly => mOwner.IsPropertyReadOnly(ID);
            /// <summary>
            /// Passes the row's own category, so an override of Visible can hide a whole category.
            /// </summary>
            public bool IsVisible => mOwner.Visible(ID, Category);
            public IReadOnlyDictionary<string, Enum> DropDownOptions => mOwner.EnumConverter(ID);
            public IReadOnlyList<string> StringDropDownOptions => mOwner.StringDropDownOptions(ID);

            public bool IsSameProperty(IXRARIXPropertyInfo otherProp)
            {
                // Compares only the name and the type, not the owner, so matching properties of
                // two different objects count as the same.
                return otherProp != null && otherProp.ID == ID && otherProp.PropertyType == PropertyType;
            }

            public void ShowDialog() => mOwner.ShowDialog(ID);

            public string DisplayBoolean()
            {
                // Null for any property that is not a bool.
                return ValueType == typeof(bool) ? mOwner.DisplayValue(ID, false) : null;
            }

            public object GetRawValue() => mOwner.GetRawValue(ID);

            public object GetValue()
            {
                // Values with units and enums go to the grid as display text without a unit; all
                // others go as raw objects.
                return HasUnits || ValueType.IsEnum ? mOwner.DisplayValue(ID, false) : GetRawValue();
            }

            public double Parse(string text, out string error)
            {
                UnitsAttribute units = mOwner.UnitsAttribute(ID);
                double value;
                // Without units, any parsable number is accepted and no range check runs.
                if (units == null)
                {
                    double? number = DoubleUtility.TryParse(text);
                    error = number.HasValue ? null : "Please enter a number.";
                    return number ?? 0.0;
                }
                // The text is read in the display unit; only after a successful parse is the value
                // checked against the range rules.
                if (!Unit.parse(units.Unit, text, out value))
                {
                    error = "Please enter a number.";
                    return 0.0;
                }
                error = RangeError(units, value);
                return value;
            }

            private static string RangeError(UnitsAttribute units, double value)
            {
                // Checked before the sign rules, because NaN fails every comparison below and
                // would otherwise pass.
                if (double.IsNaN(value) || double.IsInfinity(value))
                    return "Please enter a number.";
                // Each case applies only when its when-guard holds. For example,
                // NOT_NEGATIVE_VALUE with 5 matches nothing and goes on to the bounds check, while
                // -1 returns the negative message.
                switch (units.Range)
                {
                    case ETUnitRange.POSITIVE_VALUE when value <= 0.0:
                        return "The value must be greater than zero.";
                    case ETUnitRange.NOT_NEGATIVE_VALUE when value < 0.0:
                        return "The value cannot be negative.";
                    case ETUnitRange.NOT_ZERO_VALUE when value == 0.0:
                        return "The value cannot be zero.";
                }
                // The bound check runs after the sign check, so a value can pass the sign rule and
                // still fail here.
                if (value < units.Minimum || value > units.Maximum)
                    return $"The value must be between {Unit.show(units.Unit, units.Minimum)} and {Unit.show(units.Unit, units.Maximum)}.";
                return null;
            }

            public void SetValue(object value)
            {
                // A string goes to a string property unchanged; for any other type it is converted
                // first. DoNotWrapExceptions lets a setter's exception propagate unwrapped, and in
                // that case OnPropertyChanged is skipped.
                Property.SetValue(mOwner, value is string text && ValueType != typeof(string) ? FromText(text) : value, BindingFlags.DoNotWrapExceptions, null, null, null);
                mOwner.OnPropertyChanged(ID);
            }

            /// <summary>
            /// The value of a text the grid shows for this property.
            /// </summary>
            private object FromText(string text)
            {
                Type type = ValueType;
                if (type.IsEnum)
                {
                    // The display name is tried first. If it fails, Enum.Parse tries the member
                    // name and throws on unknown text.
                    if (DropDownOptions != null && DropDownOptions.TryGetValue(text, out Enum item))
                        return item;
                    return Enum.Parse(type, text);
                }
                if (type == typeof(bool))
                {
                    var words = mOwner.Attribute<BooleanTextAttribute>(ID);
                    // With [BooleanText], only the exact TrueText gives true and any other text
                    // gives false. Without it, bool.Parse accepts True or False in any case and
                    // throws on other text.
                    return words != null ? text == words.TrueText : bool.Parse(text);
                }
                if (type == typeof(int))
                {
                    // Throws on text that is not an integer or that overflows int; otherwise the
                    // value is then checked against [IntValueRange].
                    int number = int.Parse(text.Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture);
                    if (IntRange != null && !IntRange.Contains(number))
                        throw new IXRARIXException($"{DisplayName} must be from {IntRange.Minimum} to {IntRange.Maximum}.");
                    return number;
                }
                if (type == typeof(double))
                {
                    // Blank text clears a double? property to null. For a plain double, blank text
                    // goes on to Parse and fails there with a "Please enter a number." error.
                    if (text.Trim().Length == 0 && PropertyType != type)
                        return null;
                    double number = Parse(text, out string error);
                    if (error != null)
                        throw new IXRARIXException(error);
                    return number;
                }
                // Any other type is converted with the current culture; text that cannot be
                // converted throws.
                return Convert.ChangeType(text, type, CultureInfo.CurrentCulture);
            }
        }
    }
}
