/*
 * Ties an immutable plate result core to its plate model object. Location lookups go through the
 * core, and the plate is exposed through the IPlateResult interface. A static factory hook builds
 * the visual when one is set.
 */
using IXRARIX.Core.Engineering.Plate;
using IXRARIX.Core.Engineering.Results;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.VisualPlate.Data.Structure;
using System;
using static IXRARIX.Core.Engineering.GlobalDOF;
using static IXRARIX.Core.Utility.Debugging;

namespace IXRARIX.VisualPlate.Data.Results {

   public class PlateResult : Result<Plate>, IPlateResult {

      public static Action<PlateResult> GraphicsFactory = null;

      private readonly ImmutablePlateResult mCore;

      public PlateResult(string name, Plate plate, ImmutablePlateResult core) : base(name, plate) {
         AssertObject(core, "core sent to PlateResult");
         mCore = core;
      }

      /// <summary>
      /// The clone binds to the new reference but shares the same immutable core instance with the
      /// original.
      /// </summary>
      private PlateResult(IReadReference reference, PlateResult toClone) : base(reference, toClone) {
         mCore = toClone.Core;
      }

      public PlateResult DeepClone(IReadReference reference) => new PlateResult(reference, this);

      protected override void CreateVisual() {
         GraphicsFactory?.Invoke(this);
      }

      IPlate IPlateResult.Plate => ModelObject;

      public IPlateResultLocation this[PlanarLocation location] => Core[location];

      public ImmutablePlateResult Core => mCore;
   }

}
