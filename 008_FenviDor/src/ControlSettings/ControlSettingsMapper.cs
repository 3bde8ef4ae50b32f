/*
 * Turns a control-settings property model into the runtime objects a built control needs. It
 * produces an action settings record, holding flag bits, three 16-bit timings, an optional
 * operation message and optional audio. It also produces two action groups of writes and macro
 * triggers, one for before the operation and one for after it, and an optional control event
 * derived from the model's visibility data. The three Build methods and ResolveControlEvent are
 * extension methods on object; they read the model through small single-property readers, each of
 * which casts its argument to the model, visibility or service type it expects. The build context
 * supplies a service container, whose audio library and four address objects are fed into the
 * audio lookup and the write requests. The class keeps no state of its own.
 */
namespace ControlSettingMapping
{
    /// <summary>
    /// Because the public methods extend object, they can be called on any value, but a control
    /// that is not a ControlSettingsPropertyModel fails with InvalidCastException in the first
    /// reader reached, and a null control fails when the property is read.
    /// </summary>
    internal static class ControlSettingsMapper
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static kv7Y9YGhM9vwltVnbWl.ActionSettings BuildActionSettings(this object control, object context)
        {
            // Flags is combined with |= below, so bits that the new ActionSettings already carries
            // are kept; each option only adds its own bit.
            kv7Y9YGhM9vwltVnbWl.ActionSettings settings = new kv7Y9YGhM9vwltVnbWl.ActionSettings();
            if (ReadConfirmBeforeOperation(control))
            {
                // Bit 0x1 marks confirm-before-operation; the same model flag also decides below
                // whether WaitingTime is copied or forced to zero.
                settings.Flags |= 0x1;
            }
            if (ReadRecordOperation(control))
            {
                // Bit 0x2 marks record-operation and matches the rule that OperationMessage is
                // filled only when this flag is set.
                settings.Flags |= 0x2;
            }
            // The visibility info is read twice but is the same object both times. Because of
            // short-circuiting, the permission flag is only read when user level is false, and the
            // popup flag only when one of them is true. Example: user level on and popup on gives
            // 0x10; popup on with neither control flag gives no bit.
            if ((ReadControlUserLevel(ReadVisibilityInfo(control)) || ReadControlUserPermission(ReadVisibilityInfo(control))) && ReadAutoPopupPasswordWindow(control))
            {
                // With confirm and this case both true, the bits added are 0x1 | 0x10 = 0x11.
                settings.Flags |= 0x10;
            }
            // Convert.ToUInt16 throws OverflowException above 65535, so a model MinPressTime of
            // 70000 aborts the whole build rather than being clipped.
            settings.MinPressTime = ConvertToUShort(ReadMinPressTime(control));
            // When confirmation is off, the stored waiting time is ignored and 0 is converted
            // instead, so an out-of-range waiting time can only throw while confirmation is on.
            settings.WaitingTime = ConvertToUShort(ReadConfirmBeforeOperation(control) ? ReadWaitingTime(control) : 0U);
            // Same 0 to 65535 limit as the other timings; a larger value throws instead of
            // wrapping.
            settings.MinInterval = ConvertToUShort(ReadMinInterval(control));
            // The message is combined with the build context only for recorded operations;
            // otherwise OperationMessage is left null rather than holding the raw model message.
            settings.OperationMessage = ReadRecordOperation(control) ? CombineValues(ReadOperationMessage(control), context) : null;
            lOxZw5lFqwgdqHtYDVU.AudioSettings audio;
            // When sound is off, Audio is null, not an empty AudioSettings, so consumers must
            // treat null as "no sound".
            if (!ReadPlaySound(control))
            {audio = null;}
            else
            {
                // The audio id from the model is looked up in the audio library taken from the
                // context's service container; whatever that lookup returns, including a missing
                // entry, is stored as is.
                audio = new lOxZw5lFqwgdqHtYDVU.AudioSettings
                {
                    AudioInfo = FetchAudioInfo(ReadAddressMap(ReadServices(context)), ReadAudioToPlay(control))
                };
            }
            settings.Audio = audio;
            return settings;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static x32ypEGXcSxBVcExTZg.ActionGroup BuildBeforeWrites(this object control, object context)
        {
            // The group always gets its own fresh, empty action list, so a control with no
            // before-actions still yields a group with zero items rather than null.
            x32ypEGXcSxBVcExTZg.ActionGroup group = new x32ypEGXcSxBVcExTZg.ActionGroup
            {
                Actions = new KCqVPTGQnS4S5yS8gBn.ActionList()
            };
            // Items are appended in a fixed order of bit write, then word write, then macro. Each
            // is added independently, so any combination from none to all three can appear. The
            // Actions list must be usable as ActionCollection<ActionItem> or the cast throws.
            if (ReadNoticeBitAddressBefore(control))
            {
                ((Ni6uh1uGPN29CER6nHg.ActionCollection<yCD4xHGRHFG4hoZ417S.ActionItem>)group.Actions).GetItems().Add((yCD4xHGRHFG4hoZ417S.ActionItem)CreateBitWriteItem(ReadBeforeBitAddress(control), ReadIsSetOnBefore(control), ReadPrimaryAddress(ReadServices(context)), ReadSecondaryAddress(ReadServices(context)), ReadTertiaryAddress(ReadServices(context)), ReadQuaternaryAddress(ReadServices(context))));
            }
            // The double write value is boxed to object for the data request. The four service
            // addresses are read fresh from the context for each item, as in the bit write.
            if (ReadNoticeWordAddressBefore(control))
            {
                ((Ni6uh1uGPN29CER6nHg.ActionCollection<yCD4xHGRHFG4hoZ417S.ActionItem>)group.Actions).GetItems().Add((yCD4xHGRHFG4hoZ417S.ActionItem)CreateWordWriteItem(ReadBeforeWordAddress(control), (object)ReadWriteValueBefore(control), ReadPrimaryAddress(ReadServices(context)), ReadSecondaryAddress(ReadServices(context)), ReadTertiaryAddress(ReadServices(context)), ReadQuaternaryAddress(ReadServices(context))));
            }
            // The macro item carries only the macro's Guid, with no addresses from the services.
            if (ReadIsTriggerMacroBefore(control))
            {
                ((Ni6uh1uGPN29CER6nHg.ActionCollection<yCD4xHGRHFG4hoZ417S.ActionItem>)group.Actions).GetItems().Add((yCD4xHGRHFG4hoZ417S.ActionItem)CreateMacroItem(ReadTriggerMacroBefore(control)));
            }
            // The returned group holds between zero and three items, ordered as appended above.
            return group;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static x32ypEGXcSxBVcExTZg.ActionGroup BuildAfterWrites(this object control, object context)
        {
            // Mirrors BuildBeforeWrites but reads the After properties; keep the two in step when
            // adding a new kind of action.
            x32ypEGXcSxBVcExTZg.ActionGroup group = new x32ypEGXcSxBVcExTZg.ActionGroup
            {
                Actions = new KCqVPTGQnS4S5yS8gBn.ActionList()
            };
            // Same bit, word, macro append order as the before group, so before and after groups
            // line up item by item.
            if (ReadNoticeBitAddressAfter(control))
            {
                ((Ni6uh1uGPN29CER6nHg.ActionCollection<yCD4xHGRHFG4hoZ417S.ActionItem>)group.Actions).GetItems().Add((yCD4xHGRHFG4hoZ417S.ActionItem)CreateBitWriteItem(ReadAfterBitAddress(control), ReadIsSetOnAfter(control), ReadPrimaryAddress(ReadServices(context)), ReadSecondaryAddress(ReadServices(context)), ReadTertiaryAddress(ReadServices(context)), ReadQuaternaryAddress(ReadServices(context))));
            }
            if (ReadNoticeWordAddressAfter(control))
            {
                ((Ni6uh1uGPN29CER6nHg.ActionCollection<yCD4xHGRHFG4hoZ417S.ActionItem>)group.Actions).GetItems().Add((yCD4xHGRHFG4hoZ417S.ActionItem)CreateWordWriteItem(ReadAfterWordAddress(control), (object)ReadWriteValueAfter(control), ReadPrimaryAddress(ReadServices(context)), ReadSecondaryAddress(ReadServices(context)), ReadTertiaryAddress(ReadServices(context)), ReadQuaternaryAddress(ReadServices(context))));
            }
            if (ReadIsTriggerMacroAfter(control))
            {
                ((Ni6uh1uGPN29CER6nHg.ActionCollection<yCD4xHGRHFG4hoZ417S.ActionItem>)group.Actions).GetItems().Add((yCD4xHGRHFG4hoZ417S.ActionItem)CreateMacroItem(ReadTriggerMacroAfter(control)));
            }
            return group;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Protocol.Heartbeat.ControlEvent ResolveControlEvent(this object control, object owner, object designer, object context, object state)
        {
            // An EnableType equal to the enum's default (zero-valued) member means no event; any
            // other value builds one. The builder receives the visibility info, not the control
            // itself.
            if (ReadEnableType(control) != default(FenviDor.Hmi.Components.Parts.ControlSettingsEnableType))
                return (Protocol.Heartbeat.ControlEvent)InvokeControlEvent(ReadVisibilityInfo(control), owner, designer, context, state);

            // Returning null here is the signal for a control without an enable rule.
            return null;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadConfirmBeforeOperation(object control)
        {
            // Each reader below casts the same way, so the same InvalidCastException rule applies
            // to all of them.
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).IsConfirmBeforeOperation;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadRecordOperation(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).IsRecordOperation;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadVisibilityInfo(object control)
        {
            // Returned as object and cast again by the visibility readers; a null VisibilityInfo
            // makes those readers throw when the property is read.
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).VisibilityInfo;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadControlUserLevel(object visibility)
        {
            // Casts to GraphicsVisibilityModel; the caller passes the model's VisibilityInfo,
            // which must be that type.
            return ((FenviDor.Hmi.Models.Components.GraphicsVisibilityModel)visibility).IsControlUserLevel;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadControlUserPermission(object visibility)
        {
            return ((FenviDor.Hmi.Models.Components.GraphicsVisibilityModel)visibility).IsControlUserPermission;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadAutoPopupPasswordWindow(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).IsAutoPopupPasswordWindow;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ReadMinPressTime(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).MinPressTime;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ushort ConvertToUShort(uint value)
        {
            // The checked conversion, not a cast, is what makes out-of-range timings throw; an
            // unchecked (ushort) cast would silently keep only the low 16 bits.
            return System.Convert.ToUInt16(value);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ReadWaitingTime(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).WaitingTime;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ReadMinInterval(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).MinInterval;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadOperationMessage(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).OperationMsg;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CombineValues(object first, object second)
        {
            // Delegates to PairCombiner with the model message first and the build context second;
            // argument order follows that call.
            return NY4N62auLWgq7SQuFJC.PairCombiner.Combine(first, second);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadPlaySound(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).PlaySound;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadServices(object context)
        {
            // The context must implement IBuildContext; its Services object is then cast to
            // ServiceContainer by the readers that take it.
            return ((BuildContexts.IBuildContext)context).Services;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadAddressMap(object services)
        {
            // Despite the method's name, this returns the container's AudioLibrary, which
            // FetchAudioInfo expects as an IAudioLibrary.
            return ((MpDoHarJw1hqL2ZCGV.ServiceContainer)services).AudioLibrary;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Guid ReadAudioToPlay(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).AudioToPlay;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FetchAudioInfo(object library, System.Guid audioId)
        {
            // The lookup is keyed by the model's Guid; an empty Guid is passed through unchanged.
            return ((AudioServices.IAudioLibrary)library).GetAudioInf(audioId);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadNoticeBitAddressBefore(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).IsNoticeBitAddressBefore;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadBeforeBitAddress(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).BeforeBitAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsSetOnBefore(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).IsSetOnBefore;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadPrimaryAddress(object services)
        {
            return ((MpDoHarJw1hqL2ZCGV.ServiceContainer)services).PrimaryAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadSecondaryAddress(object services)
        {
            return ((MpDoHarJw1hqL2ZCGV.ServiceContainer)services).SecondaryAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadTertiaryAddress(object services)
        {
            return ((MpDoHarJw1hqL2ZCGV.ServiceContainer)services).TertiaryAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadQuaternaryAddress(object services)
        {
            return ((MpDoHarJw1hqL2ZCGV.ServiceContainer)services).QuaternaryAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateBitWriteItem(object address, bool setOn, object primary, object secondary, object tertiary, object quaternary)
        {
            // Builds the boolean write from the target address and the set-on flag, followed by
            // the four service addresses in primary to quaternary order.
            return Operations.RequestBuilder.BuildBooleanRequest(address, setOn, primary, secondary, tertiary, quaternary);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadNoticeWordAddressBefore(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).IsNoticeWordAddressBefore;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadBeforeWordAddress(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).BeforeWordAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double ReadWriteValueBefore(object control)
        {
            // Returned as double; the caller boxes it for the data request, so the request
            // receives a boxed double.
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).WriteValueBefore;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateWordWriteItem(object address, object value, object primary, object secondary, object tertiary, object quaternary)
        {
            // Same argument order as the boolean request, with the boxed value in place of the
            // flag.
            return Operations.RequestBuilder.BuildDataRequest(address, value, primary, secondary, tertiary, quaternary);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsTriggerMacroBefore(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).IsTriggerMacroBefore;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Guid ReadTriggerMacroBefore(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).TriggerMacroBefore;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateMacroItem(System.Guid macroId)
        {
            // The macro request is built from the Guid alone.
            return Operations.RequestBuilder.BuildGuidRequest(macroId);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadNoticeBitAddressAfter(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).IsNoticeBitAddressAfter;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadAfterBitAddress(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).AfterBitAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsSetOnAfter(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).IsSetOnAfter;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadNoticeWordAddressAfter(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).IsNoticeWordAddressAfter;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadAfterWordAddress(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).AfterWordAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double ReadWriteValueAfter(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).WriteValueAfter;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsTriggerMacroAfter(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).IsTriggerMacroAfter;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Guid ReadTriggerMacroAfter(object control)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).TriggerMacroAfter;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.ControlSettingsEnableType ReadEnableType(object control)
        {
            // Compared against the enum's default value by ResolveControlEvent.
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)control).EnableType;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeControlEvent(object visibility, object owner, object designer, object context, object state)
        {
            // Passes all five arguments straight through; the result is cast to ControlEvent by
            // ResolveControlEvent.
            return VisibilityInfoFactories.VisibilityInfoBuilder.BuildVisibilityInfo(visibility, owner, designer, context, state);
        }
    }
}
