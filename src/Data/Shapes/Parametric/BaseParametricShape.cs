using System.Collections.Generic;
using IXRARIX.Core.Geometry;

namespace IXRARIX.Data.Shapes.Parametric
{
    /// <summary>
    /// A standard shape given by its dimensions, from which its properties are worked out.
    /// </summary>
    public abstract class BaseParametricShape : BaseSection, IParametricBase
    {
        protected BaseParametricShape(IEnumerable<Point3D> corners) : base(corners)
        {
        }

        public override ShapeSource Source => ShapeSource.StandardParametric;

        /// <summary>
        /// The kind of shape with its dimensions in display units.
        /// </summary>
        public abstract string DetailedName { get; }

        public BaseParametricShape CloneAsParametric() => this;
    }
}
