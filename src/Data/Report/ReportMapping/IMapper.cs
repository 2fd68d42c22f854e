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
    /// <summary>
    /// Provides a generic interface for working in a factory pattern.
    /// </summary>
    public interface IMapper<S> where S : class, ISprite, new()
    {
        /// <summary>
        /// Packs the images into a new sprite of type S, created through the new() constraint.
        /// </summary>
        S Mapping(IEnumerable<IImageInfo> images);
    }
}
