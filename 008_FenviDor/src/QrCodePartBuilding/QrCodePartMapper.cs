/*
 * Converts a QRCodeModel into a QrCodePartData by offsetting the display position, resolving the
 * display settings, trigger address, data address and optional dynamic-graph text through the four
 * providers of the build context's service container, and packing option and trigger choices into
 * bit fields. The public extension method drives the whole path, while each internal helper reads
 * one model property or calls one resolver, casting its object arguments to the expected type. A
 * failure after the null checks is reported as a DataBlockPartException carrying the component's
 * location frame and the QR code normal-info tab frame.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.QRCodePart;
using FenviDor.Locating;
namespace QrCodePartBuilding
{
  internal static class QrCodePartMapper
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    [NotNull]
    public static QrCodePartData BuildQrCodePart([NotNull] this QRCodeModel obj, [NotNull] ServiceContext buildContext, Vector offset)
    {
      // Both null checks come before the try, so these ArgumentNullExceptions reach the caller
      // unchanged instead of being turned into a DataBlockPartException.
      if (obj == null)
        throw new ArgumentNullException("obj");
      if (buildContext == null)
        throw new ArgumentNullException("buildContext");
      try
      {
        // Each provider getter casts this object to ServiceContainer, and all four providers are
        // fetched again for every resolve call below rather than kept in locals.
        object services = GetServices(buildContext);
        // Position is the display settings' position shifted by offset, and the display setting
        // info is resolved with the style, color, text and image providers.
        PartDisplayData displayData = new PartDisplayData()
        {
          Position = OffsetPosition(GetPosition(GetDisplaySettings(obj)), offset),
          DisplaySettings = ResolveDisplaySettings(GetDisplaySettingInfo(GetDisplaySettings(obj)), GetStyleProvider(services), GetColorProvider(services), GetTextProvider(services), GetImageProvider(services))
        };
        QrCodePartData result = new QrCodePartData()
        {
          Content = new PartContent()
          {
            DisplayData = displayData
          }
        };
        object normalInfo = GetNormalInfo(obj);
        // Unicode takes precedence: when both Unicode and byte exchange are on, only option bit 3
        // is set and bit 2 stays off.
        if (IsUnicodeEnabled(normalInfo))
          BitHelper.SetBitOn(ref result.OptionBits, 3);
        else if (IsByteExchangeEnabled(normalInfo))
          BitHelper.SetBitOn(ref result.OptionBits, 2);
        // Option bit 31 marks the dynamic graph, and the same check later decides whether
        // DynamicGraphValue is resolved, so the bit and the value agree.
        if (IsDynamicGraphEnabled(GetDynamicGraphInfo(obj)))
          BitHelper.SetBitOn(ref result.OptionBits, 31);
        PartFlags trigger = new PartFlags();
        result.Trigger = trigger;
        TriggerMode triggerMode = GetTriggerMode(normalInfo);
        // The mode picks the value ORed into the trigger flags: 16 (bit 4) after set to true, 32
        // (bit 5) after set to false, 48 (bits 4 and 5) for increment.
        switch (triggerMode)
        {
          case TriggerMode.AfterSetBitToTrue:
            trigger.Flags |= 16U;
            // Auto reset adds flag bit 7 only in the two set-bit modes, and Increment ignores
            // IsAutoReset.
            if (IsAutoResetEnabled(normalInfo))
              BitHelper.SetBitOn(ref trigger.Flags, 7);
            break;
          case TriggerMode.AfterSetBitToFalse:
            trigger.Flags |= 32U;
            if (IsAutoResetEnabled(normalInfo))
              BitHelper.SetBitOn(ref trigger.Flags, 7);
            break;
          case TriggerMode.Increment:
            trigger.Flags |= 48U;
            break;
          default:
            // Any other mode throws here, and the catch below replaces this exception with a
            // DataBlockPartException.
            throw new InvalidEnumArgumentException();
        }
        // Trigger and data addresses go through the same address resolver with the same four
        // providers.
        trigger.Address = ResolveAddressValue(GetTriggerAddress(normalInfo), GetStyleProvider(services), GetColorProvider(services), GetTextProvider(services), GetImageProvider(services));
        result.DataAddress = ResolveAddressValue(GetAddress(normalInfo), GetStyleProvider(services), GetColorProvider(services), GetTextProvider(services), GetImageProvider(services));
        // Writes 0 into the resolved data address's bits with arguments 12 and 4, reached through
        // ISwitchChangeSource; if the resolved address does not implement that interface, the cast
        // throws and the catch wraps it.
        BitHelper.SetBits(ref ((ISwitchChangeSource) result.DataAddress).Bits, 12, 4, 0);
        // The dynamic graph info is resolved as text, not as an address, and only when its
        // UseDynamicGraph flag is set.
        if (IsDynamicGraphEnabled(GetDynamicGraphInfo(obj)))
          displayData.DynamicGraphValue = ResolveTextValue(GetDynamicGraphInfo(obj), GetStyleProvider(services), GetColorProvider(services), GetTextProvider(services), GetImageProvider(services));
        return result;
      }
      catch (Exception)
      {
        // The caught exception is discarded, and the replacement carries the component's location
        // frame and then the fixed QR code normal-info tab frame.
        DataBlockPartException exception = new DataBlockPartException();
        AddLocationFrame(exception, GetComponentLocationFrame(obj));
        AddTabItemLocationFrame(exception, GetNormalLocationInfo());
        throw exception;
      }
    }

    /// <summary>
    /// Each helper takes object and casts it to the concrete model or service type, so a wrong
    /// argument type throws InvalidCastException, which BuildQrCodePart wraps only for calls made
    /// inside its try.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDisplaySettings(object model)
    {
      return (object) ((QRCodeModel) model).DisplaySettings;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetPosition(object settings)
    {
      return (object) ((DisplaySettingsWithConditionModel) settings).Position;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object OffsetPosition(object position, Vector offset)
    {
      return (object) LocationCalculator.Offset(position, offset);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDisplaySettingInfo(object settings)
    {
      return (object) ((DisplaySettingsWithConditionModel) settings).DisplaySettingInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetServices(object context)
    {
      return (object) ((ServiceContext) context).Services;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetStyleProvider(object services)
    {
      return (object) ((ServiceContainer) services).StyleProvider;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetColorProvider(object services)
    {
      return (object) ((ServiceContainer) services).ColorProvider;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetTextProvider(object services)
    {
      return (object) ((ServiceContainer) services).TextProvider;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetImageProvider(object services)
    {
      return (object) ((ServiceContainer) services).ImageProvider;
    }

    /// <summary>
    /// Display setting info goes through CsvExporter.Resolve, which is a different resolver from
    /// the address and text resolvers used below.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ResolveDisplaySettings(object value, object styleProvider, object colorProvider, object textProvider, object imageProvider)
    {
      return (object) CsvExporter.Resolve(value, styleProvider, colorProvider, textProvider, imageProvider);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetNormalInfo(object model)
    {
      return (object) ((QRCodeModel) model).NormalInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsUnicodeEnabled(object normalInfo)
    {
      return ((QRCodeNormalModel) normalInfo).UseUnicode;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsByteExchangeEnabled(object normalInfo)
    {
      return ((QRCodeNormalModel) normalInfo).UseByteExchange;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDynamicGraphInfo(object model)
    {
      return (object) ((QRCodeModel) model).DynamicGraphInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsDynamicGraphEnabled(object dynamicGraph)
    {
      return ((DynamicGraphModel) dynamicGraph).UseDynamicGraph;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static TriggerMode GetTriggerMode(object normalInfo)
    {
      return ((QRCodeNormalModel) normalInfo).TriggerMode;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsAutoResetEnabled(object normalInfo)
    {
      return ((QRCodeNormalModel) normalInfo).IsAutoReset;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetTriggerAddress(object normalInfo)
    {
      return (object) ((QRCodeNormalModel) normalInfo).TriggerAddress;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ResolveAddressValue(object value, object styleProvider, object colorProvider, object textProvider, object imageProvider)
    {
      return (object) AddressResolver.Resolve(value, styleProvider, colorProvider, textProvider, imageProvider);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetAddress(object normalInfo)
    {
      return (object) ((QRCodeNormalModel) normalInfo).Address;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ResolveTextValue(object value, object styleProvider, object colorProvider, object textProvider, object imageProvider)
    {
      return (object) TextResolver.Resolve(value, styleProvider, colorProvider, textProvider, imageProvider);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetComponentLocationFrame(object model)
    {
      return (object) ((ComponentBaseModel) model).GetLocationFrame();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddLocationFrame(object exception, object frame)
    {
      ((DataBlockPartException) exception).AddLocationFrame((ComponentLocationFrame) frame);
    }

    /// <summary>
    /// Returns the fixed QRCodeLocationTable.NormalInfo frame, the same for every QR code part and
    /// independent of the model.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetNormalLocationInfo()
    {
      return (object) QRCodeLocationTable.NormalInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddTabItemLocationFrame(object exception, object frame)
    {
      ((DataBlockPartException) exception).AddTabItemLocationFrame((TabItemLocationFrame) frame);
    }
  }
}
