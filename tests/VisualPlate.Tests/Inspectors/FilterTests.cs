/*
 * Exercises the shared model and result filters against the project of the program's controller.
 * The constructor starts the load-test slab, resets both instances so that no settings carry over
 * from earlier tests, and sends each filter's change delegate into mBroadcast; Broadcast reduces
 * that list to the changed property names. Dispose resets the filters again and sets the view back
 * to model mode. Row reads a property row's visibility, as the filter panel would. Analyse adds
 * supports, a beam and a combination, runs the analysis and passes the resulting change to the
 * result filter, which the result tests need before they read result cases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using IXRARIX.Core.Utility;
using IXRARIX.Data;
using IXRARIX.UI.Graphics;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Pipeline.DoublePipeline;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Inspectors.Results;
using IXRARIX.VisualPlate.Management;
using Xunit;
using static IXRARIX.VisualPlate.Filters.ResultFilter;
using static VisualPlate.Tests.Model.ModelFixture;
using RecordingUI = VisualPlate.Tests.Shell.ShellTests.RecordingUI;

namespace VisualPlate.Tests.Inspectors
{
    /// <summary>
    /// The model and result filters of the views (one each, shared by the program) on the project
    /// of the program's controller, as the filter panels and the views use them; and the result
    /// inspectors, which show the results of the visible result case.
    /// </summary>
    [Collection("VP.Controller")]
    public class FilterTests : IDisposable
    {
        private readonly RecordingUI mUI = new RecordingUI { SaveAnswer = false };
        private readonly Controller mController = VP.Controller;
        /// <summary>
        /// Every FilterChange that either filter sends, in order; the tests compare exact
        /// sequences, so an extra or a missing broadcast fails them.
        /// </summary>
        private readonly List<FilterChange> mBroadcast = new List<FilterChange>();

        /// <summary>
        /// Fresh filters on the slab of the load tests (a beam, a load point, dead and live cases
        /// and a combination), which broadcast to this test.
        /// </summary>
        public FilterTests()
        {
            Loads.ControllerLoadTests.Start(mController, mUI);
            // The reset comes before the delegates are set, so the delegates attach to the fresh
            // instances.
            ModelFilter.ResetInstance();
            ResultFilter.ResetInstance();
            ModelFilter.Filter.SetChangeDelegate(c => mBroadcast.Add((FilterChange)c));
            ResultFilter.Filter.SetChangeDelegate(c => mBroadcast.Add((FilterChange)c));
        }

        public void Dispose()
        {
            mController.NewProject();
            ModelFilter.ResetInstance();
            ResultFilter.ResetInstance();
            // The active view type is shared state, so it is set back to Model for the next test.
            BaseGraphics.ActiveViewType = GraphicMode.Model;
        }

        private Project Project => mController.Project;

        private static ModelFilter Model => ModelFilter.Filter;

        private static ResultFilter Results => ResultFilter.Filter;

        private IEnumerable<string> Broadcast() => mBroadcast.Select(c => c.ChangedProperty);

        /// <summary>
        /// Single throws when the ID names no row or more than one, so a mistyped name fails the
        /// test instead of reading false.
        /// </summary>
        private static bool Row(IXRARIX.Data.UIObject filter, string id) =>
            filter.BrowsableProperties().Single(r => r.ID == id).IsVisible;

        [Fact]
        public void HidingAKindIsBroadcastAndHidesItsLoadsAndItsDetails()
        {
            Assert.True(Model.ShowLineStiffenerLoads);
            Assert.True(Row(Model, nameof(ModelFilter.ShowLineStiffenerName)));

            Model.ShowLineStiffeners = false;
            // Hiding the kind also turns off its loads, and both are broadcast, the kind first.
            Assert.Equal(new[] { "ShowLineStiffeners", "ShowLineStiffenerLoads" }, Broadcast());
            Assert.All(mBroadcast, c => Assert.Equal(ChangeType.Window, c.Type));
            Assert.False(Model.ShowLineStiffenerLoads);
            Assert.False(Row(Model, nameof(ModelFilter.ShowLineStiffenerName)));
            // The name and snap rows of a hidden kind are no longer offered.
            Assert.False(Row(Model, nameof(ModelFilter.LineStiffenerSnapPoints)));

            // The loads of hidden objects may still be shown.
            Model.LoadsOnHiddenObjects = true;
            Assert.True(Model.ShowLineStiffenerLoads);

            // A label is a setting of its own; setting it again tells no one.
            mBroadcast.Clear();
            Model.ShowAreaName = true;
            Model.ShowAreaName = true;
            // Only the first set is broadcast; the second sets the same value.
            Assert.Equal(new[] { "ShowAreaName" }, Broadcast());

            // The kinds the project has none of are not offered.
            Assert.True(Row(Model, nameof(ModelFilter.ShowAreas)));
            // The slab has no point supports yet, so that row is hidden.
            Assert.False(Row(Model, nameof(ModelFilter.ShowPointSupports)));
        }

        [Fact]
        public void NameFiltersShowOnlyTheirKindByPrefixNegatedOrRegularExpression()
        {
            Assert.True(mController.AddLineSupport(P(0, 0), P(0, 10)));
            Member beam = Project.LineStiffeners[0];
            Member wall = Project.LineSupports[0];
            Area area = Project.Areas[0];
            Assert.True(mController.ModifyLineStiffeners(new ModificationSet<Member> { ModificationPair.Create(beam, new Member(beam) { Name = "B1" }) }));
            Assert.True(mController.ModifyLineSupports(new ModificationSet<Member> { ModificationPair.Create(wall, new Member(wall) { Name = "B2" }) }));

            // With the comma list "b, X" the beam named B1 stays visible, so the lower-case b
            // matches its name.
            Model.LineStiffenerNameFilter = "b, X";
            Assert.True(Model.Visible(beam));
            // A leading ! hides names with that prefix for line stiffeners only; the wall B2 and
            // the area stay visible.
            Model.LineStiffenerNameFilter = "!B";
            Assert.False(Model.Visible(beam));
            Assert.True(Model.Visible(wall));
            Assert.True(Model.Visible(area));

            // A leading @ takes the rest as a regular expression: ^B2$ matches the wall and ^B$
            // does not.
            Model.LineSupportNameFilter = "@^B2$";
            Assert.True(Model.Visible(wall));
            Model.LineSupportNameFilter = "@^B$";
            Assert.False(Model.Visible(wall));

            // Loads are never hidden by name.
            var load = new MemberLoad(beam, -1, 0, 0);
            Assert.True(mController.AddLoad(Project.ServiceCases[0], load));
            Assert.True(Model.Visible(load));
            // Two broadcasts per kind, one for each name filter set; adding the load broadcasts
            // nothing.
            Assert.Equal(new[] { "LineStiffenerNameFilter", "LineStiffenerNameFilter", "LineSupportNameFilter", "LineSupportNameFilter" }, Broadcast());

            // A regular expression that does not parse is refused by its row, with the setter's message.
            var row = new SingleInspector(Model).Items().Single(r => r.ID == nameof(ModelFilter.AreaNameFilter));
            // Setting "@(" through the row throws IXRARIXException and leaves the filter empty.
            Assert.StartsWith("'(' is not a valid regular expression", Assert.Throws<IXRARIXException>(() => row.SetValue("@(")).Message);
            Assert.Equal("", Model.AreaNameFilter);
        }

        [Fact]
        public void TheVisibleServiceCaseIsOneOfTheProjectsCasesThoseWithLoadsFirst()
        {
            ServiceCase dead = Project.ServiceCases[0], live = Project.ServiceCases[1];
            // A Project change makes the filter pick its visible case from the project; here it
            // picks dead.
            Model.OnChange(new Change(ChangeType.Project));
            Assert.Same(dead, Model.VisibleServiceCase);

            Assert.True(mController.AddLoad(live, new MemberLoad(Project.LineStiffeners[0], -1, 0, 0)));
            Model.OnChange(new Change(ChangeType.Data));
            // Once live has a load it is listed ahead of dead, yet a Data change keeps dead
            // visible.
            Assert.Equal(new LoadCase[] { live, dead }, Model.VisibleLoadCaseOptions);
            Assert.Same(dead, Model.VisibleServiceCase);

            Model.VisibleServiceCase = live;
            Assert.Same(live, Model.VisibleServiceCase);
            // Only the explicit set is broadcast; the OnChange calls before it broadcast nothing.
            Assert.Equal(new[] { "VisibleServiceCase" }, Broadcast());
            // The load options are offered for a case with loads, in the model view.
            Assert.True(Row(Model, nameof(ModelFilter.ShowLineStiffenerLoads)));
            // Live holds only a line stiffener load, so the load point loads row stays hidden.
            Assert.False(Row(Model, nameof(ModelFilter.ShowLoadPointLoads)));
            // Add Loads puts the load into the case chosen, which the chooser shows again after the change.
            var told = new List<string>();
            Model.PropertyChanged += (s, e) => told.Add(e.PropertyName);
            mController.ChangeSelection(Project.LoadPoints[0]);
            Assert.True(mController.AddLoadsOnSelection(Model.VisibleServiceCase as ServiceCase, -0.5));
            Model.OnChange(mUI.Changes.Last());
            // After the change from adding loads, the filter raises PropertyChanged only for
            // VisibleServiceCase.
            Assert.Equal(new[] { "VisibleServiceCase" }, told);
            // The new node load is in live, the visible case, so the filter shows it.
            Assert.True(Model.Visible(live.NodeLoads.Single()));

            // A case that has gone gives way to the first one left.
            Assert.True(mController.DeleteLoads(new BaseData[] { live }));
            Model.OnChange(new Change(ChangeType.Data));
            Assert.Same(dead, Model.VisibleServiceCase);
        }

        /// <summary>
        /// The slab on a wall (x = 0) and two columns, with a second beam and a dead load
        /// combination, analysed; the result filter takes in the analysis.
        /// </summary>
        private void Analyse()
        {
            Assert.True(mController.AddLineSupport(P(0, 0), P(0, 10)));
            Assert.True(mController.AddPointSupport(P(20, 0)));
            Assert.True(mController.AddPointSupport(P(20, 10)));
            Assert.True(mController.AddLineStiffener(P(10, 2), P(10, 8)));
            Assert.True(mController.AddFactoredCombination(new FactoredCombination("D", IXRARIX.Data.Load.CombinationType.Strength, new[] { Loads.ControllerLoadTests.Pair(Project.ServiceCases[0], 1.0) })));
            // There are two result cases, one per factored combination: the one from setup and D,
            // as the names compared in the next test show.
            Change done = Project.RunAnalysis(new DoublePipelineProgress(), CancellationToken.None);
            Assert.Equal(2, Project.Results.Count);
            Results.OnChange(done);
        }

        [Fact]
        public void TheVisibleResultCaseIsOneOfTheAnalysisAndShowsOnlyItsResults()
        {
            Analyse();
            Assert.Equal(Project.FactoredCombinations.Select(fc => fc.Name), Results.VisibleResultCaseOptions.Select(o => o.Name));
            ResultCase first = Project.Results[0], second = Project.Results[1];
            // The first result case is the visible one to begin with.
            Assert.Same(first, Results.VisibleResultCase);

            Results.VisibleResultCase = second;
            // Setting null keeps the case already chosen, and only the set to second is broadcast.
            Results.VisibleResultCase = null;
            Assert.Same(second, Results.VisibleResultCase);
            Assert.Equal(new[] { "VisibleResultCase" }, Broadcast());
            Assert.True(Results.Visible(second.LineStiffenerResults[0]));
            Assert.False(Results.Visible(first.LineStiffenerResults[0]));
            // A model object itself is not visible to the result filter, only its results.
            Assert.False(Results.Visible(Project.LineStiffeners[0]));

            // The model filter's names hold for the results of its objects.
            Model.LineStiffenerNameFilter = "!" + Project.LineStiffeners[0].Name;
            // Hiding the beam by name in the model filter hides its result in the result filter as
            // well.
            Assert.False(Results.Visible(second.LineStiffenerResults.Single(r => r.DataObject == Project.LineStiffeners[0])));

            // Another project has none of these results.
            mController.NewProject();
            Results.OnChange(mUI.Changes.Last());
            Assert.Empty(Results.VisibleResultCaseOptions);
            // After NewProject the options are empty and the visible case is null.
            Assert.Null(Results.VisibleResultCase);
        }

        [Fact]
        public void TheResultTypeFactorAndColorBandsAreOfferedWhenTheyApply()
        {
            Analyse();
            // The factor row appears only once ShowDisplaced is on.
            Assert.False(Row(Results, nameof(ResultFilter.DisplacementFactor)));
            Results.ShowDisplaced = true;
            Results.DisplacementFactor = 0.5;
            Assert.True(Row(Results, nameof(ResultFilter.DisplacementFactor)));

            Assert.False(Row(Results, nameof(ResultFilter.SlabResultColorBands)));
            Results.UseSlabResultColorBands = true;
            Results.SlabResultColorBands = 5;
            Assert.True(Row(Results, nameof(ResultFilter.SlabResultColorBands)));
            Results.SlabResult = PlateResultType.None;
            // With no slab result type, the band count row is hidden again.
            Assert.False(Row(Results, nameof(ResultFilter.SlabResultColorBands)));
            // Bearing pressure only where an area bears on the ground.
            Assert.DoesNotContain("Bearing Pressure", Results.EnumConverter(nameof(ResultFilter.SlabResult)).Keys);

            Results.LineStiffenerResult = LineStiffenerResultType.V;
            Results.ShowLineStiffeners = false;
            // While line stiffeners are hidden the result reads NoResults; showing them brings V
            // back, and neither switch broadcasts LineStiffenerResult again.
            Assert.Equal(LineStiffenerResultType.NoResults, Results.LineStiffenerResult);
            Results.ShowLineStiffeners = true;
            Assert.Equal(LineStiffenerResultType.V, Results.LineStiffenerResult);

            // Each setting is told by the name its views wait for.
            Results.ShowPointSupportLabels = false;
            Results.ShowLineStiffenermShrink = true;
            Results.ShowLineSupportFZReaction = true;
            // Eleven names, one for each set in this test; ShowLineStiffeners appears twice, once
            // for hiding and once for showing.
            Assert.Equal(new[] { "ShowDisplaced", "DisplacementFactor", "UseSlabResultColorBands", "SlabResultColorBands", "SlabResult", "LineStiffenerResult",
                "ShowLineStiffeners", "ShowLineStiffeners", "ShowPointSupportLabels", "ShowLineStiffenerShrink", "ShowLineSupportFZReaction" }, Broadcast());
        }

        [Fact]
        public void TheResultInspectorShowsOneResultAndTheEnvelopeOfSeveral()
        {
            // A shorter wall on the far side takes another share of the load.
            Assert.True(mController.AddLineSupport(P(20, 2), P(20, 8)));
            Analyse();
            var walls = Project.LineSupports;
            // ForceZ of each wall in the visible result case; the two differ, so the envelope
            // below spans a real range.
            var forces = walls.Select(w => Results.VisibleResultCase.LineSupportResults.Single(r => r.DataObject == w).ForceZ).ToList();
            Assert.NotEqual(forces[0], forces[1]);
            mController.ChangeSelection(walls[0]);
            var inspector = LineSupportResultInspector.TryConstruct();
            IXRARIX.Core.Engineering.Results.ResultRange Force() => (IXRARIX.Core.Engineering.Results.ResultRange)inspector.Items().Single(r => r.ID == "ForceZ").GetRawValue();
            Assert.Equal(walls[0].Name, inspector.Items().Single(r => r.ID == "Name").GetValue());
            // With one wall selected, Min and Max are both its own force.
            Assert.Equal((forces[0], forces[0]), (Force().Min, Force().Max));

            mController.ChangeSelection(walls);
            // The existing inspector is told of the selection change instead of being constructed
            // again.
            inspector.HandleChange(mUI.Changes.Last());
            // The first row now joins the wall names with commas, and the Name row is dropped.
            Assert.Equal(string.Join(", ", walls.Select(w => w.Name)), inspector.Items()[0].GetValue());
            Assert.DoesNotContain(inspector.Items(), r => r.ID == "Name");
            // The range now runs from the smaller of the two forces to the larger.
            Assert.Equal((forces.Min(), forces.Max()), (Force().Min, Force().Max));
        }

        [Fact]
        public void TheFiltersAreSavedAndReadWithTheProject()
        {
            Model.OnChange(new Change(ChangeType.Project));
            Model.ShowAreas = false;
            Model.ShowLineSupportName = true;
            Model.PointSupportNameFilter = "!C";
            Model.AreaSnapPoints = 4;
            Model.VisibleServiceCase = Project.ServiceCases[1];
            Results.DisplacementFactor = 0.25;
            Results.SlabResult = PlateResultType.VonMises;
            Results.UseSlabResultColorBands = true;
            Results.SlabResultColorBands = 7;

            var file = new MemoryStream();
            Project.Write(new BinaryWriter(file));
            // The resets come before reading, so the values checked below come from the file;
            // ShowAreas is back to true at this point.
            ModelFilter.ResetInstance();
            ResultFilter.ResetInstance();
            Assert.True(Model.ShowAreas);

            file.Position = 0;
            Project.Read(new BinaryReader(file));
            Model.OnChange(new Change(ChangeType.Project));
            // AreaSnapPoints was set as 4 and is compared as 4.0.
            Assert.Equal((false, true, "!C", 4.0), (Model.ShowAreas, Model.ShowLineSupportName, Model.PointSupportNameFilter, Model.AreaSnapPoints));
            Assert.Same(Project.ServiceCases[1], Model.VisibleServiceCase);
            Assert.Equal((0.25, PlateResultType.VonMises, true, 7), (Results.DisplacementFactor, Results.SlabResult, Results.UseSlabResultColorBands, Results.SlabResultColorBands));
        }
    }
}
