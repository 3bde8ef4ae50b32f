/*
 * Holds four record-clearing flags and reads or writes them as XML through ClearRecordSettingsDto.
 * Load and Save take the file path from the caller. RelativeConfigFileName is public, but this
 * class never combines it with a directory itself. Load maps DTO properties onto the instance,
 * Save builds a new DTO from them, and the serializer helper does the file access.
 */
using System.IO;
using FenviDor.Project;
using FenviDor.Utility;
namespace FenviDor.Build.Views
{
    public class ClearRecordSettings
    {
        private bool isClearRw;
        private bool isClearRecipe;
        private bool isClearHistoryData;
        private bool isClearSpecialReg;

        public static readonly string RelativeConfigFileName;

        public bool IsClearRw
        {
            get
            {
                return isClearRw;
            }
            set
            {
                isClearRw = value;
            }
        }

        public bool IsClearRecipe
        {
            get
            {
                return isClearRecipe;
            }
            set
            {
                isClearRecipe = value;
            }
        }

        public bool IsClearHistoryData
        {
            get
            {
                return isClearHistoryData;
            }
            set
            {
                isClearHistoryData = value;
            }
        }

        public bool IsClearSpecialReg
        {
            get
            {
                return isClearSpecialReg;
            }
            set
            {
                isClearSpecialReg = value;
            }
        }

        static ClearRecordSettings()
        {
            RelativeConfigFileName = @"Settings\ClearRecordSettings.xml";
        }

        public void Load(string settingsFileName)
        {
            // A missing file turns all four clear options on. The early return skips the
            // deserializer entirely.
            if (!File.Exists(settingsFileName))
            {
                IsClearRw = true;
                IsClearHistoryData = true;
                IsClearRecipe = true;
                IsClearSpecialReg = true;
                return;
            }

            // An existing file replaces every flag, so a flag saved as false loads as false
            // instead of falling back to the true default above.
            var dto = DataContractSerializerHelper.LoadDto<ClearRecordSettingsDto>(settingsFileName);
            IsClearRw = dto.IsClearRw;
            IsClearHistoryData = dto.IsClearHistoryData;
            IsClearRecipe = dto.IsClearRecipe;
            IsClearSpecialReg = dto.IsClearSpecialReg;
        }

        /// <summary>
        /// Writes all four flags whether or not Load ran first, so an instance that was never
        /// loaded saves all false.
        /// </summary>
        public void Save(string settingsFileName)
        {
            var dto = new ClearRecordSettingsDto();
            dto.IsClearRw = IsClearRw;
            dto.IsClearHistoryData = IsClearHistoryData;
            dto.IsClearRecipe = IsClearRecipe;
            dto.IsClearSpecialReg = IsClearSpecialReg;
            DataContractSerializerHelper.SaveDto(dto, settingsFileName);
        }
    }
}
