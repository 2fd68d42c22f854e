using System;

namespace IXRARIX.Core.Utility
{
    /// <summary>
    /// Angles that member orientation works with.
    /// </summary>
    public static class GeometryConstants
    {
        public const double TwoPi = 2.0 * Math.PI;

        public const double PiOverTwo = Math.PI / 2.0;
    }
}
