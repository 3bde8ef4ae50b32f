/*
 * Stores where a custom pop-up keyboard appears and which numeric and character keyboards it uses,
 * converting to and from KeyBoardSettingDto. The position mode decides which position fields
 * matter. General keeps only the pop position next to the key, and Assigned keeps only the X and Y
 * coordinates. The constructor and SaveTo apply the same rule, so unused fields are neither loaded
 * nor saved. The keyboard ids are copied in every mode.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.KeyBoardSetting;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Common.Keyboard
{
    /// <summary>
    /// 键盘配置类
    /// </summary>
    [Serializable]
    public class KeyBoardSettingData : ReversableBusinessBase<KeyBoardSettingData>,IKeyBoardSetting
    {
        #region Properties
        /// <summary>
        /// 获取属性-自定义键盘弹出位置
        /// </summary>
        public static readonly PropertyInfo<SettingKeyPosition> KeyBoardPositionProperty =
            RegisterProperty<SettingKeyPosition>(c => c.KeyBoardPosition);

        /// <summary>
        /// 获取属性-自定义键盘弹出位置
        /// </summary>
        public new SettingKeyPosition KeyBoardPosition
        {
            // Like the other properties here, the value lives in the managed field registered
            // above and is read and written only through GetProperty and SetProperty.
            get { return GetProperty(KeyBoardPositionProperty); }
            set { SetProperty(KeyBoardPositionProperty, value); }
        }

        /// <summary>
        /// 获取属性-按键附近的弹出位置
        /// </summary>
        public static readonly PropertyInfo<KeyPopPosition> KeyPopPositionProperty =
            RegisterProperty<KeyPopPosition>(c => c.KeyPopPosition);

        /// <summary>
        /// 获取属性-按键附近的弹出位置
        /// </summary>
        public new KeyPopPosition KeyPopPosition
        {
            get { return GetProperty(KeyPopPositionProperty); }
            set { SetProperty(KeyPopPositionProperty, value); }
        }

        /// <summary>
        /// 获取属性-指定位置
        /// X坐标
        /// </summary>
        public static readonly PropertyInfo<int> AssignedXPositionProperty =
            RegisterProperty<int>(c => c.AssignedXPosition);

        /// <summary>
        /// 获取属性-指定位置
        /// X坐标
        /// </summary>
        public new int AssignedXPosition
        {
            get { return GetProperty(AssignedXPositionProperty); }
            set { SetProperty(AssignedXPositionProperty, value); }
        }

        /// <summary>
        /// 获取属性-指定位置
        /// Y坐标
        /// </summary>
        public static readonly PropertyInfo<int> AssignedYPositionProperty =
            RegisterProperty<int>(c => c.AssignedYPosition);

        /// <summary>
        /// 获取属性-指定位置
        /// Y坐标
        /// </summary>
        public new int AssignedYPosition
        {
            get { return GetProperty(AssignedYPositionProperty); }
            set { SetProperty(AssignedYPositionProperty, value); }
        }

        /// <summary>
        /// 获取属性-使用数值键盘Id
        /// </summary>
        public static readonly PropertyInfo<Guid> NumberKeyBoardIdProperty =
            RegisterProperty<Guid>(c => c.NumberKeyBoardId);

        /// <summary>
        /// 获取属性-使用数值键盘Id
        /// </summary>
        public new Guid NumberKeyBoardId
        {
            get { return GetProperty(NumberKeyBoardIdProperty); }
            set { SetProperty(NumberKeyBoardIdProperty, value); }
        }

        /// <summary>
        /// 获取属性-使用字母键盘Id
        /// </summary>
        public static readonly PropertyInfo<Guid> CharKeyBoardIdProperty =
            RegisterProperty<Guid>(c => c.CharKeyBoardId);

        /// <summary>
        /// 获取属性-使用字母键盘Id
        /// </summary>
        public new Guid CharKeyBoardId
        {
            get { return GetProperty(CharKeyBoardIdProperty); }
            set { SetProperty(CharKeyBoardIdProperty, value); }
        }
        #endregion

        #region Constructor

        public KeyBoardSettingData([NotNull]KeyBoardSettingDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException("dto");

            using (BypassPropertyChecks)
            {
                // The mode is converted first and then drives the branch below.
                KeyBoardPosition = dto.KeyBoardPosition.FromDto();
                // The branch tests the DTO enum rather than the converted KeyBoardPosition. For
                // any mode other than General or Assigned, neither KeyPopPosition nor the
                // coordinates are read, so they keep their registered defaults (zero for the two
                // ints).
                if (dto.KeyBoardPosition == SettingKeyPositionDto.General)
                    KeyPopPosition =dto.KeyPopPosition.FromDto();
                else if (dto.KeyBoardPosition == SettingKeyPositionDto.Assigned)
                {
                    // The coordinates are taken as given; no range check is made here.
                    AssignedXPosition = dto.AssignedXPosition;
                    AssignedYPosition = dto.AssignedYPosition;
                }
                // The ids are copied regardless of position mode, and an empty Guid passes through
                // unchanged.
                NumberKeyBoardId = dto.NumberKeyBoardId;
                CharKeyBoardId = dto.CharKeyBoardId;
            }
        }

        #endregion

        #region SaveTo

        /// <summary>
        /// 模型保存数据方法
        /// </summary>
        public KeyBoardSettingDto SaveTo()
        {
            // Builds the DTO with the mode and both ids first, then fills in only the fields that
            // mode uses; fields for the other mode stay at the DTO's own defaults. Example:
            // Assigned with X=120 and Y=40 produces a DTO carrying 120 and 40 with KeyPopPosition
            // left untouched, and reading that DTO back restores the same X and Y.
            var dto = new KeyBoardSettingDto
            {
                KeyBoardPosition = KeyBoardPosition.ToDto(),
                NumberKeyBoardId = NumberKeyBoardId,
                CharKeyBoardId = CharKeyBoardId,
            };
            if (KeyBoardPosition == SettingKeyPosition.General)
            {
                dto.KeyPopPosition = KeyPopPosition.ToDto();
            }
            else if (KeyBoardPosition == SettingKeyPosition.Assigned)
            {
                dto.AssignedXPosition = AssignedXPosition;
                dto.AssignedYPosition = AssignedYPosition;
            }
            return dto;
        }
        #endregion
    }
}
