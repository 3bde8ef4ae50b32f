namespace FenviDor.Components.Parts.LocusPart {
    
    
    /// <summary>
    /// Property pages for a trajectory chart. The pages are added in a fixed order: common,
    /// indicator, tag, graphics, display conditions.
    /// </summary>
    public class LocusViewModel : FenviDor.Components.ComponentConductorBase<LocusInfo>, FenviDor.Components.Parts.SwitchPart.IIndicatorAndTagConductor {
        [Torvoto.Annotations.NotNullAttribute()]
        public FenviDor.Components.Parts.SwitchPart.GraphPropertyViewModel GraphPropertyViewModel {
            get;
            private set;
        }
        
        public LocusViewModel(LocusInfo item) : 
                base(item) {
            // Each page edits its own sub-object of the same model, so changes on one page show up
            // in the shared LocusInfo.
            this.Items.Add(new LocusCommonViewModel(this.Model.LocusCommonProperty));
            this.Items.Add(new FenviDor.Components.Parts.SwitchPart.IndicatorPropertyViewModel(this.Model.IndicatorProperty, this, null, null));
            this.Items.Add(new FenviDor.Components.Parts.SwitchPart.TagPropertyViewModel(this.Model.TagProperty, this, null));
            // Also kept in a property, so callers can reach the graphics page without searching
            // Items.
            this.GraphPropertyViewModel = new FenviDor.Components.Parts.SwitchPart.GraphPropertyViewModel(this.Model.GraphProperty, null, false, null);
            this.Items.Add(this.GraphPropertyViewModel);
            this.Items.Add(new FenviDor.Components.Parts.DisplaySettingsWithConditionViewModel(this.Model.DisplaySettings, false));
        }
        
        /// <summary>
        /// The title is a resource key, so the text follows the UI language.
        /// </summary>
        protected override string GetTitleName() {
            return global::ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.LocusPart.LocusViewModel.Title}");
        }
        
        /// <summary>
        /// Opens the tag page with the given state row selected. First throws if no
        /// TagPropertyViewModel is in Items, which the constructor always adds.
        /// </summary>
        public void SwitchToTagView(int id) {
            FenviDor.Components.Parts.SwitchPart.TagPropertyViewModel vm = System.Linq.Enumerable.First(System.Linq.Enumerable.OfType<FenviDor.Components.Parts.SwitchPart.TagPropertyViewModel>(this.Items));
            // The index is set before activation, so the page opens on that row.
            vm.StateInfoSelectedIndex = id;
            this.ActivateItem(vm);
        }
        
        /// <summary>
        /// Same as SwitchToTagView, but for the indicator page.
        /// </summary>
        public void SwitchToIndicatorView(int id) {
            FenviDor.Components.Parts.SwitchPart.IndicatorPropertyViewModel vm = System.Linq.Enumerable.First(System.Linq.Enumerable.OfType<FenviDor.Components.Parts.SwitchPart.IndicatorPropertyViewModel>(this.Items));
            vm.StateInfoSelectedIndex = id;
            this.ActivateItem(vm);
        }
        
        /// <summary>
        /// Unlike the Switch methods this returns null, not throwing, when no indicator page is
        /// present.
        /// </summary>
        public FenviDor.Components.Parts.SwitchPart.IndicatorPropertyViewModel IndicatorVM {
            get {
                return System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<FenviDor.Components.Parts.SwitchPart.IndicatorPropertyViewModel>(this.Items));
            }
        }
    }
}
