/*
 * Extension methods turn a popup window model and a build context into compiled parts: an optional
 * title-bar record, the window address, and, for internally created windows, a trigger-bit pair.
 * Register lookups pass the same four members of context.Services to RegisterMapper.Map.
 */
using System;
using FenviDor.Hmi.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common;
using Records.AddressValues;

namespace PopupWindowParts
{
	/// <summary>
	/// 弹出窗口编译辅助类。
	/// </summary>
	internal static class PopupWindowHelper
	{
		/// <summary>
		/// 生成弹出窗口的标题栏信息。
		/// </summary>
		/// <param name="popup">弹出窗口</param>
		/// <param name="context">编译上下文</param>
		/// <returns>标题栏信息，无窗口控制栏时为null</returns>
		public static TitleBarInfo BuildTitleBarInfo(this PopupWindowCommonModel popup, BuildContext context)
		{
			// Without a control bar no record is built, so callers must check for null.
			if (!popup.IsWithWindowControlBar) return null;

			var info = new TitleBarInfo();
			// Bit 1 marks a close button and bit 2 a shown title, so having both gives Flags 3.
			if (popup.IsCloseButton)
				info.Flags |= 1u;
			if (popup.IsShowTitle)
			{
				info.Flags |= 2u;
				// The title is only resolved when it is shown.
				info.Title = TextResolver.Resolve(popup.Title, context);
			}
			return info;
		}

		/// <summary>
		/// 获取弹出窗口的窗口地址数据。
		/// </summary>
		/// <param name="popup">弹出窗口</param>
		/// <param name="context">编译上下文</param>
		/// <returns>窗口地址数据</returns>
		public static AddressValueRecord GetPopupWindowData(this PopupWindowCommonModel popup, BuildContext context)
		{
			var services = context.Services;
			switch (popup.WindowType)
			{
				case PopupWindowType.InternalCreate:
					// A variable window ID takes precedence over the fixed window number.
					if (popup.IsUseVariableWindowID)
						return (AddressValueRecord)RegisterMapper.Map(popup.VariableWindowID, services.Key, services.Value, services.Label, services.Owner);
					// Tag is cast to SplashHost, so any other Tag type throws here.
					uint buildId = ((SplashHost)services.Tag).GetWindowBuildId(popup.PopupWindowNumber);
					return (AddressValueRecord)AddressFactory.CreateWindowHandle(buildId);
				case PopupWindowType.CreateUsingExternalVariable:
					return (AddressValueRecord)RegisterMapper.Map(popup.PopupWindowID, services.Key, services.Value, services.Label, services.Owner);
				default:
					// Any other window type stops the build.
					throw new InvalidOperationException("弹出窗口类型异常:" + popup.WindowType);
			}
		}

		/// <summary>
		/// 获取弹出窗口的窗口TriggerBit：弹出模式标志与触发位地址。
		/// </summary>
		/// <param name="popup">弹出窗口</param>
		/// <param name="context">编译上下文</param>
		/// <returns>窗口TriggerBit，非内部创建窗口时为null</returns>
		public static ObjectPairSerializer GetPopupWindowTriggerBit(this PopupWindowCommonModel popup, BuildContext context)
		{
			// Externally created windows get no trigger bit.
			if (popup.WindowType != PopupWindowType.InternalCreate) return null;

			var services = context.Services;
			var pair = new ObjectPairSerializer();
			// ORs in 16 for pop-on mode and 32 otherwise, never both.
			pair.Key |= popup.IsPopupOn ? 16u : 32u;
			pair.First = RegisterMapper.Map(popup.TriggerBit, services.Key, services.Value, services.Label, services.Owner);
			return pair;
		}
	}
}
