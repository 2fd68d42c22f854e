using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Data.UI
{
    /// <summary>
    /// The column lines of a project and the one the user selected. Lines in the X direction are
    /// named by letters, lines in the Y direction by numbers.
    /// </summary>
    public class ColumnLines : BaseData
    {
        private const int cVersion = 1;
        private readonly List<ColumnLineXY> mGridLines = new List<ColumnLineXY>();

        //--------------------------------------------------------------------------
        public ColumnLines() : base("Column Lines")
        {
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// A copy of the list of the lines.
        /// </summary>
        public List<ColumnLineXY> GridLines => new List<ColumnLineXY>(mGridLines);

        /// <summary>
        /// The number of lines in the X direction.
        /// </summary>
        public int HorizontalLineCount => mGridLines.Count(l => l.Direction == ColumnLineXY.ETGridLineXYDir.X);

        /// <summary>
        /// The number of lines in the Y direction.
        /// </summary>
        public int VerticalLineCount => mGridLines.Count(l => l.Direction == ColumnLineXY.ETGridLineXYDir.Y);

        //--------------------------------------------------------------------------
        public ColumnLineXY SelectedGridLine { get; set; }

        public bool GridLineSelected => SelectedGridLine != null;

        //--------------------------------------------------------------------------
        public void Add(ColumnLineXY line)
        {
            mGridLines.Add(line);
        }

        //--------------------------------------------------------------------------
        public override void Write(BinaryWriter stream)
        {
            stream.Write(cVersion);
            base.Write(stream);
            stream.Write(mGridLines.Count);
            foreach (ColumnLineXY line in mGridLines)
            {
                stream.Write((int)line.Direction);
                stream.Write(line.Label ?? string.Empty);
                foreach (Point3D p in new[] { line.StartPos, line.EndPos })
                {
                    stream.Write(p.X);
                    stream.Write(p.Y);
                    stream.Write(p.Z);
                }
            }
            stream.Write(cVersion);
        }

        /// <summary>
        /// The lines read replace the lines held; none is selected.
        /// </summary>
        public override void Read(BinaryReader stream, IReadReference project)
        {
            int version = stream.CheckVersion("ColumnLines", cVersion);
            base.Read(stream, project);
            mGridLines.Clear();
            SelectedGridLine = null;
            for (int n = stream.ReadInt32(); n > 0; n--)
            {
                var direction = (ColumnLineXY.ETGridLineXYDir)stream.ReadInt32();
                string label = stream.ReadString();
                var start = new Point3D(stream.ReadDouble(), stream.ReadDouble(), stream.ReadDouble());
                var end = new Point3D(stream.ReadDouble(), stream.ReadDouble(), stream.ReadDouble());
                mGridLines.Add(new ColumnLineXY(start, 0.0, direction, label, this) { EndPos = end });
            }
            stream.DoubleCheckVersion(version);
        }
    }
}
