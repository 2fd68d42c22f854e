/*
 * Each test builds a ConcreteParametersBuilder through Create, wraps it in the beam or column grid
 * view, and checks what a setter leaves in Template and what the getters show once ClearTemplate
 * promotes it. The last test writes a column builder to a stream and reads it into a builder
 * created as a beam, so the saved record alone has to restore the column state.
 */
using System.IO;
using IXRARIX.Design.Members;
using IXRARIX.Design.Members.Concrete;
using Xunit;

namespace VisualPlate.Tests.Design.Concrete
{
    /// <summary>
    /// Concrete beam and column design parameters: the grid views (original, template,
    /// ClearTemplate) and the builder's saved record.
    /// </summary>
    public class ConcreteParametersTests
    {
        /// <summary>
        /// The column flag is derived from the type: any type other than ConcreteColumn gives a
        /// beam builder. The metric flag goes into the criteria and sets the default bar system.
        /// </summary>
        private static ConcreteParametersBuilder Create(MemberDesignType type, bool metric = false) =>
            new ConcreteParametersBuilder(new DesignParameterCriteria(LoadCaseSummary.Default, metric), type == MemberDesignType.ConcreteColumn);

        [Fact]
        public void TheMemberTypeAlwaysMakesATemplate()
        {
            var ui = new UIConcreteBeamParams(Create(MemberDesignType.ConcreteBeam), new[] { 0.0 });

            // even for the same type
            ui.MemberType = "Beam";
            // Setting "Beam" on a beam view still produces a template, and that template stays a
            // beam.
            Assert.False(((ConcreteParametersBuilder)ui.Template).IsColumn);
            ui.MemberType = "Column";
            Assert.Equal(MemberDesignType.ConcreteColumn, ui.Template.DesignType);
        }

        [Fact]
        public void ColumnViewEditsReinforcementAndAxialOptions()
        {
            // Metric criteria give the default column shown here: a rectangular 3 x 3 pattern of
            // eight 25M bars with 10M ties at 12.
            var ui = new UIConcreteColumnParams(Create(MemberDesignType.ConcreteColumn, metric: true), new[] { 0.0 });
            Assert.Equal("Rectangluar", ui.ReinfPattern);
            Assert.Equal("8-25M (3 x 3)", ui.LongitBarDetails);
            Assert.Equal("10M Ties @ 12 in", ui.ConfinBarDetails);

            ui.SetReinforcement(ColumnReinforcement.Circular(8, RebarSize.REBAR_20M, 60, RebarSize.REBAR_10M, 3, 60, true));
            // Promoting the template makes the getters read the round pattern that
            // SetReinforcement put there.
            ui.ClearTemplate(ui.Template);
            Assert.Equal("Round", ui.ReinfPattern);
            Assert.Equal("10M Spiral @ 3 in", ui.ConfinBarDetails);

            // 0.65 leaves no template, so it matches the value the view already reads; 0.6 differs
            // and creates one.
            ui.ParmeBeta = 0.65;
            Assert.Null(ui.Template);
            ui.ParmeBeta = 0.6;
            Assert.Equal(0.6, ((ConcreteParametersBuilder)ui.Template).ParmeBeta);
            Assert.True(ui.Visible(nameof(ui.MagnifierZ), "Axial"));
            Assert.Equal("Column Reinforcement", ui.Category(nameof(ui.UseMetricBars)));
            Assert.Equal(SpliceType.Tangential, ui.EnumConverter(nameof(ui.SpliceType))["Tangential Lap"]);
        }

        [Fact]
        public void ConcreteParametersAreSavedAndLoaded()
        {
            var column = Create(MemberDesignType.ConcreteColumn);
            // Round pattern, mechanical splice, a magnifier and a beam bar set are all set, so the
            // record carries column and beam fields together.
            column.ColumnReinforcement = ColumnReinforcement.Circular(6, RebarSize.REBAR_9, 75, RebarSize.REBAR_4, 2.5, 60, true);
            column.SpliceType = SpliceType.Mechanical;
            column.MagnifierY = 1.4;
            column.BeamReinforcement = new BeamReinforcement(60, new System.Collections.Generic.Dictionary<BeamBarLocation, BeamBarSet>
                { { BeamBarLocation.TopLeft, new BeamBarSet(3, RebarSize.REBAR_7) } });

            var stream = new MemoryStream();
            column.Write(new BinaryWriter(stream));
            stream.Position = 0;
            // The reader starts as a beam, so IsColumn being true can only come from the stream.
            var read = Create(MemberDesignType.ConcreteBeam);
            read.Read(new BinaryReader(stream), null);

            // Read consumes exactly the bytes Write produced.
            Assert.Equal(stream.Length, stream.Position);
            Assert.True(read.IsColumn);
            Assert.Equal(column.ColumnReinforcement, read.ColumnReinforcement);
            Assert.Equal(SpliceType.Mechanical, read.SpliceType);
            Assert.Equal(1.4, read.MagnifierY);
            Assert.Equal("TL: 3-#7", read.BeamReinforcement.Text(isBottom: false));
            // BeamShear was never set, so its default must also come back unchanged.
            Assert.Equal(column.BeamShear.SpacingDisplay, read.BeamShear.SpacingDisplay);
        }
    }
}
