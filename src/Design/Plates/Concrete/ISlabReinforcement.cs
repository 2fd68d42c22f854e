/*
 * Describes slab bars with value equality and a yield strength replaced through WithFy. It
 * provides covers, plus bar sets and a depth per moment and direction. It also supports unit
 * conversion, fitting to a plate thickness and binary writing.
 */
using IXRARIX.Core.Utility;
using System;

namespace IXRARIX.Design.Plates.Concrete
{
    public interface ISlabReinforcement : IEquatable<ISlabReinforcement>
    {
        double Fy { get; }

        ISlabReinforcement WithFy(double fy);

        double GetTopCover(double thickness);

        double GetBottomCover(double thickness);

        /// <summary>
        /// Takes a nullable thickness, so it can be called when no thickness is known.
        /// </summary>
        string Error(double? thickness);

        SlabRebarSet GetBars(double mu, bool isXDirection);

        double GetD(double mu, bool isXDirection, double thickness);

        ISlabReinforcement ToMetric();

        ISlabReinforcement ToImperial();

        ISlabReinforcement TryFitToThickness(double plateThickness);

        void Write(System.IO.BinaryWriter stream);
    }
}
