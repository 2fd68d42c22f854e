/*
 * Only three kinds can be saved: a rectangle, a database I-shape or a project blob; any other
 * section throws on Write. Each record is a version number, a kind code, that kind's fields and
 * the version again. Read checks the leading version, picks the constructor by the kind code and
 * then double-checks the trailing copy. A database I-shape keeps its whole data, so it reads back
 * without the library.
 */
using System.IO;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Shapes.Database;
using IXRARIX.Data.Shapes.Parametric;

namespace IXRARIX.Data.Shapes
{
    /// <summary>
    /// Writes a section into a binary record with all that makes it and reads it back, so a
    /// project keeps its sections whatever the shape library holds.
    /// </summary>
    public static class ISectionFactory
    {
        private const int VERSION = 20170628;

        private enum Kind
        {
            Rectangle,
            IShape,
            Blob
        }

        public static void Write(BinaryWriter stream, ISection section)
        {
            // The closing copy at the end of the record lets Read verify the trailing version
            // through DoubleCheckVersion.
            stream.Write(VERSION);
            switch (section)
            {
                case RectangleShape r:
                    stream.Write((int)Kind.Rectangle);
                    stream.Write(r.Depth);
                    stream.Write(r.Width);
                    break;
                case DB_I_Shape s:
                    stream.Write((int)Kind.IShape);
                    stream.Write(s.Path);
                    // A null material is saved as empty and reads back as an empty string, not
                    // null.
                    stream.Write(s.DefaultMaterial ?? string.Empty);
                    // The order must match the constructor arguments used in Read. Only the plus
                    // section moduli are stored because the I-shape constructor sets minus equal
                    // to plus; J and Cw are always set by that constructor.
                    foreach (double value in new[] { s.D, s.Bf, s.Tw, s.Tf, s.Area, s.I1, s.I2, s.S1Plus, s.S2Plus, s.J.Value, s.Cw.Value })
                        stream.Write(value);
                    break;
                case ProjectBlob b:
                    stream.Write((int)Kind.Blob);
                    b.Write(stream);
                    break;
                default:
                    throw new IXRARIXException($"{section.GetType().Name} cannot be saved.");
            }
            stream.Write(VERSION);
        }

        public static ISection Read(BinaryReader stream)
        {
            int version = ReadFile.CheckVersion(stream, nameof(ISectionFactory), VERSION);
            ISection section;
            var kind = (Kind)stream.ReadInt32();
            switch (kind)
            {
                case Kind.Rectangle:
                    // C# evaluates arguments left to right, so depth and width are read in the
                    // order written.
                    section = new RectangleShape(stream.ReadDouble(), stream.ReadDouble());
                    break;
                case Kind.IShape:
                    string path = stream.ReadString(), material = stream.ReadString();
                    section = new DB_I_Shape(path, material, stream.ReadDouble(), stream.ReadDouble(), stream.ReadDouble(), stream.ReadDouble(),
                        stream.ReadDouble(), stream.ReadDouble(), stream.ReadDouble(), stream.ReadDouble(), stream.ReadDouble(), stream.ReadDouble(), stream.ReadDouble());
                    break;
                case Kind.Blob:
                    section = new ProjectBlob(stream);
                    break;
                default:
                    // A kind code outside the enum lands here.
                    throw new IOException($"Unknown section kind {(int)kind}: the file is damaged.");
            }
            ReadFile.DoubleCheckVersion(stream, version);
            return section;
        }
    }
}
