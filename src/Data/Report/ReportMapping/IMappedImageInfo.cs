/*
 * Pairs an image's size info with the X and Y offsets where it was placed, in the form
 * ISprite.MappedImages stores.
 */
using IXRARIX.Core.Utility;
using IXRARIX.Core.Engineering;
using IXRARIX.Data.Load;
using IXRARIX.Data.Shapes;
using IXRARIX.Data.Annotations;
using IXRARIX.Data.Report.ReportMapping;
using IXRARIX.Data.Materials;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Report.ReportMapping
{
    public interface IMappedImageInfo
    {
        int X { get; }
        int Y { get; }
        IImageInfo ImageInfo { get; }
    }
}
