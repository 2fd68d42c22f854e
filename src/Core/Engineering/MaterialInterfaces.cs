namespace IXRARIX.Core.Engineering
{
    /// <summary>
    /// A material that can be given to the mesher and the section calculator (IXRARIX.Data's
    /// materials implement it through IMaterial).
    /// </summary>
    public interface IMeshMaterial
    {
    }

    /// <summary>
    /// A material with a yield stress (steel).
    /// </summary>
    public interface IYield
    {
    }
}
