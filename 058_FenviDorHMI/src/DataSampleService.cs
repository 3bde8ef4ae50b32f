/*
 * Looks up data sample entries in the current project's HMI configuration and lets the user pick
 * one through a modal configuration dialog. Both lookups search the same list by id and return
 * null when walking the project chain throws, so callers cannot tell "not found" from "no
 * project". Exists builds on the static lookup, and the dialog method uses it to check the picked
 * id before returning it. GetSelectedDataSampleSeqId uses the instance lookup.
 * ExtendedPropertyConfig describes the extended-property configuration page: its fixed id, display
 * name, icon key, and the view model and model types for that page.
 */
namespace FenviDor.HMI
{
    using System;
    using System.Linq;

    using Caliburn.Micro;

    using Torvoto.Core;
    using FenviDor.Hmi.Configurations.DataSample;
    using FenviDor.Project;
    using FenviDor.View;

    using ICSharpCode.Core;

    public class DataSampleService : IDataSampleService, IReadonlyDataSampleService
    {
        #region Public Methods and Operators

        public bool Exists(Guid id)
        {
            // False both when no entry has the id and when the lookup threw.
            return GetDataSampleInfoById(id) != null;
        }

        public Guid GetSelectedDataSampleInfoGuid(Guid lastSelectedDataSample)
        {
            var windowManager = IoC.Get<IWindowManager>();
            // The same fixed configuration id both opens the data-sample page in the dialog and
            // selects the screen read back after it closes.
            var dataSampleConfigId = new Guid("3872b68c-2e31-4cd0-9c56-6718b7835ce6");
            var viewModel = new HMIConfigurationViewModel(dataSampleConfigId);
            var selectedScreen = viewModel.GetSelectedScreen(dataSampleConfigId);
            // ShowDialog returns a nullable bool, so the comparison with true below treats null
            // like a cancel.
            var dialogResult = windowManager.ShowDialog(viewModel, null, WindowManagerSettings.GetNoResizeDialogSettings(700, 690));

            var dataSampleInfos = viewModel.Model.DataSampleConfigInfo.DataSampleInfos;
            // Guid.Empty when the list is empty. This id is the fallback when the picked sample is
            // not in the current project, or when the dialog is cancelled with no earlier
            // selection.
            var firstDataSampleId = dataSampleInfos.FirstOrDefault() == null ? Guid.Empty : dataSampleInfos.First().Id;

            if (dialogResult == true)
            {
                // The screen for this configuration id must be a DataSampleConfigViewModel, or
                // this cast throws.
                var selectedItem = ((DataSampleConfigViewModel)selectedScreen).SelectedItem;
                if (selectedItem == null)
                {
                    return lastSelectedDataSample;
                }

                var selectedId = selectedItem.Id;
                // Example: the user confirms on an item whose id is not found in the current
                // project; the first sample's id is returned instead.
                return this.Exists(selectedId) ? selectedId : firstDataSampleId;
            }

            // On cancel the previous choice is kept unless it is Guid.Empty.
            return lastSelectedDataSample != Guid.Empty ? lastSelectedDataSample : firstDataSampleId;
        }

        public IDataSampleModel GetDataSampleInfoByDataSampleId(Guid id)
        {
            try
            {
                return FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.FirstOrDefault(x => x.Id == id);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns 0 when the id is unknown, when the lookup threw, or when the model is not a
        /// DataSampleInfo.
        /// </summary>
        public int GetSelectedDataSampleSeqId(Guid dataSampleId)
        {
            var dataSampleInfo = this.GetDataSampleInfoByDataSampleId(dataSampleId) as DataSampleInfo;
            if (dataSampleInfo != null
                && FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.IndexOf(dataSampleInfo) >= 0)
            {
                return dataSampleInfo.SeqId;
            }

            return 0;
        }

        /// <summary>
        /// Publishes the change as the message the sampling channels refresh on (a
        /// DataSampleChannelCollectionChangedMessage); nothing in the designer calls it yet.
        /// </summary>
        public void NotifyDataSampleChanged(Guid deviceId)
        {
            Torvoto.Infrastructure.IoC.Resolve<Torvoto.Services.IEventAggregator>().Publish(
                new FenviDor.Hmi.Models.Components.Parts.SamplingChannel.DataSampleChannelCollectionChangedMessage { DataSampleId = deviceId });
        }

        /// <summary>
        /// The Service attribute names this static lookup "FenviDor.HMI.GetDataSampleInfoById".
        /// </summary>
        [Service("FenviDor.HMI.GetDataSampleInfoById")]
        public static DataSampleInfo GetDataSampleInfoById(Guid id)
        {
            try
            {
                return FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.FirstOrDefault(x => x.Id == id);
            }
            catch
            {
                return null;
            }
        }

        #endregion
    }

    public class ExtendedPropertyConfig : HMIConfigBase
    {
        public static readonly Guid Identity = new Guid("E6ABD005-B11E-405C-B9B2-CF26FC1AB847");

        public ExtendedPropertyConfig()
        {
            this.Id = Identity;
            // The display name comes from a resource string resolved by StringParser.
            this.Name = StringParser.Parse("${res:FenviDor.HMI.ExtendedProperty.Name}");
            this.IconKey = "Icon.FenviDor.ExtendedProperty";
            ViewModelType = typeof(ExtendedPropertyViewModel);
            ModelType = typeof(ExtendedPropertyInfo);
        }

    }
}
