using System;
using System.ComponentModel;
using System.Reflection;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;
using IXRARIX.Data.Shapes;

namespace IXRARIX.UI.Dialogs.Shapes
{
    /// <summary>
    /// Lets the user name a custom blob section and give its analysis values.
    /// </summary>
    public static class BlobDialog
    {
        /// <summary>
        /// The blob with the name and values given, starting from the blob passed (a new one for
        /// none); null when the user cancels. validation says whether a name may be taken.
        /// </summary>
        public static ProjectBlob ShowDialog(ProjectBlob blob = null, Func<string, bool> validation = null)
        {
            blob = blob ?? new ProjectBlob();
            var values = new UIBlob
            {
                Name = blob.SectionName, Area = blob.Area, I1 = blob.I1, I2 = blob.I2, J = blob.J, Cw = blob.Cw,
                S1Plus = blob.S1Plus, S1Minus = blob.S1Minus, S2Plus = blob.S2Plus, S2Minus = blob.S2Minus,
                ShearArea1 = blob.ShearArea1, ShearArea2 = blob.ShearArea2, PrincipalAngle = blob.PrincipalAngle,
            };
            return DialogWindow.Edit("Custom Blob", values, () => Accept(values, validation)) ? new ProjectBlob(values.Name, values) : null;
        }

        /// <summary>
        /// Whether the dialog may close: the section has a name that validation takes.
        /// </summary>
        private static bool Accept(UIBlob values, Func<string, bool> validation)
        {
            values.Name = values.Name?.Trim();
            if (string.IsNullOrEmpty(values.Name))
                MessageBoxLink.ShowWarning("Please give the section a name.", "Custom Blob");
            else if (validation != null && !validation(values.Name))
                MessageBoxLink.ShowWarning($"The name '{values.Name}' is already taken by another section.", "Custom Blob");
            else
                return true;
            return false;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The blob's values; each row reads its name, description and units from IAnalysisBlob.
        /// </summary>
        private sealed class UIBlob : UIObject, IAnalysisBlob
        {
            [Category("Cross-Section Properties")]
            [Description("Name of the section, not used by another section of the project.")]
            public string Name { get; set; }
            public double Area { get; set; }
            public double I1 { get; set; }
            public double I2 { get; set; }
            public double? J { get; set; }
            public double? Cw { get; set; }
            public double S1Plus { get; set; }
            public double S1Minus { get; set; }
            public double S2Plus { get; set; }
            public double S2Minus { get; set; }
            public double ShearArea1 { get; set; }
            public double ShearArea2 { get; set; }
            public double PrincipalAngle { get; set; }

            private static T Blob<T>(string propertyName) where T : Attribute
                => typeof(IAnalysisBlob).GetProperty(propertyName)?.GetCustomAttribute<T>();

            public override string DisplayName(string propertyName) => Blob<DisplayNameAttribute>(propertyName)?.DisplayName ?? base.DisplayName(propertyName);

            public override string Description(string propertyName) => Blob<DescriptionAttribute>(propertyName)?.Description ?? base.Description(propertyName);

            public override string Category(string propertyName) => Blob<CategoryAttribute>(propertyName)?.Category ?? base.Category(propertyName);

            public override UnitsAttribute UnitsAttribute(string propertyName) => Blob<UnitsAttribute>(propertyName) ?? base.UnitsAttribute(propertyName);
        }
    }
}
