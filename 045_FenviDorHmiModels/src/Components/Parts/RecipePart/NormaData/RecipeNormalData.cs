/*
 * Holds the editable normal settings of a recipe part as a CSLA business object. It has four child
 * objects (browse mode, keyboard config, show-data config and data-source address), plus a
 * visibility string and an address-entry flag. It is built either with defaults or from a
 * RecipeNormalDto, and SaveTo builds a new DTO from the current children, so data goes in through
 * a constructor and back out through SaveTo. The explicit IRecipeNormalSetting members hand out
 * the browse-mode and keyboard children under their interface types, which is how
 * RecipeNormalLocationManager reaches them.
 */
using System;
using System.Windows;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Models.Components.Common.Keyboard;

namespace FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData
{
    [Serializable]
    public class RecipeNormalData : ReversableBusinessBase<RecipeNormalData>, IRecipeNormalSetting
    {
        /// <summary>
        /// Registering with RelationshipTypes.Child marks the value as a child object managed by
        /// this parent rather than a plain field value.
        /// </summary>
        public static readonly PropertyInfo<BrowseModeData> BrowseModeProperty =
            RegisterProperty<BrowseModeData>(c => c.BrowseMode, RelationshipTypes.Child);

        public BrowseModeData BrowseMode
        {
            get { return GetProperty(BrowseModeProperty); }
            set { SetProperty(BrowseModeProperty, value); }
        }

        public static readonly PropertyInfo<KeyboardConfigData> KeyBoardConfigProperty =
            RegisterProperty<KeyboardConfigData>(c => c.KeyBoardConfig, RelationshipTypes.Child);

        public KeyboardConfigData KeyBoardConfig
        {
            get { return GetProperty(KeyBoardConfigProperty); }
            set { SetProperty(KeyBoardConfigProperty, value); }
        }

        /// <summary>
        /// The explicit interface member returns the same BrowseMode child, typed as IBrowseMode
        /// for callers that only hold the interface.
        /// </summary>
        IBrowseMode IRecipeNormalSetting.BrowseModel
        {
            get { return BrowseMode; }
        }

        IKeyBoradConfig IRecipeNormalSetting.KeyBoradConfig
        {
            get { return KeyBoardConfig; }
        }

        public static readonly PropertyInfo<ShowModelData> ShowDataConfigProperty =
            RegisterProperty<ShowModelData>(c => c.ShowDataConfig, RelationshipTypes.Child);

        public ShowModelData ShowDataConfig
        {
            get { return GetProperty(ShowDataConfigProperty); }
            set { SetProperty(ShowDataConfigProperty, value); }
        }

        public static readonly PropertyInfo<AddressData> DataSourceAddressProperty =
            RegisterProperty<AddressData>(c => c.DataSourceAddress, RelationshipTypes.Child);

        public AddressData DataSourceAddress
        {
            get { return GetProperty(DataSourceAddressProperty); }
            set { SetProperty(DataSourceAddressProperty, value); }
        }

        /// <summary>
        /// Stores a Visibility enum name as text. The default constructor puts "Collapsed" here,
        /// and the DTO constructor copies whatever string the DTO carries.
        /// </summary>
        public static readonly PropertyInfo<string> CheckbokVisibleProperty =
            RegisterProperty<string>(c => c.CheckbokVisible);

        public string CheckbokVisible
        {
            get { return GetProperty(CheckbokVisibleProperty); }
            set { SetProperty(CheckbokVisibleProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsEnterAddressProperty =
            RegisterProperty<bool>(c => c.IsEnterAddress);

        public bool IsEnterAddress
        {
            get { return GetProperty(IsEnterAddressProperty); }

            set { SetProperty(IsEnterAddressProperty, value); }
        }

        /// <summary>
        /// Assigns every child, so SaveTo never meets a null child on a new object. These
        /// assignments go through normal SetProperty, unlike the BypassPropertyChecks block in the
        /// DTO constructor.
        /// </summary>
        public RecipeNormalData()
        {
            BrowseMode = new BrowseModeData(FenviDor.Components.Common.BrowseMode.BrowseModeDto.Default());
            KeyBoardConfig = new KeyboardConfigData(new FenviDor.Components.Common.KeyBoardSetting.KeyBoardConfigDto
            {
                KeyBoardSetting = new FenviDor.Components.Common.KeyBoardSetting.KeyBoardSettingDto(),
                KeyMode = FenviDor.Components.Parts.NumericCharPart.KeyModeDto.TouchControl
            });
            ShowDataConfig = new ShowModelData(new FenviDor.Components.Common.BrowseMode.ShowModelDataDto());
            DataSourceAddress = new AddressData(new AddressDto() { AddressType = FenviDor.Models.HMI.AddressTypeDto.Number });
            // Visibility.Collapsed.ToString() yields "Collapsed", so the field holds the enum
            // name, not a bool.
            CheckbokVisible = Visibility.Collapsed.ToString();
            IsEnterAddress = false;
        }

        public RecipeNormalData([NotNull] FenviDor.Components.Parts.RecipePart.RecipeNormalDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            // BypassPropertyChecks skips CSLA's authorization and rule checks while the loaded
            // values are assigned.
            using (BypassPropertyChecks)
            {
                BrowseMode = new BrowseModeData(dto.BrowseMode);
                KeyBoardConfig = new KeyboardConfigData(dto.KeyBoardConfig);
                ShowDataConfig = new ShowModelData(dto.ShowDataConfig);
                // A DTO without an address gets the same numeric-type default as the parameterless
                // constructor. The default is written onto the passed dto itself, so the caller's
                // object changes too.
                if (dto.DataSourceAddress == null)
                {
                    dto.DataSourceAddress = new AddressDto() { AddressType = FenviDor.Models.HMI.AddressTypeDto.Number };
                }
                DataSourceAddress = new AddressData(dto.DataSourceAddress);
                CheckbokVisible = dto.CheckbokVisible;
                IsEnterAddress = dto.IsEnterAddress;
            }
        }

        /// <summary>
        /// Each child serialises itself through its own SaveTo, and the two plain values are copied
        /// as they are. The result is a new DTO that the DTO constructor can load again.
        /// </summary>
        public FenviDor.Components.Parts.RecipePart.RecipeNormalDto SaveTo()
        {
            return new FenviDor.Components.Parts.RecipePart.RecipeNormalDto
            {
                BrowseMode = BrowseMode.SaveTo(),
                KeyBoardConfig = KeyBoardConfig.SaveTo(),
                ShowDataConfig = ShowDataConfig.SaveTo(),
                DataSourceAddress = DataSourceAddress.SaveTo(),
                CheckbokVisible = CheckbokVisible,
                IsEnterAddress = IsEnterAddress
            };
        }
    }
}
