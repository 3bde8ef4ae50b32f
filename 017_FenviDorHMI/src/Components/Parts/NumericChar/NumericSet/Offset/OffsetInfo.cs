/*
 * Wraps an OffsetData record as a CSLA business object with two editable properties: the offset
 * type and a byte offset value. Load keeps the record in Data and copies both of its fields into
 * the registered properties. The properties show the record's values only after Load has been
 * called.
 */
using System;

using Csla;

using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Offset;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Offset
{
    /// <summary>
    /// 补码缩小交互类
    /// </summary>
    public class OffsetInfo : DataModelBase<OffsetInfo, OffsetData>
    {
        #region 属性
        /// <summary>
        /// 补码类型
        /// </summary>
        public OffSetType OffSetValueType
        {
            get { return GetProperty(OffSetValueTypeProperty); }
            set { SetProperty(OffSetValueTypeProperty, value); }
        }

        /// <summary>
        /// 补齐方法
        /// </summary>
        public byte OffSetValue
        {
            get { return GetProperty(OffSetValueProperty); }
            set { SetProperty(OffSetValueProperty, value); }
        }
        #endregion

        #region 属性定义

        /// <summary>
        /// 源
        /// </summary>
        public static readonly PropertyInfo<OffSetType> OffSetValueTypeProperty
            = RegisterProperty<OffSetType>(c => c.OffSetValueType);

        /// <summary>
        /// 参数数据位
        /// </summary>
        public static readonly PropertyInfo<byte> OffSetValueProperty
            = RegisterProperty<byte>(c => c.OffSetValue);

        #endregion

        /// <summary>
        /// Returns the same instance, so a caller can resolve or construct the object and load it
        /// in one expression.
        /// </summary>
        public OffsetInfo Load(OffsetData data)
        {
            // A null record throws ArgumentNullException before Data or either property is
            // changed.
            Data = data
                ?? throw new ArgumentNullException("data");

            // The copy runs inside BypassPropertyChecks, so loading stored values does not run
            // authorization or business rules on the two properties.
            using (BypassPropertyChecks)
            {
                OffSetValue = data.OffSetValue;
                OffSetValueType = data.OffSetValueType;
            }

            return this;
        }
    }
}
