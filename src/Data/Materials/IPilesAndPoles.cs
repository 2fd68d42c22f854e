/*
 * Identifies a solid wood pile or pole material by species and designation.
 */
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Utility;

namespace IXRARIX.Data.Materials
{
    public interface IPilesAndPoles: ISolidWood
    {
        string Species { get; }
        string Designation { get; }
    }
}
