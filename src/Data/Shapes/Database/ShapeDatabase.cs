using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using IXRARIX.Core.Utility;

namespace IXRARIX.Data.Shapes.Database
{
    /// <summary>
    /// The shape library: Shapes.xml of the system level (shipped) and of the user level. Shapes
    /// sit in categories that name the material they are usually made of:
    /// &lt;Category Name="AISC W Shapes" Material="A992"&gt;&lt;IShape Name="W16X31" d="15.9"
    /// bf="5.53" tw="0.275" tf="0.44" A="9.13" Ix="375" Iy="12.4" Sx="47.2" Sy="4.49" J="0.461"
    /// Cw="739"/&gt;&lt;/Category&gt;, lengths in inches.
    /// </summary>
    public sealed class ShapeDatabase : BaseDatabase
    {
        private static ShapeDatabase mDB;
        private readonly List<DB_Base> mShapes = new List<DB_Base>();

        private ShapeDatabase() : base("Shapes")
        {
        }

        /// <summary>
        /// The library, read on first use.
        /// </summary>
        public static ShapeDatabase DB
        {
            get
            {
                if (mDB == null)
                {
                    var db = new ShapeDatabase();
                    db.ReadDatabase();
                    mDB = db;
                }
                return mDB;
            }
        }

        public override int ItemCount => mShapes.Count;

        public IReadOnlyList<DB_Base> Shapes => mShapes;

        /// <summary>
        /// The first shape of that name, or null; user shapes are searched only with includeUser.
        /// </summary>
        public DB_Base FindShape(string name, bool ignoreCase, bool includeUser)
        {
            var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return mShapes.FirstOrDefault(s => string.Equals(s.SectionName, name, comparison) && (includeUser || !s.Path.StartsWith("User\\")));
        }

        /// <summary>
        /// The first shape of the library of the given type, or null if it holds none.
        /// </summary>
        public static DB_Base CreateDefaultShape(Type shapeType) => DB.mShapes.FirstOrDefault(shapeType.IsInstanceOfType);

        protected override void SetData(bool user, XElement xdata, FileInfo fileInfo)
        {
            string level = user ? "User" : "IXRARIX";
            foreach (XElement category in xdata.Elements("Category"))
            {
                string categoryPath = $"{level}\\{(string)category.Attribute("Name")}";
                string material = (string)category.Attribute("Material");
                foreach (XElement x in category.Elements())
                {
                    if (x.Name.LocalName != "IShape")
                        throw new IXRARIXException($"'{x.Name.LocalName}' is not a kind of shape.");
                    mShapes.Add(new DB_I_Shape($"{categoryPath}\\{(string)x.Attribute("Name")}", material, N(x, "d"), N(x, "bf"), N(x, "tw"), N(x, "tf"),
                        N(x, "A"), N(x, "Ix"), N(x, "Iy"), N(x, "Sx"), N(x, "Sy"), N(x, "J"), N(x, "Cw")));
                }
            }
        }

        /// <summary>
        /// The number in the attribute name of the shape x; a shape without it is refused.
        /// </summary>
        private static double N(XElement x, string name) => double.Parse((string)x.Attribute(name) ?? throw new IXRARIXException($"Shape '{(string)x.Attribute("Name")}' has no {name}."),
            NumberStyles.Float, CultureInfo.InvariantCulture);
    }
}
