/*
 * Turns a trigger condition model into an ObjectPairSerializer. Its Key carries option bits, and
 * its First or Second carries the tag data. BuildTriggerItem validates addressInfo and
 * buildContext, then branches on the model's address type. A bit condition gets trigger-mode and
 * auto-reverse bits plus a service item from RegisterMapper.Map. A word condition gets flag 2 and
 * a TagGroup holding one WordItem. The small internal accessors cast their object arguments to the
 * concrete model, context and service types, so an argument of the wrong type fails with
 * InvalidCastException. The tag name, address, length and comment are always read from the build
 * context's Services container.
 */
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.TriggerConditions;
using ListSerializers;
using RegisterAddressing;
using System;

namespace TriggerConversion
{
    /// <summary>
    /// 触发条件构建上下文扩展
    /// </summary>
    internal static class TriggerConditionConverter
    {
        /// <summary>
        /// 构建触发条件项
        /// </summary>
        /// <param name="source">源对象</param>
        /// <param name="addressInfo">地址信息</param>
        /// <param name="buildContext">构建上下文</param>
        /// <returns></returns>
        public static ObjectPairSerializer BuildTriggerItem(this object source, object addressInfo, object buildContext)
        {
            // Only addressInfo and buildContext are checked; a null source passes here and fails
            // later when its Condition is read.
            if (addressInfo == null)
                throw new ArgumentNullException("addressInfo");

            if (buildContext == null)
                throw new ArgumentNullException("buildContext");

            // Key starts from the serializer's own default and is only OR-ed into below, so an
            // address type other than Bit or Word returns the pair untouched.
            ObjectPairSerializer toBuildContext = new ObjectPairSerializer();

            switch (GetCondition(source))
            {
                case AddressType.Bit:
                    {
                        toBuildContext.Key |= GetTriggerModeFlags(source);
                        // Bit 0x80 marks auto-reverse but is dropped for BitLow; for example,
                        // BitHigh with auto-reverse gives 0x10 | 0x80 = 0x90, while BitLow with
                        // auto-reverse stays 0x30.
                        toBuildContext.Key |= ToUnsignedFlag((ReadIsAutoReverse(GetBitCondition(source))) &&
                                                             (GetTriggerMode(GetBitCondition(source)) != TriggerModeType.BitLow) ? 0x80 : 0);
                        // The bit case stores its service item in First and leaves Second unset.
                        toBuildContext.First = CreateServiceItem(addressInfo,
                            GetTagName(GetServices(buildContext)),
                            GetTagAddress(GetServices(buildContext)),
                            GetTagLength(GetServices(buildContext)),
                            GetTagComment(GetServices(buildContext)));
                    }
                    break;
                case AddressType.Word:
                    {
                        // Word conditions get flag 2 and carry their data in Second instead of
                        // First.
                        toBuildContext.Key |= 2;
                        // The TagGroup is cast to ListSerializer<WordItem> to reach its item list,
                        // which receives exactly one word item built from this condition.
                        toBuildContext.Second = new TagGroup();
                        ((ListSerializer<WordItem>)toBuildContext.Second).GetItems()
                            .Add((WordItem)AddWordItem(source, buildContext, addressInfo));
                    }
                    break;
            }

            return toBuildContext;
        }

        private static WordItem CreateWordItem(object source, object buildContext, object addressInfo)
        {
            // The word item first gets a service item from the same tag fields as the bit case;
            // then DataWriter.Write fills it from the word condition as RealTime data, using those
            // fields again.
            WordItem wordItem = new WordItem
            {
                ServiceItem = CreateServiceItem(addressInfo,
                    GetTagName(GetServices(buildContext)),
                    GetTagAddress(GetServices(buildContext)),
                    GetTagLength(GetServices(buildContext)),
                    GetTagComment(GetServices(buildContext)))
            };

            RegisterWordItem(GetWordCondition(source), wordItem, DataType.RealTime,
                GetTagName(GetServices(buildContext)),
                GetTagAddress(GetServices(buildContext)),
                GetTagLength(GetServices(buildContext)),
                GetTagComment(GetServices(buildContext)));

            return wordItem;
        }

        private static uint ComputeTriggerModeFlags(object source)
        {
            uint jsonTriggerConditionOptionFlag = 0;

            // A mode outside the three cases leaves the value at 0, so no mode bits are set.
            switch (GetTriggerMode(GetBitCondition(source)))
            {
                case TriggerModeType.BitChange:
                    jsonTriggerConditionOptionFlag |= 0x20;
                    break;
                case TriggerModeType.BitHigh:
                    jsonTriggerConditionOptionFlag |= 0x10;
                    break;
                case TriggerModeType.BitLow:
                    // BitLow's 0x30 sets both the 0x10 and 0x20 bits at once.
                    jsonTriggerConditionOptionFlag |= 0x30;
                    break;
            }
            return jsonTriggerConditionOptionFlag;
        }

        internal static AddressType GetCondition(object source)
        {
            return ((TriggerConditionModel)source).Condition;
        }

        internal static uint GetTriggerModeFlags(object source)
        {
            return ComputeTriggerModeFlags(source);
        }

        internal static object GetBitCondition(object source)
        {
            return ((TriggerConditionModel)source).BitCondition;
        }

        internal static bool ReadIsAutoReverse(object bitCondition)
        {
            return ((BitConditionModel)bitCondition).IsAutoReverse;
        }

        internal static TriggerModeType GetTriggerMode(object bitCondition)
        {
            return ((BitConditionModel)bitCondition).TriggerMode;
        }

        internal static uint ToUnsignedFlag(int value)
        {
            // Convert.ToUInt32 throws OverflowException for a negative value; the caller here
            // passes only 0 or 0x80.
            return Convert.ToUInt32(value);
        }

        internal static object GetServices(object buildContext)
        {
            // Each tag getter reads this same Services container, so all four tag fields come from
            // one context.
            return ((BuildContext)buildContext).Services;
        }

        internal static object GetTagName(object services)
        {
            return ((ServiceContainer)services).TagName;
        }

        internal static object GetTagAddress(object services)
        {
            return ((ServiceContainer)services).TagAddress;
        }

        internal static object GetTagLength(object services)
        {
            return ((ServiceContainer)services).TagLength;
        }

        internal static object GetTagComment(object services)
        {
            return ((ServiceContainer)services).TagComment;
        }

        internal static object CreateServiceItem(object addressInfo, object tagName, object tagAddress, object tagLength, object tagComment)
        {
            return RegisterMapper.Map(addressInfo, tagName, tagAddress, tagLength, tagComment);
        }

        internal static object AddWordItem(object source, object buildContext, object addressInfo)
        {
            return CreateWordItem(source, buildContext, addressInfo);
        }

        internal static object GetWordCondition(object source)
        {
            return ((TriggerConditionModel)source).WordCondition;
        }

        internal static void RegisterWordItem(object wordCondition, object wordItem, DataType dataType, object tagName, object tagAddress, object tagLength, object tagComment)
        {
            DataWriter.Write(wordCondition, wordItem, dataType, tagName, tagAddress, tagLength, tagComment);
        }
    }
}
