/*
 * Holds how a keyboard is shown, chosen by KeyMode, and whether a custom pop-up keyboard setting
 * applies, converting to and from KeyBoardConfigDto and exposing the data through IKeyBoradConfig.
 * Two optional children follow the two choices: BitControlAddress is loaded and saved only in
 * BitControl mode, and KeyBoardSetting only when UsePopKeyBoard is Yes.
 * KeyBoardConfigLocationManager lets the locating machinery reach the bit address through the
 * KeyBoardConfigLocationTable.BitControlAddress frame, but only while the mode is BitControl.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.KeyBoardSetting;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using IKeyBoradConfig = FenviDor.Hmi.Components.Parts.Recipe.Normal.IKeyBoradConfig;

namespace FenviDor.Hmi.Models.Components.Common.Keyboard
{
    /// <summary>
    /// 键盘配置类
    /// </summary>
    [Serializable]
    public class KeyboardConfigData : ReversableBusinessBase<KeyboardConfigData>, IKeyBoradConfig
    {
        #region Properties
        /// <summary>
        /// 获取属性-键盘使用方式
        /// 定义键盘使用的方式：1按下时弹出键盘弹起时隐藏 2 绑定位地址显示和隐藏 
        /// </summary>
        public static readonly PropertyInfo<KeyMode> KeyModeProperty =
            RegisterProperty<KeyMode>(c => c.KeyMode);

        /// <summary>
        /// 获取属性-键盘使用方式
        /// 定义键盘使用的方式：1按下时弹出键盘弹起时隐藏 2 绑定位地址显示和隐藏 
        /// </summary>
        public new KeyMode KeyMode
        {
            get { return GetProperty(KeyModeProperty); }
            set { SetProperty(KeyModeProperty, value); }
        }

        /// <summary>
        /// 获取属性-键盘的显示和隐藏位地址
        /// </summary>
        public static readonly PropertyInfo<AddressData> BitControlAddressProperty =
            RegisterProperty<AddressData>(c => c.BitControlAddress, RelationshipTypes.Child);

        /// <summary>
        /// 获取属性-键盘的显示和隐藏位地址
        /// </summary>
        public new AddressData BitControlAddress
        {
            get { return GetProperty(BitControlAddressProperty); }
            set { SetProperty(BitControlAddressProperty, value); }
        }

        /// <summary>
        /// 获取属性-使用自定义弹出键盘设置
        /// </summary>
        public static readonly PropertyInfo<SettingPopKey> UsePopKeyBoardProperty =
            RegisterProperty<SettingPopKey>(c => c.UsePopKeyBoard);

        /// <summary>
        /// 获取属性-使用自定义弹出键盘设置
        /// </summary>
        public new SettingPopKey UsePopKeyBoard
        {
            get { return GetProperty(UsePopKeyBoardProperty); }
            set { SetProperty(UsePopKeyBoardProperty, value); }
        }

        /// <summary>
        /// 获取属性-键盘弹出位置
        /// </summary>
        public static readonly PropertyInfo<KeyBoardSettingData> KeyBoardSettingProperty =
            RegisterProperty<KeyBoardSettingData>(c => c.KeyBoardSetting, RelationshipTypes.Child);

        /// <summary>
        /// 获取属性-键盘弹出位置
        /// </summary>
        public new KeyBoardSettingData KeyBoardSetting
        {
            get { return GetProperty(KeyBoardSettingProperty); }
            set { SetProperty(KeyBoardSettingProperty, value); }
        }

        /// <summary>
        /// 获取属性-键盘弹出位置
        /// </summary>
        IKeyBoardSetting IKeyBoradConfig.KeyBoardSetting
        {
            // The explicit interface members hand out the same child objects typed as
            // IKeyBoardSetting and INewAddress. They stay null when the DTO constructor did not
            // load them.
            get { return KeyBoardSetting; }
        }

        /// <summary>
        /// 获取属性-键盘的显示和隐藏位地址
        /// </summary>
        Hmi.Address.INewAddress IKeyBoradConfig.BitControlAddress
        {
            get { return BitControlAddress; }
        }
        
        #endregion

        #region Constructor

        public KeyboardConfigData([NotNull] KeyBoardConfigDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException("dto");

            using (BypassPropertyChecks)
            {
                KeyMode = dto.KeyMode.FromDto();
                // The address child is built only in BitControl mode; in other modes
                // BitControlAddress is not assigned and keeps its default.
                if (dto.KeyMode == KeyModeDto.BitControl)
                    BitControlAddress = new AddressData(dto.BitControlAddress);
                UsePopKeyBoard = dto.UsePopKeyBoard.FromDto();
                // Likewise, the pop-up setting is built only for Yes. In that case
                // KeyBoardSettingData's constructor throws ArgumentNullException if the DTO
                // carries no KeyBoardSetting.
                if (dto.UsePopKeyBoard == SettingPopKeyDto.Yes)
                    KeyBoardSetting = new KeyBoardSettingData(dto.KeyBoardSetting);
            }
        }

        #endregion

        #region SaveTo

        /// <summary>
        /// 模型保存数据方法
        /// </summary>
        public KeyBoardConfigDto SaveTo()
        {
            // Mirrors the constructor: the two mode fields are always written, and each child only
            // for its mode. SaveTo is called on each child without a null check, so
            // BitControlAddress must be set while KeyMode is BitControl, and KeyBoardSetting while
            // UsePopKeyBoard is Yes. Example: KeyMode BitControl with UsePopKeyBoard No yields a
            // DTO with the address and no keyboard setting.
            var dto = new KeyBoardConfigDto
            {
                KeyMode = KeyMode.ToDto(),
                UsePopKeyBoard = UsePopKeyBoard.ToDto(),
            };
            if (KeyMode == KeyMode.BitControl)
            {
                dto.BitControlAddress = BitControlAddress.SaveTo();
            }
            if (UsePopKeyBoard == SettingPopKey.Yes)
            {
                dto.KeyBoardSetting = KeyBoardSetting.SaveTo();
            }
            return dto;
        }
        #endregion
    }

    #region LocationTable

    public class KeyBoardConfigLocationManager : LocationManager
    {
        private readonly IKeyBoradConfig _model;

        public KeyBoardConfigLocationManager(IKeyBoradConfig model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// Unlike InvalidInputLocationManager, an empty context counts as found: it returns true
        /// without calling getData. Otherwise one frame is consumed, and only BitControlAddress is
        /// recognized; any other frame raises NotRecognizedLocationFrameException.
        /// </summary>
        protected override bool GetDataCore([NotNull]LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");

            if(!locatingContext.HasFrame)
                return true;

            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame==KeyBoardConfigLocationTable.BitControlAddress)
            {
                // Outside BitControl mode the lookup returns false. In BitControl mode, if this
                // was the final frame, the wrapped address goes to getData and true is returned;
                // further frames are resolved inside the address by AddressLocationManager.
                if (_model.KeyMode == KeyMode.BitControl)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                            getData(new NewAddressToWriteableAddressAdapter(_model.BitControlAddress));
                        return true;
                    }

                    return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.BitControlAddress))
                        .TryGetData(locatingContext, getData);
                }
                return false;
            }
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }

    public class KeyBoardConfigLocationTable
    {
        public static IdentityLocationFrame BitControlAddress
        {
            // Each access returns a new frame named BitControlAddress, and GetDataCore compares
            // the dequeued frame against it with ==.
            get { return  new IdentityLocationFrame("BitControlAddress");}
        }
    }
    #endregion
}
