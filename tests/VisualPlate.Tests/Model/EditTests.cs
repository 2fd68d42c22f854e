using System;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Data;
using IXRARIX.Data.Management;
using IXRARIX.Data.UI;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;

namespace VisualPlate.Tests.Model
{
    /// <summary>
    /// Whole-model edits: grid lines, move, rotate, copy patterns and renaming.
    /// </summary>
    [Collection("Model")]
    public class EditTests
    {
        /// <summary>
        /// A drawn 20 x 10 slab with three columns, so that it stands.
        /// </summary>
        private static IXRARIX.VisualPlate.Data.Structure.Model.Model StandingSlab()
        {
            var model = NewModel();
            Assert.True(ControllerOf(model).AddArea(new[] { P(0, 0), P(20, 0), P(20, 10), P(0, 10) }));
            foreach (var p in new[] { P(2, 2), P(20, 5), P(2, 8) })
                Assert.True(ControllerOf(model).AddPointSupport(p));
            return model;
        }

        [Fact]
        public void MovingAGridLineMovesWhatLiesOnIt()
        {
            var model = StandingSlab();
            var line = new ColumnLineXY(new Point3D(20, -5), 20, ColumnLineXY.ETGridLineXYDir.Y, "B", null);
            Ok(c => model.MoveGridLine(line, P(25, 0), c));
            Assert.Equal(250.0, model.Areas[0].NetArea, 9);
            Assert.Equal(25.0, model.PointSupports[1].X);
            Assert.Equal(25.0, line.X);

            // A column may not leave the plate.
            var lower = new ColumnLineXY(new Point3D(-5, 2), 30, ColumnLineXY.ETGridLineXYDir.X, "1", null);
            Assert.Equal("Can not move point support off boundary", Edit(c => model.MoveGridLine(lower, P(0, -3), c)).ErrorMsg);
        }

        [Fact]
        public void MovesTheModelOrTheSelection()
        {
            var model = StandingSlab();
            double dx = 0, dy = 0;
            Ok(c => model.MoveModel(0, 0, StructureObject.MoveMethod.EntireModelToGeometricCenter, c, out dx, out dy));
            Assert.Equal((-10.0, -5.0), (dx, dy));
            Assert.Equal((-10.0, -5.0), (model.MinimumCoordinates.X, model.MinimumCoordinates.Y));

            model.PointSupports[0].PrivateProjectSelect(BaseData.SelectAction.Select);
            Ok(c => model.MoveModel(1, 1, StructureObject.MoveMethod.Selected, c, out _, out _));
            Assert.Equal((-7.0, -2.0), (model.PointSupports[0].X, model.PointSupports[0].Y));
            Assert.Equal(10.0, model.PointSupports[1].X);
        }

        [Fact]
        public void RotatesShapesAndPointsAboutAPoint()
        {
            var model = StandingSlab();
            Assert.True(ControllerOf(model).AddRectangleBoundary(new Point3D(5, 5), 4, 2));
            Ok(c => model.RotateModel(P(0, 0), Math.PI / 2, false, c));

            var rectangle = model.Areas[1];
            Assert.Equal((-5.0, 5.0), (Math.Round(rectangle.Center.X, 9), Math.Round(rectangle.Center.Y, 9)));
            Assert.Equal(Math.PI / 2, rectangle.Theta, 9);
            Assert.Equal((4.0, 2.0), (Math.Round(rectangle.Width, 9), Math.Round(rectangle.Height, 9)));
            Assert.Equal((-5.0, 20.0), (Math.Round(model.PointSupports[1].X, 9), Math.Round(model.PointSupports[1].Y, 9)));
            Assert.Equal(200.0, model.Boundary.NetArea, 6);
        }

        [Fact]
        public void CopiesInLinearRectangularCircularAndMirrorPatterns()
        {
            var model = StandingSlab();
            var slab = model.Areas[0];
            var map = new CopyMap();
            var copy = new CopyInformation { Method = CopyInformation.CopyMethod.LinearPattern };
            copy.LinearPattern.Copies = 2;
            copy.LinearPattern.SpacingX = 20;
            Ok(c => model.GenerateCopies(new StructureObject[] { slab, model.PointSupports[0] }, copy, c, ref map));
            Assert.Equal(3, model.Areas.Count);
            Assert.Equal(new[] { 22.0, 42.0 }, map.PointSupports.Select(i => i.New.X));
            Assert.Equal(600.0, model.Boundary.NetArea, 6);

            copy = new CopyInformation { Method = CopyInformation.CopyMethod.RectangularPattern };
            copy.RectangularPattern.CopiesX = 1;
            copy.RectangularPattern.CopiesY = 1;
            copy.RectangularPattern.SpacingX = 60;
            copy.RectangularPattern.SpacingY = 10;
            map = new CopyMap();
            Ok(c => model.GenerateCopies(new StructureObject[] { slab }, copy, c, ref map));
            Assert.Equal(3, map.Areas.Count);

            // A rectangle turned about the origin stays a rectangle.
            Assert.True(ControllerOf(model).AddRectangleBoundary(new Point3D(10, 40), 4, 2));
            copy = new CopyInformation { Method = CopyInformation.CopyMethod.CircularPattern };
            copy.CircularPattern.Copies = 1;
            copy.CircularPattern.IncrementAngle = Math.PI / 2;
            map = new CopyMap();
            Ok(c => model.GenerateCopies(new StructureObject[] { model.Areas.Last() }, copy, c, ref map));
            var turned = map.Areas.Single().New;
            Assert.Equal(Area.AreaType.Rectangle, turned.Type);
            Assert.Equal((-40.0, 10.0), (Math.Round(turned.Center.X, 6), Math.Round(turned.Center.Y, 6)));

            // Mirrored in x = -1: a beam and a column.
            Assert.True(ControllerOf(model).AddLineStiffener(P(0, 5), P(10, 5)));
            copy = new CopyInformation { Method = CopyInformation.CopyMethod.MirrorCopy };
            copy.MirrorPattern.Plane = new CopyInformation.MirrorPlane(P(-1, 0), Vector3D.GlobalX);
            map = new CopyMap();
            Ok(c => model.GenerateCopies(new StructureObject[] { model.LineStiffeners[0], model.PointSupports[1] }, copy, c, ref map));
            Assert.Equal((-2.0, -12.0), (map.Members.Single().New.Node1.X, map.Members.Single().New.Node2.X));
            Assert.Equal(-22.0, map.PointSupports.Single().New.X);
        }

        [Fact]
        public void RenamesACollectionInRowOrder()
        {
            var model = StandingSlab();
            Assert.Equal(new[] { "Vertices", "Point Supports", "Plates" }, model.RenameOptions());
            var change = Ok(c => model.RenameModel(new RenameData { TargetName = "Point Supports", Prefix = "C", StartNumber = 1 }, c));
            Assert.Equal(new[] { "C1", "C2", "C3" }, model.PointSupports.OrderBy(p => p.Y).ThenBy(p => p.X).Select(p => p.Name));
            Assert.Equal(3, change.Modified.Count());

            // A name another vertex keeps refuses the renaming.
            model.Vertices[0].PrivateProjectSelect(BaseData.SelectAction.Select);
            var keep = model.Vertices[1].Name;
            var refused = Edit(c => model.RenameModel(new RenameData { TargetName = "Vertices", Prefix = keep.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9'), StartNumber = int.Parse(keep.Substring(keep.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9').Length)), SelectedOnly = true }, c));
            Assert.Contains(keep, refused.ErrorMsg);
        }
    }
}
