/*
 * Beam view model carrying the display name "Beam". It hides the two location properties and the
 * template load property, and every other property's visibility comes from UIBeam.
 */
using System.ComponentModel;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Management.ViewModels.Model;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Inspectors.Model
{
    [DisplayName("Beam")]
    public class UITemplateBeam : UIBeam
    {
        public UITemplateBeam(Member p, LoadCase c)
            :
            base(p, c, false)
        {
        }

        public override bool Visible(string propertyName, string categoryName)
        {
            if (propertyName == "Location1" || propertyName == "Location2" || propertyName == "TemplateLoad")
                return false;
            return base.Visible(propertyName, categoryName);
        }
    }
}
