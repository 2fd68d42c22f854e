using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;

namespace IXRARIX.Data.Shapes
{
    /// <summary>
    /// What the database, parametric and blob sections share: the analysis values and one
    /// straight-sided outline about the centroid, without holes. The sections are immutable, so
    /// CloneIfMutable gives the section itself.
    /// </summary>
    public abstract class BaseSection : ISection
    {
        private readonly Point3D[] mCorners;

        /// <param name="corners">the outline, anticlockwise, about the centroid</param>
        protected BaseSection(IEnumerable<Point3D> corners)
        {
            mCorners = corners.ToArray();
        }

        public abstract ShapeSource Source { get; }

        public abstract string SectionName { get; }

        public IShapeGeometry DrawingGeometry => this;

        //--------------------------------------------------------------------------
        // Analysis values, set by each kind of section when it is made.

        public double Area { get; protected set; }
        public double I1 { get; protected set; }
        public double I2 { get; protected set; }
        public double? J { get; protected set; }
        public double? Cw { get; protected set; }
        public double S1Plus { get; protected set; }
        public double S1Minus { get; protected set; }
        public double S2Plus { get; protected set; }
        public double S2Minus { get; protected set; }
        public double ShearArea1 { get; protected set; }
        public double ShearArea2 { get; protected set; }
        public double PrincipalAngle { get; protected set; }

        //--------------------------------------------------------------------------
        // Geometry: one outline, no holes.

        public int Outlines => 1;

        public int Holes => 0;

        public IEnumerable<IArc2D> Outline(int partNumber)
        {
            CheckPart(partNumber, Outlines);
            return mCorners.Select((c, i) => new Arc2D(c, mCorners[(i + 1) % mCorners.Length], 0.0));
        }

        public IEnumerable<IArc2D> Hole(int partNumber)
        {
            CheckPart(partNumber, Holes);
            return null;
        }

        public IPolygon3D OutlinePolygon(int partNumber = 0)
        {
            CheckPart(partNumber, Outlines);
            return new Polygon3D(mCorners);
        }

        public IPolygon3D HolePolygon(int partNumber)
        {
            CheckPart(partNumber, Holes);
            return null;
        }

        private static void CheckPart(int partNumber, int count)
        {
            if (partNumber < 0 || partNumber >= count)
                throw new ArgumentOutOfRangeException(nameof(partNumber), partNumber, $"The shape has {count} of these.");
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The same kind of section under the same name with the same area and inertias.
        /// </summary>
        public bool IsSameShape(ISection shape)
        {
            return shape != null && shape.Source == Source && shape.SectionName == SectionName && DoubleUtility.Equals(shape.Area, Area)
                && DoubleUtility.Equals(shape.I1, I1) && DoubleUtility.Equals(shape.I2, I2) && DoubleUtility.Equals(shape.J, J);
        }

        public ISection CloneIfMutable() => this;

        public override string ToString() => SectionName;
    }
}
