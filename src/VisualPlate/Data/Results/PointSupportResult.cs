/*
 * Reports the vertical force and two moments of a point support from up to three spring results,
 * any of which may be null; a missing one reads as zero.
 */
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Engineering.Results;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data.Results {

   public class PointSupportResult : Result<PointSupport> {

      public static System.Action<PointSupportResult> GraphicsFactory = null;

      private readonly ImmutableSpringResult mFz;
      private readonly ImmutableSpringResult mMx;
      private readonly ImmutableSpringResult mMy;

      public PointSupportResult(string name, PointSupport support, ImmutableSpringResult fz, ImmutableSpringResult mx, ImmutableSpringResult my) : base(name, support) {
         Debugging.AssertObject(fz ?? mx ?? my, "should have at least one result in PointSupportResult"); 
         mFz = fz;
         mMx = mx;
         mMy = my;
      }

      private PointSupportResult(IReadReference reference, PointSupportResult toClone) : base(reference, toClone) {
         mFz = toClone.mFz;
         mMx = toClone.mMx;
         mMy = toClone.mMy;
      }

      public PointSupportResult DeepClone(IReadReference reference) => new PointSupportResult(reference, this);

      protected override void CreateVisual() => GraphicsFactory?.Invoke(this);

      public string PointSupportName => ModelObject.Name;

      /// <summary>
      /// Multiplication binds tighter than ??, so a present spring's local force is sign-reversed,
      /// while a null spring gives null and then 0.
      /// </summary>
      public double ForceZ => -1 * mFz?.LocalForce ?? 0;

      public double MomentX => mMx?.LocalForce ?? 0;

      public double MomentY => mMy?.LocalForce ?? 0;

      /// <summary>
      /// Reads displacement from the first non-null spring in Fz, Mx, My order, relying on the
      /// constructor's rule that one exists, and returns exactly 0 wherever IsZero holds.
      /// </summary>
      public double Displacement(GlobalDOF dof) => (mFz ?? mMx ?? mMy).Displacement(dof).Map((d) => d.IsZero() ? 0 : d);

      public bool HasNanOrInfinity() => ForceZ.IsNanOrInfinity() || MomentX.IsNanOrInfinity() || MomentY.IsNanOrInfinity();

   }

}
