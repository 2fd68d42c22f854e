using System;
using System.IO;
using IXRARIX.Data.Preferences;
using IXRARIX.VisualPlate.Data;
using Xunit;

namespace VisualPlate.Tests.Libraries
{
    /// <summary>
    /// The program's preferences: a value out of a preference's range is refused, when entered
    /// and when read back from the file.
    /// </summary>
    [Collection("VP.Controller")]
    public class PreferencesTests
    {
        [Fact]
        public void AValueOutOfRangeIsRefusedAndAStoredOneIgnored()
        {
            string oldRoot = UserPreferences.RootDirectory;
            UserPreferences.RootDirectory = Path.Combine(Path.GetTempPath(), "vp-prefs-" + Guid.NewGuid().ToString("N"));
            var preferences = new Preferences("VisualPlate", "7");
            try
            {
                // The nudge angle goes from 1 to 45 degrees, the snap points from 0 to 10.
                Assert.True(Preferences.GraphicRotationAngle.SetValue("30"));
                Assert.False(Preferences.GraphicRotationAngle.SetValue("90"));
                Assert.Equal(Math.PI / 6, Preferences.GraphicRotationAngle.DoubleValue, 9);
                Preferences.DefaultSnapPoints.IntValue = 4;
                preferences.Save();

                preferences.ResetDefaults();
                File.WriteAllText(preferences.FilePath, File.ReadAllText(preferences.FilePath).Replace("Snap Points\" Value=\"4\"", "Snap Points\" Value=\"40\""));
                preferences.Load();
                Assert.Equal(Math.PI / 6, Preferences.GraphicRotationAngle.DoubleValue, 9);
                Assert.Equal(1, Preferences.DefaultSnapPoints.IntValue);
            }
            finally
            {
                preferences.ResetDefaults();
                if (Directory.Exists(UserPreferences.RootDirectory))
                    Directory.Delete(UserPreferences.RootDirectory, true);
                UserPreferences.RootDirectory = oldRoot;
            }
        }
    }
}
