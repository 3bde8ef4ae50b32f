/*
 * Builds the font-and-text labels for a window. The window's graphics are ordered by ascending
 * ZIndex and passed to the inherited generator, and the title-bar labels are appended after them.
 * Location-frame errors raised while building get the window's bounds attached before they are
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.TextLibrary;

namespace HmiWindowGraphics
{
	internal class WindowGraphicsSorter : LabelProviderBase
	{
		public override IEnumerable<FontLabels.FontLabel> EnumerateSortedGraphics(IGraphicModel item, BuildContexts.ServiceContainer buildContext)
		{			
			var window = item.CastTo<HmiWindowModel>();
			try
			{
				var graphics = window.Graphics.OrderBy(t => t.ZIndex);
				// ToList runs the lazy sequence here, inside the try, so errors from generating
				// the labels reach the catch below.
				var itemDatasForCommon = GenerateDataForGraphicsItems(graphics, buildContext).ToList();
				itemDatasForCommon.AddRange(EnumerateTitleLabels(window, buildContext));
				return itemDatasForCommon;
			}
			catch (LocationErrors.LocationFrameException ex)
			{
				// A frame set by the thrower is kept; only a missing one gets the default.
				if (ex.Frame == null)
					ex.Frame = WindowLocationTable.ProperitesTable.Normal;
				ex.WindowBound = HmiWindowHelper.GetLocationFrame(window);
				throw ex;
			}
		}

		/// <summary>
		/// This is a lazy iterator: a hidden title bar yields nothing, and an unsupported type
		/// throws only once enumeration reaches it.
		/// </summary>
		public IEnumerable<FontLabels.FontLabel> EnumerateTitleLabels(HmiWindowModel info, BuildContexts.ServiceContainer buildContext)
		{
			if (info.ShowTitleBar)
			{
				var type = info.TitleSettingInfo.Type;
				if (type == TitleSettingType.Label)
				{
					foreach (var item in info.TitleSettingInfo.TitleSettingContentInfos)
					{
						var data = new FontLabels.FontLabel(item.FontInfo, item.LabelContent);
						yield return data;
					}
				}
				else if (type == TitleSettingType.TextLib)
				{
					foreach (var item in info.TitleSettingInfo.TitleSettingContentInfos)
					{
						var libText = buildContext.Services.ProjectService.TryGetText(info.TitleSettingInfo.TextLibID,
							0, item.LanguageSN);
						// Entries whose library text is null or empty are skipped, so this branch
						// can yield fewer labels than there are content entries.
						if (!string.IsNullOrEmpty(libText))
						{
							var data = new FontLabels.FontLabel(item.FontInfo, libText);
							yield return data;
						}
					}
				}
				else
				{
					throw new System.ComponentModel.InvalidEnumArgumentException("指定的标题设置类型不合法");
				}
			}
		}
	}
}
