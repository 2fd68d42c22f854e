namespace IXRARIX.Data.Materials
{
    /// <summary>
    /// The kinds that describe a masonry material.
    /// </summary>
    public static class Masonry
    {
        /// <summary>
        /// The units the wall is built of.
        /// </summary>
        public enum BlockType
        {
            ConcreteMasonryUnit,
            ClayMasonryUnit
        }

        /// <summary>
        /// Which cells are grouted.
        /// </summary>
        public enum Grout
        {
            Full,
            Partial,
            None
        }
    }

    /// <summary>
    /// Structural glued laminated timber.
    /// </summary>
    public interface IGlulam : IWood
    {
    }
}
