/*
 * Base for result view models. A ResultRange value is shown with the unit format and decimal count
 * configured for its property and always includes the unit. Any other value uses the inherited
 * display.
 */
using IXRARIX.Data;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;

namespace IXRARIX.VisualPlate.Management.ViewModels.Results
{
    public abstract class UIBaseResult : UIObject
    {
        protected UIBaseResult()
        {
            
        }

        public override string DisplayValue(string propertyName, bool showUnit)
        {
            var v = GetRawValue(propertyName) as IXRARIX.Core.Engineering.Results.ResultRange;
            if (v != null)
            {
                var pi = GetProperty(propertyName);
                ETUnitFormat format;
                int dec;
                GetFormat(propertyName, pi, out format, out dec);
                return v.Show(format, dec, ETShowUnit.SHOW_UNIT);
            }
            return base.DisplayValue(propertyName, showUnit);
        }
    }
}
