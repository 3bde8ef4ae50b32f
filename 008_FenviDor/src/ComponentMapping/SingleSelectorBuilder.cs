/*
 * Turns a single-selector component model into a SelectorVisual for the build output.
 * BuildSelectorVisual is the entry point. It reads the model's NormalInfo and SettingInfo sections
 * and the build context's service container. It then fills the visual from helper builders for the
 * component detail, an option flag word and the render style, plus address bindings made through
 * one factory with the same four services each time. Nested builders follow the same pattern; for
 * example, CreateComponentDetail calls CreateGraphicPosition and CreateDataBinding. The one-line
 * internal helpers take object arguments and cast them to concrete model or service types, so a
 * mismatched object fails with an InvalidCastException, and any exception inside the entry point
 * is rethrown as a LocationException that locates the component.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ComponentMapping
{
    internal static class SingleSelectorBuilder
    {
        /// <summary>
        /// Extension entry point on the model. It requires model to be a SingleSelectorModel and
        /// context a BuildContext, because the helpers cast them. The component detail and option
        /// flags are built first, so an unsupported state type or popup type fails before any
        /// address binding is created.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SelectorVisual BuildSelectorVisual(this object model, object context, System.Windows.Vector offset)
        {
            // Every failure in the body lands in the catch below and is replaced there. This
            // includes the InvalidOperationException thrown for unknown enum values in
            // CalculateOptionFlags and any failed cast.
            try
            {
                var result = new SelectorVisual();
                result.Detail = (ComponentDetail)ConvertComponentDetail(model, context, offset);
                // The option flag word and the address bindings below read the same NormalInfo
                // switches, so, for example, bit 7 of the flags and WriteControlAddress are driven
                // by one setting.
                result.OptionFlags = ConvertOptionFlags(model);

                object normalInfo = GetNormalInfo(model);
                object settingInfo = GetSettingInfo(model);
                object services = GetServices(context);

                // The int width is cast to uint. In an unchecked context a negative value wraps
                // instead of throwing; for example, -1 becomes 4294967295.
                result.ScrollBarWidth = (uint)GetScrollBarWidth(normalInfo);
                // Each of the three state members gets the same settings and state type;
                // StateValueResolver decides what that type means for value, target and source.
                result.StateValue = ResolveStateValue(settingInfo, GetStateAttribType(normalInfo), context);
                result.StateTarget = ResolveStateTarget(settingInfo, GetStateAttribType(normalInfo), context);
                result.StateSource = ResolveStateSource(settingInfo, GetStateAttribType(normalInfo), context);

                // With a UserPermission data source, reading and writing share the single
                // authorized address, so two separate bindings are built from the same address
                // model, one per field.
                if (GetDataSourceRootType(normalInfo) == FenviDor.Hmi.Components.Parts.SingleSelectorPart.DataSourceRootType.UserPermission)
                {
                    result.ReadAddress = CreateAddressBinding(GetAuthorizedReadWriteAddress(normalInfo), GetRuntimeAddress(services), GetAddressCatalog(services), GetAddressResolver(services), GetAddressValidator(services));
                    result.WriteAddress = CreateAddressBinding(GetAuthorizedReadWriteAddress(normalInfo), GetRuntimeAddress(services), GetAddressCatalog(services), GetAddressResolver(services), GetAddressValidator(services));
                }
                else
                {
                    // Other data sources bind ReadAddress for reading. The write binding uses
                    // WriteAddress only when IsReadAndWriteAddressDifferent is true; otherwise
                    // ReadAddress is bound a second time. For example, with the flag false, both
                    // bindings come from ReadAddress.
                    result.ReadAddress = CreateAddressBinding(GetReadAddress(normalInfo), GetRuntimeAddress(services), GetAddressCatalog(services), GetAddressResolver(services), GetAddressValidator(services));
                    result.WriteAddress = IsReadWriteAddressDifferent(normalInfo)
                        ? CreateAddressBinding(GetWriteAddress(normalInfo), GetRuntimeAddress(services), GetAddressCatalog(services), GetAddressResolver(services), GetAddressValidator(services))
                        : CreateAddressBinding(GetReadAddress(normalInfo), GetRuntimeAddress(services), GetAddressCatalog(services), GetAddressResolver(services), GetAddressValidator(services));
                }

                // Optional bindings stay null when their switch is off, so code that reads
                // SelectorVisual must accept a null EnableControlAddress or WriteControlAddress.
                result.EnableControlAddress = IsEnableControlAddressUsed(settingInfo)
                    ? CreateAddressBinding(GetEnableControlAddress(settingInfo), GetRuntimeAddress(services), GetAddressCatalog(services), GetAddressResolver(services), GetAddressValidator(services))
                    : null;
                result.RenderStyle = (ControlRenderStyle)ConvertRenderStyle(model, context);
                result.WriteControlAddress = IsWriteControlEnabled(normalInfo)
                    ? CreateAddressBinding(GetWriteControlAddress(normalInfo), GetRuntimeAddress(services), GetAddressCatalog(services), GetAddressResolver(services), GetAddressValidator(services))
                    : null;
                return result;
            }
            catch (Exception)
            {
                // The thrown LocationException carries the component's location frame and the
                // NormalInfo tab frame; the caught exception itself is not passed on.
                var error = new LocationErrors.LocationException();
                SetLocationFrame(error, GetLocationFrame5(model));
                SetTabItemLocationFrame(error, FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.SingleSelectorLocationTable.NormalInfo);
                throw error;
            }
        }

        /// <summary>
        /// Packs the selector options into one 32-bit word. Single bits 4 to 7 record the scroll
        /// bar, touch gesture, the UserPermission, String or Sample data sources, and write
        /// control. SetBits calls then write the state type with (12, 3), the popup type with (16,
        /// 2) for Trigger only, and the row line space with (24, 8).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static uint CalculateOptionFlags(this object model)
        {
            // Starts from 0, so any bit not set below stays clear.
            uint flg = 0u;
            object normalInfo = GetNormalInfo(model);
            object settingInfo = GetSettingInfo(model);

            if (IsUseScrollBar(normalInfo))
            {
                Torvoto.BitHelper.SetBitOn(ref flg, 4);
            }

            if (IsUseTouchGesture(normalInfo))
            {
                Torvoto.BitHelper.SetBitOn(ref flg, 5);
            }

            // Bit 6 covers the same three root types that CreateRenderStyle codes into its (0, 4)
            // field; any other root type leaves bit 6 clear.
            var rootType = GetDataSourceRootType(normalInfo);
            if (rootType == FenviDor.Hmi.Components.Parts.SingleSelectorPart.DataSourceRootType.UserPermission ||
                rootType == FenviDor.Hmi.Components.Parts.SingleSelectorPart.DataSourceRootType.String ||
                rootType == FenviDor.Hmi.Components.Parts.SingleSelectorPart.DataSourceRootType.Sample)
            {
                Torvoto.BitHelper.SetBitOn(ref flg, 6);
            }

            if (IsWriteControlEnabled(normalInfo))
            {
                Torvoto.BitHelper.SetBitOn(ref flg, 7);
            }

            var stateAttribType = GetStateAttribType(normalInfo);
            // Only ReadWrite (value 0) and Trigger (value 1) are accepted. Any other
            // StateAttribType throws here, and BuildSelectorVisual turns that into a
            // LocationException.
            switch (stateAttribType)
            {
                case FenviDor.GraphicsDesigner.Presentation.Shapes.StateAttribType.ReadWrite:
                    Torvoto.BitHelper.SetBits(ref flg, 12, 3, 0);
                    break;

                case FenviDor.GraphicsDesigner.Presentation.Shapes.StateAttribType.Trigger:
                    Torvoto.BitHelper.SetBits(ref flg, 12, 3, 1);
                    break;

                default:
                    throw new System.InvalidOperationException((string)ConcatMessage("未知的操作类型StateAttribType:", stateAttribType.ToString()));
            }

            // Popup placement is encoded only for Trigger. For ReadWrite, PopupType is never read
            // and the (16, 2) field is not written, so an unusual PopupType cannot throw on that
            // path.
            if (stateAttribType == FenviDor.GraphicsDesigner.Presentation.Shapes.StateAttribType.Trigger)
            {
                var popupType = GetPopupType(settingInfo);
                switch (popupType)
                {
                    case FenviDor.GraphicsDesigner.Presentation.Shapes.PopupType.Left:
                        Torvoto.BitHelper.SetBits(ref flg, 16, 2, 0);
                        break;

                    case FenviDor.GraphicsDesigner.Presentation.Shapes.PopupType.Middle:
                        Torvoto.BitHelper.SetBits(ref flg, 16, 2, 1);
                        break;

                    default:
                        // GetPopupType is read again only to build the message text.
                        throw new System.InvalidOperationException((string)ConcatMessage("未知的PopupType类型:", GetPopupType(settingInfo).ToString()));
                }
            }

            // RowLineSpace goes into the (24, 8) call without any range check here.
            Torvoto.BitHelper.SetBits(ref flg, 24, 8, GetRowLineSpace(settingInfo));
            return flg;
        }

        /// <summary>
        /// Builds the part shared by components: status bits, area, key flags, data binding,
        /// display value, the two detail parts, and three bindings drawn from the control, display
        /// and communication settings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static ComponentDetail CreateComponentDetail(this object model, object context, System.Windows.Vector offset)
        {
            var result = new ComponentDetail();
            object controlSettings = GetControlSettingsProperty(model);

            // The (8, 3) status field is written only when the control's enable type is Disable.
            // Both options pass the same field arguments, and the dirty-mark call runs second, so
            // with both on its value 1 is written after the 2 from hide-when-not-match.
            if (GetControlEnableType(controlSettings) == FenviDor.Hmi.Components.Parts.ControlSettingsEnableType.Disable)
            {
                if (IsHideWhenNotMatch(controlSettings))
                {
                    Torvoto.BitHelper.SetBits(ref result.StatusBits, 8, 3, 2);
                }

                if (IsShowDirtyMark(controlSettings))
                {
                    Torvoto.BitHelper.SetBits(ref result.StatusBits, 8, 3, 1);
                }
            }

            // Bit 15 marks BelowObject visibility from the communication settings. It is set
            // regardless of the enable type checked above.
            if (GetVisibilityType(GetCommunicationSettings(model)) == FenviDor.Hmi.Components.Graphicses.VisibilityType.BelowObject)
            {
                Torvoto.BitHelper.SetBitOn(ref result.StatusBits, 15);
            }

            // The position is computed once and used twice: with offset for the area, and as the
            // size handed to the data binding, so both are based on the same width and height.
            FenviDor.GraphicsDesign.GraphicPosition position = (FenviDor.GraphicsDesign.GraphicPosition)ConvertGraphicPosition(model, context);
            result.Area = ComponentFactory.CreateArea(position, offset);
            result.KeyFlags = ConvertKeyFlags(model, context);
            result.DataBinding = (Serialization.Triple.TripleRecordWriter)ConvertDataBinding(model, context, ComponentFactory.GetSize(position));
            // The display value and the two parts stored next into slots 0 and 1 of the array from
            // GetParts all come from the control settings. That array needs at least two elements,
            // otherwise an IndexOutOfRangeException is raised.
            result.DisplayValue = ResolveDisplayValue(controlSettings, context);
            ((object[])GetDetailParts(result))[0] = ResolveFirstPart(controlSettings, context);
            ((object[])GetDetailParts(result))[1] = ResolveSecondPart(controlSettings, context);

            // The services are fetched once, and the same four are passed to each binding factory.
            object services = GetServices(context);
            result.BindingTarget = CreateBindingTarget(controlSettings, GetRuntimeAddress(services), GetAddressCatalog(services), GetAddressResolver(services), GetAddressValidator(services));
            result.DisplayBinding = CreateDisplayBinding(GetDisplayConditionSettings(GetDisplaySettings(model)), GetRuntimeAddress(services), GetAddressCatalog(services), GetAddressResolver(services), GetAddressValidator(services));
            result.CommunicationBinding = CreateCommunicationBinding(GetCommunicationSettings(model), GetRuntimeAddress(services), GetAddressCatalog(services), GetAddressResolver(services), GetAddressValidator(services));
            return result;
        }

        /// <summary>
        /// Key flags are nonzero only when the keyboard is enabled and a nonzero KeyId is set. For
        /// example, IsUseKeyboard true with KeyId 0 returns 0 without calling KeyFlagsCalculator.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static uint CalculateKeyFlags(object model, object context)
        {
            if (IsUseKeyboard(GetControlSettingsProperty(model)) && GetKeyId(GetControlSettingsProperty(model)) != 0)
            {
                return ResolveKeyFlags(GetControlSettingsProperty(model), context);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Builds the TripleRecordWriter for the detail's data binding. The header version comes
        /// from the settings' status flags and the header length from a measurement callback. A
        /// first child is added only for Register data sources, and a second child only when error
        /// notice is on.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Serialization.Triple.TripleRecordWriter CreateDataBinding(this object model, object context, System.Windows.Size size)
        {
            // ResultCapture holds the writer so the callback handed to MeasureObject can set its
            // HeaderLength. result must be assigned before MeasureObject runs, or the callback
            // would dereference null.
            ResultCapture capture = new ResultCapture();
            capture.result = new Serialization.Triple.TripleRecordWriter();
            capture.result.HeaderVersion = GetStatusFlags(GetSettingInfo(model));

            // The size passed in is the one CreateComponentDetail derived from the graphic
            // position. If MeasureObject never invokes the callback, HeaderLength keeps the value
            // the new writer started with.
            SharedHelpers.MeasureObject(GetGraphProperty(model), size, GetItemAddress(GetServices(context)), new System.Action<uint>(capture.SetResultValue));

            // The register value is resolved with the data type of the read address, so on this
            // path ReadAddress must cast to AddressModel.
            if (GetDataSourceRootType(GetNormalInfo(model)) == FenviDor.Hmi.Components.Parts.SingleSelectorPart.DataSourceRootType.Register)
            {
                capture.result.FirstChild = ResolveAddressValue(GetSettingInfo(model), GetGraphProperty(model), GetAddressDataType(GetReadAddress(GetNormalInfo(model))), context);
            }

            object services = GetServices(context);
            // SecondChild stays null unless IsErrorNotice is set.
            capture.result.SecondChild = IsErrorNotice(GetSettingInfo(model))
                ? CreateAddressBinding(GetErrorAddress(GetSettingInfo(model)), GetRuntimeAddress(services), GetAddressCatalog(services), GetAddressResolver(services), GetAddressValidator(services))
                : null;
            return capture.result;
        }

        /// <summary>
        /// Builds a GraphicPosition from the display settings' position model and from a size limit
        /// created for this selector. X, Y, Width and Height come from the position model; the four
        /// min and max limits come from the size limit.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static FenviDor.GraphicsDesign.GraphicPosition CreateGraphicPosition(this object model, object context)
        {
            FenviDor.Hmi.Models.Components.GraphicsPositionModel graphicsPositionModel = (FenviDor.Hmi.Models.Components.GraphicsPositionModel)GetPosition(GetDisplaySettings(model));
            // The view and text services from the context are passed as the language config and
            // text library that CreateForSingleSelector expects.
            FenviDor.Hmi.Components.IComponentSizeLimt componentSizeLimt = (FenviDor.Hmi.Components.IComponentSizeLimt)CreateSizeLimit(model, GetViewAddress(GetServices(context)), GetTextAddress(GetServices(context)));
            FenviDor.GraphicsDesign.GraphicPosition graphicPosition = new FenviDor.GraphicsDesign.GraphicPosition();
            graphicPosition.X = ((FenviDor.Hmi.Models.Components.GraphicsPositionBaseModel)graphicsPositionModel).X;
            graphicPosition.Y = ((FenviDor.Hmi.Models.Components.GraphicsPositionBaseModel)graphicsPositionModel).Y;
            graphicPosition.Width = ((FenviDor.Hmi.Models.Components.GraphicsPositionBaseModel)graphicsPositionModel).Width;
            graphicPosition.Height = ((FenviDor.Hmi.Models.Components.GraphicsPositionBaseModel)graphicsPositionModel).Height;
            graphicPosition.MinWidth = ((FenviDor.Hmi.Components.IComponentSizeLimt)componentSizeLimt).MinWidth;
            graphicPosition.MaxWidth = ((FenviDor.Hmi.Components.IComponentSizeLimt)componentSizeLimt).MaxWidth;
            graphicPosition.MinHeight = ((FenviDor.Hmi.Components.IComponentSizeLimt)componentSizeLimt).MinHeight;
            graphicPosition.MaxHeight = ((FenviDor.Hmi.Components.IComponentSizeLimt)componentSizeLimt).MaxHeight;
            return graphicPosition;
        }

        /// <summary>
        /// Builds the render style: a data source code in the (0, 4) field, the sample build id,
        /// the font, and the alignment bits. For String data sources it also adds the character
        /// address details and three extra bindings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static ControlRenderStyle CreateRenderStyle(this object model, object context)
        {
            ControlRenderStyle result = new ControlRenderStyle();
            object normalInfo = GetNormalInfo(model);
            object settingInfo = GetSettingInfo(model);
            object services = GetServices(context);

            var rootType = GetDataSourceRootType(normalInfo);
            // Codes are UserPermission 1, Sample 2 and String 3. Any other root type has no case,
            // so the field keeps the value the new ControlRenderStyle started with.
            switch (rootType)
            {
                case FenviDor.Hmi.Components.Parts.SingleSelectorPart.DataSourceRootType.UserPermission:
                    Torvoto.BitHelper.SetBits(ref result.Flags, 0, 4, 1);
                    break;
                case FenviDor.Hmi.Components.Parts.SingleSelectorPart.DataSourceRootType.String:
                    Torvoto.BitHelper.SetBits(ref result.Flags, 0, 4, 3);
                    break;
                case FenviDor.Hmi.Components.Parts.SingleSelectorPart.DataSourceRootType.Sample:
                    Torvoto.BitHelper.SetBits(ref result.Flags, 0, 4, 2);
                    break;
            }

            // Stays 0 unless the source is Sample and SampleId has a value. The uint build id is
            // narrowed to 16 bits by the cast; for example, 70000 becomes 4464 in an unchecked
            // context.
            ushort sampleBuildId = 0;
            if (rootType == FenviDor.Hmi.Components.Parts.SingleSelectorPart.DataSourceRootType.Sample)
            {
                System.Guid? sampleId = ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal.SingleSelectorNormalModel)normalInfo).SampleId;
                if (sampleId.HasValue)
                {
                    sampleBuildId = (ushort)GetBuildId2(GetBuildInfo(services), sampleId.Value);
                }
            }

            result.SampleBuildId = sampleBuildId;
            // WordCount is reset to 0 and is overwritten only on the String path below, so other
            // styles report zero words.
            result.WordCount = 0;
            result.FontModel = ResolveFontModel(GetFontModel(settingInfo), context);

            // Alignment bits: Left adds nothing, Center ORs 256 (bit 8) and Right ORs 512 (bit 9)
            // into a fresh FontStyleFlags. Any other alignment throws ArgumentOutOfRangeException,
            // which BuildSelectorVisual rethrows as a LocationException.
            FontStyleFlags optsInfo = new FontStyleFlags();
            switch (GetFontAlignment(GetFontInfo(settingInfo)))
            {
                case FenviDor.Hmi.Font.FontAlignment.Left:
                    break;
                case FenviDor.Hmi.Font.FontAlignment.Center:
                    optsInfo.Value |= 256u;
                    break;
                case FenviDor.Hmi.Font.FontAlignment.Right:
                    optsInfo.Value |= 512u;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            result.FontStyle = optsInfo;

            // This check reads CurrentDataSourceRootType from SettingInfo, not the NormalInfo root
            // type used above. Returning early leaves CharAddress, DataSourceBinding and
            // RefreshAddress at their defaults.
            if (GetCurrentDataSourceRootType(settingInfo) != FenviDor.Hmi.Components.Parts.SingleSelectorPart.DataSourceRootType.String)
            {
                return result;
            }

            object charAddressInfo = GetCharAddressInfo(settingInfo);
            // The character encoding options map to Flags bits 8, 9 and 10, above the (0, 4) data
            // source code.
            if (IsUnicode(charAddressInfo))
            {
                Torvoto.BitHelper.SetBitOn(ref result.Flags, 8);
            }

            if (IsHighLowExchange(charAddressInfo))
            {
                Torvoto.BitHelper.SetBitOn(ref result.Flags, 9);
            }

            if (IsGbHighLowExchange(charAddressInfo))
            {
                Torvoto.BitHelper.SetBitOn(ref result.Flags, 10);
            }

            // The int word count is cast to ushort, so values above 65535 wrap in an unchecked
            // context.
            result.WordCount = (ushort)GetWordCount(charAddressInfo);
            result.CharAddress = CreateAddressBinding(GetAddressInfo(charAddressInfo), GetRuntimeAddress(services), GetAddressCatalog(services), GetAddressResolver(services), GetAddressValidator(services));
            // The char address binding must be a BitfieldRegister or this cast throws. The call
            // writes 0 into its (12, 4) field after the factory has built it.
            Torvoto.BitHelper.SetBits(ref ((PartLayoutModels.BitfieldRegister)result.CharAddress).Bits, 12, 4, 0);
            // On this path the project data binding is always built with DataType.Word.
            result.DataSourceBinding = CreateDataSourceBinding(GetProjectDataInfo(settingInfo), FenviDor.Hmi.DataType.Word, GetRuntimeAddress(services), GetAddressCatalog(services), GetAddressResolver(services), GetAddressValidator(services));
            result.RefreshAddress = CreateAddressBinding(GetRefreshAddress(settingInfo), GetRuntimeAddress(services), GetAddressCatalog(services), GetAddressResolver(services), GetAddressValidator(services));
            return result;
        }

        /// <summary>
        /// These Convert wrappers give object-typed access to the private builders. Callers cast
        /// the results back, as BuildSelectorVisual does with ComponentDetail and
        /// ControlRenderStyle.
        /// </summary>
        internal static object ConvertComponentDetail(object model, object context, System.Windows.Vector offset) => CreateComponentDetail(model, context, offset);

        internal static uint ConvertOptionFlags(object model) => CalculateOptionFlags(model);

        /// <summary>
        /// Each accessor from here on casts its object argument to a concrete model, service or
        /// interface type and reads or forwards one member; a wrong type raises
        /// InvalidCastException.
        /// </summary>
        internal static object GetNormalInfo(object model) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.SingleSelectorModel)(model)).NormalInfo;

        internal static int GetScrollBarWidth(object normalInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal.SingleSelectorNormalModel)(normalInfo)).ScrollBarWidth;

        internal static object GetSettingInfo(object model) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.SingleSelectorModel)(model)).SettingInfo;

        internal static FenviDor.GraphicsDesigner.Presentation.Shapes.StateAttribType GetStateAttribType(object normalInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal.SingleSelectorNormalModel)(normalInfo)).StateAttribType;

        internal static object ResolveStateValue(object settingInfo, FenviDor.GraphicsDesigner.Presentation.Shapes.StateAttribType stateAttribType, object context) => StateValueResolver.ResolveValue(settingInfo, stateAttribType, context);

        internal static object ResolveStateTarget(object settingInfo, FenviDor.GraphicsDesigner.Presentation.Shapes.StateAttribType stateAttribType, object context) => StateValueResolver.ResolveTarget(settingInfo, stateAttribType, context);

        internal static object ResolveStateSource(object settingInfo, FenviDor.GraphicsDesigner.Presentation.Shapes.StateAttribType stateAttribType, object context) => StateValueResolver.ResolveSource(settingInfo, stateAttribType, context);

        internal static FenviDor.Hmi.Components.Parts.SingleSelectorPart.DataSourceRootType GetDataSourceRootType(object normalInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal.SingleSelectorNormalModel)(normalInfo)).DataSourceRootType;

        internal static object GetAuthorizedReadWriteAddress(object normalInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal.SingleSelectorNormalModel)(normalInfo)).AuthorizedReadWriteAddress;

        /// <summary>
        /// Services is the context's ServiceContainer; the following helpers read its individual
        /// services.
        /// </summary>
        internal static object GetServices(object context) => ((BuildContextModels.BuildContext)(context)).Services;

        internal static object GetRuntimeAddress(object services) => ((BindingSourceModels.ServiceContainer)(services)).RuntimeAddress;

        internal static object GetAddressCatalog(object services) => ((BindingSourceModels.ServiceContainer)(services)).AddressCatalog;

        internal static object GetAddressResolver(object services) => ((BindingSourceModels.ServiceContainer)(services)).AddressResolver;

        internal static object GetAddressValidator(object services) => ((BindingSourceModels.ServiceContainer)(services)).AddressValidator;

        /// <summary>
        /// Every address binding in this file is made by this factory, always with the four
        /// services from one container.
        /// </summary>
        internal static object CreateAddressBinding(object address, object runtimeAddress, object addressCatalog, object addressResolver, object addressValidator) => Addressing.AddressBindingFactory.Create(address, runtimeAddress, addressCatalog, addressResolver, addressValidator);

        internal static object GetReadAddress(object normalInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal.SingleSelectorNormalModel)(normalInfo)).ReadAddress;

        internal static bool IsReadWriteAddressDifferent(object normalInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal.SingleSelectorNormalModel)(normalInfo)).IsReadAndWriteAddressDifferent;

        internal static object GetWriteAddress(object normalInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal.SingleSelectorNormalModel)(normalInfo)).WriteAddress;

        internal static bool IsEnableControlAddressUsed(object settingInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting.SingleSelectorSettingModel)(settingInfo)).IsUseEnableControlAddress;

        internal static object GetEnableControlAddress(object settingInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting.SingleSelectorSettingModel)(settingInfo)).EnableControlAddress;

        internal static object ConvertRenderStyle(object model, object context) => CreateRenderStyle(model, context);

        internal static bool IsWriteControlEnabled(object normalInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal.SingleSelectorNormalModel)(normalInfo)).IsWriteControlEnable;

        internal static object GetWriteControlAddress(object normalInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal.SingleSelectorNormalModel)(normalInfo)).WriteControlAddress;

        /// <summary>
        /// These three helpers supply and attach the location frames used by the catch block in
        /// BuildSelectorVisual.
        /// </summary>
        internal static object GetLocationFrame5(object model) => ((FenviDor.Hmi.Models.Components.ComponentBaseModel)(model)).GetLocationFrame();

        internal static void SetLocationFrame(object error, object frame) => ((LocationErrors.LocationException)(error)).SetLocationFrame((FenviDor.Hmi.Models.Components.ComponentLocationFrame)(frame));

        internal static void SetTabItemLocationFrame(object error, object frame) => ((LocationErrors.LocationException)(error)).SetTabItemLocationFrame((FenviDor.Locating.TabItemLocationFrame)(frame));

        internal static bool IsUseScrollBar(object normalInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal.SingleSelectorNormalModel)(normalInfo)).IsUseScrollBar;

        internal static bool IsUseTouchGesture(object normalInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal.SingleSelectorNormalModel)(normalInfo)).IsUseTouchGesture;

        /// <summary>
        /// Both parts are cast to string; the callers pass a fixed prefix and an enum's ToString
        /// result.
        /// </summary>
        internal static object ConcatMessage(object first, object second) => string.Concat((string)(first), (string)(second));

        internal static FenviDor.GraphicsDesigner.Presentation.Shapes.PopupType GetPopupType(object settingInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting.SingleSelectorSettingModel)(settingInfo)).PopupType;

        internal static int GetRowLineSpace(object settingInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting.SingleSelectorSettingModel)(settingInfo)).RowLineSpace;

        internal static object GetControlSettingsProperty(object model) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.SingleSelectorModel)(model)).ControlSettingsProperty;

        internal static FenviDor.Hmi.Components.Parts.ControlSettingsEnableType GetControlEnableType(object controlSettings) => ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)(controlSettings)).EnableType;

        internal static bool IsHideWhenNotMatch(object controlSettings) => ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)(controlSettings)).IsHideWhenNotMatch;

        internal static bool IsShowDirtyMark(object controlSettings) => ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)(controlSettings)).IsShowDirtyMark;

        internal static object GetCommunicationSettings(object model) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.SingleSelectorModel)(model)).CommunicationSettings;

        internal static FenviDor.Hmi.Components.Graphicses.VisibilityType GetVisibilityType(object communicationSettings) => ((FenviDor.Hmi.Models.Components.Parts.CommunicationSetting.CommunicationSettingModel)(communicationSettings)).VisibilityType;

        internal static object ConvertGraphicPosition(object model, object context) => CreateGraphicPosition(model, context);

        internal static uint ConvertKeyFlags(object model, object context) => CalculateKeyFlags(model, context);

        internal static object ConvertDataBinding(object model, object context, System.Windows.Size size) => CreateDataBinding(model, context, size);

        internal static object ResolveDisplayValue(object controlSettings, object context) => PartFactory.ResolveDisplayValue(controlSettings, context);

        internal static object GetDetailParts(object detail) => ((ComponentDetail)(detail)).GetParts();

        internal static object ResolveFirstPart(object controlSettings, object context) => PartFactory.ResolveFirstPart(controlSettings, context);

        internal static object ResolveSecondPart(object controlSettings, object context) => PartFactory.ResolveSecondPart(controlSettings, context);

        internal static object CreateBindingTarget(object controlSettings, object runtimeAddress, object addressCatalog, object addressResolver, object addressValidator) => PartFactory.CreateBindingTarget(controlSettings, runtimeAddress, addressCatalog, addressResolver, addressValidator);

        internal static object GetDisplaySettings(object model) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.SingleSelectorModel)(model)).DisplaySettings;

        internal static object GetDisplayConditionSettings(object displaySettings) => ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)(displaySettings)).Settings;

        internal static object CreateDisplayBinding(object settings, object runtimeAddress, object addressCatalog, object addressResolver, object addressValidator) => ColumnQueryExecutor.CreateBinding(settings, runtimeAddress, addressCatalog, addressResolver, addressValidator);

        internal static object CreateCommunicationBinding(object communicationSettings, object runtimeAddress, object addressCatalog, object addressResolver, object addressValidator) => CommunicationBindingFactory.Create(communicationSettings, runtimeAddress, addressCatalog, addressResolver, addressValidator);

        internal static bool IsUseKeyboard(object controlSettings) => ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)(controlSettings)).IsUseKeyboard;

        internal static int GetKeyId(object controlSettings) => ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)(controlSettings)).KeyId;

        internal static uint ResolveKeyFlags(object controlSettings, object context) => KeyFlagsCalculator.Calculate(controlSettings, context);

        /// <summary>
        /// CreateDataBinding stores these status flags as the writer's HeaderVersion.
        /// </summary>
        internal static uint GetStatusFlags(object settingInfo) => StateValueResolver.GetStatusFlags(settingInfo);

        internal static object GetGraphProperty(object model) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.SingleSelectorModel)(model)).GraphProperty;

        internal static object GetItemAddress(object services) => ((BindingSourceModels.ServiceContainer)(services)).ItemAddress;

        internal static FenviDor.Hmi.DataType GetAddressDataType(object address) => ((FenviDor.Hmi.Models.Address.AddressModel)(address)).DataType;

        internal static object ResolveAddressValue(object settingInfo, object graphProperty, FenviDor.Hmi.DataType dataType, object context) => StateValueResolver.ResolveAddressValue(settingInfo, graphProperty, dataType, context);

        internal static bool IsErrorNotice(object settingInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting.SingleSelectorSettingModel)(settingInfo)).IsErrorNotice;

        internal static object GetErrorAddress(object settingInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting.SingleSelectorSettingModel)(settingInfo)).ErrorAddress;

        internal static object GetPosition(object displaySettings) => ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)(displaySettings)).Position;

        internal static object GetViewAddress(object services) => ((BindingSourceModels.ServiceContainer)(services)).ViewAddress;

        internal static object GetTextAddress(object services) => ((BindingSourceModels.ServiceContainer)(services)).TextAddress;

        /// <summary>
        /// The parameter names show the roles: the view address service is used as the language
        /// config, and the text address service as the text library.
        /// </summary>
        internal static object CreateSizeLimit(object model, object languageConfig, object textLibrary) => FenviDor.Hmi.Models.Components.ComponentSizeLimtFactory.CreateForSingleSelector((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.SingleSelectorModel)(model), (FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigService)(languageConfig), (FenviDor.Hmi.TextLibrary.IReadonlyTextLibraryService)(textLibrary));

        /// <summary>
        /// Each getter and setter pair copies one coordinate or limit, reading from the position
        /// model or size limit and writing into a GraphicPosition. CreateGraphicPosition does the
        /// same copying inline.
        /// </summary>
        internal static double GetPositionX(object position) => ((FenviDor.Hmi.Models.Components.GraphicsPositionBaseModel)(position)).X;

        internal static void SetPositionX(object position, double value) => ((FenviDor.GraphicsDesign.GraphicPosition)(position)).X = value;

        internal static double GetPositionY(object position) => ((FenviDor.Hmi.Models.Components.GraphicsPositionBaseModel)(position)).Y;

        internal static void SetPositionY(object position, double value) => ((FenviDor.GraphicsDesign.GraphicPosition)(position)).Y = value;

        internal static double GetWidth(object position) => ((FenviDor.Hmi.Models.Components.GraphicsPositionBaseModel)(position)).Width;

        internal static void SetWidth(object position, double value) => ((FenviDor.GraphicsDesign.GraphicPosition)(position)).Width = value;

        internal static double GetHeight(object position) => ((FenviDor.Hmi.Models.Components.GraphicsPositionBaseModel)(position)).Height;

        internal static void SetHeight(object position, double value) => ((FenviDor.GraphicsDesign.GraphicPosition)(position)).Height = value;

        internal static double GetMinWidth(object sizeLimit) => ((FenviDor.Hmi.Components.IComponentSizeLimt)(sizeLimit)).MinWidth;

        internal static void SetMinWidth(object position, double value) => ((FenviDor.GraphicsDesign.GraphicPosition)(position)).MinWidth = value;

        internal static double GetMaxWidth(object sizeLimit) => ((FenviDor.Hmi.Components.IComponentSizeLimt)(sizeLimit)).MaxWidth;

        internal static void SetMaxWidth(object position, double value) => ((FenviDor.GraphicsDesign.GraphicPosition)(position)).MaxWidth = value;

        internal static double GetMinHeight(object sizeLimit) => ((FenviDor.Hmi.Components.IComponentSizeLimt)(sizeLimit)).MinHeight;

        internal static void SetMinHeight(object position, double value) => ((FenviDor.GraphicsDesign.GraphicPosition)(position)).MinHeight = value;

        internal static double GetMaxHeight(object sizeLimit) => ((FenviDor.Hmi.Components.IComponentSizeLimt)(sizeLimit)).MaxHeight;

        internal static void SetMaxHeight(object position, double value) => ((FenviDor.GraphicsDesign.GraphicPosition)(position)).MaxHeight = value;

        internal static object GetBuildInfo(object services) => ((BindingSourceModels.ServiceContainer)(services)).BuildInfo;

        /// <summary>
        /// The uint returned here is narrowed to ushort by CreateRenderStyle.
        /// </summary>
        internal static uint GetBuildId2(object buildInfo, System.Guid id) => ((BuildInfoProvider)(buildInfo)).GetBuildId(id);

        internal static object GetFontModel(object settingInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting.SingleSelectorSettingModel)(settingInfo)).FontModel;

        internal static object ResolveFontModel(object fontModel, object context) => FontModelResolver.Resolve(fontModel, context);

        internal static object GetFontInfo(object settingInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting.SingleSelectorSettingModel)(settingInfo)).FontInfo;

        internal static FenviDor.Hmi.Font.FontAlignment GetFontAlignment(object fontModel) => ((FenviDor.Hmi.IFontModel)(fontModel)).Alignment;

        /// <summary>
        /// Unlike GetDataSourceRootType, which reads NormalInfo, this reads the root type stored in
        /// SettingInfo.
        /// </summary>
        internal static FenviDor.Hmi.Components.Parts.SingleSelectorPart.DataSourceRootType GetCurrentDataSourceRootType(object settingInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting.SingleSelectorSettingModel)(settingInfo)).CurrentDataSourceRootType;

        internal static object GetCharAddressInfo(object settingInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting.SingleSelectorSettingModel)(settingInfo)).CharAddressInfo;

        internal static bool IsUnicode(object charAddress) => ((FenviDor.Hmi.Models.CharAddress.CharAddressModel)(charAddress)).IsUnicode;

        internal static bool IsHighLowExchange(object charAddress) => ((FenviDor.Hmi.Models.CharAddress.CharAddressModel)(charAddress)).IsHighLowExchange;

        internal static bool IsGbHighLowExchange(object charAddress) => ((FenviDor.Hmi.Models.CharAddress.CharAddressModel)(charAddress)).IsGbHighLowExchange;

        internal static int GetWordCount(object charAddress) => ((FenviDor.Hmi.Models.CharAddress.CharAddressModel)(charAddress)).WordCount;

        internal static object GetAddressInfo(object charAddress) => ((FenviDor.Hmi.Models.CharAddress.CharAddressModel)(charAddress)).AddressInfo;

        internal static object GetProjectDataInfo(object settingInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting.SingleSelectorSettingModel)(settingInfo)).ProjectDataInfo;

        internal static object CreateDataSourceBinding(object projectDataInfo, FenviDor.Hmi.DataType dataType, object runtimeAddress, object addressCatalog, object addressResolver, object addressValidator) => DataSourceBindingFactory.Create(projectDataInfo, dataType, runtimeAddress, addressCatalog, addressResolver, addressValidator);

        internal static object GetRefreshAddress(object settingInfo) => ((FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting.SingleSelectorSettingModel)(settingInfo)).RefreshAddress;

        /// <summary>
        /// Holds the writer for CreateDataBinding so that a bound instance method can be passed to
        /// MeasureObject as an Action&lt;uint&gt;.
        /// </summary>
        private sealed class ResultCapture
        {
            public Serialization.Triple.TripleRecordWriter result;

            /// <summary>
            /// Overwrites HeaderLength with each value it receives, so if it is called more than
            /// once, the last measured value wins.
            /// </summary>
            internal void SetResultValue(uint value)
            {
                result.HeaderLength = value;
            }
        }
    }
}
