/*
 * Converts auto-recover records between the in-memory form and a file. Load reads the file through
 * the data contract helper into the DTO and copies its three values into a new instance; Save does
 * the reverse. A Save followed by a Load on the same path therefore returns the same name,
 * location and saved time.
 */
namespace RecoveryInfo
{
    using FenviDor.Hmi.AutoRecover;
    using FenviDor.Utility;
    using System;

    internal class RecoverInformation : IHmiRecoverInformation
    {
        private DateTime savedTime;
        private string projectName;
        private string projectLocation;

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

        public static RecoverInformation Load(object fileName)
        {
            // The argument is cast to string, so a non-string object throws InvalidCastException
            // here before any file is read.
            AutoRecoverConfigDto dto = DataContractSerializerHelper.LoadDto<AutoRecoverConfigDto>((string)fileName);
            return new RecoverInformation { ProjectName = dto.ProjectName, ProjectLocation = dto.ProjectLocation, SavedTime = dto.SavedTime };
        }

        public void Save(string fileName)
        {
            // A fresh DTO is built on each call, and only these three fields are written.
            AutoRecoverConfigDto dto = new AutoRecoverConfigDto();
            dto.ProjectName = this.ProjectName;
            dto.ProjectLocation = this.ProjectLocation;
            dto.SavedTime = this.SavedTime;
            DataContractSerializerHelper.SaveDto<AutoRecoverConfigDto>(dto, fileName);
        }
    }
}
