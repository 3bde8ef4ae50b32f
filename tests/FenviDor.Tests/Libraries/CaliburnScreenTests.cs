using System.Collections.Generic;
using System.ComponentModel;
using Caliburn.Micro;
using FenviDor.Hmi.Transform.Fd2000.UserInterface;
using Xunit;

namespace FenviDor.Tests.Libraries
{
    public class CaliburnScreenTests
    {
        private static SelecteHmiViewModel NewDialog()
        {
            return new SelecteHmiViewModel(
                new[] { new KeyValuePair<int, string>(1, "FD2000-A") },
                new[] { new KeyValuePair<int, string>(7, "HMI-7"), new KeyValuePair<int, string>(8, "HMI-8") });
        }

        [Fact]
        public void ConductedDialogIsActivatedAndOkClosesItThroughItsConductor()
        {
            var conductor = new Conductor<IScreen>.Collection.OneActive();
            ((IActivate)conductor).Activate();
            var dialog = NewDialog();
            var closed = false;
            dialog.Deactivated += (s, e) => closed = e.WasClosed;

            conductor.ActivateItem(dialog);

            Assert.True(dialog.IsActive);
            Assert.Same(conductor, dialog.Parent);
            Assert.Same(dialog, conductor.ActiveItem);

            dialog.Ok();

            Assert.True(closed);
            Assert.False(dialog.IsActive);
            Assert.Null(conductor.ActiveItem);
            Assert.Empty(conductor.Items);
        }

        [Fact]
        public void SelectionSetFromCodeIsAnnouncedByName()
        {
            var dialog = NewDialog();
            var changed = new List<string>();
            ((INotifyPropertyChanged)dialog).PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            dialog.SelectedTargetHmi = dialog.TargetDevices[1];

            Assert.Equal(new[] { "SelectedTargetHmi" }, changed);
            Assert.Equal(1, dialog.SelectedSourceHmi.Key);
        }
    }
}
