/*
 * Point support view model carrying the display name "Point Support". It hides its Location
 * property and leaves every other property's visibility to UIPointSupport. The wrapped support
 * goes straight to the base constructor.
 */
using System.ComponentModel;
using IXRARIX.VisualPlate.Management.ViewModels.Model;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Inspectors.Model
{
    [DisplayName("Point Support")]
    public class UITemplatePointSupport : UIPointSupport
    {
        public UITemplatePointSupport(PointSupport p)
            :
            base(p)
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
