#pragma warning disable 1591

namespace FenviDor.Build.Views.CloudDownLoad {
    
    
    /// <summary>
    /// CloudDownloadView
    /// </summary>
    public class CloudDownloadView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        
        #line 33 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal FenviDor.Build.Views.CloudDownLoad.CloudDownloadView Root;
        
        #line default
        #line hidden
        
        
        #line 115 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.Button RefreshList;
        
        #line default
        #line hidden
        
        
        #line 140 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.TextBox Name;
        
        #line default
        #line hidden
        
        
        #line 337 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.ComboBox ModuleCombo;
        
        #line default
        #line hidden
        
        
        #line 364 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.Button Search;
        
        #line default
        #line hidden
        
        
        #line 377 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.Button Reset;
        
        #line default
        #line hidden
        
        
        #line 397 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.DataGrid RecentList;
        
        #line default
        #line hidden
        
        
        #line 484 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.DataGrid AllList;
        
        #line default
        #line hidden
        
        
        #line 621 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.CheckBox SelectAll;
        
        #line default
        #line hidden
        
        
        #line 673 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.RadioButton RadioBtnCurrentProject;
        
        #line default
        #line hidden
        
        
        #line 699 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.RadioButton RadioBtnFPG;
        
        #line default
        #line hidden
        
        
        #line 731 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.TextBox TxtFPGPath;
        
        #line default
        #line hidden
        
        
        #line 792 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.Button BrowseFolderAsync;
        
        #line default
        #line hidden
        
        
        #line 814 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.Image Progress;
        
        #line default
        #line hidden
        
        
        #line 825 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.Image ErrorProgress;
        
        #line default
        #line hidden
        
        
        #line 840 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.Button FPGDownload;
        
        #line default
        #line hidden
        
        
        #line 860 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.Button Download;
        
        #line default
        #line hidden
        
        
        #line 879 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.Button Cancel;
        
        #line default
        #line hidden
        
        
        #line 902 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.CheckBox IsSetAll;
        
        #line default
        #line hidden
        
        
        #line 917 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.Button SetAllPassword;
        
        #line default
        #line hidden
        
        
        #line 927 "..\..\..\..\..\FenviDor.Build\src\FenviDor.Build\Views\CloudDownLoad\CloudDownloadView.xaml"
        internal System.Windows.Controls.Button GoToNext;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        public CloudDownloadView() {
            this.InitializeComponent();
            this.ModuleCombo.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ModuleCombo_SelIndexChanged);
        }
        
        private void ModuleCombo_SelIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            ModuleCombo.SelectedIndex = -1;
        }
        
        private void onUserControlLoaded(object sender, System.Windows.RoutedEventArgs e) {
            Name.Focus();
            this.Background = new System.Windows.Media.SolidColorBrush(new System.Windows.Media.Color() {
                        R = ((byte)(249)),
                        G = ((byte)(249)),
                        B = ((byte)(249)),
                        A = ((byte)(255))});
        }
        
        private void AllList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            if ((AllList.SelectedItem != null)) {
                AllList.ScrollIntoView(AllList.SelectedItem);
            }
        }
        
        private void RecentList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            if ((RecentList.SelectedItem != null)) {
                RecentList.ScrollIntoView(RecentList.SelectedItem);
            }
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (this._contentLoaded) {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/FenviDor.Build;component/views/clouddownload/clouddownloadview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
                case 1:
                this.Root = ((FenviDor.Build.Views.CloudDownLoad.CloudDownloadView)(target));
                this.Root.Loaded += new System.Windows.RoutedEventHandler(this.onUserControlLoaded);
                return;
                case 2:
                this.RefreshList = ((System.Windows.Controls.Button)(target));
                return;
                case 3:
                this.Name = ((System.Windows.Controls.TextBox)(target));
                return;
                case 4:
                this.ModuleCombo = ((System.Windows.Controls.ComboBox)(target));
                return;
                case 5:
                this.Search = ((System.Windows.Controls.Button)(target));
                return;
                case 6:
                this.Reset = ((System.Windows.Controls.Button)(target));
                return;
                case 7:
                this.RecentList = ((System.Windows.Controls.DataGrid)(target));
                this.RecentList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.RecentList_SelectionChanged);
                return;
                case 8:
                this.AllList = ((System.Windows.Controls.DataGrid)(target));
                this.AllList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.AllList_SelectionChanged);
                return;
                case 9:
                this.SelectAll = ((System.Windows.Controls.CheckBox)(target));
                return;
                case 10:
                this.RadioBtnCurrentProject = ((System.Windows.Controls.RadioButton)(target));
                return;
                case 11:
                this.RadioBtnFPG = ((System.Windows.Controls.RadioButton)(target));
                return;
                case 12:
                this.TxtFPGPath = ((System.Windows.Controls.TextBox)(target));
                return;
                case 13:
                this.BrowseFolderAsync = ((System.Windows.Controls.Button)(target));
                return;
                case 14:
                this.Progress = ((System.Windows.Controls.Image)(target));
                return;
                case 15:
                this.ErrorProgress = ((System.Windows.Controls.Image)(target));
                return;
                case 16:
                this.FPGDownload = ((System.Windows.Controls.Button)(target));
                return;
                case 17:
                this.Download = ((System.Windows.Controls.Button)(target));
                return;
                case 18:
                this.Cancel = ((System.Windows.Controls.Button)(target));
                return;
                case 19:
                this.IsSetAll = ((System.Windows.Controls.CheckBox)(target));
                return;
                case 20:
                this.SetAllPassword = ((System.Windows.Controls.Button)(target));
                return;
                case 21:
                this.GoToNext = ((System.Windows.Controls.Button)(target));
                return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
