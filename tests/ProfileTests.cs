/*
 * Runs a profile through the Model classes: writes a two-control profile file to a fresh temporary
 * folder, imports, proposes and applies it, then exports and re-imports a copy.
 */
using System;
using System.IO;
using Intel.Overclocking.SDK.Profile;
using XtuCLI.Model;
using Xunit;

namespace XtuCLI.Tests
{
    /// <summary>
    /// The Profiles job as ViewModelMain's Import, Apply and Export call the Model.
    /// </summary>
    public class ProfileTests
    {
        [Fact]
        public void ImportApplyAndExportAProfile()
        {
            // A GUID in "N" form gives each run its own folder, so files left by earlier runs do
            // not collide.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "fast.xtu");
            File.WriteAllText(path, "<Profile><Control Id=\"29\" Value=\"45\" /><Control Id=\"48\" Value=\"150.5\" /></Profile>");
            ProfileInfo profiles = new ProfileInfo();
            TuningInfo tuning = new TuningInfo();

            Assert.Equal(ImportState.Imported, profiles.AddProfile(path));
            Assert.Contains(profiles.GetAvailableProfiles(), p => p.ProfileName == "fast.xtu");
            // Profiles are proposed by file name, not full path, and && runs ApplyProposedChanges
            // only after the proposal succeeds.
            Assert.True(profiles.ProposeProfile(Path.GetFileName(path)) && tuning.ApplyProposedChanges());
            Assert.Equal(45m, tuning.GetClientTuningControl(29).ActiveValue);
            Assert.Equal(150.5m, tuning.GetClientTuningControl(48).ActiveValue);

            string exported = Path.Combine(folder, "exported.xtu");
            Assert.True(profiles.ExportProfile("fast.xtu", exported));
            Assert.Equal(ImportState.Imported, profiles.AddProfile(exported));
            // Moving control 29 to 30 first means the later 45 can only come from the exported
            // copy.
            tuning.Tune(29, 30, false);
            Assert.True(profiles.ProposeProfile("exported.xtu") && tuning.ApplyProposedChanges());
            Assert.Equal(45m, tuning.GetClientTuningControl(29).ActiveValue);

            // Any state other than Imported passes here.
            Assert.NotEqual(ImportState.Imported, profiles.AddProfile(Path.Combine(folder, "missing.xtu")));
        }
    }
}
