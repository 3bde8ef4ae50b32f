/*
 * Converts a sliding-control model into the flat TCmpSlide record used by the build output.
 * BuildSlidingCompare is the only public entry: it casts the untyped model and build context, then
 * fills the record from private helpers that each recast the same model and branch on its sliding
 * direction. Address, value and condition parts come from shared builders, and each of those calls
 * receives the same set of services from the context. Operation-record data is looked up by the
 * component's unique id and written into the model's control settings before those settings are
 * mapped. Any failure during the build is rethrown as a located build error.
 */
using System;
using System.Collections.Generic;
using BuildContexts;
using BuildErrors;
using ConditionControlBuild;
using ControlSettingMapping;
using Converters3;
using DeviceHosting;
using DynamicGraphBuild;
using VariableValueConversion;
using Torvoto;
using Torvoto.Services;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.ModelExtensions;
using FenviDor.DBModel;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using ModelHosting;
using RectHelpers;
using RJyYk4kHxcuDbTaqajT;
using ScaleInfoBuilding;
using SwitchShadowBuilding;
using VariableFactories;
using ScaleType = FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType;
using SlidingSlidingDirection = FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection;
namespace Sliding.Build
{
	internal static class SlidingStructBuilder
	{
		/// <summary>
		/// Builds the record for one sliding control: a is the SlidingModel, b the BuildContext
		/// whose Services supply the builders, and c the offset added to the control's position to
		/// get its bounds.
		/// </summary>
		public static TCmpSlide BuildSlidingCompare(this object a, object b, System.Windows.Vector c)
		{
			try
			{
				SlidingModel model = (SlidingModel)a;
				SlidingGeneraModel genera = (SlidingGeneraModel)model.SlidingGenera;
				ControlSettingsPropertyModel controlSettings = (ControlSettingsPropertyModel)model.ControlSettings;
				DisplaySettingsWithConditionModel displaySettings = (DisplaySettingsWithConditionModel)model.DisplaySettings;
				GraphPropertyModel background = (GraphPropertyModel)model.BackgroundGraph;
				GraphPropertyModel slider = (GraphPropertyModel)model.SliderGraph;
				DynamicGraphModel dynamicGraph = (DynamicGraphModel)model.DynamicGraphInfo;
				StudioServiceContainer services = (StudioServiceContainer)((BuildContext)b).Services;

				TCmpSlide f = new TCmpSlide();
				// Width and height are zero when the slider has no graph. The same value is stored
				// in _szSlide and is also used below as the size for resolving the slider graph
				// id.
				Size g = GetSliderSize(model);
				f._flag = ReadSlidingFlags(model);
				f._rt = (Rect)LayoutExtensions.GetBoundsWithOffset(displaySettings.Position, c);
				f._szSlide = g;
				f._htBakGrd = GetBackgroundExtent(model);

				// The read address's data type decides how Scale is stored. Float and double go
				// through BuildLog.fNKheYxb4k, while every other type, including a missing type,
				// is truncated to int, so a scale of 3.9 becomes 3.
				DataType? dataType = ((AddressData)genera.NewReadAddress).DataType;
				if (dataType == DataType.Float || dataType == DataType.Double)
				{
					f._minSclVal = BuildLog.fNKheYxb4k(genera.Scale);
				}
				else
				{
					f._minSclVal = (int)genera.Scale;
				}
				// Step is truncated the same way when UseStep is on, so 2.7 gives 2; without
				// UseStep the field is 0.
				f._mults = (int)(genera.UseStep ? genera.Step : 0d);

				// Each graph slot holds 0 when its graph is turned off. The background id is
				// resolved for the whole control's size, and the slider id for the slider size
				// computed above.
				f._gIds[0] = background.UseGraph ? SwitchShadowExtensions.ResolveBuildId(background, GraphicsPositionExtensions.GetSize((FenviDor.Hmi.Components.IReadonlyGraphicPosition)displaySettings.Position), services.GetHmiSettingsService()) : 0u;
				f._gIds[1] = slider.UseGraph ? SwitchShadowExtensions.ResolveBuildId(slider, new System.Windows.Size() { Height = (double)g._ht, Width = (double)g._wd }, services.GetHmiSettingsService()) : 0u;

				f._shds[0] = background.UseGraph ? (TShadow)SwitchShadowExtensions.BuildShadow(background, 0, b) : new TShadow();
				f._shds[1] = slider.UseGraph ? (TShadow)SwitchShadowExtensions.BuildShadow(slider, 0, b) : new TShadow();

				f._read = RegisterAddressBuilder.TQXmrQZSqM(genera.NewReadAddress, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false);
				// Without UseDiffBetweenTwo, the write register is built from the read address, so
				// the control writes back to the address it reads.
				if (genera.UseDiffBetweenTwo)
				{
					f._write = RegisterAddressBuilder.TQXmrQZSqM(genera.NewWriteAddress, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false);
				}
				else
				{
					f._write = RegisterAddressBuilder.TQXmrQZSqM(genera.NewReadAddress, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false);
				}
				// Both limits are converted with the read address's data type, even when a
				// separate write address is used. A null type falls back to the enum's default
				// value.
				f._minVal = (Var)VariableConverter.ConvertNumberValue(genera.Minimun, ((AddressData)genera.NewReadAddress).DataType.GetValueOrDefault(), services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater());
				f._maxVal = (Var)VariableConverter.ConvertNumberValue(genera.Maximun, ((AddressData)genera.NewReadAddress).DataType.GetValueOrDefault(), services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater());
				f._sclInf = BuildScaleInfo(model, b);

				// These defaults apply when operation recording is disabled in the project
				// settings or no record entry exists: no record-changes bit and an empty offset
				// table.
				bool recordChanges = false;
				TObjOffsTab dataOffsets = new TObjOffsTab();
				if (!((ExtendedPropertyModel)((ModelHolder)services.GetProjectSettings()).UpchvYT9vG).IsOperationRecordDisable)
				{
					// This must run before the control settings are mapped below. It sets
					// IsRecordOperation and OperationMsg on the same controlSettings object that
					// is then passed to ControlSettingMapper.
					LoadOperationRecord(model, b, out recordChanges, out dataOffsets);
				}
				else
				{
					// Turning IsRecordOperation off here changes the model's control settings
					// object, not only this build's output.
					controlSettings.IsRecordOperation = false;
				}

				f._operPrm = ControlSettingMapper.BuildOperPrm(controlSettings, b, (string)OperationRecordInfoUtil.GetSlidingInfoWidgeName(model.ComponentId), (string)model.GetAddressName(), (string)OperationRecordInfoUtil.GetSlidingInfoActionName(), (string)OperationRecordInfoUtil.GetSlidingInfoInfoName());
				f._notify[0] = (OperGrps)ControlSettingMapper.GE6TiudZWX(controlSettings, b);
				f._notify[1] = (OperGrps)ControlSettingMapper.eE0TLyedHw(controlSettings, b);
				f._enbCtrl = (CondCtrl)ControlSettingMapper.BuildCondCtrl(controlSettings, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater());
				f._dspCtrl = (CondCtrl)ConditionControlBuilder.BuildEffectiveCondition(displaySettings.Settings, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater());
				if (dynamicGraph.UseDynamicGraph)
				{
					f._dyna = (DynaGraphCtrl)DynamicGraphBuilder.BuildDynamicGraph(dynamicGraph, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater());
				}
				// These bits are set after BuildOperPrm because that call assigns a new _operPrm,
				// so bits set earlier would be lost. Bit 10 marks change recording, and bit 9
				// marks that _datInf carries at least one reference.
				if (recordChanges)
				{
					BitHelper.SetBitOn(ref f._operPrm._flag, 10);
				}
				if (dataOffsets.References.Count > 0)
				{
					f._operPrm._datInf = dataOffsets;
					BitHelper.SetBitOn(ref f._operPrm._flag, 9);
				}
				return f;
			}
			catch (Exception)
			{
				// Any exception, from a cast or from any helper, is replaced by a
				// LocatedBuildException tagged with the component's location frame and the
				// SlidingGenera location. The original exception is not attached.
				var exception = new LocatedBuildException();
				exception.GcO7JdahHD(((ComponentBaseModel)a).GetLocationFrame());
				exception.F147ycQrkZ(SlidingLocationTable.SlidingGenera);
				throw exception;
			}
		}
		
