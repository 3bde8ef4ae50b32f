/*
 * View model for the normal tab of the single selector part, editing a SingleSelectorNormalInfo.
 * OnInitialize resolves two child view models from IoC, a data sample picker and a recipe data
 * source picker. It activates them and copies each child's selected Guid back into Model.SampleId
 * or Model.RecipeId through PropertyChanged handlers. It also reacts to model changes: a new state
 * attribute type re-raises HelpContextKey, and some data source root types clear the separate
 * read/write and write-control flags. OnViewLoaded dereferences DataSampleView, so OnInitialize
 * must have run first. Its handlers are detached only when DeactivateItem closes the item.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.DAL;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.HMI;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.View;
using System.Windows;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using Csla;
using FenviDor.Hmi.Components.Parts.Recipe.DataConfig;
using ICSharpCode.Core;
using FenviDor.Hmi.Components.Common.DataSample;
namespace FenviDor.Components.Parts.SingleSelectorPart
{
    public sealed class SingleSelectorNormalViewModel : ConductorWithModel<object, SingleSelectorNormalInfo>, ILocator
    {
        #region DataSample Field and Property

        /// <summary>
        /// Null until OnInitialize resolves it from IoC.
        /// </summary>
        private DataSampleControlViewModel _dataSampleView;

        public DataSampleControlViewModel DataSampleView
        {
            get { return _dataSampleView; }
            // Only this class assigns the child, so its PropertyChanged subscription stays tied to
            // the instance resolved in OnInitialize.
            private set
            {
                // A reference-equal assignment raises no change notification.
                if (value == _dataSampleView)
                {
                    return;
                }
                _dataSampleView = value;
                NotifyOfPropertyChange(() => DataSampleView);
            }
        }
        #endregion

        #region DataSource Field and Property

        private RecipeDataSourceSelectorViewModel _dataSourceView;

        public RecipeDataSourceSelectorViewModel DataSourceView
        {
            get { return _dataSourceView; }
            set
            {
                if (value == _dataSourceView)
                {
                    return;
                }
                _dataSourceView = value;
                NotifyOfPropertyChange(() => DataSourceView);
            }
        }
        #endregion

        /// <summary>
        /// The info object is kept as Model and edited in place, so changes made here are visible
        /// to anyone else holding the same instance.
        /// </summary>
        public SingleSelectorNormalViewModel(SingleSelectorNormalInfo info)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SingleSelectorNormalView.DisplayName}");
            Model = info;
            // The recipe device option of the data source address is hidden from the start, not
            // only when PicList is chosen.
            Model.DataSourceAddress.ShowRecipeDevice = false;

            // Only six root types are offered here: VariableAddress, RecipeGroupName,
            // DynamicVariableAddress, SamplingHistory, RelativeFilesList and PicList.
            // ObtainSampleColumn and AuthorizedAddress, although named in the change switch, are
            // not in the list.
            DataSourceRootTypeList = EnumNameValueList<DataSourceRootType>.Fetch().Where(t => t.Key == DataSourceRootType.VariableAddress || t.Key == DataSourceRootType.RecipeGroupName || t.Key == DataSourceRootType.DynamicVariableAddress || t.Key == DataSourceRootType.SamplingHistory || t.Key == DataSourceRootType.RelativeFilesList || t.Key == DataSourceRootType.PicList).ToObservableCollection();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            Model.PropertyChanged += Model_PropertyChanged;
            // Throws if OnInitialize has not yet set DataSampleView.
            DataSampleView.PropertyChanged += DataSampleView_PropertyChanged;
            // The SampleId check is run again once the view exists, after OnInitialize has pushed
            // the stored SampleId into the picker.
            Model?.CheckRule(SingleSelectorNormalInfo.SampleIdProperty);
        }

        public override void DeactivateItem(object item, bool close)
        {
            base.DeactivateItem(item, close);
            // Deactivating without closing keeps both handlers, so a reactivated item still
            // mirrors changes.
            if (close)
            {
                Model.PropertyChanged -= Model_PropertyChanged;
                DataSampleView.PropertyChanged -= DataSampleView_PropertyChanged;
            }
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == SingleSelectorNormalInfo.StateAttribTypeProperty.Name)
            {
                NotifyOfPropertyChange(() => HelpContextKey);
            }
            else if (e.PropertyName == SingleSelectorNormalInfo.DataSourceRootTypeProperty.Name)
            {
                // For example, switching to SamplingHistory sets IsReadAndWriteAddressDifferent
                // and IsWriteControlEnable to false. VariableAddress and the other empty cases
                // leave the model as it is.
                switch (Model.DataSourceRootType)
                {
                    case DataSourceRootType.VariableAddress:
                        break;
                    case DataSourceRootType.RelativeFilesList:
                        break;
                    case DataSourceRootType.ObtainSampleColumn:
                        break;
                    case DataSourceRootType.AuthorizedAddress:
                        break;
                    case DataSourceRootType.DynamicVariableAddress:
                        break;
                    case DataSourceRootType.RecipeGroupName:
                    case DataSourceRootType.SamplingHistory:
                        Model.IsReadAndWriteAddressDifferent = false;
                        Model.IsWriteControlEnable = false;
                        break;
                    case DataSourceRootType.PicList:
                        Model.IsReadAndWriteAddressDifferent = false;
                        Model.IsWriteControlEnable = false;
                        // PicList additionally hides the recipe device option again, in case it
                        // was turned on since construction.
                        Model.DataSourceAddress.ShowRecipeDevice = false;
                        break;
                }
            }
            else if (e.PropertyName == SingleSelectorNormalInfo.IsEnterAddressProperty.Name)
            {
                //切换地址模型的时候，也要重新处理可见性和数据加载
                Model.CheckRule(SingleSelectorNormalInfo.DataSourceRootTypeProperty);                
            }
            
        }

        private void DataSampleView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DataSampleView.SelectedDataSample))
            {
                // Copies the picker's selected Guid into the model so the chosen sample is saved
                // with the part.
                Model.SampleId = DataSampleView.SelectedDataSample;
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            DataSampleView = IoC.Resolve<DataSampleControlViewModel>();
            // A null model or a missing sample both start the picker at Guid.Empty.
            DataSampleView.SelectedDataSample = Model?.SampleId ?? Guid.Empty;
            // Activating makes the child part of this conductor, so it follows this item's
            // activation and deactivation.
            ActivateItem(DataSampleView);
            
            DataSourceView = IoC.Resolve<RecipeDataSourceSelectorViewModel>();
            DataSourceView.SelectedRecipeId = Model?.RecipeId ?? Guid.Empty;
            ActivateItem(DataSourceView);
            // Removing before adding keeps at most one subscription if OnInitialize runs again on
            // the same child.
            DataSourceView.PropertyChanged -= DataSourceView_PropertyChanged;
            DataSourceView.PropertyChanged += DataSourceView_PropertyChanged;
            // Sets the initial pair of visibility strings from Model.IsEnterAddress.
            ChkEnterAddress();
        }

        private void DataSourceView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DataSourceView.SelectedRecipeId))
            {
                // Mirrors the recipe selected in the picker into Model.RecipeId.
                Model.RecipeId = DataSourceView.SelectedRecipeId;
            }
        }

        public override object GetView(object context = null)
        {
            // A fresh view instance is created on every call.
            return new SingleSelectorNormalView();
        }

        private ObservableCollection<NameValueListBase<DataSourceRootType, string>.NameValuePair> _dataSourceRootTypeList;

        public ObservableCollection<NameValueListBase<DataSourceRootType, string>.NameValuePair> DataSourceRootTypeList
        {
            get { return _dataSourceRootTypeList; }
            set
            {
                if (value == _dataSourceRootTypeList)
                {
                    return;
                }
                _dataSourceRootTypeList = value;
                NotifyOfPropertyChange(() => DataSourceRootTypeList);
            }
        }

        /// <summary>
        /// Maps the list style to a help key: ListingAndCheckBox gives "ListBox", DropDownListing
        /// gives "ComboBox", and any other style gives null.
        /// </summary>
        public string HelpContextKey
        {
            get
            {
                switch (Model.StateAttribType)
                {
                    case StateAttribType.ListingAndCheckBox:
                        return "ListBox";
                    case StateAttribType.DropDownListing:
                        return "ComboBox";
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Visibility is stored as the enum name text, e.g. "Visible" or "Collapsed", rather than
        /// as a Visibility value.
        /// </summary>
        private string _smartAddressVisibility;

        public string SmartAddressVisibility
        {
            get { return _smartAddressVisibility; }
            set
            {
                if (value == _smartAddressVisibility)
                {
                    return;
                }
                _smartAddressVisibility = value;
                NotifyOfPropertyChange(() => SmartAddressVisibility);
            }
        }

        private string _dataSourceVisibility;

        public string DataSourceVisibility
        {
            get { return _dataSourceVisibility; }
            set
            {
                if (value == _dataSourceVisibility)
                {
                    return;
                }
                _dataSourceVisibility = value;
                NotifyOfPropertyChange(() => DataSourceVisibility);
            }
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Locating is deferred to the helper, which works with this view model and its
            // attached view.
            return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
        }

        #region Data Address
        /// <summary>
        /// The two strings are always opposite: IsEnterAddress true gives SmartAddressVisibility
        /// "Visible" and DataSourceVisibility "Collapsed", and false gives the reverse.
        /// </summary>
        public void ChkEnterAddress()
        {
            SmartAddressVisibility = Model.IsEnterAddress ? Visibility.Visible.ToString() : Visibility.Collapsed.ToString();
            DataSourceVisibility = Model.IsEnterAddress ? Visibility.Collapsed.ToString() : Visibility.Visible.ToString();
        }
        #endregion
    }
}
