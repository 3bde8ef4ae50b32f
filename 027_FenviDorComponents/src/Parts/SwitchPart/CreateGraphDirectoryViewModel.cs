/*
 * View model for a dialog that names a new graph folder inside a base directory, or renames an
 * existing one. Each change to Name raises change notices for Name and IsValid. The bound view
 * then rereads IsValid, which checks the name and puts the reason for any failure into Tip. OK
 * closes the dialog with a true result, and the caller reads Name afterwards. The hosting window
 * is made fixed-size once the view loads.
 */
using System;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
    public sealed class CreateGraphDirectoryViewModel:Screen
    {
        /// <summary>
        /// In add mode this is the folder that receives the new subfolder. In edit mode it is the
        /// folder being renamed, so its parent holds the siblings to check against.
        /// </summary>
        private string _baseDir;
        private string _name;
        private readonly bool _isEdit;
        private string _tip;

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                {
                    return;
                }
                _name = value;
                NotifyOfPropertyChange(()=>Name);
                NotifyOfPropertyChange(()=>IsValid);
            }
        }

        public string Tip
        {
            get { return _tip; }
            set
            {
                if (_tip==value)
                {
                    return;
                }
                _tip = value;
                NotifyOfPropertyChange(()=>Tip);
            }
        }

        /// <summary>
        /// Checks run in order, and the first failure sets Tip and returns false. When the name
        /// passes, Tip keeps its last message. Reading this property can therefore change Tip.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (string.IsNullOrEmpty(Name?.Trim()))
                {
                    Tip = StringParser.Parse("${res:FenviDor.HMI.GraphCategory_Rule1}");
                    return false;
                }
                // Example: with the name "a?b", the Rule2 message is formatted with "?", because
                // each invalid character is listed once, separated by spaces.
                if (Name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                {
                    Tip = string.Format(StringParser.Parse("${res:FenviDor.HMI.GraphCategory_Rule2}"),
                        string.Join(" ", Name.Where(c => System.IO.Path.GetInvalidFileNameChars().Contains(c)).Distinct()));
                    return false;
                }
                var current = new System.IO.DirectoryInfo(_baseDir);
                // Duplicate names are found case-insensitively, so an existing "Pumps" rejects
                // "pumps".
                if (!_isEdit && current.GetDirectories().Any(t => t.Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase)))
                {
                    Tip = StringParser.Parse("${res:FenviDor.HMI.GraphCategory_Rule4}");
                    return false;
                }
                if (_isEdit)
                {
                    // Keeping the current folder name is allowed. A different name is checked
                    // against the folders beside it.
                    if (current.Name!= Name)
                    {
                        if (current.Parent.GetDirectories().Any(t => t.Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            Tip = StringParser.Parse("${res:FenviDor.HMI.GraphCategory_Rule4}");
                            return false;
                        }
                    }
                }

                return true;
            }
        }

        public CreateGraphDirectoryViewModel(string baseDir, string name = null, bool isEdit = false)
        {
            _baseDir = baseDir;
            _isEdit = isEdit;
            // In add mode Name starts as null, so IsValid fails with the Rule1 tip until the user
            // types a name.
            if (isEdit)
            {
                Name = name;
            }
            DisplayName = isEdit
                ? StringParser.Parse("${res:FenviDor.HMI.CreateGraphCategoryViewModel_Title_Rename}")
                : StringParser.Parse("${res:FenviDor.HMI.CreateGraphCategoryViewModel_Title_Add}");
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The view is expected to be the direct content of a Window. The cast does not check
            // for this.
            var parentWindow = (view as CreateGraphDirectoryView).Parent as Window;
            parentWindow.ResizeMode = ResizeMode.NoResize;
            parentWindow.ShowInTaskbar = false;
        }

        public void OK()
        {
            TryClose(true);
        }

        /// <summary>
        /// Each call builds a fresh view instead of using the default view lookup.
        /// </summary>
        public override object GetView(object context = null)
        {
            return new CreateGraphDirectoryView();
        }
    }
}
