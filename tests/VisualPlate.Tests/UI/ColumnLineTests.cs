using IXRARIX.Core.Geometry;
using IXRARIX.Data.UI;
using Xunit;

namespace VisualPlate.Tests.UI
{
    /// <summary>
    /// The rule that the custom column lines dialog and the column line inspector check new and
    /// moved lines by: two lines of one direction cannot share a position.
    /// </summary>
    public class ColumnLineTests
    {
        private static ColumnLineXY Line(double at, ColumnLineXY.ETGridLineXYDir direction, string label)
        {
            Point3D start = direction == ColumnLineXY.ETGridLineXYDir.X ? new Point3D(0, at) : new Point3D(at, 0);
            return new ColumnLineXY(start, 120, direction, label, new ColumnLines());
        }

        [Fact]
        public void ALineIsRefusedOnlyAtThePositionOfALineOfItsOwnDirection()
        {
            var a = Line(10, ColumnLineXY.ETGridLineXYDir.X, "A");
            var one = Line(10, ColumnLineXY.ETGridLineXYDir.Y, "1");
            var existing = new[] { a, one };

            Assert.NotNull(Line(10, ColumnLineXY.ETGridLineXYDir.X, "B").IsValid(existing));
            Assert.Null(Line(15, ColumnLineXY.ETGridLineXYDir.X, "B").IsValid(existing));
            Assert.Null(Line(20, ColumnLineXY.ETGridLineXYDir.Y, "2").IsValid(existing));
            // A line is not compared with itself, and a moved copy is placed by its start point.
            Assert.Null(a.IsValid(existing));
            var moved = a.clone();
            moved.StartPos = new Point3D(0, 30);
            Assert.Equal(30, moved.Y);
            Assert.Null(moved.IsValid(existing));
        }
    }
}
