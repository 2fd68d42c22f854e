/*
 * Adds to IMaterial a flag telling whether the wood is Southern Pine.
 */
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Utility;

namespace IXRARIX.Data.Materials
{
    public interface IWood : IMaterial
    {
        bool IsSouthernPine { get; }
    }
}
