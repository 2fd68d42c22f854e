using System;
using System.Linq;
using IXRARIX.Core.Utility;
using IXRARIX.Design.Members.Concrete;

namespace IXRARIX.Design.Plates.Concrete
{
	/// <summary>
	/// Support functions for ISlabReinfrocement
	/// </summary>
	public static class ISlabReinforcementExtensions
	{
        /// <summary>
        /// Transforms the input current reinforcement into one that has a single mat of reinforcement.
        /// </summary>
        /// <param name="current">The current reinforcement definition.</param>
        /// <returns>A reinforcement defintion consisting of one reinforcing mat.</returns>
        public static ISlabReinforcement ToOneLayer(this ISlabReinforcement current) => 
                    (current as TwoMatReinforcement).Map(twoMat => twoMat == default(TwoMatReinforcement) ? current :
                    SingleMatReinforcement.Default
                                            .WithMat(twoMat.Bottom)
                                            .WithBottomCover(twoMat.BottomCover)
                                            .WithFy(twoMat.Fy));
        /// <summary>
        /// Transforms the current reinforcement into one that has two mats of reinforcement.
        /// </summary>
        /// <param name="current">The current reinforcement type.</param>
        /// <returns>Reinforcement defintion consisting of two mats of reinforcement.</returns>
        public static ISlabReinforcement ToTwoLayers(this ISlabReinforcement current) =>
                    (current as SingleMatReinforcement).Map(
                        oneMat => oneMat == null 
                            ? current 
                            : TwoMatReinforcement.Default
                                        .WithTopMat(oneMat.Mat)
                                        .WithBottomMat(oneMat.Mat.WithYOnTop())
                                        .WithTopCover(0.5)
                                        .WithBottomCover(0.5)
                                        .WithFy(oneMat.Fy));
        /// <summary>
        /// Outputs the reinforcing mats
        /// </summary>
        /// <param name="reinf">The ISlabReinforcement interface</param>
        public static string PrintBars(this ISlabReinforcement reinf)
        {
            // Only the two known reinforcement types are printed; any other implementation of
            // ISlabReinforcement throws rather than printing nothing.
            return reinf is SingleMatReinforcement oneMat
                ? oneMat.Mat.PrintBars()
                : reinf is TwoMatReinforcement twoMat
                ? "Top: " + twoMat.Top.PrintBars() +
                    "\nBottom: " + twoMat.Bottom.PrintBars()
                : throw new IXRARIXException("Add a new slab reinforcement type?");
        }
        /// <summary>
        /// Outputs the reinforcing mats
        /// </summary>
        /// <param name="mat">The reinforcing mat</param>
        public static string PrintBars(this ReinforcingMat mat)
        {
            // Text(false) is used for both directions, so X and Y bars always print in the same
            // format.
            return $"X: {mat.XBars.Text(false)} Y: {mat.YBars.Text(false)}";
        }
        /// <summary>
        /// Derives the minimum D from a reinforcement
        /// </summary>
        /// <param name="reinf">The reinforcement passed in</param>
        /// <param name="topTension">Top is in tension</param>
        /// <param name="thickness">The thickness of the plate</param>
        public static double MinD(this ISlabReinforcement reinf, bool topTension, double thickness)
        {
            // The governing depth is the smaller of the X and Y depths, because the inner layer of
            // a mat always has less d than the outer layer.
            return Math.Min(GetD(reinf, topTension, xDirection: true, thickness), 
                            GetD(reinf, topTension, xDirection: false, thickness));
        }
        /// <summary>
        /// Derives the D using XDirection and topTension
        /// </summary>
        /// <param name="reinf">The reinforcement passed in</param>
        /// <param name="topTension">Top is in tension</param>
        /// <param name="xDirection">The X Direction</param>
        /// <param name="thickness">The thickness of the plate</param>
        public static double GetD(this ISlabReinforcement reinf, bool topTension, bool xDirection, double thickness)
        {
            // The flag is turned into a signed moment: +1 selects the top mat and -1 the bottom
            // mat, matching the mu sign rule in GetD.
            return reinf.GetD(topTension ? 1 : -1, xDirection, thickness);
        }
    }
}
