/*
 * A fixed two-mat layout is checked: #5 over #4 on top, #4 over #6 at the bottom, with covers of
 * 1.0 and 1.5 in a 10 in slab. The tests cover effective depths, governing bars, fitting to a
 * thickness, error order, metric conversion, the binary round trip, and conversion between one and
 * two mats.
 */
using System.IO;
using IXRARIX.Design.Members.Concrete;
using IXRARIX.Design.Plates.Concrete;
using Xunit;

namespace VisualPlate.Tests.Design.Concrete
{
    /// <summary>
    /// Slab reinforcement: TwoMatReinforcement depths, bars, fit and systems, and the one/two-mat
    /// conversions of ISlabReinforcementExtensions.
    /// </summary>
    public class SlabReinforcementTests
    {
        /// <summary>
        /// Builds one bar layer from a size and a spacing.
        /// </summary>
        private static SlabRebarSet Bars(RebarSize size, double spacing) => new SlabRebarSet(size, spacing);

        // top mat: #5 x-bars (0.625) over #4 y-bars; bottom mat: #4 y-bars over #6 x-bars (0.75)
        private static readonly TwoMatReinforcement sReinf = TwoMatReinforcement.Default
            .WithTopMat(new ReinforcingMat(Bars(RebarSize.REBAR_5, 12), Bars(RebarSize.REBAR_4, 12), true))
            .WithBottomMat(new ReinforcingMat(Bars(RebarSize.REBAR_6, 6), Bars(RebarSize.REBAR_4, 12), false))
            .WithTopCover(1.0).WithBottomCover(1.5);

        [Fact]
        public void EffectiveDepthDependsOnTheFaceInTensionAndTheLayerOfTheBars()
        {
            // positive moment: top mat, measured from the bottom face
            Assert.Equal(10 - 1.0 - 0.3125, sReinf.GetD(5.0, true, 10), 6);
            // Inner layer: the top cover, the full 0.625 outer bar, then half of the 0.25... that
            // is, half of the #4 bar: 10 - 1.0 - 0.625 - 0.25 = 8.125.
            Assert.Equal(10 - 1.0 - 0.625 - 0.25, sReinf.GetD(5.0, false, 10), 6);
            // negative moment: bottom mat (x-bars outer), measured from the top face
            Assert.Equal(10 - 1.5 - 0.375, sReinf.GetD(-5.0, true, 10), 6);
            // 10 - 1.5 - 0.75 - 0.25 = 7.5, the inner y-bars under the #6 x-bars.
            Assert.Equal(10 - 1.5 - 0.75 - 0.25, sReinf.GetD(-5.0, false, 10), 6);
            // a zero moment counts as positive; the extensions give the same numbers by face
            Assert.Equal(sReinf.GetD(5.0, true, 10), sReinf.GetD(0.0, true, 10), 6);
            // topTension false gives the same bottom-mat depth as a negative moment.
            Assert.Equal(sReinf.GetD(-5.0, false, 10), sReinf.GetD(topTension: false, xDirection: false, thickness: 10), 6);
            // MinD returns the smaller top-mat depth, the inner y layer at 8.125.
            Assert.Equal(10 - 1.0 - 0.625 - 0.25, sReinf.MinD(topTension: true, thickness: 10), 6);
        }

        [Fact]
        public void GoverningBarsFollowTheSignOfTheMoment()
        {
            // A positive moment picks the top x #5 bars; a negative moment picks the bottom x #6
            // bars.
            Assert.Equal(RebarSize.REBAR_5, sReinf.GetBars(1.0, true).Size);
            Assert.Equal(RebarSize.REBAR_6, sReinf.GetBars(-1.0, true).Size);
            // at zero moment the mat with more steel per inch: #6@6 beats #5@12; y-bars tie -> bottom
            Assert.Equal(RebarSize.REBAR_6, sReinf.GetBars(0.0, true).Size);
            // On a tie the bottom mat's own YBars object is returned, not a copy.
            Assert.Same(sReinf.Bottom.YBars, sReinf.GetBars(0.0, false));
        }

