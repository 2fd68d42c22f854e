/*
 * Two grid objects are edited here. UISlabOptimizationParams replaces its wrapped
 * SlabOptimizationSettings on an edit and raises PropertyChanged. UISlabParameters wraps a
 * ConcreteSlabParameterBuilder for an 8.0 slab: its setters write a Template that ClearTemplate
 * promotes to Original, and its Bars editor and nested environment object feed the same template.
 */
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
        /// <summary>
        /// Six optimize flags are on, bar sizes range from #4 to #8, spacing runs from 6.0 to 18.0
        /// in steps of 1.0, and the last argument picks the metric bar system.
        /// </summary>
        private static SlabOptimizationSettings Settings(bool metric) => new SlabOptimizationSettings(
            true, true, true, true, true, true, RebarSize.REBAR_4, RebarSize.REBAR_8, 6.0, 18.0, 1.0, metric);

        [Fact]
        public void OptimizationEditsReplaceTheWrappedSettingsAndNotifyOnlyRealChanges()
        {
            // oneBarLayer false gives the two-mat rows: top and bottom, x and y.
            var ui = new UISlabOptimizationParams(Settings(false), oneBarLayer: false);
            var original = ui.Wrapped;
            var changed = new List<string>();
            ui.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // OptimizeTopX is already true, so the wrapped instance is kept.
            ui.OptimizeTopX = true;
            Assert.Same(original, ui.Wrapped);
            // These edits change Wrapped, but only the OptimizeTopX change appears in the recorded
            // names; the size and spacing edits reach Wrapped without being listed.
            ui.OptimizeTopX = false;
            ui.MaxDesignBarSize = RebarSize.REBAR_6;
            // A value 1e-12 above the current 1.0 leaves the stored increment at exactly 1.0.
            ui.DesignSpacingIncrement = 1.0 + 1e-12;
            ui.MinDesignBarSpacing = 4.0;

            Assert.Equal(new[] { nameof(UISlabOptimizationParams.OptimizeTopX) }, changed);
            Assert.False(ui.Wrapped.OptimizeTopX);
            Assert.True(original.OptimizeTopX);
            Assert.Equal(RebarSize.REBAR_6, ui.Wrapped.MaxBarSize);
            Assert.Equal(1.0, ui.Wrapped.SpacingIncrement);
            Assert.Equal(4.0, ui.Wrapped.MinBarSpacing);
            // Spacing that was not edited keeps its value from Settings.
            Assert.Equal(18.0, ui.Wrapped.MaxBarSpacing);
        }

        [Fact]
        public void OptimizationRowsFollowTheMatCountAndTheBarSystem()
        {
            var two = new UISlabOptimizationParams(Settings(false), oneBarLayer: false);
            var one = new UISlabOptimizationParams(Settings(true), oneBarLayer: true);
            // The two-mat view shows the top and bottom rows and hides the single-mat rows; the
            // one-mat view does the reverse.
            Assert.True(two.Visible(nameof(two.OptimizeBottomY), "Optimize Bar Direction"));
            Assert.False(two.Visible(nameof(two.OptimizeSingleX), "Optimize Bar Direction"));
            Assert.False(one.Visible(nameof(one.OptimizeTopX), "Optimize Bar Direction"));
            Assert.True(one.Visible(nameof(one.OptimizeSingleY), "Optimize Bar Direction"));
            Assert.True(one.Visible(nameof(one.MaxDesignBarSpacing), "Bar Spacing Limits"));

            // The converter is the shared size map of the settings' bar system, imperial or
            // metric, returned as the same instance.
            Assert.Same(Rebar.ImperialSizeMap, two.EnumConverter(nameof(two.MinDesignBarSize)));
            Assert.Same(Rebar.MetricSizeMap, one.EnumConverter(nameof(one.MaxDesignBarSize)));
            Assert.Equal(RebarSize.REBAR_15M, one.EnumConverter(nameof(one.MaxDesignBarSize))["15M"]);
            // #8 is the maximum size passed in Settings, shown with its imperial label.
            Assert.Equal("#8", two.DisplayValue(nameof(two.MaxDesignBarSize), false));
        }
    

        /// <summary>
        /// 8.0 is the slab thickness that the view uses to derive the single-mat top cover.
        /// </summary>
        private static UISlabParameters Slab(ConcreteSlabParameterBuilder parameters = null) =>
            new UISlabParameters(parameters ?? new ConcreteSlabParameterBuilder(), 8.0);

        [Fact]
        public void ACodeChangeRedrawsTheCategoriesAndTheEnvironmentEditsItsOwnTemplate()
        {
            var ui = Slab();
            int invalidated = 0;
            // Counts how many times the view asks for its categories to be redrawn.
            ui.CategoriesInvalid = () => invalidated++;

            // One code change causes exactly one redraw, and a view built over the new template
            // shows that code's name for the minimum steel check.
            ui.CodeType = ConcreteCodes.Specification.ACI350_06;
            Assert.Equal(1, invalidated);
            Assert.Equal("ACI 350-06 10.5 Min Steel", Slab(ui.Template).DisplayName(nameof(ui.CheckFlexuralAsMin)));

            // The template is promoted first, because visibility is judged on Original.
            ui.ClearTemplate(ui.Template);
            Assert.True(ui.Visible(nameof(ui.EnviroParameters), "Misc"));
            // Editing the nested environment object writes to the template's copy; Original keeps
            // Normal exposure.
            ui.EnviroParameters.Exposure = EnvironmentalExposure.Severe;
            Assert.Equal(EnvironmentalExposure.Severe, ui.Template.EnviroParameters.Exposure);
            Assert.Equal(EnvironmentalExposure.Normal, ui.Original.EnviroParameters.Exposure);
        }

        [Fact]
        public void SlabCoversFyAndOrientationEditTheReinforcement()
        {
            var ui = Slab();
            Assert.Equal(1.0, ui.TopCover);
            ui.TopCover = 1.5;
            Assert.Equal(1.5, ((TwoMatReinforcement)ui.Template.Reinforcement).TopCover);
            // Every setter starts a new template from Original, so the earlier TopCover edit is
            // lost and the cover reads 1.0 again.
            ui.SteelFy = 75.0;
            Assert.Equal(75.0, ui.Template.Reinforcement.Fy);
            Assert.Equal(1.0, ((TwoMatReinforcement)ui.Template.Reinforcement).TopCover);
            ui.AreBottomMatXBarsTopLayer = true;
            Assert.True(((TwoMatReinforcement)ui.Template.Reinforcement).Bottom.IsXOnTop);
            // With two mats the top cover is entered directly.
            Assert.False(ui.IsPropertyReadOnly(nameof(ui.TopCover)));

            // a single mat: the top cover is what the 8 in slab leaves above the mat
            ui.BarConfiguration = "Single Mat";
            Assert.IsType<SingleMatReinforcement>(ui.Template.Reinforcement);
            ui.ClearTemplate(ui.Template);
            // The top cover is derived from the slab thickness: 8.0 - 1.0 - 0.5 - 0.5 = 6.0, so it
            // becomes read-only.
            Assert.Equal(8.0 - 1.0 - 0.5 - 0.5, ui.TopCover);
            Assert.True(ui.IsPropertyReadOnly(nameof(ui.TopCover)));
            Assert.True(ui.Visible(nameof(ui.AreSingleMatXBarsTopLayer), "Reinforcement (Single Mat)"));
            Assert.False(ui.Visible(nameof(ui.AreTopMatXBarsTopLayer), "Reinforcement (Top Mat)"));
            // The bottom cover can still be set, and GetBottomCover returns it for the 8.0 slab.
            ui.BottomCover = 2.0;
            Assert.Equal(2.0, ui.Template.Reinforcement.GetBottomCover(8.0));
            // the single mat is the former bottom mat, y-bars on top
            ui.AreSingleMatXBarsTopLayer = true;
            Assert.True(((SingleMatReinforcement)ui.Template.Reinforcement).Mat.IsXOnTop);
        }

        [Fact]
        public void SlabBarEditorChangesReachTheTemplate()
        {
            var ui = Slab();
            // The bar editor hides the single-mat rows while the reinforcement has two mats.
            Assert.False(ui.Bars.Visible(nameof(ui.Bars.SingleXSize), "Reinforcement (Single Mat)"));
            Assert.Equal("x-bar Size", ui.Bars.DisplayName(nameof(ui.Bars.TopXSize)));
            Assert.Equal("Reinforcement (Bottom Mat)", ui.Bars.Category(nameof(ui.Bars.BottomYSpacing)));

            // #4 is the current size, so no template is made. The two edits that follow both stay
            // in one template.
            ui.Bars.TopXSize = RebarSize.REBAR_4;
            Assert.Null(ui.Template);
            ui.Bars.TopXSize = RebarSize.REBAR_6;
            ui.Bars.BottomYSpacing = 9.0;
            var reinf = (TwoMatReinforcement)ui.Template.Reinforcement;
            Assert.Equal(RebarSize.REBAR_6, reinf.Top.XBars.Size);
            Assert.Equal(9.0, reinf.Bottom.YBars.Spacing);
            // The bottom mat keeps its y-bars on top.
            Assert.False(reinf.Bottom.IsXOnTop);

            // Clearing with Original throws the template away, and the getters fall back to #4.
            ui.ClearTemplate(ui.Original);
            Assert.Equal(RebarSize.REBAR_4, ui.Bars.TopXSize);
            Assert.Null(ui.Template);

            // Switching to metric bars converts the sizes, so the top x #4 becomes 10M.
            ui.UseMetricBars = true;
            Assert.Equal(RebarSize.REBAR_10M, ((TwoMatReinforcement)ui.Template.Reinforcement).Top.XBars.Size);
            ui.ClearTemplate(ui.Template);
            Assert.Same(Rebar.MetricSizeMap, ui.Bars.EnumConverter(nameof(ui.Bars.TopXSize)));
        }

        [Fact]
        public void SlabBarDirectionIsAnAxisOrACustomVector()
        {
            var ui = Slab();
            // Global X is the default, and the custom vector row is hidden.
            Assert.Equal(UISlabParameters.ETRebarXDirection.GLOBAL_X, ui.RebarXDirection);
            Assert.False(ui.Visible(nameof(ui.CustomXVector), "Reinforcement (General)"));
            ui.RebarXDirection = UISlabParameters.ETRebarXDirection.GLOBAL_Y;
            Assert.Equal(1.0, ui.Template.RebarXVector.Y);

            // Choosing CUSTOM alone makes no template but shows the vector row.
            ui.RebarXDirection = UISlabParameters.ETRebarXDirection.CUSTOM;
            Assert.Null(ui.Template);
            Assert.True(ui.Visible(nameof(ui.CustomXVector), "Reinforcement (General)"));
            // Setting DeltaY to 1.0 gives the vector (1, 1, 0), and the text row reads it back
            // after promotion.
            ui.DeltaY = 1.0;
            Assert.Equal((1.0, 1.0, 0.0), (ui.Template.RebarXVector.X, ui.Template.RebarXVector.Y, ui.Template.RebarXVector.Z));
            ui.ClearTemplate(ui.Template);
            Assert.Equal("(1, 1, 0)", ui.CustomXVector);
            // A fresh view over that vector reports CUSTOM.
            Assert.Equal(UISlabParameters.ETRebarXDirection.CUSTOM, Slab(ui.Original).RebarXDirection);
        }
    }
}
