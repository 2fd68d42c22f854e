using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Utility;

namespace IXRARIX.Data.UI
{
    /// <summary>
    /// A column line (grid line) parallel to the global X or Y axis. A line in the X direction is
    /// placed by its Y coordinate, one in the Y direction by its X coordinate.
    /// </summary>
    public class ColumnLineXY
    {
        public enum ETGridLineXYDir { X, Y }

        private readonly ColumnLines mOwner;

        //--------------------------------------------------------------------------
        /// <summary>
        /// A line from start running length along the direction.
        /// </summary>
        public ColumnLineXY(Point3D start, double length, ETGridLineXYDir direction, string label, ColumnLines owner)
        {
            Direction = direction;
            Label = label;
            mOwner = owner;
            StartPos = new Point3D(start);
            EndPos = direction == ETGridLineXYDir.X ? new Point3D(start.X + length, start.Y, start.Z) : new Point3D(start.X, start.Y + length, start.Z);
        }

        //--------------------------------------------------------------------------
        public ETGridLineXYDir Direction { get; }
        public string Label { get; set; }
        public Point3D StartPos { get; set; }
        public Point3D EndPos { get; set; }

        /// <summary>
        /// The place of a line in the Y direction.
        /// </summary>
        public double X => StartPos.X;

        /// <summary>
        /// The place of a line in the X direction.
        /// </summary>
        public double Y => StartPos.Y;

        /// <summary>
        /// Where the line sits across its direction.
        /// </summary>
        private double Position => Direction == ETGridLineXYDir.X ? Y : X;

        //--------------------------------------------------------------------------
        public ColumnLineXY clone()
        {
            return new ColumnLineXY(StartPos, 0.0, Direction, Label, mOwner) { EndPos = new Point3D(EndPos) };
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Null when the line can stand beside the others, else why not: two lines of one
        /// direction cannot share a position.
        /// </summary>
        public string IsValid(IEnumerable<ColumnLineXY> others)
        {
            if (others.Any(o => o != this && o.Direction == Direction && DoubleUtility.Equals(o.Position, Position)))
                return string.Format("Column line {0} is at the position of another column line.", Label);
            return null;
        }
    }
}
