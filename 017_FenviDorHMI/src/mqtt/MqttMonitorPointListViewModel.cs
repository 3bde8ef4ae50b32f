using System;
using Caliburn.Micro;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Mqtt;
using FenviDor.Hmi.Services;
using FenviDor.View;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using IoC = Caliburn.Micro.IoC;

namespace FenviDor.Hmi.Mqtt
{
    /// <summary>
    /// The monitor point list of the MQTT settings (MqttConfigViewModel shows it with the list it loaded
    /// or imported): adds, edits and removes points, each edited in <see cref="MqttMonitorPointViewModel"/>.
    /// </summary>
    public sealed class MqttMonitorPointListViewModel : ScreenWithModel<MqttMonitorPointInfoList>
    {
        private readonly IDependencyResolver _resolver;
        private MqttMonitorPointInfo _selectedPoint;

        public MqttMonitorPointListViewModel([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public MqttMonitorPointInfo SelectedPoint
        {
            get => _selectedPoint;
            set
            {
                if (Equals(value, _selectedPoint)) return;
                _selectedPoint = value;
                NotifyOfPropertyChange(() => SelectedPoint);
                NotifyOfPropertyChange(() => CanEdit);
                NotifyOfPropertyChange(() => CanRemove);
            }
        }

        /// <summary>
        /// A new word point on the panel's own word register; it joins the list only when its dialog
        /// closes with OK.
        /// </summary>
        public void Add()
        {
            var services = HmiServices.ProjectService.CurrentProject.Services;
            var data = new MqttMonitorPointData
            {
                AddressType = AddressType.Word,
                Address = AddressData.CreateWord(services.DeviceService, DataType.Word, true),
            };
            var point = _resolver.Resolve<MqttMonitorPointInfo>().Load(data, services.DeviceService, services.AddressLabelService);
            if (Show(point))
            {
                Model.Add(point);
                SelectedPoint = point;
            }
        }

        public bool CanEdit => SelectedPoint != null;

        public void Edit()
        {
            Show(SelectedPoint);
        }

        public bool CanRemove => SelectedPoint != null;

        public void Remove()
        {
            Model.Remove(SelectedPoint);
            SelectedPoint = null;
        }

        private bool Show(MqttMonitorPointInfo point)
        {
            var viewModel = _resolver.Resolve<MqttMonitorPointViewModel>();
            viewModel.Model = point;
            return IoC.Get<IWindowManager>().ShowDialog(viewModel) == true;
        }
    }
}
