/*
 * Holds a point support's vertical reaction force and its moments about the global X and Y axes as
 * result ranges. The values are fixed at construction and shown read-only, with attributes that
 * give a property grid the unit type, display name, category and description for each.
 */
using System.ComponentModel;

using IXRARIX.Core.Engineering.Results;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;

namespace IXRARIX.VisualPlate.Management.ViewModels.Results
{
   public class UIPointSupportReaction : UIBaseResult
   {
      private readonly ResultRange mForceZ;
      private readonly ResultRange mMomentX;
      private readonly ResultRange mMomentY;


      /// <summary>
      /// Arguments are stored in the order force Z, moment X, moment Y, and cannot change
      /// afterwards because the fields are readonly.
      /// </summary>
      public UIPointSupportReaction(ResultRange fz, ResultRange mx, ResultRange my)
      {
         mForceZ = fz;
         mMomentX = mx;
         mMomentY = my;
      }

      [DisplayName("Force Z"),  Units(ETUnit.FORCE_UNIT, ETUnitRange.ANY_VALUE), Category("Point Support Reactions"), Description("The reaction force in the global Z direction")]
      public ResultRange ForceZ
      {
         get { return mForceZ; }
      }

      [Description("The reaction moment about the global X axis"), 
       DisplayName("Moment X"),  Units(ETUnit.MOMENT_UNIT, ETUnitRange.ANY_VALUE), Category("Point Support Reactions")]
      public ResultRange MomentX
      {
         get { return mMomentX; }
      }

      [Category("Point Support Reactions"), DisplayName("Moment Y"), Units(ETUnit.MOMENT_UNIT, ETUnitRange.ANY_VALUE), Description("The reaction moment about the global Y axis")]
      public ResultRange MomentY
      {
         get { return mMomentY; }
      }
   }
}
