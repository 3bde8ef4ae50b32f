/*
 * Loads, holds and saves the HMI part of a project as a set of CSLA child objects, one for each
 * configuration area. DoLoad runs the steps from GetItems in a fixed order, passing each loader
 * the shared progress monitor and updating its progress fraction after every step. Most loaders
 * read a .cfg file under HMI\System in the project directory and throw FsProjectFileLostException
 * when that file is absent. Email settings are created when their file is missing, and payment
 * settings come from a database table through PaymentDAL rather than from a file. DoSave writes
 * every child back, and payment settings are serialized to JSON and replace the stored table row.
 */
using System;
using System.Collections.Generic;
using Csla;
using Csla.Core;
using FenviDor.Model;
using ICSharpCode.Core;
using System.Linq.Expressions;
using System.IO;
using FenviDor.Asynchronous;
using System.Data;
using FenviDor.DAL;
using Newtonsoft.Json;
using FenviDor.Payment;
using Torvoto.Core;
using FenviDor.HMIWizard;
using System.Text;
using System.Linq;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.GlobalConfig;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Configurations.ExtendedProperty;
using FenviDor.Hmi.Configurations.PlanTask;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Configurations.Email;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Address;
using FenviDor.Hmi;
using FenviDor.Locating;
using Torvoto.FsDataException;

namespace FenviDor.HMI 
{
    /// <summary>
    /// Root model for the HMI configuration. Each child is registered with RelationshipTypes.Child,
    /// so CSLA treats it as part of this object's state. The children are assigned only by the
    /// loaders below, except FontTemplateConfigInfo, which also has a public setter.
    /// </summary>
    [Serializable]
    public class HMIConfigInfo : ProjectModelBase<HMIConfigInfo>, ILocationDescriptor, IHMIConfigModel 
    {

        #region Properties

        /// <summary>
        /// The static PropertyInfo objects describe the children and also serve as the keys of
        /// TaskNameMaps, so they must be initialized before that dictionary is built.
        /// </summary>
        public static readonly PropertyInfo<GlobalConfigInfo> GlobalConfigInfoProperty = RegisterProperty<GlobalConfigInfo>(c => c.GlobalConfigInfo, RelationshipTypes.Child);
        public GlobalConfigInfo GlobalConfigInfo
        {
            get
            {
                return GetProperty<GlobalConfigInfo>(GlobalConfigInfoProperty);
            }
            // LoadProperty stores the value without running business rules or authorization checks
            // and without marking this object dirty, which suits assigning a freshly loaded child.
            private set
            {
                LoadProperty<GlobalConfigInfo>(GlobalConfigInfoProperty, value);
            }
        }

        public static readonly PropertyInfo<ExtendedPropertyInfo> ExtendedPropertyInfoProperty = RegisterProperty<ExtendedPropertyInfo>(c => c.ExtendedPropertyInfo, RelationshipTypes.Child);
        public ExtendedPropertyInfo ExtendedPropertyInfo
        {
            get
            {
                return GetProperty<ExtendedPropertyInfo>(ExtendedPropertyInfoProperty);
            }
            private set
            {
                LoadProperty<ExtendedPropertyInfo>(ExtendedPropertyInfoProperty, value);
            }
        }

        public static readonly PropertyInfo<LanguageConfigInfo> LanguageConfigInfoProperty = RegisterProperty<LanguageConfigInfo>(c => c.LanguageConfigInfo, RelationshipTypes.Child);
        public LanguageConfigInfo LanguageConfigInfo
        {
            get
            {
                return GetProperty<LanguageConfigInfo>(LanguageConfigInfoProperty);
            }
            private set
            {
                LoadProperty<LanguageConfigInfo>(LanguageConfigInfoProperty, value);
            }
        }

