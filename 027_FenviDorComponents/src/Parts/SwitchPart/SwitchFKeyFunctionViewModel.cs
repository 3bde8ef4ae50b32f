/*
 * Backs the function-key switch dialog. The constructor loads the option lists for the view and,
 * when the model's display-group range is unset, fills it from the first and last alert and event
 * group keys. While the view is open, a model handler re-raises CanOk so it tracks the model's
 * validity. KeyboardFuncTypeChanged, called with the keyboard-function combo box, turns on at most
 * one of five selection flags so the view can show the panel for the chosen keyboard function.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using ICSharpCode.Core;
using System.Windows;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.View;
using ResizeMode = System.Windows.ResizeMode;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Components.DataSource;

namespace FenviDor.Components.Parts.SwitchPart
{
    public class SwitchFKeyFunctionViewModel : DialogScreenBase<SwitchFKeyFuncInfo>
    {
        /// <summary>
        /// Each option list is fetched once in the constructor and exposed for a selector in the
        /// view.
        /// </summary>
        public SwitchActionTypeCollection SwitchActionTypeCollection { get; set; }

        public SwitchKeyboardFuncTypeCollection SwitchKeyboardFuncTypeCollection { get; set; }
        public SwitchImportExportTypeCollection SwitchImportExportTypeCollection { get; set; }

        public SwitchExtendedMemoryTypeCollection SwitchExtendedMemoryTypeCollection { get; set; }

        public PrintScalingCollection PrintScalingCollection { get; set; }

        public SwitchCursorDirectionCollection SwitchCursorDirectionCollection { get; set; }
        public SwitchTextSelectionTypeCollection SwitchTextSelectionTypeCollection { get; set; }
        public SwitchTextManipulationTypeCollection SwitchTextManipulationTypeCollection { get; set; }
        public SwitchMapKeyboardFunctionCollection SwitchMapKeyboardFunctionCollection { get; set; }

        /// <summary>
        /// Alert and event groups keyed by a numeric id. Their first and last keys, in enumeration
        /// order, supply the default display range.
        /// </summary>
        public AlertAndEventGroups Groups { get; set; }

        /// <summary>
        /// Selection flags for the five keyboard-function panels. Each setter notifies
        /// unconditionally, so bound state updates on every assignment.
        /// </summary>
        private bool _isSelectedUni;
        public bool IsSelectedUni
        {
            get
            {
                return _isSelectedUni;
            }

            set
            {
                _isSelectedUni = value;
                NotifyOfPropertyChange(() => IsSelectedUni);
            }
        }

        private bool _isSelectedMc;
        public bool IsSelectedMC
        {
            get
            {
                return _isSelectedMc;
            }

            set
            {
                _isSelectedMc = value;
                NotifyOfPropertyChange(() => IsSelectedMC);
            }
        }

        private bool _isSelectedSt;
        public bool IsSelectedST
        {
            get
            {
                return _isSelectedSt;
            }

            set
            {
                _isSelectedSt = value;
                NotifyOfPropertyChange(() => IsSelectedST);
            }
        }

        private bool _isSelectedMt;
        public bool IsSelectedMT
        {
            get
            {
                return _isSelectedMt;
            }

            set
            {
                _isSelectedMt = value;
                NotifyOfPropertyChange(() => IsSelectedMT);
            }
        }

        private bool _isSelectedMk;

        public bool IsSelectedMk
        {
            get
            {
                return _isSelectedMk;
            }

            set
            {
                _isSelectedMk = value;
                NotifyOfPropertyChange(() => IsSelectedMk);
            }
        }

        public SwitchFKeyFunctionViewModel(SwitchFKeyFuncInfo model)
        {
            SwitchActionTypeCollection = Components.Parts.SwitchPart.SwitchActionTypeCollection.Fetch();
            SwitchKeyboardFuncTypeCollection = Components.Parts.SwitchPart.SwitchKeyboardFuncTypeCollection.Fetch();
            SwitchImportExportTypeCollection = Components.Parts.SwitchPart.SwitchImportExportTypeCollection.Fetch();
            SwitchExtendedMemoryTypeCollection = FenviDor.Components.DataSource.SwitchExtendedMemoryTypeCollection.Fetch();
            PrintScalingCollection = FenviDor.Components.DataSource.PrintScalingCollection.Fetch();
            SwitchCursorDirectionCollection = Components.Parts.SwitchPart.SwitchCursorDirectionCollection.Fetch();
            SwitchTextSelectionTypeCollection = Components.Parts.SwitchPart.SwitchTextSelectionTypeCollection.Fetch();
            SwitchTextManipulationTypeCollection = Components.Parts.SwitchPart.SwitchTextManipulationTypeCollection.Fetch();
            SwitchMapKeyboardFunctionCollection = Components.Parts.SwitchPart.SwitchMapKeyboardFunctionCollection.Fetch();
            
            Groups = AlertAndEventGroups.Fetch();
            // Model is assigned after the lists and must be set before the group check reads it.
            Model = model;
            // Zero in either bound counts as unset, and both bounds are then replaced. Example:
            // groups keyed 3, 5 and 9 with DisplayGroupEnd 0 give the range 3 to 9.
            if(Model.DisplayGroupBegin == 0 || Model.DisplayGroupEnd == 0)
            {
                var groupB = Groups.Select(x => x.Key).FirstOrDefault();
                var groupE = Groups.Select(x => x.Key).LastOrDefault();
                // With no groups, FirstOrDefault and LastOrDefault both yield 0, so this check
                // leaves the model unchanged.
                if (groupB!=0 && groupE!=0)
                {
                    Model.DisplayGroupBegin = groupB;
                    Model.DisplayGroupEnd = groupE;
                }
            }
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any model edit can change IsValid, so CanOk is re-queried.
            NotifyOfPropertyChange(() => CanOk);
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.PropertyChanged += Model_PropertyChanged;
        }

        protected override void OnViewClosed()
		{
            Model.PropertyChanged -= Model_PropertyChanged;
            base.OnViewClosed();
		}

        protected override object CreateView()
        {
            return new SwitchFKeyFunctionView();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            var window = (view as UserControl).Parent as Window;
            // Besides fixing the size and hiding the taskbar entry, the window title is set to the
            // localized function-property text.
            window.Title =
                StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.FunctionProperty}");
            window.ResizeMode = ResizeMode.NoResize;
            window.ShowInTaskbar = false;
        }

        /// <summary>
        /// Gets the selected keyboard function by parsing the text of SelectedValue as a member
        /// name of SwitchKeyboardFuncType. With nothing selected, it falls back to the model's
        /// current value. Enum.Parse throws ArgumentException when the text matches no member.
        /// </summary>
        public void KeyboardFuncTypeChanged(ComboBox obj)
        {
            SwitchKeyboardFuncType value;
            if (obj.SelectedValue != null)
            {
                var selectValue = obj.SelectedValue.ToString();
                value = (SwitchKeyboardFuncType)Enum.Parse(typeof(SwitchKeyboardFuncType), selectValue);
            }
            else
            {
                value = Model.KeyboardFuncType;
            }

            // None clears all five flags and returns. The default case below does the same for any
            // value without its own panel.
            if (value == SwitchKeyboardFuncType.None)
            {
                IsSelectedUni = false;
                IsSelectedMC = false;
                IsSelectedMk = false;
                IsSelectedST = false;
                IsSelectedMT = false;
                return;
            }

            // Exactly one flag is set for each listed case. Example: MoveCursor sets IsSelectedMC
            // true and the other four false, raising five change notifications.
            switch (value)
            {
                case SwitchKeyboardFuncType.Unicode:
                    IsSelectedUni = true;
                    IsSelectedMC = false;
                    IsSelectedMk = false;
                    IsSelectedST = false;
                    IsSelectedMT = false;
                    break;
                case SwitchKeyboardFuncType.MoveCursor:
                    IsSelectedUni = false;
                    IsSelectedMC = true;
                    IsSelectedMk = false;
                    IsSelectedST = false;
                    IsSelectedMT = false;
                    break;
                case SwitchKeyboardFuncType.SelectText:
                    IsSelectedUni = false;
                    IsSelectedMC = false;
                    IsSelectedMk = false;
                    IsSelectedST = true;
                    IsSelectedMT = false;
                    break;
                case SwitchKeyboardFuncType.ManipulateText:
                    IsSelectedUni = false;
                    IsSelectedMC = false;
                    IsSelectedMk = false;
                    IsSelectedST = false;
                    IsSelectedMT = true;
                    break;
                case SwitchKeyboardFuncType.MapKeyboard:
                    IsSelectedUni = false;
                    IsSelectedMC = false;
                    IsSelectedMk = true;
                    IsSelectedST = false;
                    IsSelectedMT = false;
                    break;
                default:
                    IsSelectedUni = false;
                    IsSelectedMC = false;
                    IsSelectedMk = false;
                    IsSelectedST = false;
                    IsSelectedMT = false;
                    break;
            }
        }

        public void Ok()
        {
            // Closes the dialog with a true result, reporting acceptance.
            TryClose(true);
        }


        /// <summary>
        /// Mirrors the model's validity; Model_PropertyChanged raises its change notification.
        /// </summary>
        public bool CanOk => Model.IsValid;

        public string HelpContextKey => "FunctionKeySwitch";
    }
}
