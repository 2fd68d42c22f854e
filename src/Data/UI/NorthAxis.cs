/*
 * Lists the six signed global axes that can be chosen as north, from PlusX (0) to MinusZ (5).
 */
using IXRARIX.Core.Utility;

namespace IXRARIX.Data.UI
{
    public enum NorthAxis { PlusX, MinusX, PlusY, MinusY, PlusZ, MinusZ }
}
