/*
 * Wraps a member stress summary for a property grid and shows its two bending-stress ranges, with
 * attributes for unit type, name, category and description. The summary is either passed in
 * directly or built from a line stiffener result. Calling OverrideAllCategories makes every
 * property report one category name in place of the base lookup.
 */
using System.ComponentModel;

using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

using IXRARIX.Core.Engineering.Results;
using IXRARIX.VisualPlate.Data.Results;

namespace IXRARIX.VisualPlate.Management.ViewModels.Results
{
   public class UILineStiffenerStress : UIBaseResult
   {
      /// <summary>
      /// The wrapped stress result.
      /// </summary>
      public readonly IXRARIX.Core.Engineering.Results.MemberStressSummary Results;

      /// <summary>
      /// Null means no override, so Category falls back to the base class.
      /// </summary>
      private string mCategoryOverride;

      public UILineStiffenerStress(IXRARIX.Core.Engineering.Results.MemberStressSummary result)
      {
         IXRARIX.Core.Utility.Debugging.AssertObject(result, "result passed to UIMemberForce");
         this.Results = result;

         mCategoryOverride = null;
      }

      public UILineStiffenerStress(LineStiffenerResult result)
      {
         IXRARIX.Core.Utility.Debugging.AssertObject(result, "result passed to UIMemberStress");
         // The stiffener result is turned into a new summary, so both constructors leave Results
         // holding a summary.
         this.Results = new IXRARIX.Core.Engineering.Results.MemberStressSummary(result);
         mCategoryOverride = null;
      }

      public void OverrideAllCategories(string catName)
      {
         mCategoryOverride = catName;
      }

      [Units(ETUnit.STRESS_UNIT, ETUnitRange.ANY_VALUE)]
      [DisplayName("Fby")]
      [Category("Stresses"), Description("The extreme bending stress for bending about the local y axis.")]
      public ResultRange Fby
      {
         get { return Results.Fby; }
      }

      [Units(ETUnit.STRESS_UNIT, ETUnitRange.ANY_VALUE)]
      [DisplayName("Fbz")]
      [Category("Stresses"), Description("The extreme bending stress for bending about the local z axis.")]
      public ResultRange Fbz
      {
         get { return Results.Fbz; }
      }

      public override string Category(string propertyName)
      {
         // Once OverrideAllCategories has been called with a non-null name, Fby and Fbz both
         // report that name; passing null restores the base lookup.
         return mCategoryOverride ?? base.Category(propertyName);
      }
   }
}