        public static readonly PropertyInfo<FontTemplateConfigInfo> FontTemplateConfigInfoProperty = RegisterProperty<FontTemplateConfigInfo>(c => c.FontTemplateConfigInfo, RelationshipTypes.Child);
        public FontTemplateConfigInfo FontTemplateConfigInfo
        {
            get
            {
                return GetProperty(FontTemplateConfigInfoProperty);
            }
            // Unlike the other children, this setter is public, so outside code can replace the
            // font template child. It still goes through LoadProperty, so the assignment itself
            // does not mark this object dirty.
            set
            {
                LoadProperty(FontTemplateConfigInfoProperty, value);
            }
        }

        public static readonly PropertyInfo<UserLevelConfigInfo> UserLevelConfigInfoProperty = RegisterProperty<UserLevelConfigInfo>(c => c.UserLevelConfigInfo, RelationshipTypes.Child);
        public UserLevelConfigInfo UserLevelConfigInfo
        {
            get
            {
                return GetProperty<UserLevelConfigInfo>(UserLevelConfigInfoProperty);
            }
            private set
            {
                LoadProperty<UserLevelConfigInfo>(UserLevelConfigInfoProperty, value);
            }
        }

        public static readonly PropertyInfo<UserPermissionConfigInfo> UserPermissionConfigInfoProperty = RegisterProperty<UserPermissionConfigInfo>(c => c.UserPermissionConfigInfo, RelationshipTypes.Child);
        public UserPermissionConfigInfo UserPermissionConfigInfo
        {
            get
            {
                return GetProperty<UserPermissionConfigInfo>(UserPermissionConfigInfoProperty);
            }
            private set
            {
                LoadProperty<UserPermissionConfigInfo>(UserPermissionConfigInfoProperty, value);
            }
        }

        public static readonly PropertyInfo<PlanTaskConfigInfo> PlanTaskConfigInfoProperty = RegisterProperty<PlanTaskConfigInfo>(c => c.PlanTaskConfigInfo, RelationshipTypes.Child);
        public PlanTaskConfigInfo PlanTaskConfigInfo
        {
            get
            {
                return GetProperty<PlanTaskConfigInfo>(PlanTaskConfigInfoProperty);
            }
            private set
            {
                LoadProperty<PlanTaskConfigInfo>(PlanTaskConfigInfoProperty, value);
            }
        }

        public static readonly PropertyInfo<DataSampleConfigInfo> DataSampleConfigInfoProperty = RegisterProperty<DataSampleConfigInfo>(c => c.DataSampleConfigInfo, RelationshipTypes.Child);
        public DataSampleConfigInfo DataSampleConfigInfo
        {
            get
            {
                return GetProperty<DataSampleConfigInfo>(DataSampleConfigInfoProperty);
            }
            private set
            {
                LoadProperty<DataSampleConfigInfo>(DataSampleConfigInfoProperty, value);
            }
        }

        public static readonly PropertyInfo<PLCControlConfigInfo> PLCControlConfigInfoProperty = RegisterProperty<PLCControlConfigInfo>(c => c.PLCControlConfigInfo, RelationshipTypes.Child);
        public PLCControlConfigInfo PLCControlConfigInfo
        {
            get
            {
                return GetProperty<PLCControlConfigInfo>(PLCControlConfigInfoProperty);
            }
            private set
            {
                LoadProperty<PLCControlConfigInfo>(PLCControlConfigInfoProperty, value);
            }
        }

        public static readonly PropertyInfo<AlertAndEventConfigInfo> AlertAndEventConfigInfoProperty = RegisterProperty<AlertAndEventConfigInfo>(c => c.AlertAndEventConfigInfo, RelationshipTypes.Child);
        public AlertAndEventConfigInfo AlertAndEventConfigInfo
        {
            get
            {
                return GetProperty<AlertAndEventConfigInfo>(AlertAndEventConfigInfoProperty);
            }
            private set
            {
                LoadProperty<AlertAndEventConfigInfo>(AlertAndEventConfigInfoProperty, value);
            }
        }

