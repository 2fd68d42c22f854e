/*
 * Extends IMapper with an overload that takes a width and an IMapperStats to record counts in
 * while mapping the images to a sprite of type S.
 */
using System.Collections.Generic;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Engineering;
using IXRARIX.Data.Load;
using IXRARIX.Data.Shapes;
using IXRARIX.Data.Annotations;
using System.Collections;
using IXRARIX.Data.Report.ReportMapping;
using IXRARIX.Data.Materials;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Report.ReportMapping
{
    public interface IMapperReturningStats<S> : IMapper<S> where S : class, ISprite, new()
    {
        S Mapping(IEnumerable<IImageInfo> images, IMapperStats mapperStats, int width);
    }
}
