/*
 * Holds four record-clearing flags and stores them as XML at a path the caller passes in, copying
 * the values through ClearRecordSettingsDto. Unlike ClearMemorySetting, it does not look up the
 * project directory itself. RelativeConfigFileName is public so that callers can build the full
 * path.
 */
namespace FenviDor.Build.Views
{
    using FenviDor.Utility;
    using System.IO;

    public class ClearRecordSettings
    {
        public void Load(string settingsFileName)
        {
            if (!File.Exists(settingsFileName))
            {
                // With no file, every flag defaults to true, so all four kinds of records are
                // cleared.
                IsClearRw = true;
                IsClearHistoryData = true;
                IsClearRecipe = true;
                IsClearSpecialReg = true;
                return;
            }

            // Once a file exists, its values are used even when all four are false.
            var settings = DataContractSerializerHelper.LoadDto<ClearRecordSettingsDto>(settingsFileName);
            IsClearRw = settings.IsClearRw;
            IsClearHistoryData = settings.IsClearHistoryData;
            IsClearRecipe = settings.IsClearRecipe;
            IsClearSpecialReg = settings.IsClearSpecialReg;
        }

        public void Save(string settingsFileName)
        {
            ClearRecordSettingsDto settings = new ClearRecordSettingsDto();
            settings.IsClearRw = IsClearRw;
            settings.IsClearHistoryData = IsClearHistoryData;
            settings.IsClearRecipe = IsClearRecipe;
            settings.IsClearSpecialReg = IsClearSpecialReg;
            DataContractSerializerHelper.SaveDto<ClearRecordSettingsDto>(settings, settingsFileName);
        }

        public bool IsClearRw { get; set; }

        public bool IsClearRecipe { get; set; }

        public bool IsClearHistoryData { get; set; }

        public bool IsClearSpecialReg { get; set; }

        public static readonly string RelativeConfigFileName = @"Settings\ClearRecordSettings.xml";
    }
}
