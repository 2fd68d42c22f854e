using IXRARIX.Design.Members.Concrete;
using IXRARIX.Design.Members.Concrete.Column;
using Xunit;

namespace VisualPlate.Tests.Design.Concrete
{
    /// <summary>
    /// Column detailing checks of ConcreteColumnUtility on placed bars.
    /// </summary>
    public class ConcreteColumnUtilityTests
    {
        // 16 wide x 24 deep, cover 1.5, #3 ties: bar centres 1.5 + 0.375 + 0.5 = 2.375 in from the
        // faces; 4 bars along the width (3.75 apart) and 3 along the depth (9.625 apart), 10 #8 bars
        private static readonly ConcreteColumnShape sRect = new ConcreteColumnShape(24, 16, true, 1.5,
            ColumnReinforcement.Rectangular(4, 3, RebarSize.REBAR_8, 60, RebarSize.REBAR_3, 12, 60));

        // 20 diameter, cover 1.5, #4 spiral: 8 #8 bars on a 7.5 radius
        private static readonly ConcreteColumnShape sRound = new ConcreteColumnShape(20, 20, false, 1.5,
            ColumnReinforcement.Circular(8, RebarSize.REBAR_8, 60, RebarSize.REBAR_4, 3, 60, true));

        [Fact]
        public void BarSpacingFailsWithTenWhenTheClearSpaceIsOutOfLimits()
        {
            var normal = ConcreteColumnUtility.MinLongitudinalBarsSpacing(sRect, SpliceType.Normal, 2.0);
            Assert.Equal(0, normal.Unity);
            Assert.Equal(3.75 - 1.0, normal.Details[0].Value, 6);
            Assert.Empty(normal.Warnings);

            // a tangential lap takes a second bar diameter
            var tangential = ConcreteColumnUtility.MinLongitudinalBarsSpacing(sRect, SpliceType.Tangential, 2.0);
            Assert.Equal(10, tangential.Unity);
            Assert.Equal(3.75 - 2.0, tangential.Details[0].Value, 6);
            Assert.Single(tangential.Warnings);

            Assert.Equal(10, ConcreteColumnUtility.MaxLongitudinalBarsSpacing(sRect, 6.0).Unity);
            Assert.Equal(0, ConcreteColumnUtility.MaxLongitudinalBarsSpacing(sRect, 9.0).Unity);
            Assert.Equal(8.625, ConcreteColumnUtility.MaxLongitudinalBarsSpacing(sRect, 9.0).Details[0].Value, 6);

            // round pattern: the chord between neighbours, 2 * 7.5 * sin(22.5 deg) = 5.740
            Assert.Equal(5.740 - 1.0, ConcreteColumnUtility.MinLongitudinalBarsSpacing(sRound, SpliceType.Normal, 1.5).Details[0].Value, 3);
        }

        [Fact]
        public void SpiralVolumeUsesTheCoreToTheOutsideOfTheSpiral()
        {
            // Dc = 20 - 2 * 1.5 = 17; one turn at the bar centreline: 0.20 * pi * (17 - 0.5)
            Assert.Equal(0.20 * System.Math.PI * 16.5, ConcreteColumnUtility.VolumeOfSpiralPerLoop(sRound), 9);
            Assert.Equal(0.25 * System.Math.PI * 17 * 17, ConcreteColumnUtility.AchSpiral(20, 1.5), 9);
        }

        [Fact]
        public void BiaxialContourIsParmeForRectanglesAndTheResultantOtherwise()
        {
            var (parme, parmeRef) = ConcreteColumnUtility.ParmeContourUnity(sRect, 100, 50, 200, 100, 0.65);
            double exponent = System.Math.Log10(0.5) / System.Math.Log10(0.65);
            Assert.Equal(2 * System.Math.Pow(0.5, exponent), parme, 9);
            Assert.Equal("Biaxial (Parme)", parmeRef);
            Assert.Equal(10, ConcreteColumnUtility.ParmeContourUnity(sRect, 100, 50, 200, 0, 0.65).value);

            var (resultant, resultantRef) = ConcreteColumnUtility.ParmeContourUnity(sRound, 100, 50, 200, 0, 0.65);
            Assert.Equal(System.Math.Sqrt(100 * 100 + 50 * 50) / 200, resultant, 9);
            Assert.Equal("Biaxial (Resultant)", resultantRef);
            Assert.Equal(10, ConcreteColumnUtility.ParmeContourUnity(sRound, 100, 50, 0, 100, 0.65).value);
        }

        [Fact]
        public void BarAreaCountsTheBarsBeyondTheRatio()
        {
            Assert.Equal(10 * 0.79, ConcreteColumnUtility.LongitudinalBarArea(sRect, 0.0, true), 9);
            Assert.Equal(0, ConcreteColumnUtility.LongitudinalBarArea(sRect, 1.0, true));
            // major axis: Z < 0.3 * 16 = 4.8 keeps 3 bars on each width face and 1 middle bar
            Assert.Equal(7 * 0.79, ConcreteColumnUtility.LongitudinalBarArea(sRect, 0.2, true), 9);
            // minor axis: Y < 0.3 * 24 = 7.2 keeps the 4 bars of one face and the 2 middle bars
            Assert.Equal(6 * 0.79, ConcreteColumnUtility.LongitudinalBarArea(sRect, 0.2, false), 9);

            // round, Z < 5 on the 7.5 radius: 5 of the 8 bars, each its own area
            Assert.Equal(5 * 0.79, ConcreteColumnUtility.LongitudinalBarArea(sRound, 0.25, true), 9);
            // laid out as 16 bars sharing the total area: 11 of them
            Assert.Equal(11 * 8 * 0.79 / 16, ConcreteColumnUtility.LongitudinalBarArea(sRound, 0.25, true, 16), 9);
        }
    }
}
