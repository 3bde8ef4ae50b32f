/*
 * Turns a PDF component model into the TCmpPdfView structure the build emits, using an offset
 * vector to place it. BuildPdfView pulls its services out of the build context once, then reads
 * the model's normal info, display settings and dynamic-graph info and writes flag bits, bounds, a
 * background brush, address variables, zoom settings, a display condition and an optional dynamic
 * graph into one fresh struct. Every read goes through a small helper that takes object and casts
 * it to the expected model or service type, so a type mismatch surfaces as an exception inside the
 * build's try block. Any failure there is rethrown as a LocationFrames exception tagged with the
 * component's location, and the static constructor calls EnsureHooked before any member runs.
 */
namespace PdfViewBuilding {
    internal static class PdfViewBuilder {
        /// <summary>
        /// The null checks sit before the try block, so a null obj or buildContext escapes as a
        /// plain ArgumentNullException rather than as LocationFrames. a is the offset combined with
        /// the model's position when computing bounds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Build.Common.Structs.TCmpPdfView BuildPdfView([Torvoto.Annotations.NotNullAttribute] this FenviDor.Hmi.Models.Components.Parts.PDF.PDFModel obj, [Torvoto.Annotations.NotNullAttribute] BuildContexts.IBuildContext buildContext, System.Windows.Vector a) {
            if (obj == null) {
                throw new System.ArgumentNullException("obj");
            }
            if (buildContext == null) {
                throw new System.ArgumentNullException("buildContext");
            }
            // b starts from its default constructor, so every field the options below leave
            // untouched, such as _iPage, _nPages, _adaptCtrl, _zoom._zoomVal and _dyna, keeps that
            // initial value when its option is off.
            FenviDor.Build.Common.Structs.TCmpPdfView b = new FenviDor.Build.Common.Structs.TCmpPdfView();
            try {
                // GetScreenContext returns the container's HmiProjectService; that same object is
                // cast here to a device service to get the local device, and again below to
                // IDeviceModelService, so both casts only succeed if it implements both
                // interfaces.
                FenviDor.Hmi.Device.ILocalDevice c = (FenviDor.Hmi.Device.ILocalDevice)LocalDeviceOf(GetScreenContext(GetServices(buildContext)));
                // f, g, i, o and p are fetched once and passed in this positional order to every
                // address, condition and dynamic-graph builder below; the helpers forward them
                // unchanged, so reordering them would hand a builder the wrong service.
                RegisterTables.IRegisterTable f = (RegisterTables.IRegisterTable)GetRenderContext(GetServices(buildContext));
                DeviceHosting.IDeviceModelService g = (DeviceHosting.IDeviceModelService)GetScreenContext(GetServices(buildContext));
                FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService i = (FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService)GetAddressLabelService(GetServices(buildContext));
                // GetStyleSheet returns the device tag library service and GetFontSet the session
                // cache; each variable's type comes from the cast, not from the helper's name.
                DeviceTagAccess.IDeviceTagService o = (DeviceTagAccess.IDeviceTagService)GetStyleSheet(GetServices(buildContext));
                VariableTags.IVariableTagService p = (VariableTags.IVariableTagService)GetFontSet(GetServices(buildContext));
                // Only the Graph document type writes anything to the low bits of _flag. Any other
                // type leaves them at zero, because b was freshly constructed.
                if (GetDocumentType(GetNormalInfo(obj)) == FenviDor.Hmi.Components.Parts.PDF.DocumentType.Graph) {
                    Torvoto.BitHelper.SetBits(ref b._flag, 0, 3, 1);
                }
                // Scroll bar and sliding screen use bits 4 and 5 and the dynamic graph bit 31, so
                // all flags combine in one value: a Graph view with a scroll bar and a dynamic
                // graph ends with the Graph bits plus bits 4 and 31 set.
                if (UsesScrollBar(GetNormalInfo(obj))) {
                    Torvoto.BitHelper.SetBitOn(ref b._flag, 4);
                }
                if (UsesSlidingScreen(GetNormalInfo(obj))) {
                    Torvoto.BitHelper.SetBitOn(ref b._flag, 5);
                }
                // ComputeLocation hands the model's position and the offset a to GetBoundsOffset;
                // the result is cast to Rect, so that call has to yield a Rect.
                b._rt = (FenviDor.Build.Common.Structs.Rect)ComputeLocation(GetPosition(GetDisplaySettings(obj)), a);
                // The brush gets _flag 1 and the same color in both _bk and _pat: each is
                // converted from the background color string, the local device's color bit count
                // and the build service's UseBgrForCurrentModel result, evaluated twice with
                // identical inputs.
                b._bkGrd = new FenviDor.Build.Common.Structs.TBrush(){_flag = 1u, _bk = ToColor(GetBackgroundColor(GetNormalInfo(obj)), GetColorBits(c), IsBuildComplete(GetBuildService())), _pat = ToColor(GetBackgroundColor(GetNormalInfo(obj)), GetColorBits(c), IsBuildComplete(GetBuildService()))};
                if (UsesPageControl(GetNormalInfo(obj))) {
                    // Current and total page variables are compiled together and only when page
                    // control is on; otherwise both keep their default values.
                    b._iPage = (FenviDor.Build.Common.Structs.Var)CreateComponent(GetCurrentPageAddress(GetNormalInfo(obj)), f, g, i, o, p);
                    b._nPages = (FenviDor.Build.Common.Structs.Var)CreateComponent(GetTotalPageAddress(GetNormalInfo(obj)), f, g, i, o, p);
                }
                if (UsesAdapterControl(GetNormalInfo(obj))) {
                    b._adaptCtrl = (FenviDor.Build.Common.Structs.Var)CreateComponent(GetAdapterControlAddress(GetNormalInfo(obj)), f, g, i, o, p);
                }
                // Touch control only sets bit 0 of the zoom flag and builds no variable, while
                // zoom sets bit 1 and also compiles the zoom address, so with both on the zoom
                // flag has bits 0 and 1 set.
                if (UsesTouchControl(GetNormalInfo(obj))) {
                    Torvoto.BitHelper.SetBitOn(ref b._zoom._flag, 0);
                }
                if (UsesZoom(GetNormalInfo(obj))) {
                    Torvoto.BitHelper.SetBitOn(ref b._zoom._flag, 1);
                    b._zoom._zoomVal = (FenviDor.Build.Common.Structs.Var)CreateComponent(GetZoomControlAddress(GetNormalInfo(obj)), f, g, i, o, p);
                }
                // The display condition is built on every call, unlike the optional variables
                // above.
                b._dspCtrl = (FenviDor.Build.Common.Structs.CondCtrl)CreateConditionCtrl(GetSettings(GetDisplaySettings(obj)), f, g, i, o, p);
                if (UsesDynamicGraph(GetDynamicGraphInfo(obj))) {
                    // Bit 31 and _dyna are written together, only when the dynamic-graph model
                    // reports it is in use.
                    Torvoto.BitHelper.SetBitOn(ref b._flag, 31);
                    b._dyna = (FenviDor.Build.Common.Structs.DynaGraphCtrl)CreateDynaGraph(GetDynamicGraphInfo(obj), f, g, i, o, p);
                }
                return b;
            } catch (System.Exception) {
                // The frames carry the component's own location frame and the PDF location table's
                // NormalInfo entry as the tab item frame before being thrown.
                LocationState.LocationFrames @in = new LocationState.LocationFrames();
                AddLocationFrame(@in, GetComponentFrame(obj));
                AddTabItemFrame(@in, GetLocationTableInfo());
                throw @in;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static PdfViewBuilder() {
            InitializeStartup();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object a) {
            return ((BuildContexts.IBuildContext)a).Services;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetScreenContext(object a) {
            // Returns the HmiProjectService; BuildPdfView uses this one object both as a device
            // service and as a device model service.
            return ((BuildServices.HmiServiceContainer)a).HmiProjectService();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object LocalDeviceOf(object a) {
            return ((FenviDor.Hmi.Device.IReadonlyDeviceService)a).GetLocalDevice();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRenderContext(object a) {
            // Returns the register table service, which BuildPdfView passes to the builders as f.
            return ((BuildServices.HmiServiceContainer)a).RegisterTableService();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAddressLabelService(object a) {
            return ((BuildServices.HmiServiceContainer)a).AddressLabelService();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetStyleSheet(object a) {
            return ((BuildServices.HmiServiceContainer)a).DeviceTagLibraryService();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFontSet(object a) {
            return ((BuildServices.HmiServiceContainer)a).SessionCache();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNormalInfo(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.PDF.PDFModel)a).NormalInfo;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.PDF.DocumentType GetDocumentType(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.PDF.PDFNormalModel)a).DocumentType;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UsesScrollBar(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.PDF.PDFNormalModel)a).UseScrollBar;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UsesSlidingScreen(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.PDF.PDFNormalModel)a).UseSlidingScreen;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDisplaySettings(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.PDF.PDFModel)a).DisplaySettings;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPosition(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)a).Position;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ComputeLocation(object a, System.Windows.Vector b) {
            return GraphicsLayout.PositionExtensions.GetBoundsOffset(a, b);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBackgroundColor(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.PDF.PDFNormalModel)a).BackgroundColor;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object a) {
            return ((FenviDor.Hmi.Device.ILocalDevice)a).ColorBits;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBuildService() {
            // Reads the shared BuildService instance afresh on each call rather than holding it.
            return FenviDor.Build.BuildService.Instance;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBuildComplete(object a) {
            // Returns UseBgrForCurrentModel of the build service; that value, not any completion
            // state, becomes ToColor's third argument.
            return ((FenviDor.Build.BuildService)a).UseBgrForCurrentModel();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToColor(object a, int b, bool c) {
            // The background color must be a string; any other type throws InvalidCastException at
            // this cast, while null passes the cast unchanged.
            return Torvoto.Presentation.ColorHelper.ToColor((string)a, b, c);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UsesPageControl(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.PDF.PDFNormalModel)a).UsePageControl;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentPageAddress(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.PDF.PDFNormalModel)a).CurrentPageAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateComponent(object a, object b, object c, object f, object g, object i) {
            // Forwards the address and five services to RegisterCompiler.BuildAddressValue; the
            // caller casts the result to Var for page, adapter and zoom fields alike.
            return AddressCompiler.RegisterCompiler.BuildAddressValue(a, b, c, f, g, i);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTotalPageAddress(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.PDF.PDFNormalModel)a).TotalPageAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UsesAdapterControl(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.PDF.PDFNormalModel)a).UseAdapterControl;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAdapterControlAddress(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.PDF.PDFNormalModel)a).AdapterControlAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UsesTouchControl(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.PDF.PDFNormalModel)a).UseTouchControl;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UsesZoom(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.PDF.PDFNormalModel)a).UseZoom;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetZoomControlAddress(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.PDF.PDFNormalModel)a).ZoomControlAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSettings(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)a).Settings;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateConditionCtrl(object a, object b, object c, object f, object g, object i) {
            // Only the first argument is cast, to DisplaySettingsWithoutPositionData, and it comes
            // from DisplaySettingsWithConditionModel.Settings; the services pass through as
            // objects and the caller casts the result to CondCtrl.
            return ConditionControls.ConditionControlExtensions.BuildEffectiveCondition((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData)a, b, c, f, g, i);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDynamicGraphInfo(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.PDF.PDFModel)a).DynamicGraphInfo;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UsesDynamicGraph(object a) {
            return ((FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph.DynamicGraphModel)a).UseDynamicGraph;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateDynaGraph(object a, object b, object c, object f, object g, object i) {
            // The model is cast to DynamicGraphModel, the same type UsesDynamicGraph checks, and
            // the caller casts the result to DynaGraphCtrl.
            return DynaGraphs.DynaGraphBuilder.BuildDynaGraph((FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph.DynamicGraphModel)a, b, c, f, g, i);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetComponentFrame(object a) {
            // The PDF model is cast to ComponentBaseModel here, so this succeeds only when the
            // model derives from that type.
            return ((FenviDor.Hmi.Models.Components.ComponentBaseModel)a).GetLocationFrame();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddLocationFrame(object a, object b) {
            ((LocationState.LocationFrames)a).ComponentLocationFrame = (FenviDor.Hmi.Models.Components.ComponentLocationFrame)b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLocationTableInfo() {
            // Returns the static NormalInfo entry of PDFLocationTable, the same value for every
            // PDF component that fails to build.
            return FenviDor.Hmi.Models.Components.Parts.PDF.PDFLocationTable.NormalInfo;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddTabItemFrame(object a, object b) {
            ((LocationState.LocationFrames)a).TabItemLocationFrame = (FenviDor.Locating.TabItemLocationFrame)b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeStartup() {
            // Called only from the static constructor, so it runs once per application domain
            // before the builder is used.
            EmbeddedResources.EmbeddedResourceLoader.EnsureHooked();
        }
    }
}
