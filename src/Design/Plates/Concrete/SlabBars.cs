namespace IXRARIX.Design.Plates.Concrete
{
    /// <summary>
    /// The bar sets of a slab by position. A single mat fills SingleX/SingleY, two mats fill the
    /// top and bottom sets; the unused ones are null.
    /// </summary>
    public sealed class SlabBars
    {
        public SlabBars(SlabRebarSet singleX, SlabRebarSet singleY, SlabRebarSet topX, SlabRebarSet topY, SlabRebarSet bottomX, SlabRebarSet bottomY)
        {
            SingleX = singleX;
            SingleY = singleY;
            TopX = topX;
            TopY = topY;
            BottomX = bottomX;
            BottomY = bottomY;
        }

        public SlabRebarSet SingleX { get; }
        public SlabRebarSet SingleY { get; }
        public SlabRebarSet TopX { get; }
        public SlabRebarSet TopY { get; }
        public SlabRebarSet BottomX { get; }
        public SlabRebarSet BottomY { get; }
    }
}
