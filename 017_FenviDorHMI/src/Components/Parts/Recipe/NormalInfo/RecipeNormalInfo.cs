/*
 * Wraps a recipe display's normal settings in an editable model. Load copies a RecipeNormalData
 * into four child models: browse mode, keyboard configuration, display settings and the
 * data-source address. Each child is obtained from the dependency resolver and loaded from the
 * matching part of the data. Load must run before the other members are used, because Data and the
 * properties are empty until then. UpdateHiddenAddressOccupiedWords then reads the parent
 * RecipeDisplayInfo's item list and sizes the browse mode's hidden register at one bit per used
 * item.
 */
using Csla;
using Csla.Core;
using Csla.Reflection;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.BrowserMode;
using FenviDor.Hmi.Components.Common.Keyboard;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;
using System;
using System.Linq;
using System.Windows;
using FenviDor.Components.Parts.RecipePart;
using System.Linq;

namespace FenviDor.Hmi.Components.Parts.Recipe.NormalInfo
{
    public class RecipeNormalInfo : DataModelBase<RecipeNormalInfo, RecipeNormalData>, IRecipeNormalSetting
    {
        /// <summary>
        /// Supplies the child model instances created during Load; the constructor rejects null, so
        /// this is always set.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        public BrowseModeInfo BrowseMode
        {
            get => GetProperty(BrowseModeProperty);
            set => SetProperty(BrowseModeProperty, value);
        }

        public KeyboardConfigInfo KeyBoardConfig
        {
            get => GetProperty(KeyBoardConfigProperty);
            set => SetProperty(KeyBoardConfigProperty, value);
        }

        public ShowModelInfo ShowInfoConfig
        {
            get => GetProperty(ShowInfoConfigProperty);
            set => SetProperty(ShowInfoConfigProperty, value);
        }

        public string CheckbokVisible
        {
            get { return GetProperty(CheckbokVisibleProperty); }
            set { SetProperty(CheckbokVisibleProperty, value); }
        }

        public bool IsEnterAddress
        {
            get { return GetProperty(IsEnterAddressProperty); }
            set { SetProperty(IsEnterAddressProperty, value); }
        }

        // 配方显示控件触发地址
        public NewAddressInfo DataSourceAddress
        {
            get => GetProperty(DataSourceAddressProperty);
            set => SetProperty(DataSourceAddressProperty, value);
        }

        /// <summary>
        /// These explicit interface members expose the concrete child models under the interface's
        /// own names and types.
        /// </summary>
        IBrowseMode IRecipeNormalSetting.BrowseModel => BrowseMode;
        IKeyBoradConfig IRecipeNormalSetting.KeyBoradConfig => KeyBoardConfig;

        public RecipeNormalInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }


        public RecipeNormalInfo Load(
            [NotNull]RecipeNormalData data,
            [NotNull]IDeviceService deviceService,
            [NotNull]IAddressLabelService addressLabelService)
        {
            // Data is assigned first, so UpdateHiddenAddressOccupiedWords can reach its parent
            // later; a null argument throws before any property is set.
            Data = data ?? throw new ArgumentNullException(nameof(data));

            // Properties are set with CSLA's authorization and business-rule checks suspended, so
            // loading stored values does not run validation on each assignment.
            using (BypassPropertyChecks)
            {
                BrowseMode = _resolver.Resolve<BrowseModeInfo>()
                    .Load(data.BrowseMode, deviceService, addressLabelService);

                KeyBoardConfig = _resolver.Resolve<KeyboardConfigInfo>()
                    .Load(data.KeyBoardConfig, deviceService, addressLabelService);

                ShowInfoConfig = _resolver.Resolve<ShowModelInfo>()
                    .Load(data.ShowDataConfig, deviceService, addressLabelService);

                // The address is loaded under the UInt32 case, then pinned to one Word whose data
                // type the user cannot change, whatever the stored data held.
                DataSourceAddress =
                    _resolver.Resolve<NewAddressInfo>().Load(data.DataSourceAddress,
                        deviceService, addressLabelService, DataTypeCase.UInt32);
                DataSourceAddress.IsDataTypeEditable = false;
                DataSourceAddress.OccupiedWord = 1;
                DataSourceAddress.DataType = DataType.Word;

                CheckbokVisible = data.CheckbokVisible;
                IsEnterAddress = data.IsEnterAddress;
                // The value kept depends only on IsEnterAddress: true gives "Visible" and false
                // gives "Collapsed".
                if (IsEnterAddress)
                    CheckbokVisible = Visibility.Visible.ToString();
                else
                    CheckbokVisible = Visibility.Collapsed.ToString();
            }

            // Returning the instance lets callers chain Resolve and Load in one expression, as
            // this method does for its own children.
            return this;
        }

        /// <summary>
        /// 更新隐藏成员占用字数
        /// </summary>
        public void UpdateHiddenAddressOccupiedWords()
        {
            IHmiProject project = HmiServices.ProjectService.CurrentProject;

            RecipeDisplayInfo recipe = Data.Parent as RecipeDisplayInfo;

            // Does nothing unless a project is open, the browse mode uses a hidden register with
            // an address, and the parent RecipeDisplayInfo has an item list.
            if (project == null
                || BrowseMode.HiddenAddress == null
                || BrowseMode.UseHiddenReg == false
                || recipe?.RecipeSetting?.RecipeItemSettingList == null)
                return;
            // Each used item takes one bit and a word holds 16, so the count is rounded up to
            // whole words: 16 used items give 1 word, 17 give 2, and none give 0.
            int tempAddress = recipe.RecipeSetting.RecipeItemSettingList.Count(p => p.IsUse);
            BrowseMode.HiddenAddress.OccupiedWord = tempAddress % 16 == 0 ? tempAddress / 16 : (tempAddress / 16) + 1;
        }

        /// <summary>
        /// The four properties registered as Child are handled by CSLA as child objects of this
        /// model; CheckbokVisible and IsEnterAddress are plain values.
        /// </summary>
        public static readonly PropertyInfo<BrowseModeInfo> BrowseModeProperty = RegisterProperty<BrowseModeInfo>(c => c.BrowseMode, RelationshipTypes.Child);
        public static readonly PropertyInfo<KeyboardConfigInfo> KeyBoardConfigProperty = RegisterProperty<KeyboardConfigInfo>(c => c.KeyBoardConfig, RelationshipTypes.Child);
        public static readonly PropertyInfo<ShowModelInfo> ShowInfoConfigProperty = RegisterProperty<ShowModelInfo>(c => c.ShowInfoConfig, RelationshipTypes.Child);
        public static readonly PropertyInfo<string> CheckbokVisibleProperty = RegisterProperty<string>(c => c.CheckbokVisible);
        public static readonly PropertyInfo<bool> IsEnterAddressProperty = RegisterProperty<bool>(c => c.IsEnterAddress);
        public static readonly PropertyInfo<NewAddressInfo> DataSourceAddressProperty = RegisterProperty<NewAddressInfo>(c => c.DataSourceAddress, RelationshipTypes.Child);
    }
}
