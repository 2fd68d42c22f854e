using System.Collections.Generic;
using IXRARIX.Design.Members.Concrete;
using IXRARIX.Design.Plates.Concrete;
using Xunit;

namespace VisualPlate.Tests.Design.Concrete
{
    /// <summary>
    /// Editing the slab settings through their grid objects.
    /// </summary>
    public class SlabParametersTests
    {
        private static SlabOptimizationSettings Settings(bool metric) => new SlabOptimizationSettings(
            true, true, true, true, true, true, RebarSize.REBAR_4, RebarSize.REBAR_8, 6.0, 18.0, 1.0, metric);

        [Fact]
        public void OptimizationEditsReplaceTheWrappedSettingsAndNotifyOnlyRealChanges()
        {
            var ui = new UISlabOptimizationParams(Settings(false), oneBarLayer: false);
            var original = ui.Wrapped;
            var changed = new List<string>();
            ui.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            ui.OptimizeTopX = true;
            Assert.Same(original, ui.Wrapped);
            ui.OptimizeTopX = false;
            ui.MaxDesignBarSize = RebarSize.REBAR_6;
            ui.DesignSpacingIncrement = 1.0 + 1e-12;
            ui.MinDesignBarSpacing = 4.0;

            Assert.Equal(new[] { nameof(UISlabOptimizationParams.OptimizeTopX) }, changed);
            Assert.False(ui.Wrapped.OptimizeTopX);
            Assert.True(original.OptimizeTopX);
            Assert.Equal(RebarSize.REBAR_6, ui.Wrapped.MaxBarSize);
            Assert.Equal(1.0, ui.Wrapped.SpacingIncrement);
            Assert.Equal(4.0, ui.Wrapped.MinBarSpacing);
            Assert.Equal(18.0, ui.Wrapped.MaxBarSpacing);
        }

        [Fact]
        public void OptimizationRowsFollowTheMatCountAndTheBarSystem()
        {
            var two = new UISlabOptimizationParams(Settings(false), oneBarLayer: false);
            var one = new UISlabOptimizationParams(Settings(true), oneBarLayer: true);
            Assert.True(two.Visible(nameof(two.OptimizeBottomY), "Optimize Bar Direction"));
            Assert.False(two.Visible(nameof(two.OptimizeSingleX), "Optimize Bar Direction"));
            Assert.False(one.Visible(nameof(one.OptimizeTopX), "Optimize Bar Direction"));
            Assert.True(one.Visible(nameof(one.OptimizeSingleY), "Optimize Bar Direction"));
            Assert.True(one.Visible(nameof(one.MaxDesignBarSpacing), "Bar Spacing Limits"));

            Assert.Same(Rebar.ImperialSizeMap, two.EnumConverter(nameof(two.MinDesignBarSize)));
            Assert.Same(Rebar.MetricSizeMap, one.EnumConverter(nameof(one.MaxDesignBarSize)));
            Assert.Equal(RebarSize.REBAR_15M, one.EnumConverter(nameof(one.MaxDesignBarSize))["15M"]);
            Assert.Equal("#8", two.DisplayValue(nameof(two.MaxDesignBarSize), false));
        }
    }
}
