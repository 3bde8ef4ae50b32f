/*
 * Compiles a PDF display model into a runtime PdfPart. It pulls the device, part options, binding
 * source, address-label service and screen settings from the build context's service container. It
 * then fills the part's flag bits, position, background colour and address bindings from the
 * model's normal info, display settings and dynamic-graph info. The small internal helpers each
 * cast an object argument and read or forward one value. Any failure during the build is rethrown
 * as a LocationException that points at the model and its normal-info tab.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.PDF;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.PDF;
using FenviDor.Locating;
using Addressing;
using BindingSourceModels;
using BuildContextModels;
using DynamicGraphControls;
using LocationErrors;

/// <summary>
/// Extension-method host; every helper below takes object parameters and casts, so a wrong argument
/// type surfaces as an InvalidCastException at the cast.
/// </summary>
internal static class PdfPartBuilder
{
	/// <summary>
	/// Checks obj before buildContext, so when both are null the exception names obj. On success it
	/// always returns a new part; it never returns null.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	// <summary>
	// 编译
	// </summary>
	[NotNull]
	public static PdfPart BuildPdfPart([NotNull] this PDFModel obj, [NotNull] BuildContext buildContext, Vector offset)
	{
		if (obj != null)
		{
			if (buildContext != null)
			{
				PdfPart part = new PdfPart();
				try
				{
					// The service container is fetched again for each value read; all five
					// services are resolved before any model data is read.
					ILocalDevice device = (ILocalDevice)GetLocalDevice3(GetComponentOptions(GetBuildServices(buildContext)));
					PartOptions options = (PartOptions)GetPartOptions(GetBuildServices(buildContext));
					BindingSource bindingSource = (BindingSource)GetComponentOptions(GetBuildServices(buildContext));
					IReadonlyAddressLabelService addressLabelService = (IReadonlyAddressLabelService)GetAddressLabelService(GetBuildServices(buildContext));
					ScreenSettings screenSettings = (ScreenSettings)GetTemplateInfo(GetBuildServices(buildContext));
					// Only the 常规 document type writes the value 1 into the bit field starting at
					// bit 0; other types leave that field as the new part had it.
					if (GetDocumentType(GetNormalInfo(obj)) == DocumentType.常规)
					{
						BitHelper.SetBits(ref part.U9rRlKCqZd, 0, 3, 1);
					}
					// Bits 4 and 5 of the same flag word record the scroll-bar and sliding-screen
					// options independently.
					if (UsesScrollBar(GetNormalInfo(obj)))
					{
						BitHelper.SetBitOn(ref part.U9rRlKCqZd, 4);
					}
					if (UsesSlidingScreen(GetNormalInfo(obj)))
					{
						BitHelper.SetBitOn(ref part.U9rRlKCqZd, 5);
					}
					// The model's stored position is shifted by the caller's offset vector, so one
					// model can be placed relative to different containers.
					part.CCeRCU16Ny = OffsetByVector(GetConditionPosition(GetDisplaySettings(obj)), offset);
					// Both colour slots get the same background value, converted using the
					// device's colour depth and its reverse-colour setting.
					part.lDLRyfYakO = new ColorInfo
					{
						S4W5B2m8Za = 1u,
						Inp5kGEvTb = ToColorValue(GetBackgroundColor(GetNormalInfo(obj)), GetColorBits(device), IsReverseColor(device)),
						rex50FcbZ7 = ToColorValue(GetBackgroundColor(GetNormalInfo(obj)), GetColorBits(device), IsReverseColor(device))
					};
					// Current-page and total-page bindings are created only together and only when
					// page control is on; otherwise both fields keep their defaults.
					if (UsesPageControl(GetNormalInfo(obj)))
					{
						part.nJqRN2y6ID = CreateBinding(GetCurrentPageAddress(GetNormalInfo(obj)), options, bindingSource, addressLabelService, screenSettings);
						part.UMiRqYJCDs = CreateBinding(GetTotalPageAddress(GetNormalInfo(obj)), options, bindingSource, addressLabelService, screenSettings);
					}
					if (UsesAdapterControl(GetNormalInfo(obj)))
					{
						part.qiURI1UBmu = CreateBinding(GetAdapterControlAddress(GetNormalInfo(obj)), options, bindingSource, addressLabelService, screenSettings);
					}
					if (UsesTouchControl(GetNormalInfo(obj)))
					{
						// Touch and zoom use bits 0 and 1 of a separate flags field, not the
						// part's main flag word.
						BitHelper.SetBitOn(ref ((PartFlags)part.rEHRAAOtJt).qjS98IEHeC, 0);
					}
					if (UsesZoom(GetNormalInfo(obj)))
					{
						BitHelper.SetBitOn(ref ((PartFlags)part.rEHRAAOtJt).qjS98IEHeC, 1);
						((PartFlags)part.rEHRAAOtJt).FP59rZVMbv = CreateBinding(GetZoomControlAddress(GetNormalInfo(obj)), options, bindingSource, addressLabelService, screenSettings);
					}
					// The condition-settings binding is built unconditionally, unlike the optional
					// address bindings above.
					part.iNwRGg6r1e = CreateSettingsBinding(GetConditionSettings(GetDisplaySettings(obj)), options, bindingSource, addressLabelService, screenSettings);
					if (UsesDynamicGraph(GetDynamicGraphInfo(obj)))
					{
						// Bit 31 marks that the dynamic-graph item field is populated.
						BitHelper.SetBitOn(ref part.U9rRlKCqZd, 31);
						part.iipRJWmqDk = CreateTemplateBinding(GetDynamicGraphInfo(obj), options, bindingSource, addressLabelService, screenSettings);
					}
					return part;
				}
				catch (Exception)
				{
					// The original exception is discarded; only the component's location frame and
					// the PDF normal-info tab frame are attached, so the error can be traced to
					// the model.
					LocationException exception = new LocationException();
					SetLocationFrame(exception, GetLocationFrame6(obj));
					SetTabLocationFrame(exception, GetNormalLocationTable());
					throw exception;
				}
			}
			else
			{
				throw new ArgumentNullException("buildContext");
			}
		}
		else
		{
			throw new ArgumentNullException("obj");
		}
	}

	internal static object GetBuildServices(object context)
	{
		return ((BuildContext)context).Services;
	}

	internal static object GetComponentOptions(object services)
	{
		return ((ServiceContainer)services).Rgf1MADah6;
	}

	/// <summary>
	/// Asks the device service for the local device; its colour bits and reverse flag drive the
	/// colour conversion.
	/// </summary>
	internal static object GetLocalDevice3(object deviceService)
	{
		return ((IReadonlyDeviceService)deviceService).GetLocalDevice();
	}

	internal static object GetPartOptions(object services)
	{
		return ((ServiceContainer)services).O5N1rFN8Pw;
	}

	internal static object GetAddressLabelService(object services)
	{
		return ((ServiceContainer)services).Y6i1DgRi6H;
	}

	internal static object GetTemplateInfo(object services)
	{
		return ((ServiceContainer)services).MR01u5XruZ;
	}

	internal static object GetNormalInfo(object model)
	{
		return ((PDFModel)model).NormalInfo;
	}

	internal static DocumentType GetDocumentType(object normalInfo)
	{
		return ((PDFNormalModel)normalInfo).DocumentType;
	}

	internal static bool UsesScrollBar(object normalInfo)
	{
		return ((PDFNormalModel)normalInfo).UseScrollBar;
	}

	internal static bool UsesSlidingScreen(object normalInfo)
	{
		return ((PDFNormalModel)normalInfo).UseSlidingScreen;
	}

	internal static object GetDisplaySettings(object model)
	{
		return ((PDFModel)model).DisplaySettings;
	}

	internal static object GetConditionPosition(object displaySettings)
	{
		return ((DisplaySettingsWithConditionModel)displaySettings).Position;
	}

	/// <summary>
	/// Delegates to the component factory, which adds the offset to the position.
	/// </summary>
	internal static object OffsetByVector(object position, Vector offset)
	{
		return ComponentFactory.CTNYHkjb7C(position, offset);
	}

	internal static object GetBackgroundColor(object normalInfo)
	{
		return ((PDFNormalModel)normalInfo).BackgroundColor;
	}

	internal static int GetColorBits(object device)
	{
		return ((ILocalDevice)device).ColorBits;
	}

	internal static bool IsReverseColor(object device)
	{
		return ((ILocalDevice)device).ReverseColor;
	}

	/// <summary>
	/// The colour must be a string; any other type fails the cast and, inside BuildPdfPart, becomes
	/// a LocationException.
	/// </summary>
	internal static uint ToColorValue(object color, int colorBits, bool reverseColor)
	{
		return ColorHelper.ToColor((string)color, colorBits, reverseColor);
	}

	internal static bool UsesPageControl(object normalInfo)
	{
		return ((PDFNormalModel)normalInfo).UsePageControl;
	}

	internal static object GetCurrentPageAddress(object normalInfo)
	{
		return ((PDFNormalModel)normalInfo).CurrentPageAddress;
	}

	/// <summary>
	/// Shared by the current-page, total-page, adapter-control and zoom addresses, so they are all
	/// resolved with the same options, source, labels and screen settings.
	/// </summary>
	internal static object CreateBinding(object address, object options, object bindingSource, object addressLabelService, object screenSettings)
	{
		return AddressBindingFactory.EydeORtg1x(address, options, bindingSource, addressLabelService, screenSettings);
	}

	internal static object GetTotalPageAddress(object normalInfo)
	{
		return ((PDFNormalModel)normalInfo).TotalPageAddress;
	}

	internal static bool UsesAdapterControl(object normalInfo)
	{
		return ((PDFNormalModel)normalInfo).UseAdapterControl;
	}

	internal static object GetAdapterControlAddress(object normalInfo)
	{
		return ((PDFNormalModel)normalInfo).AdapterControlAddress;
	}

	internal static bool UsesTouchControl(object normalInfo)
	{
		return ((PDFNormalModel)normalInfo).UseTouchControl;
	}

	internal static bool UsesZoom(object normalInfo)
	{
		return ((PDFNormalModel)normalInfo).UseZoom;
	}

	internal static object GetZoomControlAddress(object normalInfo)
	{
		return ((PDFNormalModel)normalInfo).ZoomControlAddress;
	}

	internal static object GetConditionSettings(object displaySettings)
	{
		return ((DisplaySettingsWithConditionModel)displaySettings).Settings;
	}

	/// <summary>
	/// Turns the display-condition settings into their runtime form using the same services as the
	/// address bindings.
	/// </summary>
	internal static object CreateSettingsBinding(object settings, object options, object bindingSource, object addressLabelService, object screenSettings)
	{
		return ColumnQueryExecutor.kXTKO4Ce8I(settings, options, bindingSource, addressLabelService, screenSettings);
	}

	internal static object GetDynamicGraphInfo(object model)
	{
		return ((PDFModel)model).DynamicGraphInfo;
	}

	internal static bool UsesDynamicGraph(object dynamicGraph)
	{
		return ((DynamicGraphModel)dynamicGraph).UseDynamicGraph;
	}

	/// <summary>
	/// Builds the dynamic-graph item from the whole dynamic-graph model, not just one address.
	/// </summary>
	internal static object CreateTemplateBinding(object dynamicGraph, object options, object bindingSource, object addressLabelService, object screenSettings)
	{
		return DynamicGraphItemBuilder.BuildControlGraphItem(dynamicGraph, options, bindingSource, addressLabelService, screenSettings);
	}

	/// <summary>
	/// Gives the frame that identifies which component failed.
	/// </summary>
	internal static object GetLocationFrame6(object component)
	{
		return ((ComponentBaseModel)component).GetLocationFrame();
	}

	internal static void SetLocationFrame(object exception, object frame)
	{
		((LocationException)exception).XEk7xyVETg((ComponentLocationFrame)frame);
	}

	/// <summary>
	/// A fixed frame for the PDF normal-info tab, used whatever step actually threw.
	/// </summary>
	internal static object GetNormalLocationTable()
	{
		return PDFLocationTable.NormalInfo;
	}

	internal static void SetTabLocationFrame(object exception, object frame)
	{
		((LocationException)exception).lq47sc6LFu((TabItemLocationFrame)frame);
	}
}
