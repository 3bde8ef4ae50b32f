/*
 * Holds the serializable models of an HMI project's configuration and copies them to and from
 * their DTOs. HMIConfigModel gathers the per-section models: Load builds each one from a file path
 * that HmiPathManager gives for the project directory, and Save writes each one back to the
 * section's RelativeFileName under a directory string. The smaller models share one pattern: a
 * static Load rejects a null DTO, creates an instance and copies fields in a private LoadCore, and
 * Save copies the fields back into a DTO the caller passes in or into a new one. Printing settings
 * also have an address provider, a checker and a location manager, which wrap the same
 * IPrinttingSettingModel and share the frames in PrinttingSettingLocationTable. The provider and
 * the manager expose the trigger address only while UsePrintting is true, and the checker tests
 * the header and footer windows only while printing is on.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using Torvoto;
using FenviDor.Components.Parts;
using FenviDor.HMI;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Configurations.Email;
using FenviDor.Hmi.Configurations.ExtendedProperty;
using FenviDor.Hmi.Configurations.GlobalConfig;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Configurations.PlanTask;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Hmi.Models.Configurations.Email;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Configurations.PlanTask;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.Utility;

#endregion

namespace FenviDor.Hmi.Models
{
    /// <summary>
    /// Root of an HMI project's configuration, with one model per section; the explicit interface
    /// members below give callers of IHMIConfigModel typed views of seven of these sections.
    /// </summary>
    [Serializable]
    public class HMIConfigModel : ProjectModelBaseModel, IHMIConfigModel
    {
        public GlobalConfigModel GlobalConfigInfo { get; set; }

        public ExtendedPropertyModel ExtendedPropertyInfo { get; set; }

        public LanguageConfigModel LanguageConfigInfo { get; set; }

        /// <summary>
        /// Neither Load nor Save touches this property, so it stays null on a freshly loaded model
        /// unless something assigns it.
        /// </summary>
        public FontTemplateConfigModel FontTemplateConfigInfo { get; set; }

        public UserLevelConfigModel UserLevelConfigInfo { get; set; }

        public UserPermissionConfigModel UserPermissionConfigInfo { get; set; }

        public PlanTaskConfigModel PlanTaskConfigInfo { get; set; }

        public DataSampleConfigModel DataSampleConfigInfo { get; set; }

        public PLCControlConfigModel PLCControlConfigInfo { get; set; }

        public AlertAndEventConfigModel AlertAndEventConfigInfo { get; set; }

        /// <summary>
        /// Neither Load nor Save touches this property, so it stays null after Load unless
        /// assigned.
        /// </summary>
        public VideoOutputModel VideoOutputInfo { get; set; }

        public EmailConfigModel EmailConfig { get; set; }

        /// <summary>
        /// Neither Load nor Save touches this property; MonitoringRegisterConfigModel has no Load
        /// or Save of its own here.
        /// </summary>
        public MonitoringRegisterConfigModel MonitoringRegisterConfigInfo { get; set; }

        /// <summary>
        /// Each explicit member returns the concrete section unchanged, so a section that was never
        /// loaded reads as null through the interface as well.
        /// </summary>
        IGlobalConfigModel IHMIConfigModel.GlobalConfigInfo
        {
            get { return this.GlobalConfigInfo; }
        }

        IDataSampleConfigModel IHMIConfigModel.DataSampleConfigInfo
        {
            get { return this.DataSampleConfigInfo; }
        }

        IExtendedPropertyModel IHMIConfigModel.ExtendedPropertyInfo
        {
            get { return this.ExtendedPropertyInfo; }
        }

        IPlanTaskConfigModel IHMIConfigModel.PlanTaskConfigInfo
        {
            get { return this.PlanTaskConfigInfo; }
        }

        IPLCControlConfigModel IHMIConfigModel.PLCControlConfigInfo
        {
            get { return this.PLCControlConfigInfo; }
        }

        IAlertAndEventConfigModel IHMIConfigModel.AlertAndEventConfigInfo
        {
            get { return this.AlertAndEventConfigInfo; }
        }

        IEmailConfigModel IHMIConfigModel.EmailConfig
        {
            get { return this.EmailConfig; }
        }

        /// <summary>
        /// Builds every section from its own file, in the order of the initializer list; if any
        /// section's Load throws, the exception propagates and no model is returned.
        /// </summary>
        [NotNull]
        public static HMIConfigModel Load(DirectoryName projectDirectory)
        {
            // FontTemplateConfigInfo, VideoOutputInfo and MonitoringRegisterConfigInfo are not set
            // here and stay null.
            return new HMIConfigModel
            {
                GlobalConfigInfo =
                    GlobalConfigModel.Load(HmiPathManager.Configurations.GetGlobalConfigFileName(projectDirectory)),
                DataSampleConfigInfo =
                    DataSampleConfigModel.Load(HmiPathManager.Configurations.GetDataSampleConfigFileName(projectDirectory)),
                ExtendedPropertyInfo =
                    ExtendedPropertyModel.Load(HmiPathManager.Configurations.GetExtendedPropertyConfigFileName(projectDirectory)),
                LanguageConfigInfo =
                    LanguageConfigModel.Load(HmiPathManager.Configurations.GetLanguageConfigFileName(projectDirectory)),
                UserLevelConfigInfo =
                    UserLevelConfigModel.Load(HmiPathManager.Configurations.GetUserLevelConfigFileName(projectDirectory)),
                UserPermissionConfigInfo =
                    UserPermissionConfigModel.Load(
                        HmiPathManager.Configurations.GetUserPermissionConfigFileName(projectDirectory)),
                PlanTaskConfigInfo =
                    PlanTaskConfigModel.Load(HmiPathManager.Configurations.GetPlanTaskConfigFileName(projectDirectory)),
                PLCControlConfigInfo =
                    PLCControlConfigModel.Load(HmiPathManager.Configurations.GetPlcControlConfigFileName(projectDirectory)),
                AlertAndEventConfigInfo =
                    AlertAndEventConfigModel.Load(
                        HmiPathManager.Configurations.GetAlertAndEventConfigFileName(projectDirectory)),
                EmailConfig =
                    EmailConfigModel.Load(HmiPathManager.Configurations.GetEmailConfigFileName(projectDirectory)),
            };
        }

        /// <summary>
        /// Takes the directory as a plain string and joins each section's RelativeFileName onto it.
        /// For example, for the language section, directory D becomes
        /// D\HMI\System\LanguageConfigInfo.cfg. Files are written one at a time in this order, so
        /// if one Save throws, earlier files stay written and later ones are not. Any section left
        /// null throws NullReferenceException when its RelativeFileName is read.
        /// </summary>
        public void Save(string projectDirectory)
        {
            this.GlobalConfigInfo.Save(Path.Combine(projectDirectory, this.GlobalConfigInfo.RelativeFileName));
            this.DataSampleConfigInfo.Save(Path.Combine(projectDirectory, this.DataSampleConfigInfo.RelativeFileName));
            this.ExtendedPropertyInfo.Save(Path.Combine(projectDirectory, this.ExtendedPropertyInfo.RelativeFileName));
            this.LanguageConfigInfo.Save(Path.Combine(projectDirectory, this.LanguageConfigInfo.RelativeFileName));
            this.UserLevelConfigInfo.Save(Path.Combine(projectDirectory, this.UserLevelConfigInfo.RelativeFileName));
            this.UserPermissionConfigInfo.Save(Path.Combine(projectDirectory,
                this.UserPermissionConfigInfo.RelativeFileName));
            this.PlanTaskConfigInfo.Save(Path.Combine(projectDirectory, this.PlanTaskConfigInfo.RelativeFileName));
            this.PLCControlConfigInfo.Save(Path.Combine(projectDirectory, this.PLCControlConfigInfo.RelativeFileName));
            this.AlertAndEventConfigInfo.Save(Path.Combine(projectDirectory,
                this.AlertAndEventConfigInfo.RelativeFileName));
            this.EmailConfig.Save(Path.Combine(projectDirectory, this.EmailConfig.RelativeFileName));
        }
    }

    #region 语言配置

    /// <summary>
    ///     语言文本Model
    /// </summary>
    [Serializable]
    public class LableTextModel : ModelBaseModel
    {
        /// <summary>
        /// Integer key of the label text, copied as-is between model and DTO.
        /// </summary>
        public int Key { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Throws on a null DTO, otherwise returns a new model holding the DTO's Key and Value.
        /// </summary>
        [NotNull]
        public static LableTextModel Load(LableTextInfoDto lableTextInfoDto)
        {
            if (lableTextInfoDto == null)
            {
                throw new ArgumentNullException("lableTextInfoDto");
            }

            var model = new LableTextModel();
            model.LoadCore(lableTextInfoDto);

            return model;
        }

        private void LoadCore(LableTextInfoDto lableTextInfoDto)
        {
            this.Key = lableTextInfoDto.Key;
            this.Value = lableTextInfoDto.Value;
        }

        /// <summary>
        /// Writes into a DTO the caller supplies rather than creating one, so the caller owns the
        /// DTO and chooses where it goes.
        /// </summary>
        public void Save(LableTextInfoDto lableTextInfoDto)
        {
            if (lableTextInfoDto == null)
            {
                throw new ArgumentNullException("lableTextInfoDto");
            }

            lableTextInfoDto.Key = this.Key;
            lableTextInfoDto.Value = this.Value;
        }
    }

    /// <summary>
    ///     语言配置
    /// </summary>
    [Serializable]
    public class LanguageConfigModel : ModelBaseModel
    {
        /// <summary>
        /// Fixed backslash-separated path relative to the project directory; HMIConfigModel.Save
        /// joins it to the directory it is given.
        /// </summary>
        public string RelativeFileName
        {
            get { return @"HMI\System\LanguageConfigInfo.cfg"; }
        }

        /// <summary>
        /// Null when the loaded DTO had no list; LoadCore never substitutes an empty list.
        /// </summary>
        public List<LanguageModel> LanguageInfos { get; set; }

        /// <summary>
        /// Serial number of the default language, copied as-is; nothing here checks that it matches
        /// an SN in LanguageInfos.
        /// </summary>
        public int DefaultLanguageInfoSN { get; set; }

        /// <summary>
        /// Casts the FileName to string, lets DataContractSerializerHelper deserialize a
        /// LanguageConfigInfoDto from that file, then builds the model through the DTO overload. A
        /// missing or unreadable file surfaces as whatever the helper throws.
        /// </summary>
        [NotNull]
        public static LanguageConfigModel Load([NotNull] FileName fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            return Load(DataContractSerializerHelper.LoadDto<LanguageConfigInfoDto>((string)fileName));
        }

        /// <summary>
        /// Throws on a null DTO; otherwise builds a fresh model and fills it in LoadCore.
        /// </summary>
        [NotNull]
        public static LanguageConfigModel Load(LanguageConfigInfoDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");

            LanguageConfigModel languageConfigModel = new LanguageConfigModel();
            languageConfigModel.LoadCore(dto);

            return languageConfigModel;
        }

        /// <summary>
        /// Each DTO entry becomes a LanguageModel through LanguageModel.Load, which throws on a
        /// null entry, so one null element fails the whole load.
        /// </summary>
        private void LoadCore(LanguageConfigInfoDto languageConfigInfoDto)
        {
            if (languageConfigInfoDto.LanguageInfos != null)
            {
                // ToList builds a new list, so later changes to the model list do not reach the
                // DTO list.
                this.LanguageInfos =
                    languageConfigInfoDto.LanguageInfos.Select(LanguageModel.Load).ToList();
            }

            this.DefaultLanguageInfoSN = languageConfigInfoDto.DefaultLanguageInfoSN;
        }

        /// <summary>
        /// Mirrors LoadCore: a null LanguageInfos stays null in the DTO rather than turning into an
        /// empty list.
        /// </summary>
        [NotNull]
        public LanguageConfigInfoDto Save()
        {
            var languageConfigInfoDto = new LanguageConfigInfoDto();

            if (this.LanguageInfos != null)
            {
                languageConfigInfoDto.LanguageInfos = this.LanguageInfos.Select(t => t.Save()).ToList();
            }

            languageConfigInfoDto.DefaultLanguageInfoSN = this.DefaultLanguageInfoSN;

            return languageConfigInfoDto;
        }

        /// <summary>
        /// Builds a fresh DTO with the parameterless Save and serializes it to the given path,
        /// replacing whatever the file held.
        /// </summary>
        public void Save(string fileName)
        {
            DataContractSerializerHelper.SaveDto(this.Save(), fileName);
        }
    }

    #endregion

    #region 语言Model

    /// <summary>
    ///     语言
    /// </summary>
    [Serializable]
    public class LanguageModel : ModelBaseModel, IReadonlyLanguageConfigItem
    {
        /// <summary>
        /// Serial number that identifies this language; it is also exposed as
        /// IReadonlyLanguageConfigItem.Id.
        /// </summary>
        public int SN { get; set; }

        public FontModel FontInfo { get; set; }

        /// <summary>
        /// Null when the stored LCID could not be turned into a culture during LoadCore.
        /// </summary>
        public CultureInfo CultureInfo { get; set; }

        /// <summary>
        /// Raw LCID read from the DTO. Save falls back to it when CultureInfo is null, so an LCID
        /// the runtime cannot resolve still round-trips unchanged.
        /// </summary>
        private int _loadedLcid;

        int IReadonlyLanguageConfigItem.Id
        {
            get { return this.SN; }
        }

        CultureInfo IReadonlyLanguageConfigItem.Culture
        {
            get { return this.CultureInfo; }
        }

        IReadonlyFont IReadonlyLanguageConfigItem.Font
        {
            get { return this.FontInfo; }
        }

        /// <summary>
        /// Throws on a null DTO, otherwise returns a model filled by LoadCore.
        /// </summary>
        [NotNull]
        public static LanguageModel Load(LanguageInfoDto languageInfoDto)
        {
            if (languageInfoDto == null)
            {
                throw new ArgumentNullException("languageInfoDto");
            }

            var model = new LanguageModel();
            model.LoadCore(languageInfoDto);

            return model;
        }

        /// <summary>
        /// SN and the raw LCID are copied first, so they are set even when creating the culture
        /// fails.
        /// </summary>
        private void LoadCore(LanguageInfoDto languageInfoDto)
        {
            try
            {
                this.SN = languageInfoDto.SN;
                this._loadedLcid = languageInfoDto.Lcid;
                // Any exception from the CultureInfo constructor is swallowed here, so an unknown
                // LCID leaves CultureInfo null instead of failing the load.
                try
                {
                    this.CultureInfo = new CultureInfo(languageInfoDto.Lcid);
                }
                catch (Exception)
                {
                }

                // A DTO without font data leaves FontInfo null; exceptions from FontModel.Load
                // reach the caller through the outer catch clauses.
                if (languageInfoDto.FontInfo != null)
                {
                    this.FontInfo = FontModel.Load(languageInfoDto.FontInfo);
                }
            }
            catch (CultureNotFoundException e)
            {
                throw e;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Chooses the LCID to write. If CultureInfo is set, its LCID wins, even when a caller has
        /// replaced the culture since loading. If CultureInfo is null, for example because loading
        /// rejected the LCID, the value read at load time is written back unchanged.
        /// </summary>
        [NotNull]
        public LanguageInfoDto Save()
        {
            var dto = new LanguageInfoDto {SN = this.SN, Lcid = this.CultureInfo != null ? this.CultureInfo.LCID : this._loadedLcid};

            if (this.FontInfo != null)
            {
                // Creates the font DTO only when the new DTO has none, then lets FontModel fill it
                // in place.
                if (dto.FontInfo == null)
                {
                    dto.FontInfo = new FontInfoDto();
                }

                this.FontInfo.Save(dto.FontInfo);
            }

            return dto;
        }
    }

    /// <summary>
    ///     选择的语言
    /// </summary>
    [Serializable]
    public class SelectedLanguageModel : ModelBaseModel
    {
        /// <summary>
        /// Position of this entry, copied as-is; nothing here checks ordering or uniqueness.
        /// </summary>
        public int Order { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// Serial number of the language this entry refers to, matching LanguageModel.SN by value
        /// only.
        /// </summary>
        public int LanguageSN { get; set; }

        /// <summary>
        /// Throws on a null DTO, otherwise copies Order, IsSelected and LanguageSN into a new
        /// model.
        /// </summary>
        [NotNull]
        public static SelectedLanguageModel Load(SelectedLanguageInfoDto selectedLanguageInfoDto)
        {
            if (selectedLanguageInfoDto == null)
            {
                throw new ArgumentNullException("selectedLanguageInfoDto");
            }

            var model = new SelectedLanguageModel();
            model.LoadCore(selectedLanguageInfoDto);

            return model;
        }

        private void LoadCore(SelectedLanguageInfoDto selectedLanguageInfoDto)
        {
            this.Order = selectedLanguageInfoDto.Order;
            this.IsSelected = selectedLanguageInfoDto.IsSelected;
            this.LanguageSN = selectedLanguageInfoDto.LanguageSN;
        }

        /// <summary>
        /// Overwrites the three fields of the caller's DTO; throws on null.
        /// </summary>
        public void Save(SelectedLanguageInfoDto selectedLanguageInfoDto)
        {
            if (selectedLanguageInfoDto == null)
            {
                throw new ArgumentNullException("selectedLanguageInfoDto");
            }

            selectedLanguageInfoDto.Order = this.Order;
            selectedLanguageInfoDto.IsSelected = this.IsSelected;
            selectedLanguageInfoDto.LanguageSN = this.LanguageSN;
        }
    }

    /// <summary>
    ///     只读的语言文本
    /// </summary>
    [Serializable]
    public class LanguageTextModel : ModelBaseModel, ITextLibraryLanguageTextItem
    {
        /// <summary>
        /// The private setters mean only LoadCore assigns these values, so the object cannot be
        /// changed after Load.
        /// </summary>
        public int LanguageId { get; private set; }

        public string Text { get; private set; }

        [NotNull]
        public static LanguageTextModel Load(LanguageTextInfoDto languageTextInfoDto)
        {
            if (languageTextInfoDto == null)
            {
                throw new ArgumentNullException("languageTextInfoDto");
            }

            var model = new LanguageTextModel();
            model.LoadCore(languageTextInfoDto);

            return model;
        }

        /// <summary>
        /// The DTO's LanguageSN becomes LanguageId and LanguageText becomes Text.
        /// </summary>
        private void LoadCore(LanguageTextInfoDto languageTextInfoDto)
        {
            this.LanguageId = languageTextInfoDto.LanguageSN;
            this.Text = languageTextInfoDto.LanguageText;
        }

        /// <summary>
        /// Fills the caller's DTO and returns that same instance, so the call can be used inline
        /// where a DTO is expected.
        /// </summary>
        public LanguageTextInfoDto Save(LanguageTextInfoDto languageTextInfoDto)
        {
            if (languageTextInfoDto == null)
            {
                throw new ArgumentNullException("languageTextInfoDto");
            }

            languageTextInfoDto.LanguageSN = this.LanguageId;
            languageTextInfoDto.LanguageText = this.Text;

            return languageTextInfoDto;
        }
    }

    #endregion

    #region 监视寄存器

    /// <summary>
    ///     监视寄存器配置
    /// </summary>
    [Serializable]
    public class MonitoringRegisterConfigModel : ModelBaseModel
    {
        /// <summary>
        ///     监视寄存器
        /// </summary>
        public List<MonitoringRegisterModel> MonitoringRegisters { get; set; }
    }

    /// <summary>
    ///     监视寄存器
    /// </summary>
    [Serializable]
    public class MonitoringRegisterModel : ModelBaseModel
    {
        /// <summary>
        ///     ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        ///     别名
        /// </summary>
        public string Alias { get; set; }

        /// <summary>
        ///     地址
        /// </summary>
        public AddressModel Address { get; set; }

        /// <summary>
        ///     整数位数
        /// </summary>
        public int IntegerNumber { get; set; }

        /// <summary>
        ///     小数位数
        /// </summary>
        public int DecimalNumber { get; set; }

        /// <summary>
        /// Throws on a null DTO, otherwise returns a model filled by LoadCore.
        /// </summary>
        [NotNull]
        public static MonitoringRegisterModel Load(MonitoringRegisterDto monitoringRegisterDto)
        {
            if (monitoringRegisterDto == null)
            {
                throw new ArgumentNullException("monitoringRegisterDto");
            }

            var model = new MonitoringRegisterModel();
            model.LoadCore(monitoringRegisterDto);

            return model;
        }

        /// <summary>
        /// A DTO without an address leaves Address null; the digit counts are copied without any
        /// range check.
        /// </summary>
        private void LoadCore(MonitoringRegisterDto monitoringRegisterDto)
        {
            this.ID = monitoringRegisterDto.ID;
            this.Alias = monitoringRegisterDto.Alias;
            if (monitoringRegisterDto.Address != null)
            {
                this.Address = AddressModel.Load(monitoringRegisterDto.Address);
            }

            this.IntegerNumber = monitoringRegisterDto.IntegerNumber;
            this.DecimalNumber = monitoringRegisterDto.DecimalNumber;
        }

        /// <summary>
        /// When the model has no Address, any address already in the DTO is left as it is, not
        /// cleared. A new AddressInfoDto is created only when the DTO lacks one and the model has
        /// one to write.
        /// </summary>
        public void Save(MonitoringRegisterDto monitoringRegisterDto)
        {
            if (monitoringRegisterDto == null)
            {
                throw new ArgumentNullException("monitoringRegisterDto");
            }

            monitoringRegisterDto.ID = this.ID;
            monitoringRegisterDto.Alias = this.Alias;
            if (this.Address != null)
            {
                if (monitoringRegisterDto.Address == null)
                {
                    monitoringRegisterDto.Address = new AddressInfoDto();
                }

                this.Address.Save(monitoringRegisterDto.Address);
            }

            monitoringRegisterDto.IntegerNumber = this.IntegerNumber;
            monitoringRegisterDto.DecimalNumber = this.DecimalNumber;
        }
    }

    #endregion

    #region 打印设置

    /// <summary>
    ///     打印设置
    /// </summary>
    [Serializable]
    public class PrinttingSettingModel : ModelBaseModel, IPrinttingSettingModel
    {
        /// <summary>
        ///     是否打印
        /// </summary>
        public bool UsePrintting { get; set; }

        /// <summary>
        ///     打印触发地址
        /// </summary>
        public AddressModel TriggerAddress { get; set; }

        /// <summary>
        ///     是否打印表头
        /// </summary>
        public bool IsPrintHeader { get; set; }

        /// <summary>
        ///     表头窗口
        /// </summary>
        public Guid HeaderWindow { get; set; }

        /// <summary>
        ///     是否打印表脚
        /// </summary>
        public bool IsPrintFooter { get; set; }

        /// <summary>
        ///     表脚窗口
        /// </summary>
        public Guid FooterWindow { get; set; }

        /// <summary>
        ///     打印最大值
        /// </summary>
        public bool IsPrinMax { get; set; }

        /// <summary>
        ///     打印最小值
        /// </summary>
        public bool IsPrinMin { get; set; }

        /// <summary>
        ///     打印平均值
        /// </summary>
        public bool IsPrinAvg { get; set; }

        /// <summary>
        /// Exposes TriggerAddress to interface callers as an IWritableAddress, which the provider,
        /// checker and location manager below work with.
        /// </summary>
        IWritableAddress IPrinttingSettingModel.TriggerAddress
        {
            get { return this.TriggerAddress; }
        }

        /// <summary>
        /// Throws on a null DTO, otherwise returns a model filled by LoadCore.
        /// </summary>
        [NotNull]
        public static PrinttingSettingModel Load(PrinttingSettingInfoDto printtingSettingInfoDto)
        {
            if (printtingSettingInfoDto == null)
            {
                throw new ArgumentNullException("printtingSettingInfoDto");
            }

            var model = new PrinttingSettingModel();
            model.LoadCore(printtingSettingInfoDto);

            return model;
        }

        /// <summary>
        /// A missing trigger address in the DTO leaves TriggerAddress null; the window Guids are
        /// copied even when their flags are off.
        /// </summary>
        private void LoadCore(PrinttingSettingInfoDto printtingSettingInfoDto)
        {
            this.UsePrintting = printtingSettingInfoDto.UsePrintting;
            if (printtingSettingInfoDto.TriggerAddress != null)
            {
                this.TriggerAddress = AddressModel.Load(printtingSettingInfoDto.TriggerAddress);
            }

            this.IsPrintHeader = printtingSettingInfoDto.IsPrintHeader;
            this.HeaderWindow = printtingSettingInfoDto.HeaderWindow;
            this.IsPrintFooter = printtingSettingInfoDto.IsPrintFooter;
            this.FooterWindow = printtingSettingInfoDto.FooterWindow;
            this.IsPrinMax = printtingSettingInfoDto.IsPrinMax;
            this.IsPrinMin = printtingSettingInfoDto.IsPrinMin;
            this.IsPrinAvg = printtingSettingInfoDto.IsPrinAvg;
        }

        /// <summary>
        /// Unlike MonitoringRegisterModel.Save, this always gives the DTO a TriggerAddress object.
        /// When the model has no address, the DTO ends up with an empty AddressInfoDto, or keeps
        /// the one it already had.
        /// </summary>
        public void Save(PrinttingSettingInfoDto printtingSettingInfoDto)
        {
            if (printtingSettingInfoDto == null)
            {
                throw new ArgumentNullException("printtingSettingInfoDto");
            }

            printtingSettingInfoDto.UsePrintting = this.UsePrintting;
            printtingSettingInfoDto.IsPrintHeader = this.IsPrintHeader;
            printtingSettingInfoDto.HeaderWindow = this.HeaderWindow;
            printtingSettingInfoDto.IsPrintFooter = this.IsPrintFooter;
            printtingSettingInfoDto.FooterWindow = this.FooterWindow;
            printtingSettingInfoDto.IsPrinMax = this.IsPrinMax;
            printtingSettingInfoDto.IsPrinMin = this.IsPrinMin;
            printtingSettingInfoDto.IsPrinAvg = this.IsPrinAvg;
            // The DTO's address must exist before the model's address can save into it in place,
            // which is why this step comes first.
            if (printtingSettingInfoDto.TriggerAddress == null)
            {
                printtingSettingInfoDto.TriggerAddress = new AddressInfoDto();
            }
            if (this.TriggerAddress != null)
            {
                this.TriggerAddress.Save(printtingSettingInfoDto.TriggerAddress);
            }
        }
    }

    /// <summary>
    ///     打印设置地址提供程序
    /// </summary>
    public class PrinttingSettingAddressProvider : AddressProvider
    {
        /// <summary>
        /// Model whose trigger address is reported and searched; it is captured once in the
        /// constructor.
        /// </summary>
        private readonly IPrinttingSettingModel _model;

        public PrinttingSettingAddressProvider([NotNull] IPrinttingSettingModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }

        /// <summary>
        /// Yields at most one address, and only while UsePrintting is true. If printing is on but
        /// TriggerAddress is null, the yielded element is null.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (this._model.UsePrintting)
            {
                yield return this._model.TriggerAddress;
            }
        }

        /// <summary>
        /// Results carry the path parentLocation plus the TriggerAddress frame, so a match can
        /// later be resolved through PrinttingSettingLocationManager. With printing off, the list
        /// returned is empty.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> addressSearchResults = new List<AddressSearchResult>();

            if (this._model.UsePrintting)
            {
                addressSearchResults.AddRange(
                    this._model.TriggerAddress.FindAddress(
                        parentLocation.AppendNew(PrinttingSettingLocationTable.TriggerAddress), filter));
            }

            return addressSearchResults;
        }

        /// <summary>
        /// Resolves the locating context to the trigger address through a new location manager over
        /// the same model, then passes that address to options.Replace with null as the second
        /// argument.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            return options.Replace(
                new PrinttingSettingLocationManager(this._model).GetData<IWritableAddress>(locatingContext), null);
        }
    }

    /// <summary>
    ///     打印设置检查程序
    /// </summary>
    public class PrinttingSettingChecker : IChecker
    {
        #region Errors

        /// <summary>
        /// Resolved through StringParser from a resource key on every read, not cached.
        /// </summary>
        public static string WindowNotExsit
        {
            get { return StringParser.Parse("${res:TableDrawing_ReselectWindow}"); }
        }

        public static string WindowEmpty
        {
            get { return StringParser.Parse("${res:TableDrawing_SelectWindow}"); }
        }

        #endregion

        /// <summary>
        /// Model whose print settings are checked; it is captured once in the constructor.
        /// </summary>
        private readonly IPrinttingSettingModel _model;

        public PrinttingSettingChecker([NotNull] IPrinttingSettingModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }

        /// <summary>
        /// Header and footer follow the same two-step rule, and each is checked only when
        /// UsePrintting and its own flag are both true. First, Guid.Empty reports WindowEmpty.
        /// Otherwise, an id that the window service does not find among Basic windows reports
        /// WindowNotExsit. For example, with printing and header on and HeaderWindow empty, one
        /// WindowEmpty error is added at parent/HeaderWindow.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (this._model.UsePrintting && this._model.IsPrintHeader)
            {
                if (this._model.HeaderWindow == Guid.Empty)
                {
                    ruleContext.AddErrorResult(WindowEmpty,
                        parentLocation.AppendNew(PrinttingSettingLocationTable.HeaderWindow));
                }
                else if (!ruleContext.Services.WindowService.Exists(WindowType.Basic, this._model.HeaderWindow))
                {
                    ruleContext.AddErrorResult(WindowNotExsit,
                        parentLocation.AppendNew(PrinttingSettingLocationTable.HeaderWindow));
                }
            }

            if (this._model.UsePrintting && this._model.IsPrintFooter)
            {
                if (this._model.FooterWindow == Guid.Empty)
                {
                    ruleContext.AddErrorResult(WindowEmpty,
                        parentLocation.AppendNew(PrinttingSettingLocationTable.FooterWindow));
                }
                else if (!ruleContext.Services.WindowService.Exists(WindowType.Basic, this._model.FooterWindow))
                {
                    ruleContext.AddErrorResult(WindowNotExsit,
                        parentLocation.AppendNew(PrinttingSettingLocationTable.FooterWindow));
                }
            }

            // The provider wraps the same model, and each address it reports for parentLocation is
            // checked at its own location, with false as the third argument.
            foreach (var addressSearchResult in new PrinttingSettingAddressProvider(this._model).GetAddresses(parentLocation))
            {
                addressSearchResult.Address.Check(ruleContext, addressSearchResult.Location, false);
            }
        }
    }

    /// <summary>
    ///     打印设置位置管理器
    /// </summary>
    public class PrinttingSettingLocationManager : LocationManager
    {
        /// <summary>
        /// Model that location frames are resolved against; it is captured once in the constructor.
        /// </summary>
        private readonly IPrinttingSettingModel _model;

        public PrinttingSettingLocationManager([NotNull] IPrinttingSettingModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }

        /// <summary>
        /// Takes one frame off the context and dispatches on it. For TriggerAddress it returns
        /// false while printing is off. If no frame is left, it hands the address to getData and
        /// returns true. Otherwise the remaining frames go to an AddressLocationManager for that
        /// address. For example, a context holding only TriggerAddress with printing on calls
        /// getData(TriggerAddress) and returns true.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (locationFrame == PrinttingSettingLocationTable.TriggerAddress)
            {
                if (this._model.UsePrintting)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(this._model.TriggerAddress);
                        }

                        return true;
                    }
                    else
                    {
                        return new AddressLocationManager(this._model.TriggerAddress).TryGetData<object>(locatingContext, getData);
                    }
                }
                else
                {
                    return false;
                }
            }

            // Window frames only report whether the location is live; getData is never called for
            // them.
            if (locationFrame == PrinttingSettingLocationTable.HeaderWindow)
            {
                if (this._model.UsePrintting && this._model.IsPrintHeader)
                {
                    return true;
                }

                return false;
            }

            if (locationFrame == PrinttingSettingLocationTable.FooterWindow)
            {
                if (this._model.UsePrintting && this._model.IsPrintFooter)
                {
                    return true;
                }

                return false;
            }

            // Any frame other than the three in PrinttingSettingLocationTable is rejected with an
            // exception rather than returning false.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }

    /// <summary>
    /// The frames that the provider and checker append to locations and that the location manager
    /// compares against when resolving them, so all three classes must use these same instances.
    /// </summary>
    public static class PrinttingSettingLocationTable
    {
        public static IdentityLocationFrame TriggerAddress = new IdentityLocationFrame("TriggerAddress");
        public static IdentityLocationFrame HeaderWindow = new IdentityLocationFrame("HeaderWindow");
        public static IdentityLocationFrame FooterWindow = new IdentityLocationFrame("FooterWindow");
    }

    #endregion
}
