using System;
using System.IO;
using IXRARIX.Core.Units;
using IXRARIX.Data.Annotations;
using IXRARIX.Data.Preferences;
using Xunit;

namespace VisualPlate.Tests.Libraries
{
    [Collection("Library statics")]
    public class PreferencesTests
    {
        [Fact]
        public void SavedPreferencesAreReadBackAndABadStoredValueIsIgnored()
        {
            string oldRoot = UserPreferences.RootDirectory;
            UserPreferences.RootDirectory = Path.Combine(Path.GetTempPath(), "vp-prefs-" + Guid.NewGuid().ToString("N"));
            try
            {
                var flag = new BoolPreference("Show Startup Screen", true, BoolPreference.Display.YesNo, null);
                var snaps = new IntPreference("Default Snap Points", 1, 0, 10);
                var angle = new PhysicalPreference("Rotation Nudge Angle", Math.PI / 18, ETUnit.ANGLE_UNIT, Math.PI / 180, Math.PI / 4, -1);
                var sizes = new OptionPreference("Graphic Sizes", 1, "Small", "Normal", "Large");
                var font = new FontPreference("Graphic Labels", new IXRARIXFont("Arial", 10.0f, IXRARIXFontStyle.Regular), false);
                var preferences = new UserPreferences("Product", "1", "Preferences");
                IPreferenceCategory category = preferences.AddCategory("Graphics");
                foreach (IPreferenceItem item in new IPreferenceItem[] { flag, snaps, angle, sizes, font })
                    category.AddPreference(item);

                flag.BoolValue = false;
                snaps.IntValue = 4;
                Assert.True(angle.SetValue("30"));
                Assert.False(angle.SetValue("90"));
                sizes.CurrentOption = 2;
                Assert.True(font.SetValue("Courier New, 12, Bold"));
                preferences.Save();

                preferences.ResetDefaults();
                File.WriteAllText(preferences.FilePath, File.ReadAllText(preferences.FilePath).Replace("Value=\"4\"", "Value=\"40\""));
                preferences.Load();

                Assert.False(flag.BoolValue);
                Assert.Equal(1, snaps.IntValue);
                Assert.Equal(Math.PI / 6, angle.DoubleValue, 9);
                Assert.Equal("Large", sizes.CurrentText);
                Assert.Equal(IXRARIXFontStyle.Bold, font.FontValue.Style);
            }
            finally
            {
                if (Directory.Exists(UserPreferences.RootDirectory))
                    Directory.Delete(UserPreferences.RootDirectory, true);
                UserPreferences.RootDirectory = oldRoot;
            }
        }
    }
}
