/*
 * CSLA business object holding a numeric part's offset settings: an enable flag, an offset type
 * and a byte offset value. It loads the type and value from an OffsetDto inside
 * BypassPropertyChecks and copies them back into a new OffsetDto with SaveTo.
 */
using System;
using Csla;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Models.Common;
using Newtonsoft.Json;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Offset
{
    /// <summary>
    /// 倍乘和偏移方式偏移数据part
    /// </summary>
    [Serializable]
    public class OffsetData : ReversableBusinessBase<OffsetData>
    {
        #region Csla

        /// <summary>
        /// Registered CSLA property; like the others it is reached only through GetProperty and
        /// SetProperty.
        /// </summary>
        public static readonly PropertyInfo<bool> UseOffsetProperty =
            RegisterProperty<bool>(c => c.UseOffset);

        /// <summary>
        /// 是否使用偏移量
        /// </summary>
        public bool UseOffset
        {
            get { return GetProperty(UseOffsetProperty); }
            set { SetProperty(UseOffsetProperty, value); }
        }

        public static readonly PropertyInfo<OffSetType> OffSetValueTypeProperty =
            RegisterProperty<OffSetType>(c => c.OffSetValueType);

        /// <summary>
        /// 偏移量类型
        /// </summary>
        public OffSetType OffSetValueType
        {
            get { return GetProperty(OffSetValueTypeProperty); }
            set { SetProperty(OffSetValueTypeProperty, value); }
        }

        /// <summary>
        /// Stored as a byte, so the offset value is limited to 0 through 255.
        /// </summary>
        public static readonly PropertyInfo<byte> OffSetValueProperty =
            RegisterProperty<byte>(c => c.OffSetValue);

        /// <summary>
        /// 偏移量值
        /// </summary>
        public byte OffSetValue
        {
            get { return GetProperty(OffSetValueProperty); }
            set { SetProperty(OffSetValueProperty, value); }
        }

        #endregion

        /// <summary>
        /// The dto must not be null. The type is converted with FromDto, while the value is copied
        /// as is.
        /// </summary>
        public OffsetData(OffsetDto dto)
        {
            using (BypassPropertyChecks)
            {
                // UseOffset is not taken from the dto, so a loaded object keeps its default of
                // false.
                OffSetValueType = dto.OffSetValueType.FromDto();
                OffSetValue = dto.OffSetValue;
            }
        }

        /// <summary>
        /// Writes back only the offset type, converted with ToDto, and the raw value; a fresh dto
        /// is built on each call.
        /// </summary>
        public OffsetDto SaveTo()
        {
            return new OffsetDto
            {
                OffSetValueType = OffSetValueType.ToDto(),
                OffSetValue = OffSetValue,
            };
        }
    }
}
