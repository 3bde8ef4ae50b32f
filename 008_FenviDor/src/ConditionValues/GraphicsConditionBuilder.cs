/*
 * Turns two kinds of condition settings into ConditionPacket objects: graphics condition settings
 * through BuildConditionData and logic condition items through BuildLogicConditionData. Each
 * builder starts a new packet and ORs a relation flag into DVe3gNVSft. It then fills the address
 * binding jXf38mYMRR and the compare value osG3rB6ujx, depending on whether the condition is
 * bit-based or word-based. Bit conditions go to private fill helpers that add more flag bits and
 * store a number typed to the address's data type, while word conditions hand the value to
 * ValueWriter. The components, output, isCache and screenAddress arguments pass through unchanged
 * to the address and value helpers.
 */
using System;
using Addressing;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using Protocol;
using Writers;

namespace ConditionValues
{
    internal static class GraphicsConditionBuilder
    {
        /// <summary>
        /// Input must be a GraphicsConditionSettingModel, because the as-cast gives null for any
        /// other type and the LogicType read then throws. For example, an Or bit condition ends
        /// with DVe3gNVSft holding 8 | 1280 = 1288, and any other logic type holds 4 | 1280 = 1284.
        /// </summary>
        public static ConditionPacket BuildConditionData(this object input, object components, object output, object isCache, object screenAddress)
        {
            var graphicsConditionSettingModel = (input as GraphicsConditionSettingModel);

            var ovci = new ConditionPacket();
            if (graphicsConditionSettingModel.LogicType == LogicType.Or)
                ovci.DVe3gNVSft = ovci.DVe3gNVSft | 8;
            else
                ovci.DVe3gNVSft = ovci.DVe3gNVSft | 4;

            // ConditionModel values other than Bit and Word return a packet with only the relation
            // flag set and no address.
            switch (graphicsConditionSettingModel.ConditionModel)
            {
                case AddressType.Bit:
                    FillGraphicsCondition(components, input, ovci, output, isCache, screenAddress);
                    break;
                case AddressType.Word:
                    // Graphics word addresses are bound with EydeORtg1x, whereas logic items use
                    // p8PewGoNxn. The value is written by ip56DNyC2m using the word address's own
                    // DataType.
                    ovci.jXf38mYMRR = AddressBindingFactory.EydeORtg1x(graphicsConditionSettingModel.WordAddressInfo, components, output, isCache, screenAddress);
                    ValueWriter.ip56DNyC2m(graphicsConditionSettingModel.ConditionValue, ovci, graphicsConditionSettingModel.WordAddressInfo.DataType, components, output, isCache, screenAddress);
                    break;
            }
            return ovci;
        }

        private static void FillGraphicsCondition(object components, object input, ConditionPacket ovci, object output, object isCache, object screenAddress)
        {
            var graphicsConditionSettingModel = (input as GraphicsConditionSettingModel);

            // Bit conditions add 1280 (256 + 1024) on top of the relation flag set by the caller,
            // before the address is bound.
            ovci.DVe3gNVSft = ovci.DVe3gNVSft | 1280;
            ovci.jXf38mYMRR = AddressBindingFactory.EydeORtg1x(graphicsConditionSettingModel.BitAddressInfo, components, output, isCache, screenAddress);
            // Uint16 and Bcd16 share UInt16, and Uint32 and Bcd32 share UInt32. The switch has no
            // default, so an unlisted data type leaves osG3rB6ujx untouched.
            switch (graphicsConditionSettingModel.BitAddressInfo.DataType)
            {
                case DataType.Uint16:
                case DataType.Bcd16:
                    ovci.osG3rB6ujx = Convert.ToUInt16(graphicsConditionSettingModel.IsConditionOn);
                    break;
                case DataType.Int16:
                    ovci.osG3rB6ujx = Convert.ToInt16(graphicsConditionSettingModel.IsConditionOn);
                    break;
                case DataType.Uint32:
                case DataType.Bcd32:
                    ovci.osG3rB6ujx = Convert.ToUInt32(graphicsConditionSettingModel.IsConditionOn);
                    break;
                case DataType.Int32:
                    ovci.osG3rB6ujx = Convert.ToInt32(graphicsConditionSettingModel.IsConditionOn);
                    break;
                case DataType.Float:
                    ovci.osG3rB6ujx = Convert.ToSingle(graphicsConditionSettingModel.IsConditionOn);
                    break;
                case DataType.Double:
                    ovci.osG3rB6ujx = Convert.ToDouble(graphicsConditionSettingModel.IsConditionOn);
                    break;
            }
        }

