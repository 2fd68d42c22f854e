/*
 * Describes a set of candidate sections that can be enumerated with progress reporting and
 * cancellation. It can also validate itself, be serialized, and carry a size-constraint override
 * that is replaced through With.
 */
using IXRARIX.Core.Utility;
using System.Collections.Generic;
using System.Threading;
using IXRARIX.Data.Shapes;
using System.IO;

namespace IXRARIX.Design.Members
{
    public interface ISectionSearchParameters
    {
        IEnumerable<ISection> Options(TaskProgress progress, CancellationToken cancel);
        string IsValid();
        void Write(BinaryWriter stream);
        SizeConstraint SizeConstraintOverride { get; }
        ISectionSearchParameters With(SizeConstraint constraint);
    }
}
