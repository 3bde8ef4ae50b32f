/*
 * Converts a sliding (slider) component model into the build-time TCmpSlide record by filling its
 * fields in a fixed sequence. Geometry, graph ids, shadows, addresses, value range, scale info,
 * operation parameters, groups and condition controls are each filled by a run of small
 * cast-and-read helpers. Several model parts are read directly off base_, which must be a
 * SlidingModel, and the others through the services container on session. ComputeSlidingFlags,
 * CreateScaleInfo and ComputeBackgroundLength each branch on the sliding direction and throw
 * InvalidOperationException for a value outside Top, Bottom, Left and Right. Operation-record data
 * is gathered first and can rewrite the model's control settings, so it must run before the
 * operation parameters are built.
 */
#pragma warning disable CS0436
namespace SlidingComponentBuild
{
	using System;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Every helper takes and returns object and casts inside itself, so passing a model of the
	/// wrong type surfaces as an InvalidCastException at the helper that does the cast. Each member
	/// is marked NoInlining.
	/// </summary>
	internal static class SlidingComponentExtensions
	{
		/// <summary>
		/// Entry point: fills one TCmpSlide for the slider in base_, using session as the build
		/// context. The offset shifts the display rectangle. Any failure inside is rethrown as a
		/// LocationFrames exception that records where in the model the build failed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static FenviDor.Build.Common.Structs.TCmpSlide
			BuildSlide(
				this object base_,
				object session,
				System.Windows.Vector offset)
		{
			// The whole build sits in one try, so an exception from any helper below, including
			// the direction checks, ends up in the catch at the bottom.
			try
			{
				var bitCmpSlide = new FenviDor.Build.Common.Structs.TCmpSlide();
				// Slider graph size is read once and reused both for _szSlide and as the size
				// passed when resolving the slider graph id. It is the default (zero) Size when
				// the slider graph is not used.
				var bitSize = (FenviDor.Build.Common.Structs.Size)GetSliderGraphSize(
					base_);

				bitCmpSlide._flag =
					GetSlidingFlags(
						base_);

				// The display position's bounds are moved by the caller's offset and then cast to
				// the build Rect type.
				bitCmpSlide._rt =
					(FenviDor.Build.Common.Structs.Rect)
					OffsetRectangle(
						GetDisplayPosition(
							GetDisplaySettings(
								base_)),
						offset);

				bitCmpSlide._szSlide = bitSize;

				// _htBakGrd receives the background graph's length along the cross axis of motion,
				// or 0 when no background graph is used; see ComputeBackgroundLength.
				bitCmpSlide._htBakGrd = GetBackgroundFlags(base_);

				// For Float or Double read addresses, the scale is converted through
				// AddressMapper.DoubleToInt. For any other type it is cast to int, which truncates
				// toward zero: a scale of 2.7 becomes 2 and -2.7 becomes -2. The read address is
				// fetched twice here because each comparison reads it again.
				bitCmpSlide._minSclVal =
					((FenviDor.Hmi.Models.Address.AddressData)GetNewReadAddress(
						GetSlidingGenera(
							base_))).DataType == FenviDor.Hmi.DataType.Float
					|| ((FenviDor.Hmi.Models.Address.AddressData)GetNewReadAddress(
						GetSlidingGenera(
							base_))).DataType == FenviDor.Hmi.DataType.Double
					? RoundScale(
						GetScale(
							GetSlidingGenera(
								base_)))
					: (int)
					GetScale(
						GetSlidingGenera(
							base_));

				// Step is only used when UseStep is set; otherwise 0 is stored. The double is
				// truncated by the int cast, so a step of 2.9 gives 2.
				bitCmpSlide._mults =
					(int)(IsStepUsed(
						GetSlidingGenera(
							base_))
					? GetStep(
						GetSlidingGenera(
							base_))
					: 0d);

				// Index 0 holds the background graph, resolved at the component's own display
				// size. When the background graph is not used the id is 0.
				bitCmpSlide._gIds[0] =
					IsGraphUsed(
						GetBackgroundGraph(
							base_))
					? ResolveGraphId(
						GetBackgroundGraph(
							base_),
						GetGraphicSize(
							GetDisplayPosition(
								GetDisplaySettings(
									base_))),
						GetComponentInfo(
							GetServices(
								session)))
					: 0u;

				// Index 1 holds the slider graph, resolved at the slider graph's own width and
				// height taken from bitSize rather than at the component size.
				bitCmpSlide._gIds[1] =
					IsGraphUsed(
						GetSliderGraph(
							base_))
					? ResolveGraphId(
						GetSliderGraph(
							base_),
						new System.Windows.Size
						{
							Height = bitSize._ht,
							Width = bitSize._wd
						},
						GetComponentInfo(
							GetServices(
								session)))
					: 0u;

				// Shadows mirror the graph slots: index 0 is the background and index 1 is the
				// slider. Each is computed from graph item 0 when the graph is used, or left as a
				// default TShadow otherwise.
				bitCmpSlide._shds[0] =
					(FenviDor.Build.Common.Structs.TShadow)
					(IsGraphUsed(
						GetBackgroundGraph(
							base_))
						? GetGraphItem(
							GetBackgroundGraph(
								base_),
							0,
							session)
						: new FenviDor.Build.Common.Structs.TShadow());

				bitCmpSlide._shds[1] =
					(FenviDor.Build.Common.Structs.TShadow)
					(IsGraphUsed(
						GetSliderGraph(
							base_))
						? GetGraphItem(
							GetSliderGraph(
								base_),
							0,
							session)
						: new FenviDor.Build.Common.Structs.TShadow());

				// The read address is built with the same five services used throughout: register
				// table, project, address label, tag library and session cache.
				bitCmpSlide._read =
					AddressCompiler.RegisterCompiler.BuildAddressValue(
						GetNewReadAddress(
							GetSlidingGenera(
								base_)),
						GetDataSourceSetting(
							GetServices(session)),
						GetDataBinding(
							GetServices(session)),
						GetStatusBinding(
							GetServices(session)),
						GetTextBinding(
							GetServices(session)),
						GetFormatBinding(
							GetServices(session)),
						false);

				// When UseDiffBetweenTwo is off, the write value is built from the read address,
				// so read and write point to the same register.
				bitCmpSlide._write =
					IsDiffBetweenTwoUsed(
						GetSlidingGenera(
							base_))
					? AddressCompiler.RegisterCompiler.BuildAddressValue(
						GetNewWriteAddress(
							GetSlidingGenera(
								base_)),
						GetDataSourceSetting(
							GetServices(session)),
						GetDataBinding(
							GetServices(session)),
						GetStatusBinding(
							GetServices(session)),
						GetTextBinding(
							GetServices(session)),
						GetFormatBinding(
							GetServices(session)),
						false)
					: AddressCompiler.RegisterCompiler.BuildAddressValue(
						GetNewReadAddress(
							GetSlidingGenera(
								base_)),
						GetDataSourceSetting(
							GetServices(session)),
						GetDataBinding(
							GetServices(session)),
						GetStatusBinding(
							GetServices(session)),
						GetTextBinding(
							GetServices(session)),
						GetFormatBinding(
							GetServices(session)),
						false);

				// Minimum and maximum are converted using the read address's data type. A null
				// DataType falls back to the enum's default value through GetValueOrDefault.
				bitCmpSlide._minVal =
					(FenviDor.Build.Common.Structs.Var)
					ConvertAddressValue(
						GetMinimum(
							GetSlidingGenera(
								base_)),
						((FenviDor.Hmi.Models.Address.AddressData)GetNewReadAddress(
							GetSlidingGenera(
								base_))).DataType.GetValueOrDefault(),
						GetDataSourceSetting(
							GetServices(session)),
						GetDataBinding(
							GetServices(session)),
						GetStatusBinding(
							GetServices(session)),
						GetTextBinding(
							GetServices(session)),
						GetFormatBinding(
							GetServices(session)));

				bitCmpSlide._maxVal =
					(FenviDor.Build.Common.Structs.Var)
					ConvertAddressValue(
						GetMaximum(
							GetSlidingGenera(
								base_)),
						((FenviDor.Hmi.Models.Address.AddressData)GetNewReadAddress(
							GetSlidingGenera(
								base_))).DataType.GetValueOrDefault(),
						GetDataSourceSetting(
							GetServices(session)),
						GetDataBinding(
							GetServices(session)),
						GetStatusBinding(
							GetServices(session)),
						GetTextBinding(
							GetServices(session)),
						GetFormatBinding(
							GetServices(session)));

				// Scale info depends on the sliding direction and throws for an unknown direction;
				// see CreateScaleInfo.
				bitCmpSlide._sclInf =
					(FenviDor.Build.Common.Structs.ScaleInf)
					ReadScaleInfo(
						base_,
						session);

				// These defaults remain in effect when operation recording is disabled. In that
				// case neither bit 9 nor bit 10 is set later on.
				bool recordChanges = false;
				FenviDor.Build.Common.Structs.TObjOffsTab evtDatInf =
					new FenviDor.Build.Common.Structs.TObjOffsTab();

				// The project-wide extended property decides whether operation records are
				// gathered at all.
				if (IsOperationRecordDisabled(
					GetWindowId(
						GetOperationRecord(
							GetServices(session)))))
				{
					// With recording disabled, the component's IsRecordOperation is forced off in
					// the model before the operation parameters are built from it.
					SetRecordOperation(
						GetControlSettings(
							base_),
						false);
				}
				else
				{
					// This can overwrite IsRecordOperation and OperationMsg on the control
					// settings. It must therefore precede BuildOperParam, which reads those
					// settings.
					CollectOperationRecords(
						base_,
						session,
						out recordChanges,
						out evtDatInf);
				}

				// The widget name is derived from the component id. The action and info names come
				// from fixed lookups that take no arguments.
				bitCmpSlide._operPrm =
					ComputeHelpers.ControlSettingsBuilder.BuildOperParam(
						GetControlSettings(
							base_),
						session,
						(string)GetSlidingWidgetName(
							GetComponentId(
								base_)),
						(string)GetSlidingAddressName(
							base_),
						(string)GetSlidingActionName(),
						(string)GetSlidingInfoName());

				// Slot 0 takes the group built by BuildBeforeOperGroup and slot 1 the one built by
				// BuildAfterOperGroup.
				bitCmpSlide._notify[0] =
					(FenviDor.Build.Common.Structs.OperGrps)
					ResolveOperGroup(
						GetControlSettings(
							base_),
						session);

				bitCmpSlide._notify[1] =
					(FenviDor.Build.Common.Structs.OperGrps)
					ResolveNotifyGroup(
						GetControlSettings(
							base_),
						session);

				// The enable condition comes from control settings, while the display condition
				// below comes from the display settings' Settings part.
				bitCmpSlide._enbCtrl =
					(FenviDor.Build.Common.Structs.CondCtrl)
					GetEnableCondition(
						GetControlSettings(
							base_),
						GetDataSourceSetting(
							GetServices(session)),
						GetDataBinding(
							GetServices(session)),
						GetStatusBinding(
							GetServices(session)),
						GetTextBinding(
							GetServices(session)),
						GetFormatBinding(
							GetServices(session)));

				bitCmpSlide._dspCtrl =
					(FenviDor.Build.Common.Structs.CondCtrl)
					GetDisplayCondition(
						GetSettings(
							GetDisplaySettings(
								base_)),
						GetDataSourceSetting(
							GetServices(session)),
						GetDataBinding(
							GetServices(session)),
						GetStatusBinding(
							GetServices(session)),
						GetTextBinding(
							GetServices(session)),
						GetFormatBinding(
							GetServices(session)));

				// _dyna is only filled when a dynamic graph is used; otherwise it keeps its
				// default value. Bit 31 of _flag mirrors the same condition.
				if (IsDynamicGraphUsed(
					GetDynamicGraphInfo(
						base_)))
				{
					bitCmpSlide._dyna =
						(FenviDor.Build.Common.Structs.DynaGraphCtrl)
						GetDynamicGraph(
							GetDynamicGraphInfo(
								base_),
							GetDataSourceSetting(
								GetServices(session)),
							GetDataBinding(
								GetServices(session)),
							GetStatusBinding(
								GetServices(session)),
							GetTextBinding(
								GetServices(session)),
							GetFormatBinding(
								GetServices(session)));
				}

				// Bits are set on _operPrm only after it has been assigned above; setting them
				// earlier would be lost when BuildOperParam's result replaced the struct.
				if (recordChanges)
				{
					Torvoto.BitHelper.SetBitOn(
						ref bitCmpSlide._operPrm._flag,
						10);
				}

				// The collected event data is attached, and bit 9 set, only when at least one
				// record produced data items.
				if (GetReferenceCount(
					evtDatInf.References) > 0)
				{
					bitCmpSlide._operPrm._datInf = evtDatInf;

					Torvoto.BitHelper.SetBitOn(
						ref bitCmpSlide._operPrm._flag,
						9);
				}

				return bitCmpSlide;
			}
			catch (Exception)
			{
				// The original exception is not kept. The thrown LocationFrames carries only the
				// component's location frame and the SlidingGenera tab frame, so callers can point
				// at the failing component and tab.
				var packParams =
					new LocationState.LocationFrames();

				SetLocationFrame(
					packParams,
					GetLocationFrame5(
						base_));

				SetTabLocationFrame(
					packParams,
					FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingLocationTable.SlidingGenera);

				// LocationFrames is thrown here, which means the type derives from Exception.
				throw packParams;
			}
		}


