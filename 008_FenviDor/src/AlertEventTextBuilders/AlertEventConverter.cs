/*
 * Converts one alert-and-event item model into a device packet for the HMI. CreateAlertEventData
 * is the entry point. It packs a state word from the group id, urgency and flag bits, then
 * attaches trigger conditions, display text, buzzer and audio options, and the three window
 * actions. When an item's label texts refer to watch names known to the watch-address table, the
 * packet also gets a list of placeholder positions. The display text has those placeholders
 * removed, so the positions line up with the stripped text. One shared compiled regex finds every
 * "{name}" placeholder used by these steps.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Torvoto;
using FenviDor;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.HMI;
using FenviDor.Hmi;
using Torvoto.Presentation;

namespace AlertEventTextBuilders {
    internal static class AlertEventConverter {
        /// <summary>
        /// Matches a brace pair holding at least one non-'}' character and captures the inside as
        /// group 1, so "{}" is never a placeholder.
        /// </summary>
        public static object PlaceholderPattern = new Regex("{([^}]+)}", RegexOptions.Compiled);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WSJnrLySYbbDgtq9lw2.AlertEventDevicePacket CreateAlertEventData(
            this object alertItem,
            object buildContext) {
            // Only the context is checked here; every later step casts it to a BuildContext and
            // reads its service locator.
            if (buildContext == null) {
                throw new ArgumentNullException(nameof(buildContext));
            }

            var services = (ServiceAccess.ServiceLocator)((lyI22noo9JAaBVeBdf.BuildContext)buildContext).Services;
            var localDevice = (ILocalDevice)((IReadonlyDeviceService)services.TagStore).GetLocalDevice();

            var buildAlertAndEventInfo = new WSJnrLySYbbDgtq9lw2.AlertEventDevicePacket();
            {
                // The group serial id is ORed into the low bits, and urgency adds 256 or 512 on
                // top. Example: group 5 with low urgency gives 5 | 256 = 261.
                uint state = 0;
                state |= (uint)((AlertAndEventItemModel)alertItem).GroupSerialId;
                state = ApplyUrgencyFlags(alertItem, state);

                // The state word is assigned before bits 16 and 17 are set further down, so those
                // later flags are not overwritten.
                buildAlertAndEventInfo.UDoQrX9c8M = state;

                buildAlertAndEventInfo.E3EQ9VHhtw = new Dv9QC9y70VK79Xp1AY6.TriggerConditionFilter {
                    Q5PDISQ6Jj = ConditionConversion.ConditionListExtensions.ToConditionList(
                        ((AlertAndEventItemModel)alertItem).TriggerConditionCollection,
                        services.ScreenStore,
                        services.TagStore,
                        services.AddressLabelService,
                        services.ReportStore)
                };
                // Must follow the state setup but does not depend on it. ApplyDisplayText picks
                // one of four text sources from the item's language and text-library settings.
                ApplyDisplayText(alertItem, buildAlertAndEventInfo, buildContext);
                buildAlertAndEventInfo.XusQBuCSrm(BuildAlertOptions(alertItem, buildContext));
                SetWindowActions(alertItem, buildContext, buildAlertAndEventInfo);
            }

            // SetBitOn is called with position 16 when a background is used. The colour string is
            // then converted using the local device's colour depth and reverse-colour setting.
            if (((AlertAndEventItemModel)alertItem).UseBackground) {
                Torvoto.BitHelper.SetBitOn(ref buildAlertAndEventInfo.UDoQrX9c8M, 16);

                buildAlertAndEventInfo.UchQDG50tK = Torvoto.Presentation.ColorHelper.ToColor(
                    (string)((AlertAndEventItemModel)alertItem).BackgroundColor,
                    localDevice.ColorBits,
                    localDevice.ReverseColor);
            }

            // Items drawing text from the text library get no placeholder list, even if their
            // label texts contain braces.
            if (((AlertAndEventItemModel)alertItem).IsUseTextLib) {
                return (buildAlertAndEventInfo);
            }

            // The placeholder list and bit 17 are added only when at least one label text names a
            // watch entry the table knows.
            if (!ContainsKnownWatchName(alertItem, buildContext)) {
                return (buildAlertAndEventInfo);
            }

            Torvoto.BitHelper.SetBitOn(ref buildAlertAndEventInfo.UDoQrX9c8M, 17);

            buildAlertAndEventInfo.GiUQQ1pZ7P = new WhJrnQywIBdIWG9mBG9.AlertActionList();
            // One PlaceholderInfo is appended per label text, in collection order, including texts
            // whose placeholders are all unknown. Those produce an empty span list.
            foreach (var text in ((AlertAndEventItemModel)alertItem).LableTextCollection) {
                ((RiTyBKp2cRRIMYikt1i.ActionListOf<Gclqqky0spt2404Vdi3.PlaceholderInfo>)buildAlertAndEventInfo.GiUQQ1pZ7P).xpTA67BVBB().Add(
                    BuildPlaceholderInfo(buildContext, text.Value));
            }

            return (buildAlertAndEventInfo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ContainsKnownWatchName(object alertItem, object buildContext) {
            var context = (lyI22noo9JAaBVeBdf.BuildContext)buildContext;

            // Flattens every placeholder name from every label text. Any stops at the first name
            // the watch-address table reports as existing.
            return ((AlertAndEventItemModel)alertItem).LableTextCollection
                .SelectMany(text => ((Regex)PlaceholderPattern).Matches(text.Value).Cast<Match>(), (text, match) => match.Groups[1].Value)
                .Any(name => ((IWatchAddressTableBuildService)((ServiceAccess.ServiceLocator)context.Services).hregUlW8ba).IsWatchNameExists(name));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Gclqqky0spt2404Vdi3.PlaceholderInfo BuildPlaceholderInfo(object buildContext, object text) {
            var watchItem = new Gclqqky0spt2404Vdi3.PlaceholderInfo {
                bYjQiZ3oZ4 = new LfkiKCysFkYmknrqpZq.tUjthPyrWAkyAakQbl7()
            };
            // Holds the total length of known placeholders already passed. Subtracting it from a
            // match's index gives that placeholder's offset in the text once known placeholders
            // are removed.
            var index = 0;
            foreach (Match match in ((Regex)PlaceholderPattern).Matches((string)text)) {
                var name = match.Groups[1].Value;

                // The table's index is shifted by one, so an index of -1 or below gives position 0
                // or less and the placeholder is skipped. Skipped placeholders stay in the
                // stripped text and are not added to the offset total.
                var position = ((IWatchAddressTableBuildService)((ServiceAccess.ServiceLocator)((lyI22noo9JAaBVeBdf.BuildContext)buildContext).Services).hregUlW8ba).GetWatchNameIndex(name) + 1;
                if (position <= 0) {
                    continue;
                }

                ((RiTyBKp2cRRIMYikt1i.ActionListOf<CNeldTyEkYXspUWLwbx.PlaceholderSpan>)watchItem.bYjQiZ3oZ4).xpTA67BVBB().Add(new CNeldTyEkYXspUWLwbx.PlaceholderSpan {
                    n66QO04yRZ = match.Index - index,
                    BV8QCFCsKA = (uint)position
                });
                // Example: in "T={A} P={B}" with both names known, A sits at 2 and gives offset 2,
                // then the total becomes 3. B sits at 8 and gives offset 5. These are the
                // positions of A and B in the stripped text "T= P=".
                index += match.Value.Length;
            }

            return (watchItem);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string RemoveKnownWatchNames(object buildContext, object text) {
            var context = (lyI22noo9JAaBVeBdf.BuildContext)buildContext;
            // Known watch-name placeholders are replaced with nothing, and unknown ones are kept
            // word for word. This matches the offsets computed by BuildPlaceholderInfo.
            var writeDevAddressValue = ((Regex)PlaceholderPattern).Replace((string)text, match => {
                var addr = match.Groups[1].Value;
                if (((IWatchAddressTableBuildService)((ServiceAccess.ServiceLocator)context.Services).hregUlW8ba).IsWatchNameExists(addr)) {
                    return string.Empty;
                }
                return match.Value;
            });
            return (writeDevAddressValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static guRMpyx01XSY73LVq5H.TextLibraryItem BuildLableTextList(
            this object alertItem,
            object alarmService,
            object buildContext) {
            var buildResult = new guRMpyx01XSY73LVq5H.TextLibraryItem {
                sHC0yrVR70 = new h3kt74xjS4Pb36PH2eY.IA0TKDxUb8g3XVc9qV4()
            };
            foreach (var text in ((AlertAndEventItemModel)alertItem).LableTextCollection) {
                {
                    // Each label text keeps its key, and its value has known placeholders removed
                    // before it is loaded and turned into a segment with the alarm service.
                    LableTextModel lableText = LableTextModel.Load(new LableTextInfoDto {
                        Key = text.Key,
                        Value = RemoveKnownWatchNames(buildContext, text.Value)
                    });
                    ((RiTyBKp2cRRIMYikt1i.ActionListOf<Wyi0YFx9HhSXi2eINlY.TextSegment>)buildResult.sHC0yrVR70).xpTA67BVBB().Add(
                        Sgqy89XjTINUJ0LQujr.Js7GZfXUfoC92vAARyb.E2uvIT6yKS((string)lableText.Value, (TVtBMRlEPM8SZwwQghJ.AlarmService)alarmService));
                }
            }
            return (buildResult);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static guRMpyx01XSY73LVq5H.TextLibraryItem BuildTextSegments(
            this object alertItem,
            object alarmService,
            object buildContext) {
            var buildResult = new guRMpyx01XSY73LVq5H.TextLibraryItem {
                sHC0yrVR70 = new h3kt74xjS4Pb36PH2eY.IA0TKDxUb8g3XVc9qV4()
            };

            // Only the entry with key 1 is used. If there is none, or its value is null, the
            // result keeps an empty segment list.
            var result = ((AlertAndEventItemModel)alertItem).LableTextCollection.FirstOrDefault(r => r.Key == 1)?.Value;
            string alarmInfo = result != null ? RemoveKnownWatchNames(buildContext, result) : null;

            if (alarmInfo != null) {
                var index = 0;
                // The same stripped key-1 text is appended once per label-text entry. Three
                // entries give three identical segments.
                while (index < ((AlertAndEventItemModel)alertItem).LableTextCollection.Count) {
                    {
                        ((RiTyBKp2cRRIMYikt1i.ActionListOf<Wyi0YFx9HhSXi2eINlY.TextSegment>)buildResult.sHC0yrVR70).xpTA67BVBB().Add(
                            Sgqy89XjTINUJ0LQujr.Js7GZfXUfoC92vAARyb.E2uvIT6yKS(alarmInfo, (TVtBMRlEPM8SZwwQghJ.AlarmService)alarmService));
                    }
                    index += 1;
                }
            }

            return (buildResult);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static F8BqB3GKtr3IxtHtxpW.AlertOptions BuildAlertOptions(
            this object alertItem,
            object buildContext) {
            var actionFlag = new F8BqB3GKtr3IxtHtxpW.AlertOptions();
            // Bit 1 turns the buzzer on, and bit 2 is added for a sustained buzzer. The duration
            // is stored times ten, so a duration of 3 is stored as 30 in a ushort.
            if (((AlertAndEventItemModel)alertItem).IsBuzzer) {
                actionFlag.mh4ESgcYUc |= 1;

                actionFlag.mh4ESgcYUc |= (ushort)(((AlertAndEventItemModel)alertItem).IsSustain ? 2 : 0);

                actionFlag.wECEhVn9Rj = (ushort)(((AlertAndEventItemModel)alertItem).Duration * 10);
            }

            // Audio information is looked up by the item's audio file id from the alarm store.
            // Looping then sets position 1 in that audio record's flag field.
            if (((AlertAndEventItemModel)alertItem).IsSong) {
                actionFlag.KhoEanwOSe = ((hC4rI03hEcuA9lGBXvi.Dk8AyM3RneUC8TCmUt8)((ServiceAccess.ServiceLocator)((lyI22noo9JAaBVeBdf.BuildContext)buildContext).Services).AlarmStore)
                    .GetAudioInf(((AlertAndEventItemModel)alertItem).AudioFileId);
                if (((AlertAndEventItemModel)alertItem).IsLoop) {
                    Torvoto.BitHelper.SetBitOn(ref ((DHhsoSpotkPBi4VdHbx.FQrhfkpQRNFYHX1wGib)actionFlag.KhoEanwOSe).bW6NXPQvyf, 1);
                }
            }

            return (actionFlag);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetWindowActions(object alertItem, object buildContext, object alertEventData) {
            ((object[])((WSJnrLySYbbDgtq9lw2.AlertEventDevicePacket)alertEventData).HXUQAmCUKm)[0] = quBPlORVYmxlNqdZ1ZZ.Hp2JsjRmw4rwwijNbB5.sPb7YsJhcN(
                ((AlertAndEventItemModel)alertItem).BeforeAction,
                buildContext,
                default(Guid?));

            ((object[])((WSJnrLySYbbDgtq9lw2.AlertEventDevicePacket)alertEventData).HXUQAmCUKm)[1] =
                quBPlORVYmxlNqdZ1ZZ.Hp2JsjRmw4rwwijNbB5.sPb7YsJhcN(
                    ((AlertAndEventItemModel)alertItem).AfterAction,
                    buildContext,
                    default(Guid?));

            // Slots 0, 1 and 2 of the packet's action array hold the before, after and restore
            // actions. The array must already exist with at least three elements.
            Guid? restoreWindowId = default(Guid?);

            // The restore action gets the before action's window id only when that action asks to
            // close its window on restore. Otherwise a null id is passed.
            if (((AlertAndEventActionModel)((AlertAndEventItemModel)alertItem).BeforeAction).IsCloseWindowWhenRestore) {
                restoreWindowId = new Guid?(((AlertAndEventActionModel)((AlertAndEventItemModel)alertItem).BeforeAction).WindowId);
            }

            ((object[])((WSJnrLySYbbDgtq9lw2.AlertEventDevicePacket)alertEventData).HXUQAmCUKm)[2] = quBPlORVYmxlNqdZ1ZZ.Hp2JsjRmw4rwwijNbB5.sPb7YsJhcN(
                ((AlertAndEventItemModel)alertItem).RestoreAction,
                buildContext,
                restoreWindowId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint ApplyUrgencyFlags(object alertItem, uint flags) {
            // Urgency levels other than low and normal leave the flags as they are.
            switch (((AlertAndEventItemModel)alertItem).UrgencyLevelType) {
                case UrgencyLevelType.ITEMFLAG_LOW_URGENCY:
                    flags |= 256;
                    break;
                case UrgencyLevelType.ITEMFLAG_NORMAL_URGENCY:
                    flags |= 512;
                    break;
            }

            return (flags);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyDisplayText(object alertItem, object alertEventData, object buildContext) {
            // The component store is passed as the alarm service to both text builders, which cast
            // it to AlarmService.
            var services = (ServiceAccess.ServiceLocator)((lyI22noo9JAaBVeBdf.BuildContext)buildContext).Services;

            ((WSJnrLySYbbDgtq9lw2.AlertEventDevicePacket)alertEventData).ORqQtGpuad = ((AlertAndEventItemModel)alertItem).IsLanguageIndependent
                ? (((AlertAndEventItemModel)alertItem).IsUseTextLib
                    ? ((TextLookup.ITextLookup)services.ProjectStore).GetLanguageIndependentTStr(
                        ((AlertAndEventItemModel)alertItem).TextItemID,
                        ((AlertAndEventItemModel)alertItem).TextItemStatusID,
                        (lyI22noo9JAaBVeBdf.BuildContext)buildContext)
                    : ((TextLookup.ITextLookup)services.ProjectStore).GetTStr(
                        BuildTextSegments(alertItem, services.ComponentStore, buildContext)))
                : (((AlertAndEventItemModel)alertItem).IsUseTextLib
                    ? ((TextLookup.ITextLookup)services.ProjectStore).GetTStr(
                        ((AlertAndEventItemModel)alertItem).TextItemID,
                        ((AlertAndEventItemModel)alertItem).TextItemStatusID)
                    : ((TextLookup.ITextLookup)services.ProjectStore).GetTStr(
                        BuildLableTextList(alertItem, services.ComponentStore, buildContext)));
        }
    }
}
