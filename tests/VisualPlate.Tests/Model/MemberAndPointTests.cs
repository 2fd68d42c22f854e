/*
 * Tests the model's member and point editing by two routes: the controller's Add methods, which
 * return a success flag, and the model's own Add, Move, Modify and Remove methods. The model's
 * methods run inside a Change from Edit or Ok, and a rejection shows up in that change's ErrorMsg.
 * Each test starts from the 20 x 10 Slab, adds objects and then checks node sharing, the error
 * text of each rejected edit, and that rejected edits leave the collections unchanged.
 */
using System.Linq;
using IXRARIX.Core.Engineering;
using IXRARIX.Data;
using IXRARIX.Data.Materials;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Data.Structure.Model;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;

namespace VisualPlate.Tests.Model
{
    /// <summary>
    /// Beams, walls, columns and load points: adding them with their validation, modifying and
    /// deleting them.
    /// </summary>
    [Collection("Model")]
    public class MemberAndPointTests
    {
        [Fact]
        public void BeamsShareNodesAndMayNotOverlap()
        {
            var model = Slab();
            // The second beam starts at (10, 5), where the first ends, so both beams use that one
            // node and the model holds three nodes rather than four.
            Assert.True(ControllerOf(model).AddLineStiffener(P(0, 5), P(10, 5)));
            Assert.True(ControllerOf(model).AddLineStiffener(P(10, 5), P(20, 5)));
            Assert.Equal(3, model.Nodes.Count());
            var beam = model.LineStiffeners[0];
            // W16X31 is the section the test expects a new stiffener to get, and the name is
            // compared without regard to case.
            Assert.Equal("W16X31", beam.Section.SectionName, ignoreCase: true);
            Assert.Equal(MemberSource.LineStiffener, beam.Source);

            // A beam that reverses an existing beam's ends and one lying inside it both count as
            // overlap, and neither rejected edit adds a beam, as the count of two below confirms.
            Assert.Equal("Line stiffeners cannot overlap.", Edit(c => model.AddLineStiffener(P(10, 5), P(0, 5), null, c)).ErrorMsg);
            Assert.Equal("Line stiffeners cannot overlap.", Edit(c => model.AddLineStiffener(P(2, 5), P(8, 5), null, c)).ErrorMsg);
            // A point within the nodal tolerance of a node is that node.
            Assert.Equal("Line Stiffener cannot be zero length.", Edit(c => model.AddLineStiffener(P(0, 5), P(0.01, 5), null, c)).ErrorMsg);
            Assert.Equal(2, model.LineStiffeners.Count);
        }

        [Fact]
        public void WallsGetAConcreteSectionAndMoveTheirEnds()
        {
            var model = Slab();
            Assert.True(ControllerOf(model).AddLineSupport(P(0, 0), P(0, 10)));
            var wall = model.LineSupports.Single();
            Assert.True(wall.Material.IsConcrete());
            // A line support comes out with the three fixities DZ, RX and RY combined as flags.
            Assert.Equal(GlobalDOF.DZ | GlobalDOF.RX | GlobalDOF.RY, wall.Fixity);

            // An end moved onto another node takes that node.
            Assert.True(ControllerOf(model).AddLineStiffener(P(5, 0), P(5, 10)));
            // This node is kept before the move so that Assert.Same can show the wall's start is
            // now this very node object, not a new node at the same place.
            var beamStart = model.LineStiffeners[0].Node1;
            // With true, the move acts on the wall's first end, as the check on Node1 shows.
            Ok(c => model.MoveMembers(new[] { new MemberMove(wall, true, P(5, 0)) }, c));
            Assert.Same(beamStart, wall.Node1);
        }

        [Fact]
        public void ModifiesBeamsThroughTemplates()
        {
            var model = Slab();
            Assert.True(ControllerOf(model).AddLineStiffener(P(0, 2), P(20, 2)));
            Assert.True(ControllerOf(model).AddLineStiffener(P(0, 8), P(20, 8)));
            var set = new ModificationSet<Member>();
            foreach (var beam in model.LineStiffeners)
                set.Add(ModificationPair.Create(beam, new Member(beam) { NeedSelfWeight = true, Name = beam.Name + "x" }));
            var change = Ok(c => model.ModifyLineStiffeners(set, c));
            Assert.All(model.LineStiffeners, b => Assert.True(b.NeedSelfWeight));
            // The change lists both beams as modified.
            Assert.Equal(2, change.Modified.Count());
        }

        [Fact]
        public void DeletingANodeTakesItsMembers()
        {
            var model = Slab();
            Assert.True(ControllerOf(model).AddLineStiffener(P(0, 5), P(10, 5)));
            Assert.True(ControllerOf(model).AddLineSupport(P(10, 5), P(10, 10)));
            // The stiffener's second node at (10, 5) is also where the line support starts.
            var shared = model.LineStiffeners[0].Node2;
            var change = Ok(c => c.Remove(shared));
            Assert.Empty(model.LineStiffeners);
            Assert.Empty(model.LineSupports);
            // Both members end at the shared node, so removing it removes them as well, and the
            // change records three removals.
            Assert.Equal(3, change.Removed.Count());
        }

        [Fact]
        public void ColumnsAndLoadPointsMustBeApartByTheNodalTolerance()
        {
            var model = Slab();
            Assert.True(ControllerOf(model).AddPointSupport(P(5, 5)));
            // A point support and a load point may stand at the same location.
            Assert.True(ControllerOf(model).AddLoadPoint(P(5, 5)));
            // An offset of 0.05 from an existing support or load point is within the nodal
            // tolerance and counts as the same place, while the offset of 0.1 that follows is
            // accepted.
            Assert.Equal("Point support locations must be unique.", Edit(c => model.AddPointSupport(P(5.05, 5), c)).ErrorMsg);
            Assert.Equal("Load point locations must be unique.", Edit(c => model.AddLoadPoint(P(5, 5.05), c)).ErrorMsg);
            Assert.True(ControllerOf(model).AddPointSupport(P(5.1, 5)));

            var support = model.PointSupports[0];
            // The template copies the support, moves it to x = 7 and frees RX.
            var template = new PointSupport(support) { X = 7, RX = new PointSupport.Support(PointSupportType.Free, 0) };
            Ok(c => model.ModifyPointSupport(support, template, c));
            Assert.Equal(7.0, support.X);
            // With RX free, the fixity keeps only DZ and RY.
            Assert.Equal(GlobalDOF.DZ | GlobalDOF.RY, support.Fixity);
            var moveOnto = new LoadPoint(model.LoadPoints[0]) { X = 7 };
            // The load point may move to x = 7 even though a point support now stands there.
            Assert.Null(Edit(c => model.ModifyLoadPoint(model.LoadPoints[0], moveOnto, c)).ErrorMsg);
            // Moving the first support onto x = 5.1 clashes with the second support that already
            // stands there.
            Assert.Equal("Point support locations must be unique.", Edit(c => model.ModifyPointSupport(support, new PointSupport(support) { X = 5.1 }, c)).ErrorMsg);
        }
    }
}
