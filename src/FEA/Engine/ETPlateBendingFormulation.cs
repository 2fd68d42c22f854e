/*
 * Choice of plate bending formulation: one thin option and two thick options.
 */
using IXRARIX.Core.Utility;

namespace IXRARIX.FEA.Engine
{
    public enum ETPlateBendingFormulation
    {
        THIN_DKT_W_SPECT,
        THICK_XU,
        THICK_DST
    };

}
