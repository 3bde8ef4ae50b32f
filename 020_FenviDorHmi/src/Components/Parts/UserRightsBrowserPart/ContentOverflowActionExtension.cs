/*
 * Converts ContentOverflowAction to ContentOverflowActionDto and back for Cutoff and Scroll, each
 * to its same-named member, so a round trip returns the starting value.
 */
using System;
using FenviDor.Components.Parts.UserRightsBrowserPart;

namespace FenviDor.Hmi.Components.Parts.UserRightsBrowserPart
{
	/// <summary>
	/// コンテンツオーバーフロー処理拡張クラス
	/// </summary>
	public static class ContentOverflowActionExtension
	{
		/// <summary>
		/// Dtoへ変換
		/// </summary>
		public static ContentOverflowActionDto ToDto(this ContentOverflowAction contentOverflowAction)
		{
			// Any value other than Cutoff or Scroll reaches default and throws
			// InvalidCastException rather than being mapped to either action.
			switch (contentOverflowAction)
			{
				case ContentOverflowAction.Cutoff:
					return ContentOverflowActionDto.Cutoff;
				case ContentOverflowAction.Scroll:
					return ContentOverflowActionDto.Scroll;
				default:
					throw new InvalidCastException(
						"unknown type:" + contentOverflowAction.GetType() + "." +
								contentOverflowAction.ToString());
			}
		}

		/// <summary>
		/// Dtoから変換
		/// </summary>
		public static ContentOverflowAction FromDto(this ContentOverflowActionDto contentOverflowActionDto)
		{
			switch (contentOverflowActionDto)
			{
				case ContentOverflowActionDto.Cutoff:
					return ContentOverflowAction.Cutoff;
				case ContentOverflowActionDto.Scroll:
					return ContentOverflowAction.Scroll;
				default:
					// The Dto message ends with the Dto value text, so the failing value appears
					// in the log.
					throw new InvalidCastException(
						"unknown type:" + contentOverflowActionDto.GetType() + "." + contentOverflowActionDto);
			}
		}
	}
}
