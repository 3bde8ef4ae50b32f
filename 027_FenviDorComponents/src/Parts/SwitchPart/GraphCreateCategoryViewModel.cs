/*
 * View model for a dialog that names a new category folder under a base directory. Each change to
 * Name triggers a recheck against the existing subfolders. The result is published as IsNameValid
 * and CanOK, which enables or disables OK. OK closes the dialog with true.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Caliburn.Micro;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
    public class GraphCreateCategoryViewModel : Screen
    {
        private readonly string _baseDir;
        private string _name;
        private bool _isNameValid;

        /// <summary>
        /// isEdit only chooses the window title. Validation is the same in both modes.
        /// </summary>
        public GraphCreateCategoryViewModel(string baseDir, bool isEdit)
        {
            _baseDir = baseDir;
            DisplayName = isEdit
                ? StringParser.Parse("${res:FenviDor.HMI.CreateGraphCategoryViewModel_Title_Rename}")
                : StringParser.Parse("${res:FenviDor.HMI.CreateGraphCategoryViewModel_Title_Add}");
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (value == _name)
                {
                    return;
                }
                _name = value; 
                NotifyOfPropertyChange(() => Name);
                // The value assigned here is ignored. The setter recomputes validity from Name on
                // each call.
                IsNameValid = true;
            }
        }

        /// <summary>
        /// The value is false until Name is first set, so OK starts disabled. The check covers only
        /// case-insensitive duplicates among the immediate subfolders. For example, an existing
        /// "Valves" rejects "valves".
        /// </summary>
        public bool IsNameValid
        {
            get { return _isNameValid; }
            set
            {
                var current = new System.IO.DirectoryInfo(_baseDir);
                if (current.GetDirectories().Any(t => t.Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase)))
                {
                    _isNameValid = false;
                }
                else
                {
                    _isNameValid = true;
                }
                NotifyOfPropertyChange(()=>IsNameValid);
                NotifyOfPropertyChange(()=>CanOK);
            }
        }

        public override object GetView(object context = null)
        {
            return new GraphCreateCategoryView();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (view is GraphCreateCategoryView temp)
            {
                if (temp.Parent is Window parentWindow)
                {
                    parentWindow.ResizeMode = ResizeMode.NoResize;
                    parentWindow.ShowInTaskbar = false;
                }
                var txtCatetoryName = temp.txtCategoryName;
                // Focus and selection are deferred at Background priority, so they run after the
                // view finishes loading.
                txtCatetoryName?.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    txtCatetoryName.Focus();
                    txtCatetoryName.SelectAll();
                }));
            }
        }

        public void OK()
        {
            TryClose(true);
        }

        public bool CanOK
        {
            get { return IsNameValid; }
        }
    }
}
