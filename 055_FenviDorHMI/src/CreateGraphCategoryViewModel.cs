using FenviDor.View;

namespace FenviDor.HMI
{
    /// <summary>
    /// Dialog that names a new graph category or renames one.
    /// It edits the category's Name in place; the caller creates or renames the folder when the dialog returns true,
    /// and a dialog closed any other way gives the category its old name back.
    /// </summary>
    public sealed class CreateGraphCategoryViewModel : ScreenBase<GraphCategory>
    {
        private readonly string _oldName;
        private bool _confirmed;

        public CreateGraphCategoryViewModel(GraphCategory category, bool isEdit)
        {
            DisplayName = isEdit
                ? ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.CreateGraphCategoryViewModel_Title_Rename}")
                : ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.CreateGraphCategoryViewModel_Title_Add}");
            Model = category;
            _oldName = category.Name;
        }

        public bool CanOK
        {
            get { return !string.IsNullOrWhiteSpace(Model.Name) && Model.IsValid; }
        }

        public void OK()
        {
            _confirmed = true;
            TryClose(true);
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.PropertyChanged += Model_PropertyChanged;
        }

        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => CanOK);
        }

        protected override void OnViewClosed()
        {
            Model.PropertyChanged -= Model_PropertyChanged;
            if (!_confirmed)
                Model.Name = _oldName;
            base.OnViewClosed();
        }

        protected override object CreateView()
        {
            return new CreateGraphCategoryView();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            var categoryView = view as CreateGraphCategoryView;
            var window = categoryView?.Parent as System.Windows.Window;
            if (window != null)
            {
                window.ResizeMode = System.Windows.ResizeMode.NoResize;
                window.ShowInTaskbar = false;
            }
            if (categoryView != null)
            {
                HMIGraphLibraryLibService.TextBoxSelectAll(categoryView.txtName);
            }
        }
    }
}