		/// <summary>
		/// Packs direction, condition options and feature switches into a single uint.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static uint ComputeSlidingFlags(
			this object base_)
		{
			// Starting from 0 means any option that is off leaves its bits clear.
			uint flag = 0u;

			// The direction is written through SetBits with arguments 4 and 3. The code is 0 for
			// Top, 1 for Bottom, 2 for Left and 3 for Right.
			switch (GetSlidingDirection(
				GetSlidingGenera(
					base_)))
			{
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Top:
				Torvoto.BitHelper.SetBits(
					ref flag,
					4,
					3,
					0);
				break;

			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Bottom:
				Torvoto.BitHelper.SetBits(
					ref flag,
					4,
					3,
					1);
				break;

			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Left:
				Torvoto.BitHelper.SetBits(
					ref flag,
					4,
					3,
					2);
				break;

			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Right:
				Torvoto.BitHelper.SetBits(
					ref flag,
					4,
					3,
					3);
				break;

			// Any other enum value aborts with a message made of a fixed prefix followed by the
			// direction's name.
			default:
				throw new System.InvalidOperationException(
					(string)ConcatStrings(
						"未知的方向类型:",
						GetSlidingDirection(
							GetSlidingGenera(
								base_)).ToString()));
			}

			// The hide and dirty-mark options only affect the flag when the enable type is
			// Condition.
			if (GetEnableType(
				GetControlSettings(
					base_)) == FenviDor.Hmi.Components.Parts.ControlSettingsEnableType.Condition)
			{
				if (IsHideWhenNotMatch(
					GetControlSettings(
						base_)))
				{
					// This call and the dirty-mark call below use the same 8 and 3 arguments. When
					// both options are on, the dirty-mark call runs last with value 1.
					Torvoto.BitHelper.SetBits(
						ref flag,
						8,
						3,
						2);
				}

				if (IsShowDirtyMark(
					GetControlSettings(
						base_)))
				{
					Torvoto.BitHelper.SetBits(
						ref flag,
						8,
						3,
						1);
				}
			}

			// Bit 16 is set when the scale is displayed, bit 17 for real-time change, and bit 31
			// for a dynamic graph. For example, Left direction with only a displayed scale gives
			// the direction code 2 from SetBits plus 0x10000.
			if (IsDisplayScale(
				GetScalePropertyInfo(
					GetSlidingScale(
						base_))))
			{
				Torvoto.BitHelper.SetBitOn(
					ref flag,
					16);
			}

			if (IsChangeInRealTime(
				GetSlidingGenera(
					base_)))
			{
				Torvoto.BitHelper.SetBitOn(
					ref flag,
					17);
			}

			if (IsDynamicGraphUsed(
				GetDynamicGraphInfo(
					base_)))
			{
				Torvoto.BitHelper.SetBitOn(
					ref flag,
					31);
			}

			return flag;
		}


