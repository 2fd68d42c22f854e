using System.Collections.Generic;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.UI.Graphics
{
    /// <summary>
    /// A dimension between two points, drawn beside them on the side the direction points to.
    /// Every dimension line made since the column line dimensions were last drawn is in
    /// CurrentLines, so that a new one can keep clear of them.
    /// </summary>
    public class DimensionLine
    {
        private static readonly List<DimensionLine> sCurrentLines = new List<DimensionLine>();

        public DimensionLine(IPoint3D start, IPoint3D end, IVector3D direction)
        {
            Start = start;
            End = end;
            Direction = direction;
            sCurrentLines.Add(this);
        }

        public IPoint3D Start { get; }
        public IPoint3D End { get; }

        /// <summary>
        /// The side the dimension is drawn on; its length does not matter.
        /// </summary>
        public IVector3D Direction { get; }

        public static IEnumerable<DimensionLine> CurrentLines => sCurrentLines;

        internal static void ClearCurrentLines() => sCurrentLines.Clear();
    }
}