		/// <summary>
		/// Packs direction, condition-display options and feature switches into one flags word.
		/// Direction is written with SetBits arguments 4 and 3 as a code from 0 to 3 for Left,
		/// Right, Up and Down; any other value throws.
		/// </summary>
		private static uint ReadSlidingFlags(this object a)
		{
			SlidingModel model = (SlidingModel)a;
			SlidingGeneraModel genera = (SlidingGeneraModel)model.SlidingGenera;
			ControlSettingsPropertyModel controlSettings = (ControlSettingsPropertyModel)model.ControlSettings;
			uint r = 0;
			switch (genera.SlidingDirection)
			{
				case SlidingSlidingDirection.Left:
				{
					BitHelper.SetBits(ref r, 4, 3, 0);
					break;
				}
				case SlidingSlidingDirection.Right:
				{
					BitHelper.SetBits(ref r, 4, 3, 1);
					break;
				}
				case SlidingSlidingDirection.Up:
				{
					BitHelper.SetBits(ref r, 4, 3, 2);
					break;
				}
				case SlidingSlidingDirection.Down:
				{
					BitHelper.SetBits(ref r, 4, 3, 3);
					break;
				}
				default:
				{
					throw new InvalidOperationException("未知的方向类型:" + genera.SlidingDirection.ToString());
				}
			}
			// The hide and dirty-mark options only count under automatic enabling. Both write the
			// same field (arguments 8 and 3) with values 2 and 1, and when both are true the
			// dirty-mark call runs last.
			if (controlSettings.EnableType == ControlSettingsEnableType.Automatic)
			{
				if (controlSettings.IsHideWhenNotMatch)
				{
					BitHelper.SetBits(ref r, 8, 3, 2);
				}
				if (controlSettings.IsShowDirtyMark)
				{
					BitHelper.SetBits(ref r, 8, 3, 1);
				}
			}
			// Bits 16, 17 and 31 mirror scale display, real-time change and dynamic graph use. The
			// dynamic graph bit matches the check that decides whether _dyna is built.
			if (((SlidingScaleModel)model.SlidingScale).ScalePropertyInfo.DisplayScale)
			{
				BitHelper.SetBitOn(ref r, 16);
			}
			if (genera.ChangeInRealTime)
			{
				BitHelper.SetBitOn(ref r, 17);
			}
			if (((DynamicGraphModel)model.DynamicGraphInfo).UseDynamicGraph)
			{
				BitHelper.SetBitOn(ref r, 31);
			}
			return r;
		}
		
