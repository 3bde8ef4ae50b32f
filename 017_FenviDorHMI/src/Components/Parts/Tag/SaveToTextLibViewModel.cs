/*
 * Dialog view model that asks for an item name for the current project's text library. OK is
 * enabled only while the name is non-empty and differs from every existing item name. OK and
 * Cancel close the dialog with true and false.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using FenviDor.Services.Fs;
using System.ComponentModel;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.Tag
{
    public class SaveToTextLibViewModel : Screen
    {
        private string _itemName;
        private bool _canOK;

        public string ItemName
        {
            get { return _itemName; }
            set
            {
                if (value == _itemName)
                {
                    return;
                }

                _itemName = value;
                NotifyOfPropertyChange(() => ItemName);
                // CanOK depends on ItemName, so its change is raised too, and the OK button
                // re-evaluates on each edit.
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        public bool CanOK
        {
            get
            {
                // The name check uses string.Equals, which is case-sensitive: with an existing
                // item named Logo, typing Logo disables OK but logo enables it.
                return !string.IsNullOrEmpty(ItemName) && HmiServices.ProjectService.CurrentProject.Services.TextLibraryService.ObservableItems.All(t => !t.Name.Equals(ItemName));
            }
            set
            {
                if (value == _canOK)
                {
                    return;
                }
                _canOK = value;
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        public SaveToTextLibViewModel()
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.Controls.TitleSettingSaveToTextLib.DisplayName}");
        }

        public void OK()
        {
            TryClose(true);
        }

        public void Cancel()
        {
            TryClose(false);
        }

        /// <summary>
        /// Returns a new view instance on every call instead of locating one by convention.
        /// </summary>
        public override object GetView(object context = null)
        {
            return (new SaveToTextLibView());
        }
    }
}
