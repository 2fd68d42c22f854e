/*
 * Line support view model carrying the display name "Line Support". It hides Location1, Location2
 * and TemplateLoad and leaves every other property's visibility to UILineSupport. Its constructor
 * passes false as UILineSupport's third argument.
 */
using System.ComponentModel;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Management.ViewModels.Model;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Inspectors.Model
{
    [DisplayName("Line Support")]
    public class UITemplateLineSupport : UILineSupport
    {
        public UITemplateLineSupport(Member p, LoadCase c)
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
