using System.Linq;
using System.Windows.Media.Media3D;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using Point3D = System.Windows.Media.Media3D.Point3D;

namespace IXRARIX.UI.Graphics
{
    /// <summary>
    /// A label of a visual: its lines of text, where it sits in the model and the direction it
    /// runs along (e.g. its member's), with the model spacing between its lines.
    /// </summary>
    public class GraphicText
    {
        public string[] Paragraph { get; set; }
        public IVector3D Vector { get; set; }
        /// <summary>
        /// A field, so that a caller can move the label in place (Location3D.Z += ...).
        /// </summary>
        public Point3D Location3D;
        public double LineSpacing { get; set; }

        public bool HasText => Paragraph != null && Paragraph.Any(p => !string.IsNullOrEmpty(p));
    }

    /// <summary>
    /// A label at the middle of a member's line, running along it.
    /// </summary>
    public class MemberText : GraphicText
    {
        public MemberText(Line3D line)
        {
            IPoint3D start = line.StartPoint, end = line.EndPoint;
            Location3D = new Point3D((start.X + end.X) / 2, (start.Y + end.Y) / 2, (start.Z + end.Z) / 2);
            Vector = new IXRARIX.Core.Geometry.Vector3D(end.X - start.X, end.Y - start.Y, end.Z - start.Z);
        }
    }
}
