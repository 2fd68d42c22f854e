/*
 * Load point view model carrying the display name "Load Point" that hides the Location property;
 * all other properties keep the visibility UILoadPoint gives them. It passes the load point and
 * load case straight to the base constructor.
 */
using System.ComponentModel;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Management.ViewModels.Model;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Inspectors.Model
{
    [DisplayName("Load Point")]
    public class UITemplateLoadPoint : UILoadPoint
    {
        public UITemplateLoadPoint(LoadPoint p, LoadCase c)
            :
            base(p, c)
        {
        }

        public override bool Visible(string propertyName, string categoryName)
        {
            if (propertyName == "Location")
                return false;
            return base.Visible(propertyName, categoryName);
        }
    }
}
