// Stand-in for the tuning SDK's profiles, which cannot be had here. A profile file is this
// stand-in's own plain XML: <Profile><Control Id="29" Value="33" /></Profile>.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Intel.Overclocking.SDK.Tuning;

namespace Intel.Overclocking.SDK.Profile
{
    public enum ImportState
    {
        Imported,
        FileNotFound,
        InvalidProfile
    }

    public class XtuTuningProfile
    {
        internal XtuTuningProfile(string profileName, List<KeyValuePair<uint, decimal>> values)
        {
            ProfileName = profileName;
            Values = values;
        }

        public string ProfileName { get; private set; }
        internal List<KeyValuePair<uint, decimal>> Values { get; private set; }
    }

    public class ProfileLibrary
    {
        public static readonly ProfileLibrary Instance = new ProfileLibrary();

        private readonly List<XtuTuningProfile> profiles = new List<XtuTuningProfile>();

        /// <summary>
        /// A new list each call, so that a window bound to the last one sees the change.
        /// </summary>
        public List<XtuTuningProfile> GetAvailableProfiles()
        {
            return profiles.ToList();
        }

        /// <summary>
        /// Keeps the profile under its file name, replacing one of the same name.
        /// </summary>
        public ImportState AddProfile(string path)
        {
            if (!File.Exists(path))
            {
                return ImportState.FileNotFound;
            }
            List<KeyValuePair<uint, decimal>> values;
            try
            {
                values = XDocument.Load(path).Root.Elements("Control")
                    .Select(c => new KeyValuePair<uint, decimal>((uint)c.Attribute("Id"), (decimal)c.Attribute("Value"))).ToList();
            }
            catch (System.Exception)
            {
                return ImportState.InvalidProfile;
            }
            string name = Path.GetFileName(path);
            profiles.RemoveAll(p => p.ProfileName == name);
            profiles.Add(new XtuTuningProfile(name, values));
            return ImportState.Imported;
        }

        public bool ProposeProfile(string profileName)
        {
            XtuTuningProfile profile = Find(profileName);
            if (profile == null)
            {
                return false;
            }
            profile.Values.ForEach(v => TuningLibrary.Instance.Propose(v.Key, v.Value));
            return true;
        }

        public bool ExportProfile(string profileName, string path)
        {
            XtuTuningProfile profile = Find(profileName);
            if (profile == null || path == null)
            {
                return false;
            }
            new XElement("Profile", profile.Values.Select(v => new XElement("Control", new XAttribute("Id", v.Key), new XAttribute("Value", v.Value)))).Save(path);
            return true;
        }

        private XtuTuningProfile Find(string profileName)
        {
            return profiles.FirstOrDefault(p => p.ProfileName == profileName);
        }
    }
}
