/*
 * UIAluminumMaterialOverrides is driven as the grid would drive it. The overrides are applied to a
 * built Aluminum, checked by validation, and HeatAffectedZone fraction ranges are tested.
 * RoundTrip saves and loads both types.
 */
using System.IO;
using IXRARIX.Data.Materials;
using IXRARIX.Data.Materials.Builders;
using IXRARIX.Design.Members.Aluminum;
using Xunit;

namespace VisualPlate.Tests.Design.Members
{
    /// <summary>
    /// Aluminum material overrides and heat-affected zones: the grid edit, the design material,
    /// validation, and binary save and load.
    /// </summary>
    public class AluminumOverridesTests
    {
        /// <summary>
        /// Writes a value with the given writer, reads it back with the given reader, and checks
        /// that reading used every byte written.
        /// </summary>
        private static T RoundTrip<T>(System.Action<BinaryWriter> write, System.Func<BinaryReader, T> read)
        {
            var memory = new MemoryStream();
            // The stream is left open so that disposing the writer does not close it before the
            // read.
            using (var writer = new BinaryWriter(memory, System.Text.Encoding.UTF8, true))
                write(writer);
            memory.Position = 0;
            using (var reader = new BinaryReader(memory))
            {
                T value = read(reader);
                Assert.Equal(memory.Length, memory.Position);
                return value;
            }
        }

        [Fact]
        public void GridOverrideSeedsShowsAndClearsAValue()
        {
            var ui = new UIAluminumMaterialOverrides(AluminumMaterialOverrides.Default);
            Assert.False(ui.Visible(nameof(ui.Ftu), "Overrides"));
            // Turning the override on seeds Ftu with 59.0 and shows its row.
            ui.OverrideFtu = true;
            Assert.Equal(59.0, ui.AMO.Ftu);
            Assert.True(ui.Visible(nameof(ui.Ftu), "Overrides"));
            ui.Ftuw = 20.0;
            Assert.Equal(20.0, ui.AMO.FtuWeld);
            // Turning it off clears Ftu to null, but the weld value set just before keeps
            // HasOverrides true.
            ui.OverrideFtu = false;
            Assert.Null(ui.AMO.Ftu);
            Assert.True(ui.AMO.HasOverrides);
            // Wrapping with no edit keeps the same Default instance.
            Assert.Same(AluminumMaterialOverrides.Default, new UIAluminumMaterialOverrides(AluminumMaterialOverrides.Default).AMO);
        }

        [Fact]
        public void OverridesReplaceOnlyTheirStrengthsAndSurviveSaveAndLoad()
        {
            var overrides = AluminumMaterialOverrides.Default.WithFty(30.0).WithFsuWeld(12.0);
            var alloy = new AluminumBuilder { Ftu = 38.0, Fty = 35.0, Fcy = 35.0, Fsu = 24.0, Ftuw = 24.0, Ftyw = 15.0, Fcyw = 15.0, Fsuw = 15.0 }.ToAluminum();
            // Only the overridden Fty and Fsuw change; Ftu stays at the alloy's 38.0.
            Aluminum design = overrides.GetDesignMaterial(alloy);
            Assert.Equal(30.0, design.Fty);
            Assert.Equal(12.0, design.Fsuw);
            Assert.Equal(38.0, design.Ftu);

            Assert.Equal(overrides, RoundTrip(overrides.Write, r => new AluminumMaterialOverrides(r)));
            // Fcy takes part in equality.
            Assert.NotEqual(overrides, overrides.WithFcy(20.0));
        }

        [Fact]
        public void OverridesRefuseNonPositiveBaseAndNegativeWeldStrengths()
        {
            // A zero weld strength is valid, a zero base strength is refused, and a negative weld
            // strength is refused.
            Assert.Null(AluminumMaterialOverrides.Default.WithFtuWeld(0.0).IsValid());
            Assert.Equal("Ftu must be positive.", AluminumMaterialOverrides.Default.WithFtu(0.0).IsValid());
            Assert.Equal("Fsuw cannot be negative", AluminumMaterialOverrides.Default.WithFsuWeld(-1.0).IsValid());
        }

        [Fact]
        public void HeatAffectedZoneCoversItsEndFractionsAndSurvivesSaveAndLoad()
        {
            // true sets the start fraction (0.1) and false the end fraction (0.2), so 0.0 to 0.1
            // and 0.8 to 1.0 are affected, both bounds included.
            var zone = HeatAffectedZone.None.WithRegion(HeatAffectedZone.ZoneType.Fractions).WithFraction(0.1, true).WithFraction(0.2, false);
            Assert.True(zone.IsHeatAffected(0.1));
            Assert.False(zone.IsHeatAffected(0.5));
            Assert.True(zone.IsHeatAffected(0.8));
            // Fractions type with no fractions set marks nothing, not even 0.0.
            Assert.False(HeatAffectedZone.None.WithRegion(HeatAffectedZone.ZoneType.Fractions).IsHeatAffected(0.0));
            Assert.True(HeatAffectedZone.Full.IsHeatAffected(0.5));
            // 0.1 + 0.95 exceeds 1.0.
            Assert.Equal("Start and end fractions cannot add to greater than 1.0", zone.WithFraction(0.95, false).IsValid());

            Assert.Equal(zone, RoundTrip(zone.Write, r => new HeatAffectedZone(r)));
        }
    }
}