		/// <summary>
		/// Picks the scale orientation and a boolean from the direction and hands them to
		/// BuildScaleInfo along with the scale property info.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static FenviDor.Build.Common.Structs.ScaleInf CreateScaleInfo(
			this object base_,
			object session)
		{
			FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection direction = GetSlidingDirection(
				GetSlidingGenera(
					base_));

			// Top and Bottom give a Vertical scale, and Left and Right give a Horizontal one. The
			// last argument is true for Top and Left and false for Bottom and Right.
			switch (direction)
			{
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Bottom:
			{
				return ScaleDrawing.ScaleHelper.BuildScaleInfo(
					GetScalePropertyInfo(
						GetSlidingScale(
							base_)),
					session,
					FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType.Vertical,
					false);
			}

			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Top:
			{
				return ScaleDrawing.ScaleHelper.BuildScaleInfo(
					GetScalePropertyInfo(
						GetSlidingScale(
							base_)),
					session,
					FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType.Vertical,
					true);
			}

			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Right:
			{
				return ScaleDrawing.ScaleHelper.BuildScaleInfo(
					GetScalePropertyInfo(
						GetSlidingScale(
							base_)),
					session,
					FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType.Horizontal,
					false);
			}

			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Left:
			{
				return ScaleDrawing.ScaleHelper.BuildScaleInfo(
					GetScalePropertyInfo(
						GetSlidingScale(
							base_)),
					session,
					FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType.Horizontal,
					true);
			}
			}

			// Reached only for a direction outside the four cases, with the same message as in
			// ComputeSlidingFlags.
			throw new System.InvalidOperationException(
				(string)ConcatStrings(
					"未知的方向类型:",
					GetSlidingDirection(
						GetSlidingGenera(
							base_)).ToString()));
		}


		/// <summary>
		/// Returns the background graph's extent across the direction of motion: its width for Top
		/// or Bottom, and its height for Left or Right.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static uint ComputeBackgroundLength(
			this object base_)
		{
			// No background graph means a length of 0, and the direction is not checked in that
			// case.
			if (!IsGraphUsed(
				GetBackgroundGraph(
					base_)))
			{
				return 0;
			}

			var direction = GetSlidingDirection(
				GetSlidingGenera(
					base_));

			// The double is truncated by the uint cast, so a width of 200.7 gives 200.
			switch (direction)
			{
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Top:
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Bottom:
			{
				return (uint)GetGraphWidth(
					GetBackgroundGraph(
						base_));
			}

			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Left:
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Right:
			{
				return (uint)GetGraphHeight(
					GetBackgroundGraph(
						base_));
			}
			}

			throw new System.InvalidOperationException(
				(string)ConcatStrings(
					"未知的方向类型:",
					GetSlidingDirection(
						GetSlidingGenera(
							base_)).ToString()));
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private static FenviDor.Build.Common.Structs.Size
		ComputeSliderGraphSize(
			this object base_)
		{
			// An unused slider graph yields a zero width and height.
			if (!IsGraphUsed(
				GetSliderGraph(
					base_)))
			{
				return new FenviDor.Build.Common.Structs.Size();
			}

			// Width and height are truncated into shorts, so 40.6 by 20.9 becomes 40 by 20.
			return new FenviDor.Build.Common.Structs.Size
			{
				_wd = (short)GetGraphWidth(
					GetSliderGraph(
						base_)),
				_ht = (short)GetGraphHeight(
					GetSliderGraph(
						base_))
			};
		}


		/// <summary>
		/// Looks up the operation-record entries stored under this component's UniqueId. It applies
		/// them to the model's control settings and returns whether changes are recorded, together
		/// with the event data tables built per entry.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void
		CollectOperationRecords(
			this object base_,
			object session,
			out bool recordChanges,
			out FenviDor.Build.Common.Structs.TObjOffsTab evtDatInf)
		{
			// This is overwritten by each BuildOperationRecords call. It starts at default so the
			// variable is definitely assigned.
			FenviDor.Build.Common.Structs.EvtDatInf resultsRecord = default(FenviDor.Build.Common.Structs.EvtDatInf);

			// Both outs are set before any early return, so callers always get false and an empty
			// table when there is no record.
			recordChanges = false;

			evtDatInf = new FenviDor.Build.Common.Structs.TObjOffsTab();

			// A null record dictionary and a missing key both return with the defaults. The
			// dictionary key is the UniqueId formatted as a string.
			if (((BuildServices.HmiServiceContainer)GetServices(
				session)).RecordComponents() == null)
			{
				return;
			}

			if (!((BuildServices.HmiServiceContainer)GetServices(
				session)).RecordComponents().ContainsKey(GetUniqueId(base_).ToString()))
			{
				return;
			}

			try
			{
				// The list is fetched again through the same indexer that was just checked.
				System.Collections.Generic.List<FenviDor.DBModel.RecordComponentInfo>
				recordComponent =
				((BuildServices.HmiServiceContainer)GetServices(
					session)).RecordComponents()[
					GetUniqueId(base_).ToString()];

				// A null or empty list leaves the model untouched. Only the first entry decides
				// Enable and IsRecordChanges.
				if (recordComponent != null
					&& GetRecordCount(recordComponent) > 0)
				{
					FenviDor.DBModel.RecordComponentInfo recordComponentInfo =
					recordComponent[0];

					// The model's IsRecordOperation is replaced with the first entry's Enable
					// value, which is then read back on the next check.
					SetRecordOperation(
						GetControlSettings(
							base_),
						IsRecordEnabled(
							recordComponentInfo));

					// Nothing else is built when the first entry is disabled, so recordChanges
					// stays false and evtDatInf stays empty.
					if (IsRecordOperation(
						GetControlSettings(
							base_)))
					{
						if (IsRecordChanges(
							recordComponentInfo))
						{
							recordChanges = true;
						}

						// operationMsg is overwritten by the out parameter on every
						// BuildOperationRecords call.
						var operationMsg = string.Empty;

						var titleSetting = new FenviDor.Hmi.Models.TitleSettingModel();

						SetTitleSettingType(
							titleSetting,
							FenviDor.Hmi.TitleSettingType.Label);

						// A fresh Label title setting with an empty content list replaces the
						// component's OperationMsg, so earlier operation messages are discarded.
						titleSetting.TitleSettingContentInfos =
						new System.Collections.Generic.List<
						FenviDor.Hmi.Models.TitleSettingContentModel>();

						SetOperationMsg(
							GetControlSettings(
								base_),
							titleSetting);

						// Every entry contributes one title content, but only entries whose data
						// items are non-empty add an EvtDatInf to the table.
						foreach (FenviDor.DBModel.RecordComponentInfo item in recordComponent)
						{
							// A null or empty LanguageSN falls back to language 1, and "2" gives
							// 2. A non-numeric value makes int.Parse throw, and the catch below
							// logs it.
							int languageSN =
								GetLanguageSN(item) == null
								|| StringEquals(
									string.Empty,
									GetLanguageSN(item))
								? 1
								: ParseInt(
									GetLanguageSN(item));

							// Description and language come from the current item, while the
							// window and component ids always come from the first entry. The first
							// entry's recordChanges is passed along each time.
							PlaceholderBinding.PlaceholderResolver.BuildOperationRecords(
								recordChanges,
								session,
								GetDescription(
									item),
								GetRecordWindowId(
									recordComponentInfo),
								GetRecordComponentId(
									recordComponentInfo),
								languageSN,
								out resultsRecord,
								out operationMsg);

							if (GetItemCount(
								resultsRecord._dats.References) > 0)
							{
								evtDatInf.References.Add(
									resultsRecord);
							}

							// The list is read back through OperationMsg on each pass, so contents
							// are appended to the title setting installed above.
							System.Collections.Generic.List<FenviDor.Hmi.Models.TitleSettingContentModel> titleContents =
								((FenviDor.Hmi.Models.TitleSettingModel)GetOperationMsg(
									GetControlSettings(
										base_))).TitleSettingContentInfos;

							var titleContent = new FenviDor.Hmi.Models.TitleSettingContentModel();

							SetLanguageSN(
								titleContent,
								languageSN);

							SetLabelContent(
								titleContent,
								operationMsg);

							SetFontInfo(
								titleContent,
								GetDefaultFont());

							titleContents.Add(
								titleContent);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are logged through the context's logger and not rethrown. The outs keep
				// whatever was set before the failure, including entries already added to
				// evtDatInf.
				LogError(
					GetTargetObject(
						session),
					GetExceptionMessage(
						ex),
					ex);
			}
		}


		/// <summary>
		/// Returns the boxed Size from ComputeSliderGraphSize; BuildSlide unboxes it with a cast.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSliderGraphSize(object model)
		{
			return ComputeSliderGraphSize(model);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint GetSlidingFlags(object model)
		{
			return ComputeSlidingFlags(model);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDisplaySettings(object model)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel)model).DisplaySettings;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDisplayPosition(object settings)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)settings).Position;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object OffsetRectangle(object position, System.Windows.Vector offset)
		{
			return GraphicsLayout.PositionExtensions.GetBoundsOffset(position, offset);
		}

		/// <summary>
		/// Despite its name, this returns the background length computed by
		/// ComputeBackgroundLength.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint GetBackgroundFlags(object model)
		{
			return ComputeBackgroundLength(model);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSlidingGenera(object model)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel)model).SlidingGenera;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNewReadAddress(object genera)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)genera).NewReadAddress;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetScale(object genera)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)genera).Scale;
		}

		/// <summary>
		/// Delegates the double-to-int conversion to AddressMapper.DoubleToInt; BuildSlide calls it
		/// only for Float and Double read addresses.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int RoundScale(double value)
		{
			return AddressMapping.AddressMapper.DoubleToInt(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsStepUsed(object genera)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)genera).UseStep;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetStep(object genera)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)genera).Step;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBackgroundGraph(object model)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel)model).BackgroundGraph;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsGraphUsed(object graph)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)graph).UseGraph;
		}

		/// <summary>
		/// Converts the position to a WPF Size through GetSize. BuildSlide uses that size when
		/// resolving the background graph id.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Windows.Size GetGraphicSize(object position)
		{
			return FenviDor.GraphicsDesign.GraphicsPositionExtensions.GetSize((FenviDor.Hmi.Components.IReadonlyGraphicPosition)position);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServices(object context)
		{
			return ((BuildContexts.IBuildContext)context).Services;
		}

		/// <summary>
		/// Returns the container's MacroManager(), which ResolveGraphId then casts to
		/// IUsedGraphService.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetComponentInfo(object services)
		{
			return ((BuildServices.HmiServiceContainer)services).MacroManager();
		}

		/// <summary>
		/// Delegates to ResolveBuildId with the graph model, the requested size and the used-graph
		/// service. BuildSlide stores 0 instead when the graph is not used.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint ResolveGraphId(object graph, System.Windows.Size size, object manager)
		{
			return SwitchGraphShadow.GraphShadowExtensions.ResolveBuildId((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)graph, size, (App.GraphLibrary.Contracts.IUsedGraphService)manager);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSliderGraph(object model)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel)model).SliderGraph;
		}

		/// <summary>
		/// The index selects which graph item the shadow is computed from; BuildSlide always passes
		/// 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetGraphItem(object graph, int index, object context)
		{
			return SwitchGraphShadow.GraphShadowExtensions.ComputeShadow((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)graph, index, (BuildContexts.IBuildContext)context);
		}

		/// <summary>
		/// This and the next four getters supply the five services that are passed together to
		/// every address, condition and dynamic-graph builder.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDataSourceSetting(object services)
		{
			return ((BuildServices.HmiServiceContainer)services).RegisterTableService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDataBinding(object services)
		{
			return ((BuildServices.HmiServiceContainer)services).HmiProjectService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetStatusBinding(object services)
		{
			return ((BuildServices.HmiServiceContainer)services).AddressLabelService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTextBinding(object services)
		{
			return ((BuildServices.HmiServiceContainer)services).DeviceTagLibraryService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFormatBinding(object services)
		{
			return ((BuildServices.HmiServiceContainer)services).SessionCache();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsDiffBetweenTwoUsed(object genera)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)genera).UseDiffBetweenTwo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNewWriteAddress(object genera)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)genera).NewWriteAddress;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMinimum(object genera)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)genera).Minimun;
		}

		/// <summary>
		/// Converts a minimum or maximum value model to a number of the given data type through
		/// ConvertNumberModel.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConvertAddressValue(object value, FenviDor.Hmi.DataType dataType, object dataSource, object projectService, object labelService, object tagLibrary, object cache)
		{
			return VariableValueConversion.VariableConverter.ConvertNumberModel(value, dataType, dataSource, projectService, labelService, tagLibrary, cache);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMaximum(object genera)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)genera).Maximun;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadScaleInfo(object model, object context)
		{
			return CreateScaleInfo(model, context);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetOperationRecord(object services)
		{
			return ((BuildServices.HmiServiceContainer)services).ConfigurationStore();
		}

		/// <summary>
		/// Reads ExtendedPropertyConfig from the configuration store; IsOperationRecordDisabled
		/// then reads its flag.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetWindowId(object rules)
		{
			return ((ConfigRules.IConfigRules)rules).ExtendedPropertyConfig;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsOperationRecordDisabled(object property)
		{
			return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)property).IsOperationRecordDisable;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControlSettings(object model)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel)model).ControlSettings;
		}

		/// <summary>
		/// Writes directly to the model's control settings, so the change persists on the component
		/// after the build.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetRecordOperation(object settings, bool value)
		{
			((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)settings).IsRecordOperation = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetComponentId(object model)
		{
			return ((FenviDor.Hmi.Models.Components.ComponentBaseModel)model).ComponentId;
		}

		/// <summary>
		/// The name is derived from the component id alone.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSlidingWidgetName(int componentId)
		{
			return FenviDor.Build.ModelExtensions.OperationRecordInfoUtil.GetSlidingInfoWidgeName(componentId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSlidingAddressName(object model)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel)model).GetAddressName();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSlidingActionName()
		{
			return FenviDor.Build.ModelExtensions.OperationRecordInfoUtil.GetSlidingInfoActionName();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSlidingInfoName()
		{
			return FenviDor.Build.ModelExtensions.OperationRecordInfoUtil.GetSlidingInfoInfoName();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveOperGroup(object settings, object context)
		{
			return ComputeHelpers.ControlSettingsBuilder.BuildBeforeOperGroup(settings, context);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveNotifyGroup(object settings, object context)
		{
			return ComputeHelpers.ControlSettingsBuilder.BuildAfterOperGroup(settings, context);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEnableCondition(object settings, object dataSource, object projectService, object labelService, object tagLibrary, object cache)
		{
			return ComputeHelpers.ControlSettingsBuilder.BuildCondCtrl(settings, dataSource, projectService, labelService, tagLibrary, cache);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSettings(object displaySettings)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)displaySettings).Settings;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDisplayCondition(object settings, object dataSource, object projectService, object labelService, object tagLibrary, object cache)
		{
			return ConditionControls.ConditionControlExtensions.BuildEffectiveCondition((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData)settings, dataSource, projectService, labelService, tagLibrary, cache);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDynamicGraphInfo(object model)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel)model).DynamicGraphInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsDynamicGraphUsed(object dynamicGraph)
		{
			return ((FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph.DynamicGraphModel)dynamicGraph).UseDynamicGraph;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDynamicGraph(object dynamicGraph, object dataSource, object projectService, object labelService, object tagLibrary, object cache)
		{
			return DynaGraphs.DynaGraphBuilder.BuildDynaGraph((FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph.DynamicGraphModel)dynamicGraph, dataSource, projectService, labelService, tagLibrary, cache);
		}

		/// <summary>
		/// Counts the EvtDatInf entries collected in the offset table's References.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetReferenceCount(object references)
		{
			return ((System.Collections.Generic.ICollection<FenviDor.Build.Common.Structs.EvtDatInf>)references).Count;
		}

		/// <summary>
		/// Supplies the component location frame that the catch in BuildSlide places into
		/// LocationFrames.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLocationFrame5(object model)
		{
			return ((FenviDor.Hmi.Models.Components.ComponentBaseModel)model).GetLocationFrame();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLocationFrame(object frames, object frame)
		{
			((LocationState.LocationFrames)frames).ComponentLocationFrame = (FenviDor.Hmi.Models.Components.ComponentLocationFrame)frame;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTabLocationFrame(object frames, object frame)
		{
			((LocationState.LocationFrames)frames).TabItemLocationFrame = (FenviDor.Locating.TabItemLocationFrame)frame;
		}

		/// <summary>
		/// All direction-based branches read the direction through this getter on every use.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection GetSlidingDirection(object genera)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)genera).SlidingDirection;
		}

		/// <summary>
		/// Both arguments are cast to string; a null argument is treated as empty by string.Concat.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object first, object second)
		{
			return string.Concat((string)first, (string)second);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Components.Parts.ControlSettingsEnableType GetEnableType(object settings)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)settings).EnableType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsHideWhenNotMatch(object settings)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)settings).IsHideWhenNotMatch;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsShowDirtyMark(object settings)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)settings).IsShowDirtyMark;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSlidingScale(object model)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel)model).SlidingScale;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetScalePropertyInfo(object scale)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingScaleModel)scale).ScalePropertyInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsDisplayScale(object scaleProperty)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)scaleProperty).DisplayScale;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsChangeInRealTime(object genera)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)genera).ChangeInRealTime;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetGraphWidth(object graph)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)graph).GraphWidth;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetGraphHeight(object graph)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)graph).GraphHeight;
		}

		/// <summary>
		/// The Guid's default ToString form is what CollectOperationRecords uses as the dictionary
		/// key.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Guid GetUniqueId(object model)
		{
			return ((FenviDor.Hmi.Models.Components.GraphicBaseModel)model).UniqueId;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetRecordCount(object records)
		{
			return ((System.Collections.Generic.List<FenviDor.DBModel.RecordComponentInfo>)records).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsRecordEnabled(object record)
		{
			return ((FenviDor.DBModel.RecordComponentInfo)record).Enable;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsRecordOperation(object settings)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)settings).IsRecordOperation;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsRecordChanges(object record)
		{
			return ((FenviDor.DBModel.RecordComponentInfo)record).IsRecordChanges;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTitleSettingType(object titleSetting, FenviDor.Hmi.TitleSettingType type)
		{
			((FenviDor.Hmi.Models.TitleSettingModel)titleSetting).Type = type;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetOperationMsg(object settings, object titleSetting)
		{
			((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)settings).OperationMsg = (FenviDor.Hmi.Models.TitleSettingModel)titleSetting;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDescription(object record)
		{
			return ((FenviDor.DBModel.RecordComponentInfo)record).Description;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLanguageSN(object record)
		{
			return ((FenviDor.DBModel.RecordComponentInfo)record).LanguageSN;
		}

		/// <summary>
		/// Calls Equals on the first argument, so that argument must not be null; the caller passes
		/// string.Empty there.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringEquals(object first, object second)
		{
			return ((string)first).Equals((string)second);
		}

		/// <summary>
		/// int.Parse throws FormatException for text such as "abc" and OverflowException for values
		/// beyond Int32, such as "99999999999".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ParseInt(object text)
		{
			return int.Parse((string)text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetRecordWindowId(object record)
		{
			return ((FenviDor.DBModel.RecordComponentInfo)record).WindowId;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetRecordComponentId(object record)
		{
			return ((FenviDor.DBModel.RecordComponentInfo)record).ComponentId;
		}

		/// <summary>
		/// Counts the data items in one EvtDatInf; a zero count keeps that record out of the table.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetItemCount(object items)
		{
			return ((System.Collections.Generic.ICollection<FenviDor.Build.Common.Structs.EvtDatItm>)items).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetOperationMsg(object settings)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)settings).OperationMsg;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLanguageSN(object content, int languageSN)
		{
			((FenviDor.Hmi.Models.TitleSettingContentModel)content).LanguageSN = languageSN;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLabelContent(object content, object label)
		{
			((FenviDor.Hmi.Models.TitleSettingContentModel)content).LabelContent = (string)label;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDefaultFont()
		{
			return FenviDor.Hmi.Models.FontModel.Default();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFontInfo(object content, object font)
		{
			((FenviDor.Hmi.Models.TitleSettingContentModel)content).FontInfo = (FenviDor.Hmi.Models.FontModel)font;
		}

		/// <summary>
		/// The logger obtained here is the one LogError writes to.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTargetObject(object context)
		{
			return ((BuildContexts.IBuildContext)context).Logger();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExceptionMessage(object exception)
		{
			return ((System.Exception)exception).Message;
		}

		/// <summary>
		/// Passes the exception message and the exception itself to the logging service's Error
		/// method.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void LogError(object logger, object message, object exception)
		{
			((Torvoto.Services.ILoggingService)logger).Error(message, (System.Exception)exception);
		}
	}
}
#pragma warning restore CS0436