        /// <summary>
        /// Input must be a LogicConditionItemData. RelationOr sets flag 8, and any other relation
        /// sets 4.
        /// </summary>
        public static ConditionPacket BuildLogicConditionData(this object input, object components, object output, object isCache, object screenAddress)
        {
            var ovci = new ConditionPacket();

            var logicConditionItemData = input as LogicConditionItemData;
            if (logicConditionItemData.LogicRelation == RelationshipType.RelationOr)
                ovci.DVe3gNVSft = ovci.DVe3gNVSft | 8;
            else
                ovci.DVe3gNVSft = ovci.DVe3gNVSft | 4;

            switch (logicConditionItemData.LogicCondition)
            {
                case LogicConditionType.BitStatus:
                    FillBitCondition(components, input, ovci, output, isCache, screenAddress);
                    break;
                case LogicConditionType.WordStatus:
                    // A missing WordLogic leaves jXf38mYMRR null and writes no value instead of
                    // throwing.
                    var wordLogic = logicConditionItemData.WordLogic;
                    ovci.jXf38mYMRR = null == wordLogic ? null : AddressBindingFactory.p8PewGoNxn(wordLogic.Address, components, output, isCache, screenAddress);
                    if (null != wordLogic)
                    {
                        // When the address carries no DataType, the value is written as Int32.
                        DataType? dataType = wordLogic.Address.DataType;
                        ValueWriter.vap6bkkQ7o(wordLogic.WordCondition, ovci, dataType ?? DataType.Int32, components, output, isCache, screenAddress);
                    }
                    break;
            }
            return ovci;
        }

        #region 位状态条件
        private static void FillBitCondition(object components, object input, ConditionPacket ovci, object output, object isCache, object screenAddress)
        {
            var logicConditionItemData = input as LogicConditionItemData;

            // The 1280 flag is set before the null check, so an item without BitLogic still
            // returns marked as a bit condition, with no address or value.
            ovci.DVe3gNVSft = ovci.DVe3gNVSft | 1280;
            var bitLogic = logicConditionItemData.BitLogic;
            if (null == bitLogic)
                return;

            ovci.jXf38mYMRR = AddressBindingFactory.p8PewGoNxn(bitLogic.Address, components, output, isCache, screenAddress);
            DataType? dataType = bitLogic.Address.DataType;
            // The stored value is 1 when BitStatus is Reset and 0 otherwise, converted to the
            // address's type; for example, a Reset bit on a Uint32 address stores 1 as UInt32. The
            // default branch covers Int16, null and every unlisted type by storing Int16, unlike
            // FillGraphicsCondition, where unlisted types store nothing.
            switch (dataType)
            {
                case DataType.Uint16:
                case DataType.Bcd16:
                    ovci.osG3rB6ujx = Convert.ToUInt16(bitLogic.BitStatus == BitStatusType.Reset ? true : false);
                    break;
                case DataType.Uint32:
                case DataType.Bcd32:
                    ovci.osG3rB6ujx = Convert.ToUInt32(bitLogic.BitStatus == BitStatusType.Reset ? true : false);
                    break;
                case DataType.Int32:
                    ovci.osG3rB6ujx = Convert.ToInt32(bitLogic.BitStatus == BitStatusType.Reset ? true : false);
                    break;
                case DataType.Float:
                    ovci.osG3rB6ujx = Convert.ToSingle(bitLogic.BitStatus == BitStatusType.Reset ? true : false);
                    break;
                case DataType.Double:
                    ovci.osG3rB6ujx = Convert.ToDouble(bitLogic.BitStatus == BitStatusType.Reset ? true : false);
                    break;
                default:
                    ovci.osG3rB6ujx = Convert.ToInt16(bitLogic.BitStatus == BitStatusType.Reset ? true : false);
                    break;
            }
        }
        #endregion
    }
}
