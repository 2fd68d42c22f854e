/*
 * Adapts a core member result to a line stiffener by forwarding names, geometry, per-location
 * values and governing cases to the core. It adds shear and moment resolved into global directions
 * from the member's local axes. Those per-location global values feed the ratio and division
 * overloads through the ValueAtRatio and Values helpers. A static factory hook builds the visual
 * when one is set.
 */
using IXRARIX.Core.Engineering.Results;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Geometry;
using IXRARIX.VisualPlate.Data.Structure;
using System;
using System.Collections.Generic;
using static IXRARIX.Core.Engineering.GlobalDOF;
using static IXRARIX.Core.Utility.Debugging;

namespace IXRARIX.VisualPlate.Data.Results {

   public class LineStiffenerResult : Result<Member>, IMemberResult {

      public static Action<LineStiffenerResult> GraphicsFactory = null;

      private readonly IMemberResult mCore;
      /// <summary>
      /// Horizontal axis about which vertical bending acts, computed as LocalX × GlobalZ. It is
      /// fixed at construction and copied by clones rather than recomputed. For a member parallel
      /// to global Z it is the zero vector, which makes GlobalMoment 0.
      /// </summary>
      private readonly ImmutableVector mFlexureAxis;

      public LineStiffenerResult(string name, Member member, IMemberResult core) : base(name, member) {
         AssertObject(core, "core sent to MemberResult ctor");
         mCore = core;
         mFlexureAxis = LocalX.Cross(Vector3D.GlobalZ).ToImmutable();
      }

      private LineStiffenerResult(IReadReference reference, LineStiffenerResult toClone) : base(reference, toClone) {
         mCore = toClone.mCore;
         mFlexureAxis = toClone.mFlexureAxis;
      }

      public LineStiffenerResult DeepClone(IReadReference reference) => new LineStiffenerResult(reference, this);

      protected override void CreateVisual() => GraphicsFactory?.Invoke(this);

      public string StiffenerName => mCore.MemberName;

      public ILine3D UndisplacedLocation => mCore.UndisplacedLocation;

      public double Length => mCore.Length;

      public int Locations => mCore.Locations;

      public string MemberName => StiffenerName;

      public double Offset(int location) => mCore.Offset(location);

      public double GlobalShear(int location) => GlobalShear(mCore[MemberForce.Vy, location], mCore[MemberForce.Vz, location]);

      public double GlobalMoment(int location) => GlobalMoment(mCore[MemberForce.My, location], mCore[MemberForce.Mz, location]);

      public double GlobalShear(double ratio) => this.ValueAtRatio(new Func<int, double>(GlobalShear), ratio);

      public double GlobalMoment(double ratio) => this.ValueAtRatio(new Func<int, double>(GlobalMoment), ratio);

      public IReadOnlyList<double> GlobalMoments() => this.Values(new Func<int, double>(GlobalMoment));

      public IReadOnlyList<double> GlobalShears() => this.Values(new Func<int, double>(GlobalShear));

      public IReadOnlyList<double> GlobalDisplacements() => this.Values(MemberDisplacement.GlobalDZ);

      public IReadOnlyList<double> GlobalShears(int nDivisions) => this.Values(new Func<int, double>(GlobalShear), nDivisions);

      public IReadOnlyList<double> GlobalMoments(int nDivisions) => this.Values(new Func<int, double>(GlobalMoment), nDivisions);

      public double this[MemberStress type, int location] => mCore[type, location];

      public double this[MemberForce type, int location] => mCore[type, location];

      public double this[MemberDisplacement type, int location] => mCore[type, location];

      public IWhen When(MemberDisplacement type, int location) => mCore.When(type, location);

      public IWhen When(MemberForce type, int location) => mCore.When(type, location);

      public IWhen When(MemberStress type, int location) => mCore.When(type, location);

      /// <summary>
      /// Vertical (global Z) component of the local shear vector Vy·LocalY + Vz·LocalZ; with LocalY
      /// = (0,1,0) and LocalZ = (0,0,1) it reduces to Vz.
      /// </summary>
      private double GlobalShear(double fy, double fz) => LocalY.Z * fy + LocalZ.Z * fz;

      /// <summary>
      /// Takes the horizontal components of the moment vector, with My entering negated, and
      /// projects them onto the flexure axis. For LocalX = (1,0,0), LocalY = (0,1,0) and LocalZ =
      /// (0,0,1), the axis is (0,-1,0) and CrossY = -My, so the result is My.
      /// </summary>
      private double GlobalMoment(double fy, double fz) {

         double CrossX = -LocalY.X * fy + LocalZ.X * fz;
         double CrossY = -LocalY.Y * fy + LocalZ.Y * fz;

         return mFlexureAxis.X * CrossX + mFlexureAxis.Y * CrossY;
      }

      private IVector3D LocalX => ModelObject.LocalX;

      private IVector3D LocalY => ModelObject.LocalY;

      private IVector3D LocalZ => ModelObject.LocalZ;

   }

}
