/*
 * A toolbar combo box listing the current project's states and kept in sync with StateService. It
 * is filled when a project loads and emptied when it closes. Service changes set SelectedValue
 * while a flag is raised. User selections are sent to StateService. The box is enabled only while
 * the window designer is active.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Csla;
using FenviDor.HMI.Window.Conditions;
using FenviDor.Project;
using ICSharpCode.Core.Presentation;

namespace FenviDor.AddIn.Commands
{
    public class StateToolBarComboBox : ComboBox, IStatusUpdate
    {
        private bool _selectionChanging;

        static StateToolBarComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(StateToolBarComboBox),
                new FrameworkPropertyMetadata(System.Windows.Controls.ToolBar.ComboBoxStyleKey));
        }

        public StateToolBarComboBox()
        {
            // Key and Value name the members of the state pairs, so SelectedValue is the int state
            // id and the text shown is the state name.
            MinWidth = 80;
            SelectedValuePath = "Key";
            DisplayMemberPath = "Value";

            FsProjectService.ProjectLoaded += Fs1ProjectServiceProjectLoaded;
            FsProjectService.ProjectClosed += Fs1ProjectServiceProjectClosed;
            StateService.CurrentStateChanged += OnStateServiceCurrentStateChanged;
        }

        private void OnStateServiceCurrentStateChanged(
            object sender,
            StateChangedEventArgs stateChangedEventArgs)
        {
            // The flag keeps OnSelectionChanged from writing back the state that just came from
            // the service.
            _selectionChanging = true;
            SelectedValue = stateChangedEventArgs.NewValue;
            _selectionChanging = false;
        }

        private void Fs1ProjectServiceProjectClosed(object sender, FsProjectEventArgs e)
        {
            Clear();
        }

        private void Clear()
        {
            Items.Clear();
        }

        private void Fs1ProjectServiceProjectLoaded(object sender, FsProjectEventArgs e)
        {
            Refresh();
        }

        private void Refresh()
        {
            Items.Clear();

            foreach (var item in StateService.GetStateItems())
            {
                Items.Add(item);
            }

            // This assignment is not under the flag, so the resulting selection change passes the
            // current state to SetCurrentState.
            SelectedValue = StateService.CurrentState;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            if (_selectionChanging)
            {
                return;
            }

            // Clearing Items or deselecting adds no item, and these changes leave the state as it
            // is.
            if (e.AddedItems.Count <= 0)
            {
                return;
            }

            // The cast expects every item to be an int-keyed name/value pair, as supplied by
            // GetStateItems in Refresh.
            StateService.SetCurrentState(
                ((NameValueListBase<int, string>.NameValuePair) e.AddedItems[0]).Key);
        }

        public void UpdateText()
        {
        }

        public void UpdateStatus()
        {
            IsEnabled = IsWindowDesignerActiveEvaluator.IsWindowDesignerActive;
        }
    }
}
