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
        private static ConcreteParametersBuilder Create(MemberDesignType type, bool metric = false) =>
            new ConcreteParametersBuilder(new DesignParameterCriteria(LoadCaseSummary.Default, metric), type == MemberDesignType.ConcreteColumn);

        [Fact]
        public void BeamEditsGoIntoAFreshTemplateThatClearTemplateCommits()
        {
            var original = Create(MemberDesignType.ConcreteBeam);
            var ui = new UIConcreteBeamParams(original, new[] { 0.0 });

            ui.BottomCover = 1.5;
            Assert.Null(ui.Template);
            ui.TopCover = 2.0;
            ui.SideCover = 1.75;
            var template = (ConcreteParametersBuilder)ui.Template;
            // only the last edit is kept: each setter copies the committed original
            Assert.Equal(1.5, template.BeamCover.Top);
            Assert.Equal(1.75, template.BeamCover.Side);
            Assert.Equal(1.5, ui.TopCover);
            Assert.Same(original, ui.Original);

            ui.ClearTemplate(template);
            Assert.Null(ui.Template);
            Assert.Equal(1.75, ui.SideCover);

            // the member type always makes a template, even for the same type
            ui.MemberType = "Beam";
            Assert.False(((ConcreteParametersBuilder)ui.Template).IsColumn);
            ui.MemberType = "Column";
            Assert.Equal(MemberDesignType.ConcreteColumn, ui.Template.DesignType);
        }

        [Fact]
        public void BeamViewShowsTheReinforcementAndHidesColumnRows()
        {
            var ui = new UIConcreteBeamParams(Create(MemberDesignType.ConcreteBeam), new[] { 0.0 });
            Assert.Equal("TC: 2-#6", ui.TopReinfDetails);
            Assert.Equal("BC: 2-#6", ui.BottomReinfDetails);
            Assert.Equal("None", ui.SideReinfDetails);
            Assert.Equal("#3, 2 legs", ui.StirrupDetails);
            Assert.Equal("L: 12 in, C: 12 in, R: 12 in", ui.StirrupSpacingDetails);

            ui.SetReinforcement(new ShearReinforcement(RebarSize.REBAR_4, 4, 60, 4, 10, 6));
            Assert.Equal(4, ((ConcreteParametersBuilder)ui.Template).BeamShear.Legs);

            Assert.False(ui.Visible(nameof(UIConcreteColumnParams.AllowSlender), "Axial"));
            Assert.False(ui.Visible("TopBraceType", "Bracing"));
            Assert.Equal("Beam Details", ui.Category(nameof(ui.UseMetricBars)));
            Assert.Equal("Concrete", ui.Category(nameof(ui.LLReduction)));
            ui.IsCodeReadOnly = true;
            Assert.True(ui.IsPropertyReadOnly(nameof(ui.CodeType)));
        }

        [Fact]
        public void ColumnViewEditsReinforcementAndAxialOptions()
        {
            var ui = new UIConcreteColumnParams(Create(MemberDesignType.ConcreteColumn, metric: true), new[] { 0.0 });
            Assert.Equal("Rectangluar", ui.ReinfPattern);
            Assert.Equal("8-25M (3 x 3)", ui.LongitBarDetails);
            Assert.Equal("10M Ties @ 12 in", ui.ConfinBarDetails);

            ui.SetReinforcement(ColumnReinforcement.Circular(8, RebarSize.REBAR_20M, 60, RebarSize.REBAR_10M, 3, 60, true));
            ui.ClearTemplate(ui.Template);
            Assert.Equal("Round", ui.ReinfPattern);
            Assert.Equal("10M Spiral @ 3 in", ui.ConfinBarDetails);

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
            column.ColumnReinforcement = ColumnReinforcement.Circular(6, RebarSize.REBAR_9, 75, RebarSize.REBAR_4, 2.5, 60, true);
            column.SpliceType = SpliceType.Mechanical;
            column.MagnifierY = 1.4;
            column.BeamReinforcement = new BeamReinforcement(60, new System.Collections.Generic.Dictionary<BeamBarLocation, BeamBarSet>
                { { BeamBarLocation.TopLeft, new BeamBarSet(3, RebarSize.REBAR_7) } });

            var stream = new MemoryStream();
            column.Write(new BinaryWriter(stream));
            stream.Position = 0;
            var read = Create(MemberDesignType.ConcreteBeam);
            read.Read(new BinaryReader(stream), null);

            Assert.Equal(stream.Length, stream.Position);
            Assert.True(read.IsColumn);
            Assert.Equal(column.ColumnReinforcement, read.ColumnReinforcement);
            Assert.Equal(SpliceType.Mechanical, read.SpliceType);
            Assert.Equal(1.4, read.MagnifierY);
            Assert.Equal("TL: 3-#7", read.BeamReinforcement.Text(isBottom: false));
            Assert.Equal(column.BeamShear.SpacingDisplay, read.BeamShear.SpacingDisplay);
        }
    }
}
