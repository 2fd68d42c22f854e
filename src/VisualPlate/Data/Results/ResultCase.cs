/*
 * Groups the plate, stiffener, point-support and line-support results of one factored combination
 * with its statics check and self-weight. A combined set of all results and the extremes are built
 * lazily on first use, so both see the final lists. DeepClone rebuilds the case against another
 * reference. It finds the parent combination by ID and deep-clones each result, while the statics
 * check and self-weight are shared.
 */
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.FEA.Results;
using IXRARIX.VisualPlate.Data.Loads;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace IXRARIX.VisualPlate.Data.Results {

   public class ResultCase {

      private readonly Lazy<HashSet<Result>> mAll;

      private readonly Lazy<Extremes> mExtremes;
      private FactoredCombination parent;

      public ResultCase(int tag, FactoredCombination combo, ImmutableArray<LineSupportResult> lineSupports, ImmutableArray<LineStiffenerResult> beams, ImmutableArray<PointSupportResult> pointSupports, ImmutableArray<PlateResult> plates, StaticsCheck statics, IVector3D selfWeight, IPoint3D selfWeightLocation) {
         Parent = combo;
         Tag = tag;
         PlateResults = plates;
         LineStiffenerResults = beams;
         PointSupportResults = pointSupports;
         LineSupportResults = lineSupports;
         StaticsCheck = statics;
         // A null self-weight becomes the zero vector and a null location becomes the origin, so
         // HasSelfWeight is then false.
         SelfWeight = selfWeight?.ToImmutable() ?? ImmutableVector.Zero;
         SelfWeightLocation = selfWeightLocation?.ToImmutable() ?? ImmutablePoint3D.Origin;

         mAll = new Lazy<HashSet<Result>>(BuildAll);
         mExtremes = new Lazy<Extremes>(() => new Extremes(this));
      }

      public ResultCase DeepClone(IReadReference reference) => new ResultCase(this, reference);

      private ResultCase(ResultCase toCopy, IReadReference reference) {
         Parent = reference.FindObjectByID<FactoredCombination>(toCopy.Parent.ID);
         Tag = toCopy.Tag;
         PlateResults = Clone(toCopy.PlateResults, r => r.DeepClone(reference));
         LineStiffenerResults = Clone(toCopy.LineStiffenerResults, r => r.DeepClone(reference));
         PointSupportResults = Clone(toCopy.PointSupportResults, r => r.DeepClone(reference));
         LineSupportResults = Clone(toCopy.LineSupportResults, r => r.DeepClone(reference));
         StaticsCheck = toCopy.StaticsCheck;
         SelfWeight = toCopy.SelfWeight;
         SelfWeightLocation = toCopy.SelfWeightLocation;

         // These are fresh lazies rather than copies, so the set and extremes are built from the
         // cloned results, not the original's.
         mAll = new Lazy<HashSet<Result>>(BuildAll);
         mExtremes = new Lazy<Extremes>(() => new Extremes(this));
      }

      /// <summary>
      /// Projects each item through the clone function, keeping the input order.
      /// </summary>
      private ImmutableArray<T> Clone<T>(IEnumerable<T> results, Func<T, T> clone) => (from t in results select clone(t)).ToImmutableArray();

      /// <summary>
      /// Unions the four lists into one set, so a result found in several lists, by the set's
      /// equality, appears only once.
      /// </summary>
      private HashSet<Result> BuildAll() {
         HashSet<Result> results = new HashSet<Result>();

         results.UnionWith(LineSupportResults);
         results.UnionWith(LineStiffenerResults);
         results.UnionWith(PointSupportResults);
         results.UnionWith(PlateResults);

         return results;
      }

      public FactoredCombination Parent {
         get => parent;
         set => parent = value;
      }

      public string FullName => Parent.Name;

      public int Tag {
         get;
      }

      public IReadOnlyList<PlateResult> PlateResults {
         get;
      }

      public IReadOnlyList<LineStiffenerResult> LineStiffenerResults {
         get;
      }

      public IReadOnlyList<PointSupportResult> PointSupportResults {
         get;
      }

      public IReadOnlyList<LineSupportResult> LineSupportResults {
         get;
      }

      public IEnumerable<Result> Results => mAll.Value;

      /// <summary>
      /// Results is a HashSet at runtime, so Enumerable.Contains uses its hash lookup rather than a
      /// scan.
      /// </summary>
      public bool Contains(Result r) => Results.Contains(r);

      public Extremes Extremes => mExtremes.Value;

      public StaticsCheck StaticsCheck {
         get;
      }

      public bool HasSelfWeight => SelfWeight.Length > 0;

      public ImmutableVector SelfWeight {
         get;
      }

      public ImmutablePoint3D SelfWeightLocation {
         get;
      }

      /// <summary>
      /// Only service cases can be dependencies; any other LoadCase type returns false without
      /// consulting the parent.
      /// </summary>
      public bool DependsOn(LoadCase lc) => lc is ServiceCase s && Parent.ContainsServiceCase(s);
   }

}
