/*
 * Gives the program profile import from a file, listing, staging by name and export to a path,
 * passing each call unchanged to the profile library's Instance and returning its result.
 */
using System.Collections.Generic;
using Intel.Overclocking.SDK.Profile;

namespace XtuCLI.Model
{
    public class ProfileInfo
    {
        private readonly ProfileLibrary profileLibrary = ProfileLibrary.Instance;

        public List<XtuTuningProfile> GetAvailableProfiles()
        {
            return profileLibrary.GetAvailableProfiles();
        }

        public ImportState AddProfile(string path)
        {
            return profileLibrary.AddProfile(path);
        }

        /// <summary>
        /// Stages the profile's values; TuningInfo.ApplyProposedChanges tunes them.
        /// </summary>
        public bool ProposeProfile(string profileName)
        {
            return profileLibrary.ProposeProfile(profileName);
        }

        public bool ExportProfile(string profileName, string path)
        {
            return profileLibrary.ExportProfile(profileName, path);
        }
    }
}
