/*
 * One module for binding, with checked state and display text; each setter notifies only when the
 * value changes.
 */
using Torvoto.Model;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public class SelectedModule : PropertyChangedBase
    {
        private bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if(value == _isChecked) return;
                _isChecked = value;
                NotifyOfPropertyChange(()=>IsChecked);
            }
        }

        private string _content;
        public string Content
        {
            get { return _content; }
            set
            {
                // Strings compare by value, so assigning equal text from another instance raises
                // no notification.
                if(value == _content) return;
                _content = value;
                NotifyOfPropertyChange(()=> Content);
            }
        }
    }
}
