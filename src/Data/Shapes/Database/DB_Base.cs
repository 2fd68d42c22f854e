using System.Collections.Generic;
using IXRARIX.Core.Geometry;

namespace IXRARIX.Data.Shapes.Database
{
    /// <summary>
    /// A shape of the shape database, with its published properties. Its path is
    /// level\category\name, the level being "IXRARIX" or "User".
    /// </summary>
    public abstract class DB_Base : BaseSection
    {
        protected DB_Base(string path, string defaultMaterial, IEnumerable<Point3D> corners) : base(corners)
        {
            Path = path;
            DefaultMaterial = defaultMaterial;
        }

        public override ShapeSource Source => ShapeSource.DatabaseShape;

        public string Path { get; }

        public override string SectionName => Path.Substring(Path.LastIndexOf('\\') + 1);

        /// <summary>
        /// The path without the name: the level and the category.
        /// </summary>
        public string CategoryPath => Path.Substring(0, System.Math.Max(0, Path.LastIndexOf('\\')));

        /// <summary>
        /// The short name of the material shapes of this category are usually made of.
        /// </summary>
        public string DefaultMaterial { get; }
    }
}
