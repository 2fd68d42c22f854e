/*
 * Describes a packed sprite by its width, height and area, and by the list of images placed in it.
 */
using System.Collections.Generic;

namespace IXRARIX.Data.Report.ReportMapping
{
    public interface ISprite
    {
        int Width { get; }
        int Height { get; }
        int Area { get; }
        List<IMappedImageInfo> MappedImages { get; }
        void AddMappedImage(IMappedImageInfo mappedImage);
    }
}
