using IXRARIX.Core.Interfaces;

namespace IXRARIX.Data.TwoD
{
    /// <summary>
    /// A corner point that areas share.
    /// </summary>
    public interface IVertex : IPoint3D
    {
    }
}