        [Fact]
        public void FitToThicknessShrinksCoversAndBarsUntilTheMatsFit()
        {
            var reinf = TwoMatReinforcement.Default;
            // The default already fits 8.0, so the same instance comes back.
            Assert.Same(reinf, reinf.TryFitToThickness(8.0));
            // At 3.0 the default mats overlap, and Error reports it.
            Assert.Equal("Top and Bottom Cover values result in bar mats crossing one another. \nPlease adjust the cover values, slab thickness, or bar sizes.", reinf.Error(3.0));

            // #4 mats need 4.0 with 1.0 covers, #3 mats 3.5; with 0.5 covers #3 mats fit in 3.0
            var fitted = (TwoMatReinforcement)reinf.TryFitToThickness(3.0);
            Assert.Equal(0.5, fitted.TopCover);
            Assert.Equal(0.5, fitted.BottomCover);
            Assert.Equal(RebarSize.REBAR_3, fitted.Top.XBars.Size);
            Assert.Equal(RebarSize.REBAR_3, fitted.Bottom.YBars.Size);
            Assert.Null(fitted.Error(3.0));
            // Shrinking keeps the bottom mat's y-bars on top.
            Assert.False(fitted.Bottom.IsXOnTop);

            // Even #3 bars with 0.5 covers do not fit 1.0, so the result is null.
            Assert.Null(reinf.TryFitToThickness(1.0));
        }

        [Fact]
        public void ErrorsReportTheFirstFaultInOrder()
        {
            // A null thickness skips the thickness check.
            Assert.Null(TwoMatReinforcement.Default.Error(null));
            Assert.Equal("Fy must be positive", TwoMatReinforcement.Default.WithFy(0.0).Error(null));
            Assert.Equal("Bottom Cover must be greater than zero.", TwoMatReinforcement.Default.WithBottomCover(0.0).Error(null));
            var badMat = TwoMatReinforcement.Default.WithTopMat(ReinforcingMat.FoursAtTwelve.WithXBars(Bars(RebarSize.REBAR_4, 0.0)));
            // With zero spacing and zero Fy both present, the spacing message is the one reported.
            Assert.Equal("Bar spacing must be greater than zero.", badMat.WithFy(0.0).Error(null));
        }

        [Fact]
        public void MetricAndImperialSwapBarsAndKeepTheRest()
        {
            var metric = (TwoMatReinforcement)sReinf.ToMetric();
            Assert.Equal(RebarSize.REBAR_15M, metric.Top.XBars.Size);   // #5 15.9 mm -> 15M 16.0 mm
            Assert.Equal(RebarSize.REBAR_20M, metric.Bottom.XBars.Size); // #6 19.1 mm -> 20M 19.5 mm
            Assert.Equal(RebarSize.REBAR_10M, metric.Top.YBars.Size);   // #4 12.7 mm -> 10M 11.3 mm
            // Spacing and covers carry over unchanged.
            Assert.Equal(6.0, metric.Bottom.XBars.Spacing);
            Assert.Equal(sReinf.BottomCover, metric.BottomCover);
            // The outer metric bar depth is half of a 16 mm bar in inches, about 0.315.
            Assert.Equal(16.0 / 25.4 / 2, 10 - 1.0 - metric.GetD(1.0, true, 10), 6);
            // Converting back restores bars equal to the original #5, #6 and #4.
            Assert.Equal(sReinf, metric.ToImperial());
        }

        [Fact]
        public void ReinforcementIsSavedAndLoaded()
        {
            var stream = new MemoryStream();
            sReinf.Write(new BinaryWriter(stream));
            stream.Position = 0;
            var read = new TwoMatReinforcement(new BinaryReader(stream));
            Assert.Equal(sReinf, read);
            // The == operator agrees with Equals.
            Assert.True(read == sReinf);
            Assert.Equal(stream.Length, stream.Position);
            // The cover takes part in equality.
            Assert.NotEqual(sReinf, read.WithTopCover(2.0));
        }

        [Fact]
        public void ReinforcementConvertsBetweenOneAndTwoMats()
        {
            // One layer keeps the bottom mat and its 1.5 cover.
            var single = (SingleMatReinforcement)sReinf.ToOneLayer();
            Assert.Equal(sReinf.Bottom, single.Mat);
            Assert.Equal(1.5, single.BottomCover);
            Assert.Same(single, single.ToOneLayer());
            Assert.Equal("X: #6 @ 6 Y: #4 @ 12", single.PrintBars());

            // Two layers put the single mat on top and a y-on-top copy below it, set both covers
            // to 0.5 and keep Fy.
            var two = (TwoMatReinforcement)single.WithFy(75.0).ToTwoLayers();
            Assert.Equal(single.Mat, two.Top);
            Assert.Equal(single.Mat.WithYOnTop(), two.Bottom);
            Assert.Equal(0.5, two.TopCover);
            Assert.Equal(0.5, two.BottomCover);
            Assert.Equal(75.0, two.Fy);
            // Calling it on two mats returns the same instance.
            Assert.Same(two, two.ToTwoLayers());
            Assert.Equal("Top: X: #6 @ 6 Y: #4 @ 12\nBottom: X: #6 @ 6 Y: #4 @ 12", two.PrintBars());
        }
    }
}
