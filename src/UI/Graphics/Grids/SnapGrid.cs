using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Media.Media3D;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;

namespace IXRARIX.UI.Graphics.Grids
{
    /// <summary>
    /// The snap grid of the model's plane (Z = 0): square, through the origin. The model view draws
    /// it when shown, and with snapping on a point picked there goes to the nearest grid point. It is
    /// kept with the project.
    /// </summary>
    public class SnapGrid : UIObject
    {
        private const int cVersion = 1;

        public static readonly SnapGrid Grid = new SnapGrid();

        //--------------------------------------------------------------------------
        [DisplayName("Grid"), Description("The grid is drawn in the model view."), Category("Grid")]
        [BooleanText("Shown", "Hidden")]
        public bool Show { get; set; }

        [DisplayName("Spacing"), Description("The distance between the grid lines."), Category("Grid")]
        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.NOT_ZERO_VALUE)]
        public double Spacing { get; set; } = 12.0;

        [DisplayName("Snap to Grid"), Description("A point picked in the model view goes to the nearest grid point."), Category("Grid")]
        [BooleanText("Yes", "No")]
        public bool Snap { get; set; }

        /// <summary>
        /// Snapping is offered (the inspector's choice).
        /// </summary>
        [Browsable(false)]
        public bool CanSnap { get; set; } = true;

        public override bool Visible(string propertyName, string categoryName)
            => propertyName == nameof(Snap) ? CanSnap : base.Visible(propertyName, categoryName);

        //--------------------------------------------------------------------------
        /// <summary>
        /// The grid point nearest to the point when snapping, else the point.
        /// </summary>
        public Point3D SnapPoint(Point3D point)
        {
            if (!Snap || !CanSnap || !(Spacing > 0))
                return point;
            return new Point3D(Math.Round(point.X / Spacing) * Spacing, Math.Round(point.Y / Spacing) * Spacing, point.Z);
        }

        //--------------------------------------------------------------------------
        public void Write(BinaryWriter writer)
        {
            writer.Write(cVersion);
            writer.Write(Show);
            writer.Write(Spacing);
            writer.Write(Snap);
        }

        public void Read(BinaryReader reader)
        {
            reader.ReadInt32();
            Show = reader.ReadBoolean();
            Spacing = reader.ReadDouble();
            Snap = reader.ReadBoolean();
        }
    }
}
