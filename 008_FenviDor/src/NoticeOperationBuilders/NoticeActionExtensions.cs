/*
 * Builds two lists of ArrayPacket actions for a data-transmission notice: one from its Before
 * settings and one from its After settings, each read from DataTransmissionNoticeModel. Both
 * builders add packets in the same order, bit write, word write, then macro trigger, and each only
 * when its flag is set. For bit and word writes, the context is cast to ServiceContainer and its
 * Services member to AppServices. Four accessors then pull the channel, device, address-label and
 * license services in the order the Create helpers take them. Each builder starts a fresh list,
 * and no state is shared between calls.
 */
using System.Runtime.CompilerServices;

namespace NoticeOperationBuilders
{
    using System;

    internal static class NoticeActionExtensions
    {
        /// <summary>
        /// For example, a notice with IsNoticeWordAddressBefore and IsTriggerMacroBefore set and
        /// IsNoticeBitAddressBefore clear yields two packets. The first writes WriteValueBefore to
        /// BeforeWordAddress, and the second is the macro for TriggerMacroBefore. Neither notice
        /// nor context is null-checked, and a wrong type throws at the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WrapperPacket BuildBeforeNoticeActions(this object notice, object context)
        {
            // Inner is an ItemCollection that each add casts to SerializableList<ArrayPacket>, so
            // that cast must succeed for any packet to be added.
            WrapperPacket result = new WrapperPacket { Inner = new ItemCollection() };

            // GetServices is called once per argument, so context.Services is read four times for
            // one packet. The order channel, device, address label, license matches
            // CreateBitAction's parameters and must stay aligned with them.
            if (HasBeforeBitNotice(notice))
            {
                ((App.Serialization.SerializableList<ArrayPacket>)result.Inner).GetItems().Add((ArrayPacket)CreateBitAction(
                GetBeforeBitAddress(notice),
                IsBeforeBitSetOn(notice),
                GetArgumentOne(GetServices(context)),
                    GetArgumentTwo(GetServices(context)),
                        GetArgumentThree(GetServices(context)),
                            GetArgumentFour(GetServices(context))));
            }

            // The double write value is boxed into CreateWordAction's object parameter, and the
            // same four services are read from the context again.
            if (HasBeforeWordAddress(notice))
            {
                ((App.Serialization.SerializableList<ArrayPacket>)result.Inner).GetItems().Add((ArrayPacket)CreateWordAction(
                GetBeforeWordAddress(notice),
                GetWriteValueBefore(notice),
                GetArgumentOne(GetServices(context)),
                    GetArgumentTwo(GetServices(context)),
                        GetArgumentThree(GetServices(context)),
                            GetArgumentFour(GetServices(context))));
            }

            // A macro packet needs only the Guid from the notice, so this path never touches the
            // context. A notice with only macro flags set therefore builds its list even with a
            // null context.
            if (HasBeforeTriggerMacro(notice))
            {
                ((App.Serialization.SerializableList<ArrayPacket>)result.Inner).GetItems().Add((ArrayPacket)CreateMacroAction(GetBeforeTriggerMacro(notice)));
            }

            // With no Before flags set, the list comes back empty, not null.
            return result;
        }

