/*
 * Presents the six bar sets of a slab as twelve grid properties and works out each row's label,
 * help text, category, visibility and size list from the property's name alone. LocationOf strips
 * the "Size" or "Spacing" suffix and parses the rest as a Location. MatName and Dir then turn that
 * Location into text, and any name that does not parse falls back to the base class. Get reads the
 * set at a Location from Bars. Set writes a set back by rebuilding the whole SlabBars.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;
using IXRARIX.Design.Members.Concrete;

namespace IXRARIX.Design.Plates.Concrete
{
    /// <summary>
    /// Grid editor for the size and spacing of each bar set of a slab. Each edit replaces Bars
    /// with a new SlabBars; the owner reads Bars to build its template. Properties are named
    /// after their Location ("TopXSize", "TopXSpacing").
    /// </summary>
    public class UISlabBars : UIObject
    {
        /// <summary>
        /// MatName compares locations with &lt;=, so each mat's two members must stay adjacent,
        /// with the mats in the order single, top, bottom.
        /// </summary>
        public enum Location { SingleX, SingleY, TopX, TopY, BottomX, BottomY }

        /// <summary>
        /// useMetric null takes the system of the bars themselves.
        /// </summary>
        public UISlabBars(bool oneLayer, SlabBars bars, bool? useMetric)
        {
            UseOneLayer = oneLayer;
            Bars = bars;
            UseMetric = useMetric;
        }

        [Browsable(false)] public SlabBars Bars { get; set; }
        [Browsable(false)] public bool UseOneLayer { get; set; }
        [Browsable(false)] public bool? UseMetric { get; set; }

        /// <summary>
        /// Each setter reads the current set at its location and changes one field, so size and
        /// spacing are edited independently. Every one of these twelve names must stay a Location
        /// name followed by "Size" or "Spacing", or the overrides below cannot find its location.
        /// </summary>
        public RebarSize SingleXSize { get => Get(Location.SingleX).Size; set => Set(Location.SingleX, Get(Location.SingleX).WithSize(value)); }
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double SingleXSpacing { get => Get(Location.SingleX).Spacing; set => Set(Location.SingleX, Get(Location.SingleX).WithSpacing(value)); }
        public RebarSize SingleYSize { get => Get(Location.SingleY).Size; set => Set(Location.SingleY, Get(Location.SingleY).WithSize(value)); }
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double SingleYSpacing { get => Get(Location.SingleY).Spacing; set => Set(Location.SingleY, Get(Location.SingleY).WithSpacing(value)); }
        public RebarSize TopXSize { get => Get(Location.TopX).Size; set => Set(Location.TopX, Get(Location.TopX).WithSize(value)); }
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double TopXSpacing { get => Get(Location.TopX).Spacing; set => Set(Location.TopX, Get(Location.TopX).WithSpacing(value)); }
        public RebarSize TopYSize { get => Get(Location.TopY).Size; set => Set(Location.TopY, Get(Location.TopY).WithSize(value)); }
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double TopYSpacing { get => Get(Location.TopY).Spacing; set => Set(Location.TopY, Get(Location.TopY).WithSpacing(value)); }
        public RebarSize BottomXSize { get => Get(Location.BottomX).Size; set => Set(Location.BottomX, Get(Location.BottomX).WithSize(value)); }
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double BottomXSpacing { get => Get(Location.BottomX).Spacing; set => Set(Location.BottomX, Get(Location.BottomX).WithSpacing(value)); }
        public RebarSize BottomYSize { get => Get(Location.BottomY).Size; set => Set(Location.BottomY, Get(Location.BottomY).WithSize(value)); }
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double BottomYSpacing { get => Get(Location.BottomY).Spacing; set => Set(Location.BottomY, Get(Location.BottomY).WithSpacing(value)); }

        public static bool IsX(Location location)
        {
            return location == Location.SingleX || location == Location.TopX || location == Location.BottomX;
        }
        public static string MatName(Location location)
        {
            // Example: TopY is not at or before SingleY but is at or before TopY, so it gives "Top
            // Mat". BottomX and BottomY pass both tests and give "Bottom Mat".
            return location <= Location.SingleY ? "Single Mat" : location <= Location.TopY ? "Top Mat" : "Bottom Mat";
        }

        /// <summary>
        /// These four can be overridden to reword the rows. For TopX they give "x-bar Size" and
        /// "Size of the x-direction bars of the top mat."
        /// </summary>
        protected virtual string SizeName(Location location) { return Dir(location) + "-bar Size"; }
        protected virtual string SizeDescription(Location location) { return "Size of the " + Dir(location) + "-direction bars of the " + MatName(location).ToLower() + "."; }
        protected virtual string SpacingName(Location location) { return Dir(location) + "-bar Spacing"; }
        protected virtual string SpacingDescription(Location location) { return "Centre-to-centre spacing of the " + Dir(location) + "-direction bars of the " + MatName(location).ToLower() + "."; }

        //------------------------------------------------------------------------------------------
        public override string DisplayName(string propertyName)
        {
            // A name that parses to no Location, such as a property a subclass adds, keeps the
            // base text.
            var location = LocationOf(propertyName);
            return location == null ? base.DisplayName(propertyName)
                : IsSize(propertyName) ? SizeName(location.Value) : SpacingName(location.Value);
        }
        public override string Description(string propertyName)
        {
            var location = LocationOf(propertyName);
            return location == null ? base.Description(propertyName)
                : IsSize(propertyName) ? SizeDescription(location.Value) : SpacingDescription(location.Value);
        }
        public override string Category(string propertyName)
        {
            var location = LocationOf(propertyName);
            // The x and y sets of one mat share a category, so TopXSize and TopYSpacing both land
            // under "Reinforcement (Top Mat)".
            return location == null ? base.Category(propertyName) : "Reinforcement (" + MatName(location.Value) + ")";
        }
        /// <summary>
        /// The single-mat sets show for one layer, the top and bottom sets for two.
        /// </summary>
        public override bool Visible(string propertyName, string categoryName)
        {
            var location = LocationOf(propertyName);
            // The test compares against MatName's text, so renaming "Single Mat" there must be
            // matched here.
            return location == null ? base.Visible(propertyName, categoryName) : (MatName(location.Value) == "Single Mat") == UseOneLayer;
        }
        public override IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
        {
            var location = LocationOf(propertyName);
            if (location == null || !IsSize(propertyName))
                return base.EnumConverter(propertyName);
            // With UseMetric null, the list follows the system of the bar now at that location. A
            // metric bar is offered metric sizes and an imperial bar imperial ones. A non-null
            // value forces one list for all six sets.
            return (UseMetric ?? Rebar.IsMetric(Get(location.Value).Size)) ? Rebar.MetricSizeMap : Rebar.ImperialSizeMap;
        }

        //------------------------------------------------------------------------------------------
        private static string Dir(Location location) { return IsX(location) ? "x" : "y"; }
        /// <summary>
        /// Only the suffix is checked; the callers first reject names without a Location stem
        /// through LocationOf.
        /// </summary>
        private static bool IsSize(string propertyName) { return propertyName.EndsWith("Size"); }
        private static Location? LocationOf(string propertyName)
        {
            // Example: "BottomYSpacing" loses its last 7 characters and becomes "BottomY". A name
            // with neither suffix gives null, which TryParse rejects.
            var name = propertyName.EndsWith("Size") ? propertyName.Substring(0, propertyName.Length - 4)
                : propertyName.EndsWith("Spacing") ? propertyName.Substring(0, propertyName.Length - 7) : null;
            return Enum.TryParse(name, out Location location) ? location : (Location?)null;
        }

        private SlabRebarSet Get(Location location)
        {
            switch (location)
            {
                case Location.SingleX: return Bars.SingleX;
                case Location.SingleY: return Bars.SingleY;
                case Location.TopX: return Bars.TopX;
                case Location.TopY: return Bars.TopY;
                case Location.BottomX: return Bars.BottomX;
                // Every value outside the first five cases, including an undefined one, reads
                // BottomY.
                default: return Bars.BottomY;
            }
        }
        /// <summary>
        /// All six sets are passed again with only the one at location replaced, so the other five
        /// keep their objects. The arguments go in Location order: single, top, bottom, each x
        /// before y.
        /// </summary>
        private void Set(Location location, SlabRebarSet set)
        {
            var b = Bars;
            Bars = new SlabBars(
                location == Location.SingleX ? set : b.SingleX, location == Location.SingleY ? set : b.SingleY,
                location == Location.TopX ? set : b.TopX, location == Location.TopY ? set : b.TopY,
                location == Location.BottomX ? set : b.BottomX, location == Location.BottomY ? set : b.BottomY);
        }
    }
}