		/// <summary>
		/// Maps direction to scale orientation: Left and Right are horizontal, Up and Down are
		/// vertical. The last argument is true for Left and Up, and false for Right and Down.
		/// </summary>
		private static ScaleInf BuildScaleInfo(this object a, object b)
		{
			SlidingModel model = (SlidingModel)a;
			SlidingGeneraModel genera = (SlidingGeneraModel)model.SlidingGenera;
			object scaleProperty = ((SlidingScaleModel)model.SlidingScale).ScalePropertyInfo;
			switch (genera.SlidingDirection)
			{
				case SlidingSlidingDirection.Right:
				{
					return ScaleInfoBuilder.CreateScaleInfo(scaleProperty, b, ScaleType.Horizontal, false);
				}
				case SlidingSlidingDirection.Left:
				{
					return ScaleInfoBuilder.CreateScaleInfo(scaleProperty, b, ScaleType.Horizontal, true);
				}
				case SlidingSlidingDirection.Down:
				{
					return ScaleInfoBuilder.CreateScaleInfo(scaleProperty, b, ScaleType.Vertical, false);
				}
				case SlidingSlidingDirection.Up:
				{
					return ScaleInfoBuilder.CreateScaleInfo(scaleProperty, b, ScaleType.Vertical, true);
				}
				default:
				{
					throw new InvalidOperationException("未知的方向类型:" + genera.SlidingDirection.ToString());
				}
			}
		}
		
