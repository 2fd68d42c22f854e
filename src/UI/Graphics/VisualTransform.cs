using System;
using System.Windows.Media.Media3D;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.UI.Graphics
{
    /// <summary>
    /// Places a shared unit mesh in the model. A line mesh runs from (0,0,0) to (0,0,1) with its
    /// section in the XY plane: LINE_TRANSFORM stretches it onto a member's two ends, with the
    /// section's Y turned to the member's local Y. Pixel transforms keep the section (XY) or the
    /// whole mesh a constant number of pixels on screen; the selection expanders enlarge a
    /// selected object; OFFSET_TRANSFORM moves the mesh to a point (UpdatePosition).
    /// </summary>
    public class VisualTransform
    {
        [Flags]
        public enum ETTransformType
        {
            PIXEL_XY_TRANSFORM = 1,
            PIXEL_ALL_TRANFORM = 2,
            LINE_TRANSFORM = 4,
            /// <summary>
            /// A line transform for a mesh that already has its true section size.
            /// </summary>
            SHAPE_LINE_TRANSFORM = 8,
            OFFSET_TRANSFORM = 16,
            SMALL_SELECTION_XY_EXPANDER = 32,
            BIG_SELECTION_XY_EXPANDER = 64,
            SELECTION_ALL_EXPANDER = 128,
        }

        /// <summary>
        /// The share of a member's length cut from each end when it is drawn shrunk.
        /// </summary>
        public const double SHRINK_RATIO = 0.1;

        private readonly ETTransformType mType;
        private readonly ScaleTransform3D mSelection = new ScaleTransform3D();
        private readonly ScaleTransform3D mPixel = new ScaleTransform3D();
        private readonly MatrixTransform3D mLine = new MatrixTransform3D();
        private readonly TranslateTransform3D mOffset = new TranslateTransform3D();

        //--------------------------------------------------------------------------
        public VisualTransform(ETTransformType type)
        {
            mType = type;
            var group = new Transform3DGroup();
            group.Children.Add(mSelection);
            group.Children.Add(mPixel);
            group.Children.Add(mLine);
            group.Children.Add(mOffset);
            Transform = group;
            UpdatePixelSize();
        }

        //--------------------------------------------------------------------------
        public Transform3D Transform { get; }

        private bool Has(ETTransformType flag) => (mType & flag) != 0;

        //--------------------------------------------------------------------------
        /// <summary>
        /// Takes BaseGraphics.PixelSize for the pixel transforms.
        /// </summary>
        public void UpdatePixelSize()
        {
            double size = BaseGraphics.PixelSize;
            if (Has(ETTransformType.PIXEL_ALL_TRANFORM))
                SetScale(mPixel, size, size, size);
            else if (Has(ETTransformType.PIXEL_XY_TRANSFORM))
                SetScale(mPixel, size, size, 1.0);
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Stretches the unit line from p1 to p2 (from p2 to p1 when reversed), with the section's Y
        /// along localY; a shrunk line loses SHRINK_RATIO of its length at each end. The length is
        /// then scaled by lengthScale.
        /// </summary>
        public void UpdateLineLocation(Point3D p1, Point3D p2, IVector3D localY, bool reverse, bool shrink, double lengthScale = 1.0)
        {
            if (!Has(ETTransformType.LINE_TRANSFORM) && !Has(ETTransformType.SHAPE_LINE_TRANSFORM))
                return;
            if (reverse)
            {
                Point3D swap = p1;
                p1 = p2;
                p2 = swap;
            }
            Vector3D axis = p2 - p1;
            if (shrink)
            {
                p1 += axis * SHRINK_RATIO;
                axis *= 1.0 - 2.0 * SHRINK_RATIO;
            }
            axis *= lengthScale;
            double length = axis.Length;
            Vector3D z = length > 0 ? axis / length : new Vector3D(0, 0, 1);
            Vector3D y = localY == null ? new Vector3D(0, 0, 0) : new Vector3D(localY.X, localY.Y, localY.Z);
            y -= Vector3D.DotProduct(y, z) * z;
            if (y.Length < 1e-9)
                y = Vector3D.CrossProduct(z, Math.Abs(z.Z) < 0.9 ? new Vector3D(0, 0, 1) : new Vector3D(1, 0, 0));
            y.Normalize();
            Vector3D x = Vector3D.CrossProduct(y, z);
            mLine.Matrix = new Matrix3D(x.X, x.Y, x.Z, 0,
                                        y.X, y.Y, y.Z, 0,
                                        z.X * length, z.Y * length, z.Z * length, 0,
                                        p1.X, p1.Y, p1.Z, 1);
            UpdatePixelSize();
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Moves the mesh to the point.
        /// </summary>
        public void UpdatePosition(double x, double y, double z = 0.0)
        {
            mOffset.OffsetX = x;
            mOffset.OffsetY = y;
            mOffset.OffsetZ = z;
            UpdatePixelSize();
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Enlarges the mesh while its object is selected, by the transform's expander.
        /// </summary>
        public void UpdateSelection(bool selected)
        {
            double factor = !selected ? 1.0
                : Has(ETTransformType.BIG_SELECTION_XY_EXPANDER) ? 2.0
                : Has(ETTransformType.SMALL_SELECTION_XY_EXPANDER) || Has(ETTransformType.SELECTION_ALL_EXPANDER) ? 1.5
                : 1.0;
            SetScale(mSelection, factor, factor, Has(ETTransformType.SELECTION_ALL_EXPANDER) ? factor : 1.0);
        }

        //--------------------------------------------------------------------------
        private static void SetScale(ScaleTransform3D scale, double x, double y, double z)
        {
            scale.ScaleX = x;
            scale.ScaleY = y;
            scale.ScaleZ = z;
        }
    }
}
