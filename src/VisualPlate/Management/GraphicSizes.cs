/*
 * Holds one set of integer drawing sizes (thicknesses, lengths, radii) for the plate graphics,
 * shared by the whole process and derived from a chosen size option. The public SetupSizes picks a
 * thickness offset and a length offset for the option and passes them to the private overload,
 * which adds the matching offset to a fixed base for nearly every size it assigns. Every property
 * is static with a private setter, so the sizes read zero until SetupSizes has run, and each new
 * call changes them for all readers at once.
 */
using static IXRARIX.VisualPlate.Data.Preferences;

namespace IXRARIX.VisualPlate.Management
{
    public static class GraphicSizes
    {
        /// <summary>
        /// Maps the option to a pair of offsets: the first is added to thickness-like bases, the
        /// second to length-like bases. For Large, LoadArrowThickness becomes 4 + 2 = 6 and
        /// LoadArrowLength 40 + 10 = 50. An option that matches no case leaves the offset-based
        /// sizes as they were, yet the two fixed values below are still set.
        /// </summary>
        public static void SetupSizes(Sizes option)
        {
            switch (option)
            {
                // Small shrinks the sizes, for example PointSupportSize 15 - 1 = 14 and
                // LocalAxisLength 30 - 5 = 25.
                case Sizes.Small:
                    SetupSizes(-1, -5);
                    break;
                case Sizes.Normal:
                    SetupSizes(0,  0);
                    break;
                case Sizes.Large:
                    SetupSizes(2, 10);
                    break;
            }

            // Set after the switch so these two hold on every path, including an unmatched option;
            // ResultMemberDivisions is also assigned inside the overload, so a matched option
            // writes it twice with the same value.
            GridLineThickness      = 2;
            ResultMemberDivisions  = 10;
        }

        public static int XYZ                    { get; private set; }
        public static int AdornerSize            { get; private set; }
        public static int LoadArrowLength        { get; private set; }
        public static int LoadArrowThickness     { get; private set; }
        public static int LocalAxisLength        { get; private set; }
        public static int LocalAxisThickness     { get; private set; }
        public static int HighlightThickness     { get; private set; }
        public static int GlobalAxisLength       { get; private set; }
        public static int GlobalAxisThickness    { get; private set; }
        public static int GridLineThickness      { get; private set; }
        public static int GridHighlightSize      { get; private set; }
        public static int AxisThickness          { get; private set; }
        public static int AreaThickness          { get; private set; }
        public static int AreaHighlightThickness { get; private set; }
        public static int PointSupportSize       { get; private set; }
        public static int LoadPointThickness     { get; private set; }
        public static int MemberThickness        { get; private set; }
        public static int ColumnLineThickness    { get; private set; }
        public static int ColumnLineFontSize     { get; private set; }
        public static int MemberIntersectionSize { get; private set; }
        public static int MeshSupportSize        { get; private set; }
        public static int MeshSupportThickness   { get; private set; }
        public static int NodeSupportLength      { get; private set; }
        public static int NodeSupportThickness   { get; private set; }
        public static int NodeRadius             { get; private set; }
        public static int PlateThickness         { get; private set; }
        public static int PlateReleaseRadius     { get; private set; }
        public static int PlateReleaseThickness  { get; private set; }
        public static int SpringLength           { get; private set; }
        public static int SpringThickness        { get; private set; }
        public static int VertexRadius           { get; private set; }
        public static int AreaLoadThickness      { get; private set; }
        public static int LoadPointLoadThickness { get; private set; }
        public static int LoadPointLoadLength    { get; private set; }
        public static int PlateLoadThickness     { get; private set; }
        public static int PlateLoadLength        { get; private set; }
        public static int ResultMemberLineSize   { get; private set; }
        public static int ResultMemberAreaSize   { get; private set; }
        public static int ResultMemberDivisions  { get; private set; }
        public static int NodalReactionLength    { get; private set; }
        public static int NodalReactionThickness { get; private set; }

        /// <summary>
        /// Assigns base plus offset to each size, so the Normal offsets of zero leave every result
        /// equal to its base. Negative offsets lower the small bases too, for example AdornerSize 6
        /// - 1 = 5 for Small, and no result is clamped.
        /// </summary>
        private static void SetupSizes(int thick, int length)
        {
            AdornerSize            =  6 + thick;
            LocalAxisLength        = 30 + length;
            LocalAxisThickness     =  3 + thick;
            LoadArrowLength        = 40 + length;
            LoadArrowThickness     =  4 + thick;
            GlobalAxisLength       = 40 + length;
            GlobalAxisThickness    =  2 + thick;
            GridHighlightSize      =  4 + thick;
            AreaThickness          =  2 + thick;
            AreaHighlightThickness =  8 + thick;
            PointSupportSize       = 15 + thick;
            LoadPointThickness     =  8 + thick;
            MemberThickness        =  4 + thick;
            MemberIntersectionSize = 10 + length;
            // These two ignore both offsets, so column lines keep thickness 1 and font size 16 at
            // every size option.
            ColumnLineThickness    =  1;
            ColumnLineFontSize     = 16;
            MeshSupportSize        = 30 + length;
            MeshSupportThickness   =  4 + thick;
            NodeSupportLength      = 30 + length;
            NodeSupportThickness   =  4 + thick;
            NodeRadius             =  6 + thick;
            PlateThickness         =  3 + thick;
            PlateReleaseRadius     = 10 + length;
            PlateReleaseThickness  =  4 + thick;
            SpringLength           = 40 + length;
            SpringThickness        =  6 + thick;
            VertexRadius           =  6 + thick;
            AreaLoadThickness      =  2 + thick;
            LoadPointLoadThickness =  6 + thick;
            LoadPointLoadLength    = 40 + length;
            PlateLoadThickness     =  4 + thick;
            PlateLoadLength        = 25 + length;
            ResultMemberLineSize   =  3 + thick;
            ResultMemberAreaSize   = 30 + length;
            ResultMemberDivisions  = 10;
            NodalReactionLength    = 40 + length;
            NodalReactionThickness =  4 + thick;
        }
    }
}
