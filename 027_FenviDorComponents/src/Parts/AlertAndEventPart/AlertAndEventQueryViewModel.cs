/*
 * Backs the query settings of the alert-and-event component and wraps an AlertAndEventQueryInfo
 * model. While the view is open, it subscribes to change events of four register-address
 * sub-objects of the model. On each change it re-runs the validation rule for the matching model
 * property. The public CheckRules methods let the view re-validate groups of properties on demand.
 * The SD-card and USB-count properties, kept separately for CSV and PDF export, are read from the
 * HMI configuration whose ID matches the current project's HMI. The parent component sets
 * IsVisible to show or hide this screen.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FenviDor.Asynchronous;
using ICSharpCode.WpfDesign.Designer.Services;
using FenviDor.View;
using Caliburn.Micro;
using Csla;
using Torvoto.Controls;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using FenviDor.Project;
using Newtonsoft.Json;
using AP = FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using IDE = FenviDor.Hmi.Models.Components.Parts.ExportCSV;
using PDF = FenviDor.Hmi.Models.Components.Parts.ExportPDF;
namespace FenviDor.Components.Parts.AlertAndEventPart
{
    public class AlertAndEventQueryViewModel : ScreenBase<AlertAndEventQueryInfo>
    {
        private bool isVisible;

        /// <summary>
        /// These are cached values for the CSV-export getters. They keep the last value found, so
        /// if no HMI configuration matches the current project, the getter returns false or 0, or
        /// whatever was last read or set.
        /// </summary>
        private bool isSDCard = false;

        private int usbs;

        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;

                NotifyOfPropertyChange(() => IsVisible);
            }
        }

        public AlertAndEventQueryViewModel(AlertAndEventQueryInfo model)
        {

            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQuery.DisplayName}");

            this.Model = model;
        }
        protected override object CreateView()
        {
            return new AlertAndEventQueryView();
        }
        public bool IsSDCard
        {
            get
            {
                // A linear search finds the first configuration whose ID equals the current
                // project's HMI ID, and the found value overwrites the backing field. A value
                // assigned through the setter is therefore replaced on the next read whenever a
                // match exists.
                foreach (HMIConfig config in HMIConfigCollection.Instance)
                {
                    if (config.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                    {
                        isSDCard = config.HasSDCard;
                        break;
                    }
                }
                return isSDCard;
            }
            // The setter only stores the value and notifies; it does not write it back to the HMI
            // configuration.
            set
            {
                isSDCard = value;
                NotifyOfPropertyChange(() => IsSDCard);
            }
        }

        public int USBs
        {
            get {
                foreach (HMIConfig config in HMIConfigCollection.Instance)
                {
                    if (config.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                    {
                        usbs = config.USBHostCount;
                        break;
                    }
                }
                return usbs;
            }
            set {
                usbs = value;
                NotifyOfPropertyChange(() => USBs);
            }
        }

        /// <summary>
        /// Separate cached values for PDF export, filled by the same lookup as the CSV ones.
        /// </summary>
        private bool isSDCardPDF = false;

        private int usbsPDF;

        public bool IsSDCardPDF
        {
            get
            {
                foreach (HMIConfig config in HMIConfigCollection.Instance)
                {
                    if (config.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                    {
                        isSDCardPDF = config.HasSDCard;
                        break;
                    }
                }
                return isSDCardPDF;
            }
            set
            {
                isSDCardPDF = value;
                NotifyOfPropertyChange(() => IsSDCardPDF);
            }
        }

        public int USBsPDF
        {
            get
            {
                foreach (HMIConfig config in HMIConfigCollection.Instance)
                {
                    if (config.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                    {
                        usbsPDF = config.USBHostCount;
                        break;
                    }
                }
                return usbsPDF;
            }
            set
            {
                usbsPDF = value;
                NotifyOfPropertyChange(() => USBsPDF);
            }
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Handlers attach to the sub-object instances held at open time. They must be removed
            // from those same instances in OnViewClosed, or the model's events keep referencing
            // this view model.
            this.Model.SearchControlRegisterAddress.PropertyChanged += SearchControlRegisterAddress_PropertyChanged;
            this.Model.RegisterBitAddress.PropertyChanged += RegisterBitAddress_PropertyChanged;
            this.Model.SearchRegisterAddress.PropertyChanged += SearchRegisterAddress_PropertyChanged;
            this.Model.ControlRegisterAddress.PropertyChanged += ControlRegisterAddress_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            this.Model.SearchControlRegisterAddress.PropertyChanged -= SearchControlRegisterAddress_PropertyChanged;
            this.Model.RegisterBitAddress.PropertyChanged -= RegisterBitAddress_PropertyChanged;
            this.Model.SearchRegisterAddress.PropertyChanged -= SearchRegisterAddress_PropertyChanged;
            this.Model.ControlRegisterAddress.PropertyChanged -= ControlRegisterAddress_PropertyChanged;
        }

        /// <summary>
        /// Each handler ignores which property of the sub-object changed. It re-checks the one
        /// model property that holds that sub-object, so any edit inside an address re-validates
        /// that address.
        /// </summary>
        private void ControlRegisterAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Model.CheckRulesAndNotifyChanged(AlertAndEventQueryInfo.ControlRegisterAddressProperty);
        }

        private void SearchRegisterAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Model.CheckRulesAndNotifyChanged(AlertAndEventQueryInfo.SearchRegisterAddressProperty);
        }

        private void RegisterBitAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Model.CheckRulesAndNotifyChanged(AlertAndEventQueryInfo.RegisterBitAddressProperty);
        }

        private void SearchControlRegisterAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Model.CheckRulesAndNotifyChanged(AlertAndEventQueryInfo.SearchControlRegisterAddressProperty);
        }
        /// <summary>
        /// 当点击使用查询功能时，检查该功能中关联的属性
        /// </summary>
        public void CheckRulesForUseSearchFunction()
        {
            // Turning on the search feature makes both the bit address and the search register
            // address relevant, so both rules are re-run together.
            this.Model.CheckRulesAndNotifyChanged(AlertAndEventQueryInfo.RegisterBitAddressProperty);
            this.Model.CheckRulesAndNotifyChanged(AlertAndEventQueryInfo.SearchRegisterAddressProperty);
        }

        public void CheckRulesForQueryType()
        {
            // Only the search control register address depends on the query type.
            this.Model.CheckRulesAndNotifyChanged(AlertAndEventQueryInfo.SearchControlRegisterAddressProperty);
        }

        public void CheckRulesForuseControlFunction()
        {
            this.Model.CheckRulesAndNotifyChanged(AlertAndEventQueryInfo.ControlRegisterAddressProperty);
        }

        #region 引导

        public string HelpContextKey
        {
            get { return "AlarmAndEventQuery"; }
        }

        #endregion

        #region Overrides of ScreenBase<AlertAndEventQueryInfo>

        public override Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Peek leaves the frame in place. The 'as' cast yields null for frames of another
            // type, and those fall through unchanged to the base call.
            if ((locatingContext.Peek() as IdentityLocationFrame) == AlertAndEventLocationTable.ExportCSVInfo)
            {
                // When the next frame is ExportCSVInfo, it is consumed here, so the base
                // implementation resolves the frame that follows it.
                locatingContext.Dequeue<IdentityLocationFrame>();

                return base.Locate(locatingContext, token, errorCallback);
            }
            return base.Locate(locatingContext, token, errorCallback);
        }
        #endregion
    }
}
