/*
 * Builds one model group of three arrows from a point, one each along the given x, along y and
 * along their cross product, each with its axis letter just past its tip. The constructor fills
 * three parallel lists (arrows, labels, label centres) that share index 0 to 2 with the colour and
 * name arrays, and the other methods walk them by that index. Arrows are made without a material,
 * so the constructor ends by calling UpdateColors.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Ab3d.Cameras;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.UI.Graphics
{
    /// <summary>
    /// The local axes of an object: arrows x, y and z (x cross y) from a point, each in its colour
    /// and labelled at its tip, length pixels long.
    /// </summary>
    public class CoordinateAxisSystem
    {
        private static readonly string[] sNames = { "x", "y", "z" };
        private readonly Color[] mColors;
        private readonly List<GeometryModel3D> mArrows = new List<GeometryModel3D>();
        private readonly List<GeometryModel3D> mLabels = new List<GeometryModel3D>();
        /// <summary>
        /// Each label's centre is kept so that UpdateText can rebuild the label's rectangle at the
        /// same point when it turns it.
        /// </summary>
        private readonly List<Point3D> mLabelCenters = new List<Point3D>();
        /// <summary>
        /// One quarter of the arrow length in model units; for example a length of 40 with
        /// pixelSize 0.01 gives arrows 0.4 long and labels 0.1 high.
        /// </summary>
        private readonly double mLabelHeight;

        //--------------------------------------------------------------------------
        public CoordinateAxisSystem(BaseVisual3D owner, IPoint3D origin, IVector3D localX, IVector3D localY, double pixelSize,
                                    Color xColor, Color yColor, Color zColor, double length, double thickness)
        {
            mColors = new[] { xColor, yColor, zColor };
            var x = new Vector3D(localX.X, localX.Y, localX.Z);
            var y = new Vector3D(localY.X, localY.Y, localY.Z);
            // The third axis is x cross y, so the three form a right-handed set; the axes are
            // normalised only inside the loop.
            Vector3D[] axes = { x, y, Vector3D.CrossProduct(x, y) };
            var at = new Point3D(origin.X, origin.Y, origin.Z);
            var group = new Model3DGroup();
            mLabelHeight = length * pixelSize / 4;
            for (int i = 0; i < 3; ++i)
            {
                Vector3D axis = axes[i];
                axis.Normalize();
                // The arrow is built from the origin along the axis and moved to the point by the
                // translation; its null material is filled in by UpdateColors.
                var arrow = new GeometryModel3D(BaseVisual3D.Arrow(axis, length * pixelSize, thickness * pixelSize, false), null)
                {
                    Transform = new TranslateTransform3D(at.X, at.Y, at.Z)
                };
                mArrows.Add(arrow);
                group.Children.Add(arrow);
                // The label sits one label height past the arrow's end: 0.4 + 0.1 = 0.5 from the
                // point in the example above.
                Point3D tip = at + axis * (length * pixelSize + mLabelHeight);
                GeometryModel3D label = GraphicLabel.Create(sNames[i], tip, new Vector3D(1, 0, 0), new Vector3D(0, 1, 0), mLabelHeight, mColors[i]);
                mLabels.Add(label);
                mLabelCenters.Add(tip);
                group.Children.Add(label);
            }
            Content = group;
            UpdateColors();
        }

        //--------------------------------------------------------------------------
        public Model3DGroup Content { get; }

        /// <summary>
        /// Gives the arrows their colours back, after the object's material was given to its models.
        /// </summary>
        public void UpdateColors()
        {
            for (int i = 0; i < mArrows.Count; ++i)
            {
                // Each arrow gets its own material, used for the back faces too.
                var material = new DiffuseMaterial(new SolidColorBrush(mColors[i]));
                mArrows[i].Material = material;
                mArrows[i].BackMaterial = material;
            }
        }

        /// <summary>
        /// Turns the labels to face the camera.
        /// </summary>
        public void UpdateText(TargetPositionCamera camera)
        {
            Vector3D look = camera.LookDirection;
            // A horizontal right vector, perpendicular to the view and to world Z; when looking
            // straight along Z this product is about zero, so world X is used instead.
            Vector3D right = Vector3D.CrossProduct(look, new Vector3D(0, 0, 1));
            if (right.Length < 1e-9)
                right = new Vector3D(1, 0, 0);
            // Up is perpendicular to both right and the view, so each label lies flat in the
            // screen's plane.
            Vector3D up = Vector3D.CrossProduct(right, look);
            for (int i = 0; i < mLabels.Count; ++i)
                GraphicLabel.Place(mLabels[i], mLabelCenters[i], right, up, GraphicLabel.Width(sNames[i], mLabelHeight), mLabelHeight);
        }

        /// <summary>
        /// Empties the axes, before they are dropped.
        /// </summary>
        public void Delete()
        {
            Content.Children.Clear();
            mArrows.Clear();
            mLabels.Clear();
            mLabelCenters.Clear();
        }
    }
}