        /// <summary>
        /// The lambda registers the child under the property name EmailConfig; only the static
        /// field carries the longer name.
        /// </summary>
        public static readonly PropertyInfo<EmailConfigInfo> EmailConfigInfoProperty = RegisterProperty<EmailConfigInfo>(c => c.EmailConfig, RelationshipTypes.Child);
        public EmailConfigInfo EmailConfig
        {
            get { return GetProperty<EmailConfigInfo>(EmailConfigInfoProperty); }
            private set { LoadProperty<EmailConfigInfo>(EmailConfigInfoProperty, value); }
        }

        /// <summary>
        /// This child is filled from the database by LoadPaymentConfigInfo and written back there
        /// by PaymentConfigSave, never from a .cfg file.
        /// </summary>
        public static readonly PropertyInfo<PaymentConfigInfo> PaymentConfigInfoProperty = RegisterProperty<PaymentConfigInfo>(c => c.PaymentConfig, RelationshipTypes.Child);
        public PaymentConfigInfo PaymentConfig
        {
            get { return GetProperty<PaymentConfigInfo>(PaymentConfigInfoProperty); }
            private set { LoadProperty<PaymentConfigInfo>(PaymentConfigInfoProperty, value); }
        }

        public static readonly PropertyInfo<VideoOutputInfo> VideoOutputInfoProperty = RegisterProperty<VideoOutputInfo>(c => c.VideoOutputInfo, RelationshipTypes.Child);
        public VideoOutputInfo VideoOutputInfo
        {
            get
            {
                return GetProperty<VideoOutputInfo>(VideoOutputInfoProperty);
            }
            private set
            {
                LoadProperty<VideoOutputInfo>(VideoOutputInfoProperty, value);
            }
        }

        public static readonly PropertyInfo<MonitoringRegisterConfigInfo> MonitoringRegisterConfigInfoProperty = RegisterProperty<MonitoringRegisterConfigInfo>(c => c.MonitoringRegisterConfigInfo, RelationshipTypes.Child);
        public MonitoringRegisterConfigInfo MonitoringRegisterConfigInfo
        {
            get
            {
                return GetProperty<MonitoringRegisterConfigInfo>(MonitoringRegisterConfigInfoProperty);
            }
            private set
            {
                LoadProperty<MonitoringRegisterConfigInfo>(MonitoringRegisterConfigInfoProperty, value);
            }
        }

        #endregion

        #region Data Access


        /// <summary>
        /// Runs base loading first, then each step from GetItems in order. ToList materializes the
        /// sequence so its count is known before the first step runs. Progress is set after each
        /// step as completed/total in floating point, so with the 14 listed steps the monitor reads
        /// 1/14 ≈ 0.071 after the first step and 1.0 after the last. An exception from any step,
        /// such as a missing config file, ends the loop and leaves the later children unset.
        /// </summary>
        protected override void DoLoad(IProgressMonitor progressMonitor)
        {
            base.DoLoad(progressMonitor);
            var items = GetItems().ToList();
            var count = items.Count;
            var currentCountIndex = 0.0;
            foreach (var action in items)
            {
                action(progressMonitor);
                currentCountIndex++;
                progressMonitor.Progress = currentCountIndex / count;
            }
        }

        /// <summary>
        /// Each file-based loader follows the same pattern: show a localized task name, build the
        /// path under HMI\System, throw FsProjectFileLostException carrying that path if the file
        /// is absent, then assign the loaded child.
        /// </summary>
        private void LoadMonitoringRegisterConfigInfo(IProgressMonitor progressMonitor)
        {
            // StringParser.Parse replaces the ${res:...} token with its localized resource text
            // for the progress display.
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingMonitoringRegisterTaskName}");
            var filename = GetFileNameRelativeProject(@"HMI\System\MonitoringRegisterConfigInfo.cfg");
            if (!File.Exists(filename))
                throw new FsProjectFileLostException { Path = filename };

            MonitoringRegisterConfigInfo = MonitoringRegisterConfigInfo.TryLoadAsChild(filename);
        }

