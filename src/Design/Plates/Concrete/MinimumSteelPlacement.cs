using IXRARIX.Core.Geometry;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Materials;
using IXRARIX.Design.Members;
using IXRARIX.Design.Results;

namespace IXRARIX.Design.Plates.Concrete
{
    public enum MinimumSteelPlacement
    {
        /// <summary>
        /// The minimum steel is to be placed on the top face of all rebar layouts.
        /// </summary>
        AllTop,

        /// <summary>
        /// The minimum steel is to be placed on the bottom face of all rebar layouts.
        /// </summary>
        AllBottom,

        /// <summary>
        /// The minimum steel is to be split between top and bottom, 2/3 top and 1/3 bottom for the x-axis, 1/3 top and 2/3 bottom for the y-axis.
        /// </summary>
        Split,

        /// <summary>
        /// The minimum steel is to be placed on both the top and bottom of every rebar layout.
        /// </summary>
        BothTopBottom
    }
}
