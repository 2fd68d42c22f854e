/*
 * Holds the counts of outline parts and hole parts that both the arc view and the polygon view of
 * a shape share.
 */
namespace IXRARIX.Data.Shapes {
  public interface IShapeOutline {
    int Outlines { get; }
    int Holes { get; }
  }
}
