/*
 * Holds project-level settings: HMI and PLC switches, a version string, current language and state
 * numbers, a software version and an OEM compatibility string. GetVersion turns the stored string
 * into a System.Version.
 */
using System.Runtime.Serialization;
using Torvoto.Annotations;

namespace FenviDor.Project
{
    [DataContract(Name = "FsProject", Namespace = DataContractConstants.Namespace)]
    public class FsProjectDto
    {
        [DataMember(Name = "EnableHMI", EmitDefaultValue = false)]
        public bool EnableHMI { get; set; }

        [DataMember(Name = "EnablePLC", EmitDefaultValue = false)]
        public bool EnablePLC { get; set; }

        [DataMember(Name = "Version", EmitDefaultValue = false)]
        public string Version { get; set; }

        [DataMember(Name = "CurrentLanguageId", EmitDefaultValue = false)]
        public int CurrentLanguageId { get; set; }

        [DataMember(Name = "CurrentState", EmitDefaultValue = false)]
        public int CurrentState { get; set; }

        /// <summary>
        /// Order 1 places this after all unordered members in the written XML, even though
        /// CompatibleOEM is declared later.
        /// </summary>
        [DataMember(Name = "SoftwareVersion", EmitDefaultValue = false, Order = 1)]
        public string SoftwareVersion { get; set; }

        [DataMember(Name = "CompatibleOEM", EmitDefaultValue = false)]
        public string CompatibleOEM { get; set; }

        /// <summary>
        /// Missing text yields 1.0. Otherwise System.Version parses the string, so "2.5" gives 2.5
        /// and malformed text throws.
        /// </summary>
        [NotNull]
        public System.Version GetVersion()
        {
            if (Version.IsNullOrEmpty())
            {
                return new System.Version(1, 0);
            }

            return new System.Version(Version);
        }
    }
}
