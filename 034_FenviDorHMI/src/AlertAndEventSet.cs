/*
 * Holds the alert and event global settings as four child objects: history data saving, printing,
 * counters and display. CreateAsChild and FetchAsChild first check whether the local device's HMI
 * config has Limfun set and keep the answer in a static flag. They then hand over to the CSLA data
 * portal, which runs Child_Create or Child_Fetch. Child_Fetch copies each DTO section that is
 * present into its child and upgrades DTOs older than Version 1. Save writes every non-null child
 * back into the DTO, creating any missing section, and forces IsSaveAsCsv off when the flag is
 * set. It then stamps the DTO as Version 1. Because the flag is static, whichever create or fetch
 * ran last decides it for every instance.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Caliburn.Micro;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{
    [Serializable]
    public class AlertAndEventSet : XmlModelBase<AlertAndEventSet>, ILocationDescriptor, INotifyPropertyChanged,
        IAlertAndEventSetModel
    {
        /// <summary>
        /// Each setting is a CSLA managed property, so reads and writes go through GetProperty and
        /// SetProperty, which track changes and run rules unless checks are bypassed.
        /// </summary>
        private static readonly PropertyInfo<HistoryDataSaveInfo> HisDataSaveSetProperty =
            RegisterProperty<HistoryDataSaveInfo>(c => c.HisDataSaveSet);

        public HistoryDataSaveInfo HisDataSaveSet
        {
            get { return GetProperty(HisDataSaveSetProperty); }
            set { SetProperty(HisDataSaveSetProperty, value); }
        }

        private static readonly PropertyInfo<AlertAndEventPrintSet> EventPrintSetProperty =
            RegisterProperty<AlertAndEventPrintSet>(c => c.EventPrintSet);

        public AlertAndEventPrintSet EventPrintSet
        {
            get { return GetProperty(EventPrintSetProperty); }
            set { SetProperty(EventPrintSetProperty, value); }
        }

        private static readonly PropertyInfo<AlertAndEventCounterSet> EventCounterSetProperty =
            RegisterProperty<AlertAndEventCounterSet>(c => c.EventCounterSet);


        public AlertAndEventCounterSet EventCounterSet
        {
            get { return GetProperty(EventCounterSetProperty); }
            set { SetProperty(EventCounterSetProperty, value); }
        }

        private static readonly PropertyInfo<AlertAndEventDisplaySet> EventDisplaySetProperty =
            RegisterProperty<AlertAndEventDisplaySet>(c => c.EventDisplaySet);

        public AlertAndEventDisplaySet EventDisplaySet
        {
            get { return GetProperty(EventDisplaySetProperty); }
            set { SetProperty(EventDisplaySetProperty, value); }
        }

        /// <summary>
        /// Private so instances are built only through the data portal factories, which then call
        /// Child_Create or Child_Fetch.
        /// </summary>
        private AlertAndEventSet() { }

        /// <summary>
        /// Static, so after a CreateAsChild call sees a device whose HMI config has Limfun set,
        /// every instance's Save clears IsSaveAsCsv until the next CreateAsChild or FetchAsChild call re-evaluates it.
        /// </summary>
        private static bool isSaveAsCsvDisabled = false;
        /// <summary>
        /// 创建AlertAndEvent设置.
        /// </summary>
        /// <returns></returns>
        public static AlertAndEventSet CreateAsChild()
        {
            // The flag is reset before the check so that a true value from an earlier call does
            // not linger when the current project's device lacks Limfun.
            isSaveAsCsvDisabled = false;
            if (IsLocalDeviceLimfun(HmiServices.ProjectService.CurrentProject))
            {
                isSaveAsCsvDisabled = true;
            }

            // The data portal constructs the object and invokes Child_Create on it.
            return DataPortal.CreateChild<AlertAndEventSet>();
        }

        /// <summary>
        /// Whether the local device's HMI config has Limfun set. Both the project and the device
        /// configuration may be absent; then deviceId stays null and the result is false.
        /// </summary>
        internal static bool IsLocalDeviceLimfun(IHmiProject project)
        {
            var deviceId = project?.Services.DeviceService.GetLocalDevice().TryGetConfiguration()?.Id;
            // GetHmiConfig may return null; then `?.Limfun == true` compares null with true and
            // yields false. For example, an Id with no HMI config gives false, and a config whose
            // Limfun is true gives true.
            return deviceId != null && HMIConfigCollection.Instance.GetHmiConfig(deviceId.Value)?.Limfun == true;
        }

        /// <summary>
        /// 在创建子对象的时候调用
        /// </summary>
        protected override void Child_Create()
        {
            // Checks are bypassed so that the default assignments below do not run business rules
            // against a half-built object.
            using (BypassPropertyChecks)
            {
                HisDataSaveSet = HistoryDataSaveInfo.CreateAsChild();
                // A new history-save set has both of its registers switched to word addressing.
                HisDataSaveSet.WarningRegister.AddressType = AddressType.Word;
                HisDataSaveSet.CleanRegister.AddressType = AddressType.Word;

                EventPrintSet = AlertAndEventPrintSet.CreateAsChild();
                EventCounterSet = AlertAndEventCounterSet.CreateAsChild();
                // This runs after HisDataSaveSet has been created, so new settings start with an
                // item-count limit.
                HisDataSaveSet.HistoryDataSaveLimitType = HistoryDataSaveLimitType.Items;
                EventDisplaySet = AlertAndEventDisplaySet.CreateAsChild();
            }

            base.Child_Create();
        }

        string ILocationDescriptor.Location
        {
            // The location text is resolved from a resource key through StringParser on every
            // read.
            get { return ICSharpCode.Core.StringParser.Parse(@"${res:全局设置}"); }
        }


        /// <summary>
        /// These explicit interface members expose the same child objects typed as their model
        /// interfaces, read-only.
        /// </summary>
        IHistoryDataSaveModel IAlertAndEventSetModel.HisDataSaveSet
        {
            get { return HisDataSaveSet; }
        }

        IAlertAndEventCounterSetModel IAlertAndEventSetModel.
            EventCounterSet
        {
            get { return EventCounterSet; }
        }

        IAlertAndEventPrintSetModel IAlertAndEventSetModel.EventPrintSet
        {
            get { return EventPrintSet; }
        }

        IAlertAndEventDisplaySetModel IAlertAndEventSetModel.EventDisplaySet
        {
            get { return EventDisplaySet; }
        }

        /// <summary>
        /// 根据DTO加载数据
        /// </summary>
        /// <param name="alertAndEventSetDto"> 需要加载的DTO </param>
        /// <returns> 传入的类型 </returns>
        public static AlertAndEventSet FetchAsChild(AlertAndEventSetDto alertAndEventSetDto)
        {
            // Re-evaluated as in CreateAsChild, so a flag left by an earlier project does not carry over.
            isSaveAsCsvDisabled = IsLocalDeviceLimfun(HmiServices.ProjectService.CurrentProject);
            // The data portal passes the DTO on to Child_Fetch.
            return DataPortal.FetchChild<AlertAndEventSet>(alertAndEventSetDto);
        }

        /// <summary>
        /// Private, and reached only through the data portal by reflection, which is what
        /// UsedImplicitly marks.
        /// </summary>
        [Obfuscation, UsedImplicitly]
        private void Child_Fetch(AlertAndEventSetDto alertAndEventSetDto)
        {
            if (alertAndEventSetDto == null)
                throw new ArgumentNullException("alertAndEventSetDto");

            using (BypassPropertyChecks)
            {
                // When a DTO section is null, the matching child is left unassigned, and Save
                // later skips it. The display set is the one exception.
                if (alertAndEventSetDto.HisDataSaveSet != null)
                {
                    HisDataSaveSet = HistoryDataSaveInfo.FetchAsChild(alertAndEventSetDto.HisDataSaveSet);
                    // DTOs written before Version 1 had no cap, so an All limit is converted to an
                    // item cap. For example, Version 0 with limit All becomes Items with MaxItems
                    // 10000, while Version 0 with Items is kept as it is.
                    if (alertAndEventSetDto.Version < 1)
                    {
                        if (HisDataSaveSet.HistoryDataSaveLimitType == HistoryDataSaveLimitType.All)
                        {
                            HisDataSaveSet.HistoryDataSaveLimitType = HistoryDataSaveLimitType.Items;
                            HisDataSaveSet.MaxItems = 10000;
                        }
                    }
                }

                if (alertAndEventSetDto.EventPrintSet != null)
                {
                    EventPrintSet = AlertAndEventPrintSet.FetchAsChild(alertAndEventSetDto.EventPrintSet);
                }

                if (alertAndEventSetDto.EventCounterSet != null)
                {
                    EventCounterSet = AlertAndEventCounterSet.FetchAsChild(alertAndEventSetDto.EventCounterSet);
                }

                if (alertAndEventSetDto.EventDisplaySet != null)
                {
                    EventDisplaySet = AlertAndEventDisplaySet.FetchAsChild(alertAndEventSetDto.EventDisplaySet);
                }
                else
                {
                    // The display set is never null after a fetch, even when the DTO has no
                    // display section.
                    EventDisplaySet = new AlertAndEventDisplaySet();
                }
            }
        }

        /// <summary>
        /// 保存传入的DTO
        /// </summary>
        /// <param name="alertAndEventSetDto"> 需要保存的DTO </param>
        public void Save(AlertAndEventSetDto alertAndEventSetDto)
        {
            if (alertAndEventSetDto == null)
                throw new ArgumentNullException("alertAndEventSetDto");

            // A null child is skipped, which leaves any section the DTO already had untouched.
            if (HisDataSaveSet != null)
            {
                // Missing sections are created so that a freshly constructed DTO can be filled.
                if (alertAndEventSetDto.HisDataSaveSet == null)
                    alertAndEventSetDto.HisDataSaveSet = new HistoryDataSaveInfoDto();
                HisDataSaveSet.Save(alertAndEventSetDto.HisDataSaveSet);
                // This must follow HisDataSaveSet.Save, because it overwrites whatever IsSaveAsCsv
                // value the child just wrote.
                if (isSaveAsCsvDisabled)
                {
                    alertAndEventSetDto.HisDataSaveSet.IsSaveAsCsv = false;
                }
            }

            if (EventPrintSet != null)
            {
                if (alertAndEventSetDto.EventPrintSet == null)
                    alertAndEventSetDto.EventPrintSet = new AlertAndEventPrintSetDto();
                EventPrintSet.Save(alertAndEventSetDto.EventPrintSet);
            }

            if (EventCounterSet != null)
            {
                if (alertAndEventSetDto.EventCounterSet == null)
                    alertAndEventSetDto.EventCounterSet = new AlertAndEventCounterSetDto();
                EventCounterSet.Save(alertAndEventSetDto.EventCounterSet);
            }

            if (EventDisplaySet != null)
            {
                if (alertAndEventSetDto.EventDisplaySet == null)
                    alertAndEventSetDto.EventDisplaySet = new AlertAndEventDisplaySetDto();
                EventDisplaySet.Save(alertAndEventSetDto.EventDisplaySet);
            }

            // Marks the DTO as current, so the legacy limit conversion in Child_Fetch does not run
            // again on it.
            alertAndEventSetDto.Version = 1;
        }
    }
}