        /// <summary>
        /// Mirrors the Before builder step for step, reading the After flags, addresses, set-on
        /// value, write value and macro id instead. It adds packets in the same bit, word, macro
        /// order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WrapperPacket BuildAfterNoticeActions(this object notice, object context)
        {
            WrapperPacket result = new WrapperPacket { Inner = new ItemCollection() };

            if (HasAfterBitNotice(notice))
            {
                ((App.Serialization.SerializableList<ArrayPacket>)result.Inner).GetItems().Add((ArrayPacket)CreateBitAction(
                GetAfterBitAddress(notice),
                IsAfterBitSetOn(notice),
                GetArgumentOne(GetServices(context)),
                    GetArgumentTwo(GetServices(context)),
                        GetArgumentThree(GetServices(context)),
                            GetArgumentFour(GetServices(context))));
            }

            // The After word packet writes WriteValueAfter to AfterWordAddress.
            if (HasAfterWordAddress(notice))
            {
                ((App.Serialization.SerializableList<ArrayPacket>)result.Inner).GetItems().Add((ArrayPacket)CreateWordAction(
                GetAfterWordAddress(notice),
                GetWriteValueAfter(notice),
                GetArgumentOne(GetServices(context)),
                    GetArgumentTwo(GetServices(context)),
                        GetArgumentThree(GetServices(context)),
                            GetArgumentFour(GetServices(context))));
            }

            // The After macro id comes from TriggerMacroAfter and is read only when
            // IsTriggerMacroAfter is set.
            if (HasAfterTriggerMacro(notice))
            {
                ((App.Serialization.SerializableList<ArrayPacket>)result.Inner).GetItems().Add((ArrayPacket)CreateMacroAction(GetAfterTriggerMacro(notice)));
            }

            return result;
        }

        /// <summary>
        /// Each Has, Get and Is helper casts the notice to DataTransmissionNoticeModel and reads
        /// one member. The Has flags decide whether a packet is built, and the others supply its
        /// data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasBeforeBitNotice(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).IsNoticeBitAddressBefore;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBeforeBitAddress(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).BeforeBitAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsBeforeBitSetOn(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).IsSetOnBefore;
        }

        /// <summary>
        /// The context must be a BuildContexts.ServiceContainer. Its Services member is returned as
        /// object and cast to AppServices again by each GetArgument accessor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((BuildContexts.ServiceContainer)(context)).Services;
        }

        /// <summary>
        /// The channel service fills the first service slot of both the bit and the word builder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetArgumentOne(object services)
        {
            return ((ServiceHost.AppServices)(services)).ChannelService;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetArgumentTwo(object services)
        {
            return ((ServiceHost.AppServices)(services)).DeviceService;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetArgumentThree(object services)
        {
            return ((ServiceHost.AppServices)(services)).AddressLabelService;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetArgumentFour(object services)
        {
            return ((ServiceHost.AppServices)(services)).LicenseService;
        }

        /// <summary>
        /// Forwards unchanged to ActionInvoker.CreateBitAction. setOn comes from IsSetOnBefore or
        /// IsSetOnAfter, depending on the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateBitAction(object address,
            bool setOn,
            object channelService,
            object deviceService,
            object addressLabelService,
            object licenseService)
        {
            return ActionInvoker.CreateBitAction(
                address,
                setOn,
                channelService,
                deviceService,
                addressLabelService,
                licenseService);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasBeforeWordAddress(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).IsNoticeWordAddressBefore;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBeforeWordAddress(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).BeforeWordAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetWriteValueBefore(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).WriteValueBefore;
        }

        /// <summary>
        /// Forwards unchanged to ActionInvoker.CreateWordAction, with value arriving as the boxed
        /// double write value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateWordAction(object address,
            object value,
            object channelService,
            object deviceService,
            object addressLabelService,
            object licenseService)
        {
            return ActionInvoker.CreateWordAction(
                address,
                value,
                channelService,
                deviceService,
                addressLabelService,
                licenseService);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasBeforeTriggerMacro(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).IsTriggerMacroBefore;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetBeforeTriggerMacro(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).TriggerMacroBefore;
        }

        /// <summary>
        /// Wraps ActionInvoker.CreateMacroAction; both builders cast its result to ArrayPacket.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateMacroAction(Guid macroId)
        {
            return ActionInvoker.CreateMacroAction(macroId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasAfterBitNotice(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).IsNoticeBitAddressAfter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAfterBitAddress(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).AfterBitAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsAfterBitSetOn(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).IsSetOnAfter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasAfterWordAddress(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).IsNoticeWordAddressAfter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAfterWordAddress(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).AfterWordAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetWriteValueAfter(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).WriteValueAfter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasAfterTriggerMacro(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).IsTriggerMacroAfter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetAfterTriggerMacro(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).TriggerMacroAfter;
        }
    }
}
