using System;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;

namespace FenviDor.Hmi.Components.Common.DataSample
{
    /// <summary>
    /// The data-sample picker of the sampling-channel and single-selector pages: holds the id of the
    /// chosen data sample; the pages read it back when it changes.
    /// </summary>
    public class DataSampleControlViewModel : Screen
    {
        private Guid _selectedDataSample;

        public Guid SelectedDataSample
        {
            get { return _selectedDataSample; }
            set
            {
                if (value == _selectedDataSample)
                {
                    return;
                }
                _selectedDataSample = value;
                NotifyOfPropertyChange(() => SelectedDataSample);
            }
        }

        /// <summary>
        /// The picker itself is the target of its page's data-source frame.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return TaskExtensions.FromResult();
        }
    }
}
