/*
 * Builds typed materials from XML library elements and saves or restores single materials as
 * versioned binary records. DB creates the library once, on first access, by calling ReadDatabase.
 * SetData receives a parsed file's root element and a user flag, and turns every child element
 * into a Material: a kind-specific builder takes the strengths, then the shared values, the
 * level-prefixed path and the converted density, and the result must pass IsValid. Lookups scan
 * the list in load order. MaterialFactory writes a kind code and the values between two copies of
 * a version stamp, and Read must take them back in exactly that order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Materials.Builders;

namespace IXRARIX.Data.Materials
{
    /// <summary>
    /// The material library: Materials.xml of the system level (shipped) and of the user level.
    /// Each element is a material of its kind (Concrete, Steel, Aluminum) in a Category:
    /// &lt;Concrete Category="Concrete" Name="Concrete (F'c = 4 ksi)" ShortName="f'c = 4 ksi"
    /// E="3605" Nu="0.2" Density="150" Alpha="5.5E-06" Fc="4" Color="#FFAAAAAA"/&gt;
    /// with stresses in ksi, the weight density in pcf and Alpha in 1/F. The path of a material
    /// is level\category\name, the level being "IXRARIX" or "User".
    /// </summary>
    public sealed class MaterialDatabase : BaseDatabase
    {
        /// <summary>
        /// The single shared library; null until the first access to DB and again after Reset.
        /// </summary>
        private static MaterialDatabase mDB;
        /// <summary>
        /// Every material of every level read, in load order; lookups return the first match, so
        /// when two entries share a path or short name the one read earlier wins.
        /// </summary>
        private readonly List<Material> mMaterials = new List<Material>();

        private MaterialDatabase() : base("Materials")
        {
        }

        /// <summary>
        /// The library, read on first use.
        /// </summary>
        public static MaterialDatabase DB
        {
            get
            {
                if (mDB == null)
                {
                    // The instance is stored in mDB only after ReadDatabase returns, so if reading
                    // throws, mDB stays null and the next access tries the whole read again.
                    var db = new MaterialDatabase();
                    db.ReadDatabase();
                    mDB = db;
                }
                return mDB;
            }
        }

        /// <summary>
        /// Forgets the library, so the next use reads the files again.
        /// </summary>
        public static void Reset() => mDB = null;

        public override int ItemCount => mMaterials.Count;

        public IReadOnlyList<Material> Materials => mMaterials;

        /// <summary>
        /// The comparison ignores case, so "user\concrete\x" finds "User\Concrete\x".
        /// </summary>
        public Material MaterialFromPath(string path) =>
            mMaterials.FirstOrDefault(m => string.Equals(m.Path, path, StringComparison.OrdinalIgnoreCase));

        public Material MaterialFromShortName(string shortName) =>
            mMaterials.FirstOrDefault(m => string.Equals(m.ShortName, shortName, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// The material stored under the path (as written in project files), or null.
        /// </summary>
        public Material FindMaterial(string path) => MaterialFromPath(path);

        protected override void SetData(bool user, XElement xdata, FileInfo fileInfo)
        {
            // This label becomes the first segment of every path read from this file, which keeps
            // user materials apart from system ones of the same category and name.
            string level = user ? "User" : "IXRARIX";
            foreach (XElement x in xdata.Elements())
                mMaterials.Add(Read(x, level));
        }

        /// <summary>
        /// Required numeric attribute: a missing attribute throws with the material's name, and
        /// text that is not a number makes double.Parse throw.
        /// </summary>
        private static double Number(XElement x, string name)
        {
            string text = (string)x.Attribute(name) ?? throw new IXRARIXException($"Material '{(string)x.Attribute("Name")}' has no {name}.");
            // The invariant culture makes "5.5E-06" and "0.2" parse the same whatever the
            // machine's regional settings.
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Any element name other than the three kinds throws, so one unknown element stops the
        /// whole file from loading.
        /// </summary>
        private static Material Read(XElement x, string level)
        {
            MaterialBuilder builder;
            switch (x.Name.LocalName)
            {
                case "Concrete":
                    builder = new ConcreteBuilder { Fc = Number(x, "Fc") };
                    break;
                case "Steel":
                    // The ASTM attribute is optional; without it the short name is used, and
                    // without both the designation is null.
                    builder = new SteelBuilder { Fy = Number(x, "Fy"), Fu = Number(x, "Fu"), ASTMDesignation = (string)x.Attribute("ASTM") ?? (string)x.Attribute("ShortName") };
                    break;
                case "Aluminum":
                    builder = new AluminumBuilder
                    {
                        Ftu = Number(x, "Ftu"), Fty = Number(x, "Fty"), Fcy = Number(x, "Fcy"), Fsu = Number(x, "Fsu"),
                        Ftuw = Number(x, "Ftuw"), Ftyw = Number(x, "Ftyw"), Fcyw = Number(x, "Fcyw"), Fsuw = Number(x, "Fsuw")
                    };
                    break;
                default:
                    throw new IXRARIXException($"'{x.Name.LocalName}' is not a kind of material.");
            }
            string name = (string)x.Attribute("Name");
            // For example, Category="Concrete" and Name="Concrete (F'c = 4 ksi)" at the system
            // level give "IXRARIX\Concrete\Concrete (F'c = 4 ksi)".
            builder.Path = $"{level}\\{(string)x.Attribute("Category")}\\{name}";
            // With no ShortName attribute the full name doubles as the short name, so
            // MaterialFromShortName can still find the material.
            builder.ShortName = (string)x.Attribute("ShortName") ?? name;
            builder.E = Number(x, "E");
            builder.Nu = Number(x, "Nu");
            // Pounds per cubic foot become kips per cubic inch: 150 × 0.001 / 1728 ≈ 8.68E-05.
            builder.Gamma = Number(x, "Density") * 0.001 / 1728.0;
            builder.Alpha = Number(x, "Alpha");
            // Color is optional: when it is missing or does not parse, the builder keeps whatever
            // color it already has.
            if (IXRARIXColor.TryParse((string)x.Attribute("Color"), out IXRARIXColor color))
                builder.Color = color;
            Material material = builder.ToMaterial();
            // IsValid returns null for a good material and otherwise a message, which is prefixed
            // with the path so the bad entry can be found in the file.
            string error = material.IsValid();
            if (error != null)
                throw new IXRARIXException($"Material '{builder.Path}': {error}");
            return material;
        }
    }

    //----------------------------------------------------------------------------------------------

    /// <summary>
    /// Writes a material with all its values into a binary record and reads it back, so a
    /// project keeps its materials whatever the library holds.
    /// </summary>
    public static class MaterialFactory
    {
        /// <summary>
        /// Written before and after each record; Read checks both copies to detect a record that
        /// was cut short or misaligned.
        /// </summary>
        private const int VERSION = 20160620;

        /// <summary>
        /// The numeric value of each member is what is stored on disk, so reordering or inserting
        /// members would change how saved records are read.
        /// </summary>
        private enum Kind
        {
            Concrete,
            Steel,
            Aluminum
        }

        /// <summary>
        /// The field order here is the file format: Read takes the same fields in the same order,
        /// and any change must be made in both methods.
        /// </summary>
        public static void Write(BinaryWriter stream, Material material)
        {
            stream.Write(VERSION);
            switch (material)
            {
                case Concrete concrete:
                    stream.Write((int)Kind.Concrete);
                    stream.Write(concrete.Fc);
                    break;
                case Steel steel:
                    stream.Write((int)Kind.Steel);
                    stream.Write(steel.Fy);
                    stream.Write(steel.Fu);
                    // BinaryWriter cannot write a null string, so a missing designation is stored
                    // as empty and comes back as an empty string, not as null.
                    stream.Write(steel.ASTMDesignation ?? string.Empty);
                    break;
                case Aluminum a:
                    stream.Write((int)Kind.Aluminum);
                    foreach (double value in new[] { a.Ftu, a.Fty, a.Fcy, a.Fsu, a.Ftuw, a.Ftyw, a.Fcyw, a.Fsuw })
                        stream.Write(value);
                    break;
                default:
                    throw new IXRARIXException($"{material.GetType().Name} cannot be saved.");
            }
            stream.Write(material.Path ?? string.Empty);
            stream.Write(material.ShortName ?? string.Empty);
            stream.Write(material.E);
            stream.Write(material.Nu);
            stream.Write(material.Gamma);
            stream.Write(material.Alpha);
            // IsCustom is stored so a restored material keeps the flag; materials read from the
            // XML library never set it.
            stream.Write(material.IsCustom);
            // The color is stored as four bytes in A, R, G, B order, the order in which Read
            // passes them to the IXRARIXColor constructor.
            stream.Write(material.Color.A);
            stream.Write(material.Color.R);
            stream.Write(material.Color.G);
            stream.Write(material.Color.B);
            stream.Write(VERSION);
        }

        public static Material Read(BinaryReader stream)
        {
            // Checks the leading stamp and returns the version found, which the closing check at
            // the end of the record is compared with.
            int version = ReadFile.CheckVersion(stream, nameof(MaterialFactory), VERSION);
            MaterialBuilder builder;
            // The kind code decides which strength fields follow, so a wrong code would misread
            // every later value.
            var kind = (Kind)stream.ReadInt32();
            switch (kind)
            {
                case Kind.Concrete:
                    builder = new ConcreteBuilder { Fc = stream.ReadDouble() };
                    break;
                case Kind.Steel:
                    builder = new SteelBuilder { Fy = stream.ReadDouble(), Fu = stream.ReadDouble(), ASTMDesignation = stream.ReadString() };
                    break;
                case Kind.Aluminum:
                    builder = new AluminumBuilder
                    {
                        Ftu = stream.ReadDouble(), Fty = stream.ReadDouble(), Fcy = stream.ReadDouble(), Fsu = stream.ReadDouble(),
                        Ftuw = stream.ReadDouble(), Ftyw = stream.ReadDouble(), Fcyw = stream.ReadDouble(), Fsuw = stream.ReadDouble()
                    };
                    break;
                default:
                    // An unknown code means the bytes cannot be interpreted, so reading stops
                    // rather than guessing the layout.
                    throw new IOException($"Unknown material kind {(int)kind}: the file is damaged.");
            }
            builder.Path = stream.ReadString();
            builder.ShortName = stream.ReadString();
            builder.E = stream.ReadDouble();
            builder.Nu = stream.ReadDouble();
            builder.Gamma = stream.ReadDouble();
            builder.Alpha = stream.ReadDouble();
            builder.IsCustom = stream.ReadBoolean();
            // C# evaluates arguments left to right, so the four reads take A, R, G and B in the
            // order Write stored them.
            builder.Color = new IXRARIXColor(stream.ReadByte(), stream.ReadByte(), stream.ReadByte(), stream.ReadByte());
            ReadFile.DoubleCheckVersion(stream, version);
            // Unlike the XML path, no IsValid check runs here: the material is rebuilt exactly as
            // it was written.
            return builder.ToMaterial();
        }
    }
}
