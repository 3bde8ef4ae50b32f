/*
 * Holds the three values written to and read back from an auto-recover record file: the project
 * name, the project location and the time of saving, as a data contract for serialization.
 */
namespace FenviDor.Hmi.AutoRecover
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The explicit contract and member names fix the stored element names, so renaming the class
    /// or its properties leaves existing record files readable.
    /// </summary>
    [DataContract(Name="AutoRecoverConfig", Namespace="http://schemas.vendor.example/fs/hmi/autorecover")]
    public class AutoRecoverConfigDto
    {
        private string projectName;
        private string projectLocation;
        private DateTime savedTime;

        [DataMember(Name="ProjectName")]
        public string ProjectName
        {
            get
            {
                return this.projectName;
            }
            set
            {
                this.projectName = value;
            }
        }

        [DataMember(Name="ProjectLocation")]
        public string ProjectLocation
        {
            get
            {
                return this.projectLocation;
            }
            set
            {
                this.projectLocation = value;
            }
        }

        [DataMember(Name="SavedTime")]
        public DateTime SavedTime
        {
            get
            {
                return this.savedTime;
            }
            set
            {
                this.savedTime = value;
            }
        }
    }
}
