/*
 * Holds a user-defined section's analysis values and saves them to a binary stream. The outline is
 * a square centred on the origin whose side is the square root of the area. The public constructor
 * copies every value from an IAnalysisBlob. The stream constructor reads the name and area through
 * the private constructor, then reads the remaining values in the same order Write puts them.
 */
using System;
using System.IO;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Data.Shapes.Parametric;

namespace IXRARIX.Data.Shapes
{
    /// <summary>
    /// A custom section of the project: a name and analysis values given by the user, without a
    /// true outline. It is drawn as the square of the same area.
    /// </summary>
    public sealed class ProjectBlob : BaseSection
    {
        private readonly string mName;

        /// <summary>
        /// Starts from the values of the default rectangle.
        /// </summary>
        public ProjectBlob() : this("Custom Blob", new RectangleShape())
        {
        }

        public ProjectBlob(string name, IAnalysisBlob values) : base(Square(values.Area))
        {
            mName = name;
            Area = values.Area;
            I1 = values.I1;
            I2 = values.I2;
            J = values.J;
            Cw = values.Cw;
            S1Plus = values.S1Plus;
            S1Minus = values.S1Minus;
            S2Plus = values.S2Plus;
            S2Minus = values.S2Minus;
            ShearArea1 = values.ShearArea1;
            ShearArea2 = values.ShearArea2;
            PrincipalAngle = values.PrincipalAngle;
        }

        /// <summary>
        /// The chained constructor runs first and reads the name and then the area, matching the
        /// first two writes in Write. J and Cw are read with ReadNullDouble to pair with the
        /// WriteNull calls.
        /// </summary>
        internal ProjectBlob(BinaryReader stream) : this(stream.ReadString(), stream.ReadDouble())
        {
            I1 = stream.ReadDouble();
            I2 = stream.ReadDouble();
            J = ReadFile.ReadNullDouble(stream);
            Cw = ReadFile.ReadNullDouble(stream);
            S1Plus = stream.ReadDouble();
            S1Minus = stream.ReadDouble();
            S2Plus = stream.ReadDouble();
            S2Minus = stream.ReadDouble();
            ShearArea1 = stream.ReadDouble();
            ShearArea2 = stream.ReadDouble();
            PrincipalAngle = stream.ReadDouble();
        }

        private ProjectBlob(string name, double area) : base(Square(area))
        {
            mName = name;
            Area = area;
        }

        public override ShapeSource Source => ShapeSource.CustomBlob;

        public override string SectionName => mName;

        internal void Write(BinaryWriter stream)
        {
            stream.Write(mName);
            stream.Write(Area);
            stream.Write(I1);
            stream.Write(I2);
            ReadFile.WriteNull(J, stream);
            ReadFile.WriteNull(Cw, stream);
            // These seven values must stay in the same order as the reads in the stream
            // constructor, or every later field would load into the wrong property.
            foreach (double value in new[] { S1Plus, S1Minus, S2Plus, S2Minus, ShearArea1, ShearArea2, PrincipalAngle })
                stream.Write(value);
        }

        private static Point3D[] Square(double area)
        {
            // h is half the side of the square. For example, an area of 16 gives h = 2, corners at
            // ±2, a side of 4 and an area of 16.
            double h = Math.Sqrt(area) / 2;
            return new[] { new Point3D(-h, -h), new Point3D(h, -h), new Point3D(h, h), new Point3D(-h, h) };
        }
    }
}
