/*
 * Abstract base for analysis results: every result reports itself valid, and each subclass exposes
 * the data object it describes.
 */
using IXRARIX.Data;

namespace IXRARIX.VisualPlate.Data.Results {

   public abstract class Result : BaseData {

      public Result(string name) : base(name) {
      }

      protected Result(Result toCopy) : base(toCopy) {
      }

      public override string IsValid() => null;

      public abstract BaseData DataObject { get; }

   }

}
