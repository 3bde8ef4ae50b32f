/*
 * Converts a PDF document model into a PDF-view build structure for the HMI output. Services are
 * pulled from the build context and cast to their concrete types. Flags from the normal-info model
 * set bits in the structure's flag fields, and enabled options get address variables built through
 * the shared register-address builder. The display condition is always built, and the dynamic
 * graph only when it is enabled. Any failure after the null checks is reported as a located build
 * exception that carries the model's location.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.PDF;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.PDF;
using BuildContexts;
using BuildErrors;
using ConditionControlBuild;
using ControlSources;
using DeviceHosting;
using DeviceTagContracts;
using DynamicGraphBuild;
using RectHelpers;
using Rules2;
using ServiceKind;
using VariableFactories;

namespace PdfViews
{
	internal static class PdfViewBuilder
	{
		/// <summary>
		/// 由 PDF文件（<see cref="PDFModel"/>）中取得 PDF檢視（文件顯示器）構造。
		/// </summary>
		/// <param name="obj">PDF文件。</param>
		/// <param name="buildContext">產生 HMI資料的狀態。</param>
		/// <param name="a">畫面上的偏移量。</param>
		/// <exception cref="LocatedBuildException">拋出此異常代表在產生時發生了異常狀態。</exception>
		[MethodImpl( MethodImplOptions.NoInlining )]
		[NotNull]
		public static TCmpPdfView BuildPdfView( [NotNull] this PDFModel obj, [NotNull] BuildContext buildContext, Vector a )
		{
			// These checks sit outside the try block, so null arguments surface as
			// ArgumentNullException rather than as a located build exception.
			if ( obj == null ) { throw new ArgumentNullException( nameof( obj ) ); }
			if ( buildContext == null ) { throw new ArgumentNullException( nameof( buildContext ) ); }

			TCmpPdfView m = new TCmpPdfView();
			try
			{
				// Every cast here and below throws InvalidCastException on a type mismatch, and
				// the catch block turns that into a located build exception.
				StudioServiceContainer services = (StudioServiceContainer)buildContext.Services;

				ILocalDevice localDevice = (ILocalDevice)( (IReadonlyDeviceService)services.GetHmiProjectBuilder() ).GetLocalDevice();
				Condition2 condition = (Condition2)services.GetTempStore();
				IModelHolder modelHolder = (IModelHolder)services.GetHmiProjectBuilder();
				IReadonlyAddressLabelService addressLabelService = (IReadonlyAddressLabelService)services.GetAddressLabelService();
				DeviceSettings deviceSettings = (DeviceSettings)services.GetDeviceSettings();
				ControlSource controlSource = (ControlSource)services.GetTagLibraryUpdater();

				PDFNormalModel nm = (PDFNormalModel)obj.NormalInfo;
				DisplaySettingsWithConditionModel dswcm = (DisplaySettingsWithConditionModel)obj.DisplaySettings;

				// Only the single-file document type writes into the low bits of _flag; any other
				// type leaves those bits as construction set them.
				if ( nm.DocumentType == DocumentType.SingleFile )
					BitHelper.SetBits( ref m._flag, 0, 3, 1 );
				if ( nm.UseScrollBar )
					BitHelper.SetBitOn( ref m._flag, 4 );
				if ( nm.UseSlidingScreen )
					BitHelper.SetBitOn( ref m._flag, 5 );

				// The model position is shifted by the screen offset a, so the view lands at the
				// model's place relative to that offset.
				m._rt = LayoutExtensions.GetBoundsWithOffset( dswcm.Position, a );

				// The background and pattern colours are both taken from the same background
				// colour, converted for the device's colour depth and channel order.
				m._bkGrd =
					new TBrush
					{
						_flag = 1u,
						_bk =
							ColorHelper.ToColor(
								nm.BackgroundColor,
								localDevice.ColorBits,
								BuildService.Instance.UseBgrForCurrentModel()
							),
						_pat =
							ColorHelper.ToColor(
								nm.BackgroundColor,
								localDevice.ColorBits,
								BuildService.Instance.UseBgrForCurrentModel()
							)
					};

				// The current-page and total-page variables are built only together, so with page
				// control off neither is set.
				if ( nm.UsePageControl )
				{
					m._iPage = RegisterAddressBuilder.BuildVariable(
						nm.CurrentPageAddress,
						condition,
						modelHolder,
						addressLabelService,
						deviceSettings,
						controlSource
					);
					m._nPages = RegisterAddressBuilder.BuildVariable(
						nm.TotalPageAddress,
						condition,
						modelHolder,
						addressLabelService,
						deviceSettings,
						controlSource
					);
				}

				if ( nm.UseAdapterControl )
					m._adaptCtrl = RegisterAddressBuilder.BuildVariable(
						nm.AdapterControlAddress,
						condition,
						modelHolder,
						addressLabelService,
						deviceSettings,
						controlSource
					);

				// Touch control and zoom use separate bits of the zoom flag, so each can be on
				// without the other.
				if ( nm.UseTouchControl )
					BitHelper.SetBitOn( ref m._zoom._flag, 0 );

				if ( nm.UseZoom )
				{
					BitHelper.SetBitOn( ref m._zoom._flag, 1 );
					m._zoom._zoomVal = RegisterAddressBuilder.BuildVariable(
						nm.ZoomControlAddress,
						condition,
						modelHolder,
						addressLabelService,
						deviceSettings,
						controlSource
					);
				}

				// The display condition is built whether or not any optional feature above is
				// enabled.
				m._dspCtrl = ConditionControlBuilder.BuildEffectiveCondition(
					dswcm.Settings,
					condition,
					modelHolder,
					addressLabelService,
					deviceSettings,
					controlSource
				);

				DynamicGraphModel dgm = (DynamicGraphModel)obj.DynamicGraphInfo;
				if ( dgm.UseDynamicGraph )
				{
					// Bit 31 of _flag marks that _dyna holds a built dynamic graph.
					BitHelper.SetBitOn( ref m._flag, 31 );
					m._dyna = DynamicGraphBuilder.BuildDynamicGraph(
						dgm,
						condition,
						modelHolder,
						addressLabelService,
						deviceSettings,
						controlSource
					);
				}
			}
			catch ( Exception )
			{
				// The caught exception is dropped, and the state is always reported as NormalInfo,
				// even when the failure came from display settings or the dynamic graph.
				LocatedBuildException exp = new LocatedBuildException();
				exp.SetLoc( obj.GetLocationFrame() );
				exp.SetBuildingState( PDFLocationTable.NormalInfo );
				throw exp;
			}

			return m;
		}
	}
}
