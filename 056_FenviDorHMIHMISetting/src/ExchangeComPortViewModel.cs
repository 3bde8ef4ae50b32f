/*
 * Lets the user swap which physical port carries each configured HMI port by reordering a list,
 * then writes the new order back into the project. SourcePorts is the project's live port list.
 * TargetPorts is a second list built from it, which the move and reset commands rearrange while
 * marking the Transaction dirty. On OK, each project port at position i takes the ID and name of
 * the TargetPorts entry at position i, unless a used port would clash with an output device's COM
 * port. The list is then re-sorted by PortID and saved.
 */
namespace FenviDor.HMI.HMISetting;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Caliburn.Micro;

using Torvoto.Core;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Obdetor.Commons.Windows.Commands;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;

using Reversible;

public class ExchangeComPortViewModel : DialogScreenBase<HMIProjectInfo>
    {
        #region Fields

        private PortInfo selectedItem;
        private ICommand moveDownCommand;
        private ICommand moveUpCommand;
        private ICommand resetCommand;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeComPortViewModel"/> class.
        /// </summary>
        /// <param name="model"></param>
        public ExchangeComPortViewModel(HMIProjectInfo model) : base(model)
        {
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.ExchangeComPortViewModel.DisplayName}");
        }

        #endregion Constructors

        /// <summary>
        /// Runs whenever the model is replaced; both lists come from the new model's
        /// LocalConnectionInfo, so the dialog starts from the project's current order.
        /// </summary>
        protected override void OnModelChanged(HMIProjectInfo oldValue, HMIProjectInfo newValue)
        {
            base.OnModelChanged(oldValue, newValue);
            SourcePorts = newValue.LocalConnectionInfo.Ports;
            TargetPorts = new WeakObservableCollection<PortInfo>(newValue.LocalConnectionInfo.Ports);
        }

        /// <summary>
        /// Create the related screen (view).
        /// </summary>
        /// <returns>The UI screen.</returns>
        protected override object CreateView()
        {
            return new ExchangeComPortView();
        }

        #region Properties

        #region ICommand Properties

        public ObservableCollection<PortInfo> SourcePorts { get; set; }

        public ObservableCollection<PortInfo> TargetPorts { get; set; }

        /// <summary>
        /// Raises a change notification on every set, even when the value is unchanged.
        /// </summary>
        public PortInfo SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        /// <summary>
        /// 下移命令.
        /// </summary>
        public ICommand MoveDownCommand
        {
            get
            {
                // Created lazily on first access; acts only on TargetPorts and is disabled for a
                // null parameter or for the last item.
                return moveDownCommand ?? (moveDownCommand = new DelegateCommand<PortInfo>(
                                                                  x => MoveDown(TargetPorts, x), x => x != null && CanMoveDown(TargetPorts, x)));
            }
        }

        /// <summary>
        /// 上移命令.
        /// </summary>
        public ICommand MoveUpCommand
        {
            get
            {
                return moveUpCommand ?? (moveUpCommand = new DelegateCommand<PortInfo>(
                                                                  x => MoveUp(TargetPorts, x), x => x != null && CanMoveUp(TargetPorts, x)));
            }
        }

        /// <summary>
        /// 重置命令.
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                // Enabled while TargetPorts holds any item; the command parameter is not used.
                return resetCommand ?? (resetCommand = new DelegateCommand<PortInfo>
                                                         (x => ResetOrder(TargetPorts), x => TargetPorts.Count > 0));
            }
        }

        #endregion ICommand Properties

        #endregion Properties

        #region Methods

        /// <summary>
        /// Rebuilds TargetPorts from SourcePorts, restoring the project's current order.
        /// </summary>
        private void ResetOrder(ObservableCollection<PortInfo> targetPorts)
        {
            TargetPorts.Clear();
            TargetPorts.AddRange(SourcePorts);
        }

        private bool CanMoveDown(ObservableCollection<PortInfo> ports, PortInfo portInfo)
        {
            var index = ports.IndexOf(portInfo);
            // A port not in the list gives index -1 and cannot move down.
            return index >= 0 && index < ports.Count - 1;
        }

        /// <summary>
        /// Repeats the bounds check from CanMoveDown, so a call for the last item or for an absent
        /// item changes nothing and leaves the Transaction clean.
        /// </summary>
        private void MoveDown(ObservableCollection<PortInfo> ports, PortInfo portInfo)
        {
            var index = ports.IndexOf(portInfo);
            if (index < 0 || index >= ports.Count - 1)
            {
                return;
            }

            ports.Move(index, index + 1);
            Transaction.MarkDirty();
        }

        private bool CanMoveUp(ObservableCollection<PortInfo> ports, PortInfo portInfo)
        {
            var index = ports.IndexOf(portInfo);
            return index > 0;
        }

        /// <summary>
        /// Index 0 and a missing item (-1) both stop here, so the first item never moves up.
        /// </summary>
        private void MoveUp(ObservableCollection<PortInfo> ports, PortInfo portInfo)
        {
            var index = ports.IndexOf(portInfo);
            if (index <= 0)
            {
                return;
            }

            ports.Move(index, index - 1);
            Transaction.MarkDirty();
        }

        /// <summary>
        /// Stops with a conflict message, changing nothing, when any port marked in use would take
        /// a name already used by an output device.
        /// </summary>
        public override void OK()
        {
            PerfLog.AddPerfLog("ExchangeComPort", LogType.UserOperationLog);
            // Snapshots the IDs and names in their new order before the loop below rewrites the
            // port objects.
            var portPairs = TargetPorts.Select(x => new {x.PortID, x.PortName}).ToArray();
            var hmiPorts = Model.LocalConnectionInfo.Ports;
            var outputDeviceComs = HmiServices.ProjectService.CurrentProject?.Services.DeviceService.GetOutputDeviceCOMs();
            // For each port in use, finds the name it will carry after the exchange, which is the
            // name at its position in portPairs.
            List<string> usedCom = hmiPorts.Select((t, i) => new { t.IsUsed, portPairs[i].PortName }).Where(t => t.IsUsed).Select(t => t.PortName).ToList();
            if (outputDeviceComs != null && usedCom.Any(t => outputDeviceComs.Any(p => p.Equals(t))))
            {
                MessageService.ShowMessage(StringParser.Parse("${res:ExchangePortConflict}"), null);
                return;
            }

            // Example: with ports [A(id 1, COM1), B(id 2, COM2)] and TargetPorts moved to [B, A],
            // A gets id 2 and COM2 and B gets id 1 and COM1, so each keeps its own settings on the
            // other physical port. If the new port's HMIConfig entry does not list the current
            // WorkMode, the mode falls back to USB; First throws when no entry has that ID.
            for (var i = 0; i < hmiPorts.Count; i++)
            {
                var port = hmiPorts[i];
                port.PortID = portPairs[i].PortID;
                port.PortName = portPairs[i].PortName;
                if (Model.HMIConfig.Ports.First(x => x.ID == port.PortID).CommunicationTypes.Contains(port.WorkMode))
                {
                    continue;
                }
                port.WorkMode = CommunicationType.USB;
            }

            // Sorting by the new IDs puts the list back into port-ID order, so in the example B is
            // listed first.
            var ordered = hmiPorts.OrderBy(x => x.PortID).ToArray();

            hmiPorts.Clear();
            hmiPorts.AddRange(ordered);
            Model.Save();
            base.OK();
        }

        [Service("HMI.OpenExchangeComPortView")]
        public static void OpenExchangeComPortView()
        {
            // Opens the dialog modally on the current project's HMI information.
            var viewModel = new ExchangeComPortViewModel(FsProjectService.CurrentProject.HMIInfo);
            IoC.Get<IWindowManager>().ShowDialog(viewModel);
        }
        protected override void OnWindowPrepared(System.Windows.Window window)
        {
            base.OnWindowPrepared(window);
            // Width is fixed at 600 while the height follows the content.
            window.Width = 600;
            window.SizeToContent = SizeToContent.Height;
        }
        #endregion Methods
    } 
