namespace IXRARIX.Data.Shapes
{
    /// <summary>
    /// The drawable outline of a shape: its outlines and holes, as arcs and as polygons.
    /// </summary>
    public interface IShapeGeometry : IShapeArcs, IShapePolygons
    {
    }
}