        private void LoadExtendedPropertyInfo(IProgressMonitor progressMonitor)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingExtendedPropertyConfigTaskName}");
            var filename = GetFileNameRelativeProject(@"HMI\System\ExtendedPropertyInfo.cfg");
            if (!File.Exists(filename))
                throw new FsProjectFileLostException { Path = filename };

            ExtendedPropertyInfo = ExtendedPropertyInfo.TryLoadAsChild(filename);
        }

        /// <summary>
        /// The video output file is required just like the others, even though this step runs near
        /// the end of the sequence.
        /// </summary>
        private void LoadVideoOutputInfo(IProgressMonitor progressMonitor)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingVideoOutputConfigTaskName}");
            var filename = GetFileNameRelativeProject(@"HMI\System\VideoOutputInfo.cfg");
            if (!File.Exists(filename))
                throw new FsProjectFileLostException { Path = filename };

            VideoOutputInfo = VideoOutputInfo.TryLoadAsChild(filename);
        }

        private void LoadAlertAndEventConfigInfo(IProgressMonitor progressMonitor)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingAlertAndEventConfigTaskName}");
            var filename = GetFileNameRelativeProject(@"HMI\System\AlertAndEventConfigInfo.cfg");
            if (!File.Exists(filename))
                throw new FsProjectFileLostException { Path = filename };

            AlertAndEventConfigInfo = AlertAndEventConfigInfo.TryLoadAsChild(filename);
        }

        private void LoadPLCControlConfigInfo(IProgressMonitor progressMonitor)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingPlcControlConfigTaskName}");
            var filename = GetFileNameRelativeProject(@"HMI\System\PLCControlConfigInfo.cfg");
            if (!File.Exists(filename))
                throw new FsProjectFileLostException { Path = filename };
            PLCControlConfigInfo = PLCControlConfigInfo.TryLoadAsChild(filename);
        }

        /// <summary>
        /// Besides loading the file, this step caps every sample entry's channel list at 400
        /// channels and saves the file once if any list was cut.
        /// </summary>
        private void LoadDataSampleConfigInfo(IProgressMonitor progressMonitor)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingDataSampleTaskName}");
            var filename = GetFileNameRelativeProject(@"HMI\System\DataSampleConfigInfo.cfg");
            if (!File.Exists(filename))
                throw new FsProjectFileLostException { Path = filename };

            DataSampleConfigInfo = DataSampleConfigInfo.TryLoadAsChild(filename);
            // isSave records whether at least one channel list was trimmed during this load.
            var isSave = false;
            foreach (var item in DataSampleConfigInfo.DataSampleInfos)
            {

                // Example: with 403 channels, the loop runs i = 0..402 and removes an element for
                // i = 400, 401 and 402, leaving 400. Lists of 400 channels or fewer are left
                // unchanged.
                var max = item.ChannelConfigInfo.ChannelInfos.Count;
                if(max>400)
                {
                    for (int i = 0; i < max; i++)
                    {
                        if (i >399)
                        {
                            // Each removal takes the current last element, so i only counts how
                            // many removals remain, and the first 400 channels are the ones kept.
                            item.ChannelConfigInfo.ChannelInfos.RemoveAt(item.ChannelConfigInfo.ChannelInfos.Count - 1);
                            isSave = true;
                        }
                    }

                }
                             
            }
            // A single save covers all trimmed entries, and a file that is already within the
            // limit is left untouched.
            if (isSave)
                DataSampleConfigInfo.Save();

        }


        private void LoadPlanTaskConfigInfo(IProgressMonitor progressMonitor)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingPlanTaskTaskName}");
            var filename = GetFileNameRelativeProject(@"HMI\System\PlanTaskConfigInfo.cfg");
            if (!File.Exists(filename))
                throw new FsProjectFileLostException { Path = filename };

            PlanTaskConfigInfo = PlanTaskConfigInfo.TryLoadAsChild(filename);
        }

        private void LoadUserPermissionConfigInfo(IProgressMonitor progressMonitor)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingUserPermissionTaskName}");
            var filename = GetFileNameRelativeProject(@"HMI\System\UserPermissionConfigInfo.cfg");
            if (!File.Exists(filename))
                throw new FsProjectFileLostException { Path = filename };

            UserPermissionConfigInfo = UserPermissionConfigInfo.TryLoadAsChild(filename);
        }

        private void LoadUserLevelConfigInfo(IProgressMonitor progressMonitor)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingUserLevelTaskName}");
            var filename = GetFileNameRelativeProject(@"HMI\System\UserLevelConfigInfo.cfg");
            if (!File.Exists(filename))
                throw new FsProjectFileLostException { Path = filename };

            UserLevelConfigInfo = UserLevelConfigInfo.TryLoadAsChild(filename);
        }


        private void LoadFontTemplateConfigInfo(IProgressMonitor progressMonitor)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingFontTemplateTaskName}");
            var filename = GetFileNameRelativeProject(@"HMI\System\FontTemplateConfigInfo.cfg");
            if (!File.Exists(filename))
                throw new FsProjectFileLostException { Path = filename };

            FontTemplateConfigInfo = FontTemplateConfigInfo.TryLoadAsChild(filename);
        }

        private void LoadLanguageConfigInfo(IProgressMonitor progressMonitor)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingLanguageConfigTaskName}");
            var filename = GetFileNameRelativeProject(@"HMI\System\LanguageConfigInfo.cfg");
            if (!File.Exists(filename))
                throw new FsProjectFileLostException { Path = filename };

            LanguageConfigInfo = LanguageConfigInfo.TryLoadAsChild(filename);
        }

        /// <summary>
        /// Global settings load first in GetItems. None of the loaders shown here reads them, so
        /// the order matters only for the progress display.
        /// </summary>
        private void LoadGlobalConfigInfo(IProgressMonitor progressMonitor)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingGlobalConfigTaskName}");
            var filename = GetFileNameRelativeProject(@"HMI\System\GlobalConfigInfo.cfg");
            if (!File.Exists(filename))
                throw new FsProjectFileLostException { Path = filename };

            GlobalConfigInfo = GlobalConfigInfo.TryLoadAsChild(filename);
        }

        //邮件解析
        private void LoadEmailConfigInfo(IProgressMonitor progressMonitor)
        {
            // Email settings are optional on disk. When the file is missing, a new child is
            // created for that path and saved at once so the next load finds it; otherwise the
            // file is loaded like the others.
            progressMonitor.TaskName = StringParser.Parse("${res:ProjectLoading_EmailSettings}");
            var filename = GetFileNameRelativeProject(@"HMI\System\EmailConfigInfo.cfg");
            if (!File.Exists(filename))
            {
                EmailConfig = EmailConfigInfo.CreateAsChild(filename);
                EmailConfig.Save();
            }
            else
            {
                EmailConfig = EmailConfigInfo.TryLoadAsChild(filename);
            }
        }

        /// <summary>
        /// 付款配置
        /// </summary>
        /// <param name="progressMonitor"></param>
        private void LoadPaymentConfigInfo(IProgressMonitor progressMonitor)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:ProjectLoading_EmailSettings}");
            // A new child is created on every load. When the payment table has no rows, the
            // configuration keeps whatever defaults CreateAsChild gives it, and nothing from an
            // earlier load carries over.
            PaymentConfig = PaymentConfigInfo.CreateAsChild();
            DataTable dataTable = PaymentDAL.GetPaymentManage();

            if (dataTable.Rows.Count > 0)
            {
                PaymentDto manage = new PaymentDto();
                // Only the PaymentInfoDetail column of the first row is read. It holds the JSON
                // form of PaymentDto that PaymentConfigSave writes.
                manage = JsonConvert.DeserializeObject<PaymentDto>(dataTable.Rows[0]["PaymentInfoDetail"].ToString());
                // The runtime name of the current HMI project, obtained through AppService, is
                // compared case-insensitively, so "C200S" also matches. For that runtime, payment
                // checking and payment are both switched off whatever the stored data says. For
                // any other runtime, checking is on and the enable flag comes from the stored
                // data.
                if (AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo").HMIConfig.Runtime.Equals("c200s", StringComparison.OrdinalIgnoreCase))
                {
                    PaymentConfig.IsCheckPayment = false;
                    PaymentConfig.IsEnablePayment = false;
                }
                else
                {
                    PaymentConfig.IsCheckPayment = true;
                    PaymentConfig.IsEnablePayment = manage.IsEnablePayment;
                }
                PaymentConfig.ManufacturerCode = manage.ManufacturerCode;
                PaymentConfig.ExpirationTime = manage.ExpirationTime;
                // The limit counts bytes under Encoding.Default, not characters. Where each
                // character takes two bytes, a 30-character text (60 bytes) is kept, while a
                // 33-character text (66 bytes) is replaced by the fixed prompt.
                if (Encoding.Default.GetBytes(manage.ReminderInformation).Length > 64)
                {
                    PaymentConfig.ReminderInformation = "请付款";
                }
                else
                {
                    PaymentConfig.ReminderInformation = manage.ReminderInformation;
                }
                PaymentConfig.IsStartUpTips = manage.IsStartUpTips;
                PaymentConfig.IsSystemProtectTime = manage.IsSystemProtectTime;
                PaymentConfig.IsAllowedClosed = manage.IsAllowedClosed;
                PaymentConfig.IsStartUpNotice = manage.IsStartUpNotice;
                PaymentConfig.BeforeDay = manage.BeforeDay;
                PaymentConfig.WindowIntervalTime = manage.WindowIntervalTime;
                PaymentConfig.ModifyTimeSpan = manage.ModifyTimeSpan;

                PaymentConfig.TipsDays = manage.TipsDays;
                PaymentConfig.TipsInterval = manage.TipsInterval;
                PaymentConfig.ModifySpan = manage.ModifySpan;
                // The notice register address is rebuilt from its stored DTO and then forced to
                // Word address type and Word data type, with the data type choice hidden, whatever
                // the DTO held.
                PaymentConfig.NoticeRegisterAddress = AddressInfo.FetchAsChild(manage.NoticeRegisterAddress);
                PaymentConfig.NoticeRegisterAddress.AddressType = FenviDor.Hmi.Address.AddressType.Word;
                PaymentConfig.NoticeRegisterAddress.DataType = FenviDor.Hmi.DataType.Word;
                PaymentConfig.NoticeRegisterAddress.DataTypeIsVisible = false;
            }
        }

        /// <summary>
        /// 付款配置保存
        /// </summary>
        private void PaymentConfigSave()
        {
            // Nothing is written when the payment child has not been created.
            if (PaymentConfig != null)
            {
                // Copies the payment child's fields into a new PaymentDto, mirroring the fields
                // LoadPaymentConfigInfo reads back from the same JSON.
                PaymentDto paydto = new PaymentDto();
                paydto.IsCheckPayment = PaymentConfig.IsCheckPayment;
                paydto.IsEnablePayment = PaymentConfig.IsEnablePayment;
                paydto.ManufacturerCode = PaymentConfig.ManufacturerCode;
             
                paydto.ExpirationTime = PaymentConfig.ExpirationTime;
                paydto.ReminderInformation = PaymentConfig.ReminderInformation;
                paydto.IsStartUpTips = PaymentConfig.IsStartUpTips;
                paydto.IsSystemProtectTime = PaymentConfig.IsSystemProtectTime;
                paydto.IsAllowedClosed = PaymentConfig.IsAllowedClosed;
                paydto.IsStartUpNotice = PaymentConfig.IsStartUpNotice;
                paydto.BeforeDay = PaymentConfig.BeforeDay;
                paydto.WindowIntervalTime = PaymentConfig.WindowIntervalTime;
                paydto.ModifyTimeSpan = PaymentConfig.ModifyTimeSpan;
                paydto.TipsDays = PaymentConfig.TipsDays;
                paydto.TipsInterval = PaymentConfig.TipsInterval;
                paydto.ModifySpan = PaymentConfig.ModifySpan;
                // The freshly created DTO starts with a Word, Word-data, hidden-type address, which
                // PaymentConfig's notice address then fills through its Save call.
                if (paydto.NoticeRegisterAddress == null)
                {
                    paydto.NoticeRegisterAddress = new AddressInfoDto();
                    paydto.NoticeRegisterAddress.AddressType = AddressTypeDto.Word;
                    paydto.NoticeRegisterAddress.DataType = DataTypeDto.Word;
                    paydto.NoticeRegisterAddress.DataTypeIsVisible = false;
                }
                if (paydto.NoticeRegisterAddress != null)
                {
                    PaymentConfig.NoticeRegisterAddress.Save(paydto.NoticeRegisterAddress);
                }
                string paydatajson = JsonConvert.SerializeObject(paydto);
                // The table is cleared before the new row is added, which keeps the single row
                // that LoadPaymentConfigInfo reads at index 0. If the delete reports failure,
                // nothing is added and the old row stays.
                if (PaymentDAL.DeletePaymentManage())
                {
                    PaymentDAL.AddPaymentConfigInfo(paydatajson);
                }
            }
        }


        #endregion

        #region 加载数据


        /// <summary>
        ///     返回所有要执行的步骤，每次执行一个步骤，当一个步骤执行完后更改当前的进度
        /// </summary>
        /// <returns></returns>
        private IEnumerable<Action<IProgressMonitor>> GetItems()
        {
            // Each yield returns a method group as an Action<IProgressMonitor>. Adding a step here
            // is enough for DoLoad to run it and count it in the progress fraction, and the order
            // here is the load order.
            yield return LoadGlobalConfigInfo;
            yield return LoadLanguageConfigInfo;
            yield return LoadFontTemplateConfigInfo;
            yield return LoadUserLevelConfigInfo;
            yield return LoadUserPermissionConfigInfo;
            yield return LoadPlanTaskConfigInfo;
            yield return LoadDataSampleConfigInfo;
            yield return LoadPLCControlConfigInfo;
            yield return LoadAlertAndEventConfigInfo;
            // This step and the payment step are the only ones that go on without a stored file;
            // the others stop the whole load.
            yield return LoadEmailConfigInfo;
            yield return LoadExtendedPropertyInfo;
            yield return LoadMonitoringRegisterConfigInfo;
            yield return LoadVideoOutputInfo;
            // Payment loads last and reads the database and the current HMI project through
            // AppService.
            yield return LoadPaymentConfigInfo;
        }

        /// <summary>
        /// Returns the mapped resource text, parsed through StringParser, for children listed in
        /// TaskNameMaps. Children without an entry, such as Email, Payment and VideoOutput, fall
        /// back to the base name.
        /// </summary>
        protected override string GetTaskName(IPropertyInfo childPropertyInfo)
        {
            return !TaskNameMaps.ContainsKey(childPropertyInfo) ? base.GetTaskName(childPropertyInfo) : StringParser.Parse(TaskNameMaps[childPropertyInfo]);
        }




        /// <summary>
        /// Static initializers run in declaration order, so this dictionary must stay below the
        /// PropertyInfo fields. If it were moved above them, its keys would still be null and
        /// adding them to the Dictionary would throw. These entries are the "Loading" resources,
        /// while the loaders themselves show the "Reading" ones.
        /// </summary>
        private static readonly IDictionary<IPropertyInfo, string> TaskNameMaps = new Dictionary<IPropertyInfo, string>
            {
                { GlobalConfigInfoProperty, "${res:LoadProject_LoadingGlobalConfigTaskName}" },
                { LanguageConfigInfoProperty, "${res:LoadProject_LoadingLanguageConfigTaskName}" },
                { FontTemplateConfigInfoProperty, "${res:LoadProject_LoadingFontTemplateTaskName}" },
                { UserLevelConfigInfoProperty, "${res:LoadProject_LoadingUserLevelTaskName}" },
                { UserPermissionConfigInfoProperty, "${res:LoadProject_LoadingUserPermissionTaskName}" },
                { PlanTaskConfigInfoProperty, "${res:LoadProject_LoadingPlanTaskTaskName}" },
                { DataSampleConfigInfoProperty, "${res:LoadProject_LoadingDataSampleTaskName}" },
                { PLCControlConfigInfoProperty, "${res:LoadProject_LoadingPlcControlConfigTaskName}" },
                { AlertAndEventConfigInfoProperty, "${res:LoadProject_LoadingAlertAndEventConfigTaskName}" },
                { ExtendedPropertyInfoProperty, "${res:LoadProject_LoadingExtendedPropertyConfigTaskName}" },
                { MonitoringRegisterConfigInfoProperty, "${res:LoadProject_LoadingMonitoringRegisterTaskName}" }
            };


        /// <summary>
        /// Combines ProjectDirectory with a backslash-separated relative path, so every .cfg path
        /// above resolves inside the project's HMI\System folder.
        /// </summary>
        private string GetFileNameRelativeProject(string relativeFileName)
        {
            return Path.Combine(ProjectDirectory, relativeFileName);
        }
        #endregion
        #region 保存数据
        /// <summary>
        /// Saves the base data, then each child in turn. It relies on DoLoad having set every
        /// file-based child and EmailConfig, because none of them is checked for null here; only
        /// PaymentConfigSave checks its own child.
        /// </summary>
        protected override void DoSave()
        {
            base.DoSave();
            GlobalConfigInfo.Save();
            ExtendedPropertyInfo.Save();
            LanguageConfigInfo.Save();
            FontTemplateConfigInfo.Save();
            UserLevelConfigInfo.Save();
            UserPermissionConfigInfo.Save();
            PlanTaskConfigInfo.Save();
            DataSampleConfigInfo.Save();
            PLCControlConfigInfo.Save();
            AlertAndEventConfigInfo.Save();
            EmailConfig.Save();
            MonitoringRegisterConfigInfo.Save();
            VideoOutputInfo.Save();
            // Payment settings go to the database rather than to a file, so this step uses the DTO
            // round trip instead of a child Save.
            PaymentConfigSave();
        }

        #endregion


        #region ILocationDescriptor Members

        /// <summary>
        /// The ILocationDescriptor text is the localized window title of the HMI configuration, and
        /// it is the same for every instance.
        /// </summary>
        public string Location
        {
            get { return StringParser.Parse("${res:FenviDor.HMI.HMIConfiguration.WindowTitle}"); }
        }

        #endregion

        #region IHMIConfigModel Members

        /// <summary>
        /// These explicit implementations return the same child objects through the IHMIConfigModel
        /// interface types, so callers using the interface see the instances that were loaded.
        /// </summary>
        IGlobalConfigModel IHMIConfigModel.GlobalConfigInfo
        {
            get { return GlobalConfigInfo; }
        }

        IDataSampleConfigModel IHMIConfigModel.DataSampleConfigInfo
        {
            get { return DataSampleConfigInfo; }
        }

        IExtendedPropertyModel IHMIConfigModel.ExtendedPropertyInfo
        {
            get { return ExtendedPropertyInfo; }
        }

        IPlanTaskConfigModel IHMIConfigModel.PlanTaskConfigInfo
        {
            get { return PlanTaskConfigInfo; }
        }

        IPLCControlConfigModel IHMIConfigModel.PLCControlConfigInfo
        {
            get { return PLCControlConfigInfo; }
        }

        IAlertAndEventConfigModel IHMIConfigModel.AlertAndEventConfigInfo
        {
            get { return AlertAndEventConfigInfo; }
        }

        IEmailConfigModel IHMIConfigModel.EmailConfig
        {
            get { return EmailConfig; }
        }
        #endregion
    }
}
