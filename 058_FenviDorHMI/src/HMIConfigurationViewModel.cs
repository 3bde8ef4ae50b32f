/*
 * Runs the HMI configuration window. It loads the current project's HMI configuration as its model
 * and builds one child screen for each configuration the factory returns, indexed by id so pages
 * can be selected, looked up or located. While the view is open, it adjusts payment and
 * lock-screen settings to match the runtime and records whether any language setting changed. On
 * OK, a recorded language change is reported to the project's language service before the base OK
 * runs, and applied edits are saved to the model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Caliburn.Micro;
using Torvoto.Core;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard;
using FenviDor.Locating;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;
using static Torvoto.GuidExtension;

namespace FenviDor.HMI
{
    public class HMIConfigurationViewModel : ConductorBase<HMIConfigInfo>
    {
        public HMIConfigurationViewModel() : this(Guid.Empty)
        {
        }

        /// <summary>
        /// This key is passed to the view in CreateView, which uses it to remember the window
        /// bounds.
        /// </summary>
        private readonly string WindowMementoId = "HmiConfigurationView.WindowBounds";

        /// <summary>
        /// Maps each configuration Id to its child screen. Init fills it, and it is then used for
        /// the initial selection, for lookups and for locating.
        /// </summary>
        protected Dictionary<Guid, IScreen> IdToVMMap = new Dictionary<Guid, IScreen>();

        public HMIConfigurationViewModel(Guid id)
        {
            HandlesUndo = true;
            IsUndoTransactionIsolated = true;
            MarkCleanOnOpened = true;
            AutoComputeSize = false;

            // Init must run before the selection below, because it fills IdToVMMap. An id that
            // matches no registered configuration makes the indexer throw KeyNotFoundException.
            Init();

            if (!id.IsEmpty())
            {
                var isvm = IdToVMMap[id];
                SelectedItem = isvm;
            }
        }

        /// <summary>
        /// Creates the view model type named by the config and passes the current Model to its
        /// constructor. The type therefore needs a public constructor that accepts Model, and Model
        /// must already be set.
        /// </summary>
        public object CreateViewModel(FenviDor.HMI.IHMIConfig typename)
        {
            Type t = typename.ViewModelType;

            return Activator.CreateInstance(t, Model);
        }

        private void Init()
        {

            IdToVMMap.Clear();
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.HMIConfiguration.WindowTitle}");
            // Model is assigned before the loop because CreateViewModel passes it to each child
            // view model.
            Model = FenviDor.Project.FsProjectService.CurrentProject.HMIConfigInfo;

            foreach (var config in HMIConfigFactory.GetHMIConfigs())
            {
                IScreen vm = (IScreen)this.CreateViewModel(config);
                // Dictionary.Add throws if two configs share an Id.
                IdToVMMap.Add(config.Id, vm);
                Items.Add(vm);
            }

        }

        protected override void ApplyEdit()
        {
            base.ApplyEdit();
            Model.Save();
        }

        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // The runtime name is compared without regard to case, so "C200S" also matches. For
            // that runtime, payment checking and payment are switched off and the lock-screen
            // option is enabled.
            if (AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo")
                          .HMIConfig.Runtime.Equals("c200s", StringComparison.OrdinalIgnoreCase))
            {
                Model.PaymentConfig.IsCheckPayment = false;
                Model.PaymentConfig.IsEnablePayment = false;
                Model.GlobalConfigInfo.IsEnableDisableClock = true;
            }
            else
            {
                Model.PaymentConfig.IsCheckPayment = true;
            }
            // Both handlers are attached each time the view opens. The language handler is
            // detached on close or after its first change.
            Model.LanguageConfigInfo.ChildChanged += LanguageConfigInfo_ChildChanged;
            Model.PaymentConfig.PropertyChanged += PaymentConfig_PropertyChanged;
        }

        void PaymentConfig_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsEnablePayment")
            {
                // Lock-screen settings follow payment only while checking is on. For example,
                // turning IsEnablePayment on sets DisableClock to true and IsEnableDisableClock to
                // false, and turning it off reverses both.
                if (Model.PaymentConfig.IsCheckPayment)
                {
                    Model.GlobalConfigInfo.DisableClock = Model.PaymentConfig.IsEnablePayment;//如果开启支付则关掉锁屏
                    Model.GlobalConfigInfo.IsEnableDisableClock = !Model.PaymentConfig.IsEnablePayment; // 如果不开启则自动默认开启
                }
            }
        }
        private bool _isLanguageChanged;
        void LanguageConfigInfo_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            _isLanguageChanged = true;
            // This handler runs once: after the first child change the flag stays set and the
            // handler detaches itself until the view is reopened.
            Model.LanguageConfigInfo.ChildChanged -= LanguageConfigInfo_ChildChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            _isLanguageChanged = false;
            ClearMemory();
            Model.LanguageConfigInfo.ChildChanged -= LanguageConfigInfo_ChildChanged;
        }

        public override void OK()
        {

            IHmiProject project = FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject;
            // The language service is notified only when a project is open and a language change
            // was seen while the view was open. The notice is sent before base.OK.
            if (project != null && _isLanguageChanged)
            {
                ((LanguageConfigurationService)project.Services.LanguageConfigurationService).OnConfigurationsChanged();
            }

            base.OK();
        }


        protected override object CreateView()
        {
            return new ConductorBaseView(AutoComputeSize, default(Thickness), WindowMementoId, false);
        }

        public IScreen GetSelectedScreen(Guid guid)
        {
            IScreen screen;
            // When the guid has no page, TryGetValue leaves screen null, so callers get null
            // rather than an exception.
            IdToVMMap.TryGetValue(guid, out screen);
            return screen;
        }

        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            // Each known tab frame resolves to the child screen registered under that config's
            // identity. Any other frame is passed to the base class.
            if (locationFrame == HmiConfigurationLocationTable.Global)
            {
                return IdToVMMap[GlobalConfig.Identity];
            }
            else if (locationFrame == HmiConfigurationLocationTable.OperationLog)
            {
                return IdToVMMap[OperationRecordConfig.Identity];
            }
            else if (locationFrame == HmiConfigurationLocationTable.ExtendedProperty)
            {
                return IdToVMMap[ExtendedPropertyConfig.Identity];
            }
            else if (locationFrame == HmiConfigurationLocationTable.PlanTask)
            {
                return IdToVMMap[PlanTaskConfig.Identity];
            }
            else if (locationFrame == HmiConfigurationLocationTable.DataSample)
            {
                return IdToVMMap[DataSampleConfig.Identity];
            }
            else if (locationFrame == HmiConfigurationLocationTable.PLCControl)
            {
                return IdToVMMap[PLCControlConfig.Identity];
            }
            else if (locationFrame == HmiConfigurationLocationTable.AlertAndEvent)
            {
                return IdToVMMap[AlertAndEventConfig.Identity];
            }
            else if (locationFrame == HmiConfigurationLocationTable.Email)
            {
                return IdToVMMap[EmailConfig.Identity];
            }

            return base.LocateItem(locationFrame);
        }
    }
}
