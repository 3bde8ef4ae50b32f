/*
 * Converts a user-rights browser model into a UserRightsRecord. BuildUserRightsRecord is the entry
 * point: it calls BuildTableLayout, which first calls ApplyContentOverflow to set flag bits and
 * then fills the message's other fields through the container's services and resolvers. It then
 * adds mouse-action flags and an optional window build id. Any failure along this path is rethrown
 * as a location-tagged exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using Microsoft.Win32;
using System.Linq.Expressions;
using Caliburn.Micro;
using Newtonsoft.Json;

namespace UserRightsSupport
{
    internal static class UserRightsBrowserAdapter
    {

		/// <summary>
		/// Any exception in the build is replaced by a LocationFrameException carrying the model's
		/// location frame and the UserRightsNormalPropertyInfo table entry. This includes the
		/// InvalidOperationException thrown by the flag helpers for unknown enum values. The
		/// original exception is not attached. cOG5gkF69x asks the archive service for a window id
		/// only when UseViewDetailInfo is set, and is 0 otherwise.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static msfKORBR69Dr8lbKwSG.UserRightsRecord BuildUserRightsRecord(this FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.UserRightsBrowserModel model, BuildContexts.ServiceContainer container, Vector offset) { try { return new msfKORBR69Dr8lbKwSG.UserRightsRecord { klY5O3DhT1 = BuildTableLayout(model, container, offset), sYd5B8vwMi = GetMouseActionFlags(model.UserRightsNormalPropertyInfo), cOG5gkF69x = (UInt32)(model.UserRightsNormalPropertyInfo.UseViewDetailInfo ? container.Services.ArchiveService.GetWindowBuildId(model.UserRightsNormalPropertyInfo.Window) : 0u) }; } catch (Exception) { var exception = new LocationErrors.LocationFrameException(); exception.sxM0ruQEyE(model.GetLocationFrame()); exception.foT0HKQh07(FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.UserRightsBrowserLocationTable.UserRightsNormalPropertyInfo); throw exception; } }
		/// <summary>
		/// Bit value 1 marks detail view as enabled, and MouseUp adds 2, so MouseUp yields 3 and
		/// MouseDown yields 1. With detail view off, the result is 0 and the action type is never
		/// checked, so an invalid value only throws when detail view is on.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] private static System.UInt32 GetMouseActionFlags(FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.UserRightsNormalPropertyModel info) { UInt32 flags = default(UInt32); if (info.UseViewDetailInfo) { flags |= 1u; switch (info.MouseActionType) { case FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.MouseActionTypes.MouseDown: { flags |= 0u; break; } case FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.MouseActionTypes.MouseUp: { flags |= 2u; break; } default: { throw new InvalidOperationException("鼠标事件类型异常:" + info.MouseActionType.ToString()); } }; }; return flags; }
		/// <summary>
		/// The overflow bits are applied before any other field is set. Row and column spacing go
		/// into Maximum and Total through Convert.ToUInt32, which throws OverflowException on
		/// negative values. BuildUserRightsRecord turns that exception into a location error.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static Net.Sync.Collections.CollectionSyncMessage BuildTableLayout(this FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.UserRightsBrowserModel model, BuildContexts.ServiceContainer container, Vector offset) { Net.Sync.Collections.CollectionSyncMessage message = default(Net.Sync.Collections.CollectionSyncMessage); message = new Net.Sync.Collections.CollectionSyncMessage(); ApplyContentOverflow(model.UserRightsNormalPropertyInfo, message); message.Collection = PositionGeometry.PositionExtensions.GetShortBoundsOffset(model.DisplaySettings.Position, offset); aVVLaaZJCS77Zsr6DBF.UpdateDispatcher.p7vuorSywU(model.UserRightsNormalPropertyInfo.BrowseMode, message, container); message.Maximum = Convert.ToUInt32(model.UserRightsNormalPropertyInfo.RowSpacing); message.Total = Convert.ToUInt32(model.UserRightsNormalPropertyInfo.ColumnSpacing); ewQRW0ZKeKaiak1K4B6.ValueResolver.nrSdFlvgR0(model.UserRightsNormalPropertyInfo, message, container); message.Name = ewQRW0ZKeKaiak1K4B6.ValueResolver.zHqd5gBHK5(model.UserRightsNormalPropertyInfo); message.Owner = ewQRW0ZKeKaiak1K4B6.ValueResolver.bfXdaKOaCf(model.UserRightsNormalPropertyInfo, container); message.Key = sSx1yrWHrcl6iXDipTP.TableDrawer.xJR2SsJWe5(model.TableDrawing, container); message.Tag = yM85mIWugSw9fyWyoXe.SettingsResolver.BNmdbAq2Vv(model.UserRightQueryPropertyInfo, container); message.UplvS8TSqv = BorderFactories.BorderFactory.Q1gxSNiX42(model.DisplaySettings.Settings, container.Services.ChannelService, container.Services.DeviceService, container.Services.AddressLabelService, container.Services.LicenseService); return message; }
		/// <summary>
		/// Flags are OR-ed into nasve6APSJ, so bits already set are kept. For example, a shown
		/// title (64) combined with page splitting (65536) gives 65600, while Default adds nothing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] private static void ApplyContentOverflow(FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.UserRightsNormalPropertyModel info, Net.Sync.Collections.CollectionSyncMessage message) { if (info.ShowTitle) { message.nasve6APSJ |= 64u; }; switch (info.ContentOverflowAction) { case FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.ContentOverflowAction.Default: { message.nasve6APSJ |= 0u; break; } case FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.ContentOverflowAction.SplitIntoMultiplePages: { message.nasve6APSJ |= 65536u; break; } default: { throw new InvalidOperationException("内容超出表格动作类型异常:" + info.ContentOverflowAction.ToString()); } }; }
	}
}
