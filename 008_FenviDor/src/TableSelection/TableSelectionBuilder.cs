/*
 * Turns a selectable table model into a selection-grid record for the build output.
 * BuildSelectionGrid reads the model's selection mode, colour and unit address, and gets the local
 * device and several services out of the build context through small single-cast helpers. The mode
 * becomes flag bits, the colour becomes a brush, and the address becomes a variable made by
 * RegisterAddressBuilder. A model that cannot be selected yields null instead of a grid, so
 * callers must check for it.
 */
using System;
using System.Runtime.CompilerServices;
using BuildContexts;
using DeviceHosting;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Graphicses.Table.Normal;
using VariableFactories;

namespace TableSelection
{
    static class TableSelectionBuilder
    {

        /// <summary>
        /// The model must be a TableNormalModel and the context a BuildContext whose Services is a
        /// StudioServiceContainer; any other type makes the helper casts throw
        /// InvalidCastException.
        /// </summary>
        public static SelGridCtr BuildSelectionGrid(this Object model, Object context)
        {
            // Returns before any service is looked up, so an unselectable table never touches the
            // context.
            if (!IsSelectable(model))
            {
                return null;
            }

            // The project builder returned by the container is cast to IReadonlyDeviceService to
            // reach the local device, whose colour depth feeds the colour conversion below.
            ILocalDevice localDevice = (ILocalDevice)ResolveLocalDevice(GetHostContext(GetServices(context)));
            SelGridCtr grid = new SelGridCtr();
            TableSelectedType selectedType = GetTableSelectedType(model);
            // None sets bit 1, Normal sets bit 2, and NotifySetVal sets both (value 3); any other
            // value throws with the mode name appended to the message.
            switch (selectedType)
            {
                case TableSelectedType.None:
                    grid._flag |= 1u;
                    break;
                case TableSelectedType.Normal:
                    grid._flag |= 2u;
                    break;
                case TableSelectedType.NotifySetVal:
                    grid._flag |= 1u;
                    grid._flag |= 2u;
                    break;
                default:
                    throw new InvalidOperationException((string)ConcatStrings("表格选中方式异常:", selectedType.ToString()));
            }

            // Background and pattern get the same value, each converted separately from the
            // model's SelectedColor using the device colour bits and the build service's BGR
            // setting for the current model.
            grid._selBrh = new TBrush()
            {
                _flag = 1u,
                _bk = ToColorValue(GetSelectedColor(model), GetColorBits(localDevice), IsBuildReady(GetBuildServiceInstance())),
                _pat = ToColorValue(GetSelectedColor(model), GetColorBits(localDevice), IsBuildReady(GetBuildServiceInstance()))
            };
            // Each getter reads the container afresh; the unit address and the five services go to
            // RegisterAddressBuilder.Create in this order.
            grid._outVal = (Var)CreateVar(GetUnitAddressInfo(model), GetVarAccess(GetServices(context)), GetHostContext(GetServices(context)), GetVarDataType(GetServices(context)), GetVarIndex(GetServices(context)), GetVarFlags(GetServices(context)));
            return grid;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static bool IsSelectable( Object a ) => ( (TableNormalModel)a ).CanSelected;

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Object GetServices( Object a ) => ( (BuildContext)a ).Services;

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Object GetHostContext( Object a ) => ( (StudioServiceContainer)a ).GetHmiProjectBuilder();

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Object ResolveLocalDevice( Object a ) => ( (IReadonlyDeviceService)a ).GetLocalDevice();

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static TableSelectedType GetTableSelectedType( Object a ) => ( (TableNormalModel)a ).TableSelectedType;

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Object ConcatStrings( Object a, Object b ) => (string)a + (string)b;

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Object GetSelectedColor( Object a ) => ( (TableNormalModel)a ).SelectedColor;

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Int32 GetColorBits( Object a ) => ( (ILocalDevice)a ).ColorBits;

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Object GetBuildServiceInstance() => BuildService.Instance;

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Boolean IsBuildReady( Object a ) => ( (BuildService)a ).UseBgrForCurrentModel();

        /// <summary>
        /// Casts the colour to string, so a SelectedColor that is not a string throws here.
        /// </summary>
        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static UInt32 ToColorValue( Object a, Int32 b, Boolean c ) => ColorHelper.ToColor( (System.String)a, b, c );

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Object GetUnitAddressInfo( Object a ) => ( (TableNormalModel)a ).UnitAddressInfo;

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Object GetVarAccess( Object a ) => ( (StudioServiceContainer)a ).GetTempStore();

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Object GetVarDataType( Object a ) => ( (StudioServiceContainer)a ).GetAddressLabelService();

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Object GetVarIndex( Object a ) => ( (StudioServiceContainer)a ).GetIndexService();

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Object GetVarFlags( Object a ) => ( (StudioServiceContainer)a ).GetTagLibraryUpdater();

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Object CreateVar( Object a, Object b, Object c, Object f, Object g, Object i ) => RegisterAddressBuilder.Create( a, b, c, f, g, i );
    }
}
