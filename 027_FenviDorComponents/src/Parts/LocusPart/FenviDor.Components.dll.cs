/*
 * Two WPF user controls take their layout from compiled XAML resources. Each constructor calls
 * InitializeComponent, which loads the XAML once. During that load, WPF calls Connect with
 * numbered ids to hand each named element to its internal field. The second view also implements
 * ILocator: Locate passes LocatingHelper.LocateOnViewLoaded a factory that maps location-table
 * identities to some of its controls, together with the caller's token and error callback.
 */
namespace FenviDor.Components.Parts.LocusPart {
    
    
    /// <summary>
    /// LocusCommonView
    /// </summary>
    public class LocusCommonView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// Connect fills this field and the other element fields while the XAML loads, so each
        /// stays null until then; GraWidth is id 1 and RemoveItem is id 5.
        /// </summary>
        internal Microsoft.Windows.Controls.IntegerUpDown GraWidth;
        
        internal Microsoft.Windows.Controls.IntegerUpDown GraHeight;
        
        internal System.Windows.Controls.Button AddItem;
        
        internal System.Windows.Controls.Button InsertItem;
        
        internal System.Windows.Controls.Button RemoveItem;
        
        /// <summary>
        /// Set before the XAML is loaded, so a second InitializeComponent call returns early
        /// instead of loading the resource and rebinding the fields again.
        /// </summary>
        private bool _contentLoaded;
        
        public LocusCommonView() {
            // Connect runs inside the load that InitializeComponent starts, so the element fields
            // are already assigned when this constructor returns.
            this.InitializeComponent();
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/FenviDor.Components;component/parts/locuspart/locuscommonview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\Code\VS2019\Modules\FenviDor.Components\Parts\LocusPart\LocusCommonView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// The ids follow the numbering the XAML compiler gave the named elements, so the switch
        /// must match the XAML. For example, id 3 casts target to Button and stores it in AddItem.
        /// A target of another type makes the cast throw InvalidCastException.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.GraWidth = ((Microsoft.Windows.Controls.IntegerUpDown)(target));
            return;
            case 2:
            this.GraHeight = ((Microsoft.Windows.Controls.IntegerUpDown)(target));
            return;
            case 3:
            this.AddItem = ((System.Windows.Controls.Button)(target));
            return;
            case 4:
            this.InsertItem = ((System.Windows.Controls.Button)(target));
            return;
            case 5:
            this.RemoveItem = ((System.Windows.Controls.Button)(target));
            return;
            }
            // Reached only for ids outside 1 to 5; it sets the flag that InitializeComponent has
            // already set.
            this._contentLoaded = true;
        }
    }
}


namespace FenviDor.Components.Parts.AlertAndEventPart {
    
    
    /// <summary>
    /// AlertAndEventNormalView
    /// </summary>
    public class AlertAndEventNormalView : System.Windows.Controls.UserControl, FenviDor.Hmi.Locating.ILocator, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// Connect ids 1 to 5 fill the five radio buttons in the order declared here.
        /// ConfigAlertGroups through AlarmToConfirmText follow as ids 6 to 17.
        /// </summary>
        internal System.Windows.Controls.RadioButton Marquee;
        
        internal System.Windows.Controls.RadioButton History;
        
        internal System.Windows.Controls.RadioButton Latest;
        
        internal System.Windows.Controls.RadioButton Statistics;
        
        internal System.Windows.Controls.RadioButton HistoryWithStatistics;
        
        internal System.Windows.Controls.Button ConfigAlertGroups;
        
        internal System.Windows.Controls.CheckBox DisplayTitle;
        
        internal System.Windows.Controls.Button button2;
        
        internal System.Windows.Controls.StackPanel StatisticsSortTypes;
        
        internal FenviDor.HMI.Controls.SmartAddressSelector StatisticsSortTypeAddress;
        
        internal System.Windows.Controls.ContentControl BrowseModeView;
        
        internal System.Windows.Controls.DataGrid dg;
        
        internal System.Windows.Controls.Button ListSetDefault;
        
        internal System.Windows.Controls.TextBox AlarmStateTriggerText;
        
