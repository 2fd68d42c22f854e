using System;
using System.IO;

namespace IXRARIX.Core.Interfaces
{
    /// <summary>
    /// The binary record convention: a record is its version stamp (a date as yyyymmdd), the
    /// payload, and the same stamp again. CheckVersion reads the leading stamp and refuses a stamp
    /// newer than the reader knows; DoubleCheckVersion reads the trailing one and refuses a
    /// mismatch, which catches a writer and reader that fell out of step.
    /// </summary>
    public static class ReadFile
    {
        /// <summary>
        /// Reads the leading stamp of the record called name; returns it.
        /// </summary>
        public static int CheckVersion(this BinaryReader stream, string name, int currentVersion)
        {
            int version = stream.ReadInt32();
            if (version <= 0 || version > currentVersion)
                throw new IOException($"The {name} record has version {version}; this program reads versions up to {currentVersion}. The file is damaged or comes from a newer program.");
            return version;
        }

        /// <summary>
        /// Reads the trailing stamp and checks that it equals the leading one.
        /// </summary>
        public static void DoubleCheckVersion(this BinaryReader stream, int version)
        {
            int check = stream.ReadInt32();
            if (check != version)
                throw new IOException($"A record of version {version} ends with {check}: the file is damaged.");
        }

        /// <summary>
        /// Skips count bytes.
        /// </summary>
        public static void EatTheStream(this BinaryReader stream, int count)
        {
            if (stream.ReadBytes(count).Length != count)
                throw new EndOfStreamException();
        }

        /// <summary>
        /// A presence flag, then the value if there is one.
        /// </summary>
        public static void WriteNull(double? value, BinaryWriter stream)
        {
            stream.Write(value.HasValue);
            if (value.HasValue)
                stream.Write(value.Value);
        }

        public static double? ReadNullDouble(BinaryReader stream)
        {
            return stream.ReadBoolean() ? stream.ReadDouble() : (double?)null;
        }

        /// <summary>
        /// A presence flag, then whatever write writes if value is not null.
        /// </summary>
        public static void WriteNull(object value, Action write, BinaryWriter stream)
        {
            stream.Write(value != null);
            if (value != null)
                write();
        }

        /// <summary>
        /// Reads the presence flag of WriteNull, then the value through read if there is one.
        /// </summary>
        public static T ReadNull<T>(Func<T> read, BinaryReader stream)
        {
            return stream.ReadBoolean() ? read() : default;
        }
    }

    /// <summary>
    /// An object that writes itself to and reads itself from a binary record.
    /// </summary>
    public interface IReadWrite
    {
        void Write(BinaryWriter stream);

        void Read(BinaryReader stream);
    }

    /// <summary>
    /// An object that other objects refer to by ID in a file.
    /// </summary>
    public interface IID
    {
        int ID { get; }
    }

    /// <summary>
    /// Resolves the IDs met while reading a file into the objects already read.
    /// </summary>
    public interface IReadReference
    {
        T FindObjectByID<T>(int objectID) where T : class, IID;

        void SetObject(IID obj);
    }
}
