/*
 * Declares, inside the partial Model class, a private collection interface that adds a way to list
 * the StructureObject children that can be selected.
 */
using System.Collections.Generic;
using System.Collections.Immutable;

using IXRARIX.Data;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Geometry;

using IXRARIX.VisualPlate.Data.Meshing;


namespace IXRARIX.VisualPlate.Data.Structure.Model
{
    public partial class Model : IReadonlyModel
    {
        private interface IModelCollection : IManagingCollection
        {
            IEnumerable<StructureObject> SelectableChildren { get; }
        }
    }
}