        internal System.Windows.Controls.TextBox AlarmStateResumeText;
        
        internal System.Windows.Controls.TextBox AlarmStateConfirmText;
        
        internal System.Windows.Controls.TextBox AlarmToConfirmText;
        
        /// <summary>
        /// Set before the XAML is loaded, so repeated InitializeComponent calls return early and do
        /// not reload the layout.
        /// </summary>
        private bool _contentLoaded;
        
        public AlertAndEventNormalView() {
            // Connect runs inside this call, so the fields below, including those Locate maps, are
            // bound once the constructor finishes.
            this.InitializeComponent();
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/FenviDor.Components;component/parts/alertandeventpart/alertandeventnormalview.xa" +
                    "ml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\Code\VS2019\Modules\FenviDor.Components\Parts\AlertAndEventPart\AlertAndEventNormalView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// The seventeen cases map ids to fields in XAML order. For example, id 12 casts target to
        /// DataGrid and stores it in dg, which Locate later maps to EventItems. A target whose type
        /// does not match throws InvalidCastException.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.Marquee = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 2:
            this.History = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 3:
            this.Latest = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 4:
            this.Statistics = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 5:
            this.HistoryWithStatistics = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 6:
            this.ConfigAlertGroups = ((System.Windows.Controls.Button)(target));
            return;
            case 7:
            this.DisplayTitle = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 8:
            this.button2 = ((System.Windows.Controls.Button)(target));
            return;
            case 9:
            this.StatisticsSortTypes = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 10:
            this.StatisticsSortTypeAddress = ((FenviDor.HMI.Controls.SmartAddressSelector)(target));
            return;
            case 11:
            this.BrowseModeView = ((System.Windows.Controls.ContentControl)(target));
            return;
            case 12:
            this.dg = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 13:
            this.ListSetDefault = ((System.Windows.Controls.Button)(target));
            return;
            case 14:
            this.AlarmStateTriggerText = ((System.Windows.Controls.TextBox)(target));
            return;
            case 15:
            this.AlarmStateResumeText = ((System.Windows.Controls.TextBox)(target));
            return;
            case 16:
            this.AlarmStateConfirmText = ((System.Windows.Controls.TextBox)(target));
            return;
            case 17:
            this.AlarmToConfirmText = ((System.Windows.Controls.TextBox)(target));
            return;
            }
            // Reached only for ids outside 1 to 17; it sets the flag that InitializeComponent has
            // already set.
            this._contentLoaded = true;
        }
        
        /// <summary>
        /// The returned Task is the one produced by LocatingHelper.LocateOnViewLoaded; this method
        /// adds nothing beyond supplying this view and its control map.
        /// </summary>
        public System.Threading.Tasks.Task Locate(FenviDor.Hmi.Locating.LocatingContext locatingContext, System.Threading.CancellationToken token, System.Action<FenviDor.Asynchronous.Error> errorCallback) {
            // The map is built only when the helper invokes the lambda, so it reads the fields at
            // that moment rather than when Locate is called. It has seven entries and leaves out
            // Marquee, History, Latest, Statistics, the buttons, DisplayTitle, StatisticsSortTypes
            // and BrowseModeView. The collection initializer calls Add, so two equal keys would
            // throw ArgumentException when the lambda runs.
            return FenviDor.Locating.LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => {
                return new System.Collections.Generic.Dictionary<FenviDor.Locating.IdentityLocationFrame, System.Windows.FrameworkElement> {
                    {FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventLocationTable.EventItems, this.dg}, 
                    {FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventLocationTable.AlarmStateTriggerText, this.AlarmStateTriggerText}, 
                    {FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventLocationTable.AlarmToConfirmText, this.AlarmToConfirmText}, 
                    {FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventLocationTable.AlarmStateConfirmText, this.AlarmStateConfirmText}, 
                    {FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventLocationTable.AlarmStateResumeText, this.AlarmStateResumeText}, 
                    {FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventLocationTable.StatisticsSortTypeAddress, this.StatisticsSortTypeAddress}, 
                    {FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventLocationTable.HistoryWithStatistics, this.HistoryWithStatistics}, 
                };
            });
        }
    }
}