		/// <summary>
		/// Returns the background graph's length along the sliding axis, or 0 when there is no
		/// background graph. For example, a Left slider with a 200-wide background yields 200,
		/// while an Up slider yields the height. The graph check comes first, so an unknown
		/// direction only throws when a background graph is used.
		/// </summary>
		private static uint GetBackgroundExtent(this object a)
		{
			SlidingModel model = (SlidingModel)a;
			GraphPropertyModel background = (GraphPropertyModel)model.BackgroundGraph;
			if (!background.UseGraph)
			{
				return 0;
			}
			SlidingGeneraModel genera = (SlidingGeneraModel)model.SlidingGenera;
			switch (genera.SlidingDirection)
			{
				case SlidingSlidingDirection.Left:
				case SlidingSlidingDirection.Right:
				{
					return (uint)background.GraphWidth;
				}
				case SlidingSlidingDirection.Up:
				case SlidingSlidingDirection.Down:
				{
					return (uint)background.GraphHeight;
				}
				default:
				{
					throw new InvalidOperationException("未知的方向类型:" + genera.SlidingDirection.ToString());
				}
			}
		}
		
		/// <summary>
		/// Values are narrowed to short, so the caller receives the slider graph size as 16-bit
		/// width and height.
		/// </summary>
		private static Size GetSliderSize(this object a)
		{
			GraphPropertyModel slider = (GraphPropertyModel)((SlidingModel)a).SliderGraph;
			if (slider.UseGraph)
			{
				return new Size() { _wd = (short)slider.GraphWidth, _ht = (short)slider.GraphHeight };
			}
			return new Size();
		}
		
		/// <summary>
		/// Reads the project's record table by the component's UniqueId and fills c with whether
		/// change recording is on and f with the data references of the recorded operation
		/// messages. Both outs start as false and empty, so every early return leaves valid
		/// defaults.
		/// </summary>
		private static void LoadOperationRecord(this object a, object b, out bool c, out TObjOffsTab f)
		{
			c = false;
			f = new TObjOffsTab();
			StudioServiceContainer services = (StudioServiceContainer)((BuildContext)b).Services;
			if (services.GetRecordComponents() == null)
			{
				return;
			}
			string key = ((GraphicBaseModel)a).UniqueId.ToString();
			if (!services.GetRecordComponents().ContainsKey(key))
			{
				return;
			}
			// Any exception in this block is logged through the context's logging service instead
			// of propagating. c and f keep whatever was set before the failure, so f can hold a
			// partial table.
			try
			{
				List<RecordComponentInfo> records = services.GetRecordComponents()[key];
				if (records != null && records.Count > 0)
				{
					// The first entry alone supplies Enable, IsRecordChanges, WindowId and
					// ComponentId for all entries. The other entries contribute only their
					// description and language.
					RecordComponentInfo first = records[0];
					ControlSettingsPropertyModel controlSettings = (ControlSettingsPropertyModel)((SlidingModel)a).ControlSettings;
					controlSettings.IsRecordOperation = first.Enable;
					if (controlSettings.IsRecordOperation)
					{
						if (first.IsRecordChanges)
						{
							c = true;
						}
						// OperationMsg is replaced by a fresh language-text title, so messages
						// from earlier builds are not kept. One content row is added per entry.
						TitleSettingModel operationMsg = new TitleSettingModel();
						operationMsg.Type = TitleSettingType.LanguageText;
						operationMsg.TitleSettingContentInfos = new List<TitleSettingContentModel>();
						controlSettings.OperationMsg = operationMsg;
						foreach (RecordComponentInfo record in records)
						{
							// A null or empty LanguageSN means language 1, and "3" parses to 3. A
							// non-numeric value throws into the catch below.
							int languageSn = record.LanguageSN == null || string.Empty.Equals(record.LanguageSN) ? 1 : int.Parse(record.LanguageSN);
							EvtDatInf dataInfo;
							string label;
							// The change-recording flag c, already decided from the first entry,
							// is passed in for every entry.
							DataItemResolver.sWH910KHpG(c, b, record.Description, first.WindowId, first.ComponentId, languageSn, out dataInfo, out label);
							// An entry without data references still adds a message row but adds
							// nothing to f.
							if (dataInfo._dats.References.Count > 0)
							{
								f.References.Add(dataInfo);
							}
							((TitleSettingModel)controlSettings.OperationMsg).TitleSettingContentInfos.Add(new TitleSettingContentModel() { LanguageSN = languageSn, LabelContent = label, FontInfo = FontModel.Default() });
						}
					}
				}
			}
			catch (Exception e)
			{
				((ILoggingService)((BuildContext)b).Rso51pYFYf()).Error(e.Message, e);
			}
		}
	}
}
