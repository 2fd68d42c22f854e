namespace IXRARIX.Core.Mesher
{
    /// <summary>
    /// A mesh the mesher made. Once frozen it no longer changes, so that meshing results may share
    /// it.
    /// </summary>
    public class Mesh
    {
        public bool IsFrozen { get; private set; }

        public void Freeze()
        {
            IsFrozen = true;
        }
    }
}
