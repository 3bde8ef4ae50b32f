/*
 * Builds the layout description for a user-rights browser part from its model and a build context.
 * BuildPartLayout combines three results: a column config from BuildColumnConfig, mouse flags from
 * ComputeMouseFlags, and a window build id. Any exception raised there is replaced by a
 * BuildFailure that carries the component's location frame. BuildColumnConfig fills an
 * OperateLogColumnConfig step by step from the model's normal property info, display settings,
 * table drawing and query info, and from the context's services. Most helpers take object
 * parameters and cast them to concrete types, so a value of the wrong type fails with
 * InvalidCastException at the cast.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using UserRightsQuerying;

namespace UserRightsBrowser
{
    internal static class UserRightsBrowserHelpers
    {
        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object CreateTableCell (object model , object context , Vector offset )
        {
            // The returned OperateLogColumnConfig becomes PartLayoutInfo.Config in
            // BuildPartLayout.
            return BuildColumnConfig (model , context , offset );
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static uint ResolveMouseFlags (object model )
        {
            // Yields 0 when view detail info is off, otherwise 1 for Click or 3 for Drag.
            return ComputeMouseFlags (model );
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object GetNormalPropertyInfo (object model )
        {
            // Throws InvalidCastException unless the model is a UserRightsBrowserModel, and every
            // caller relies on this cast.
            return ((UserRightsBrowserModel )model ). UserRightsNormalPropertyInfo ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static bool GetUseViewDetailInfo (object normalInfo )
        {
            return ((UserRightsNormalPropertyModel )normalInfo ). UseViewDetailInfo ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object GetServices (object host )
        {
            // The build context must be a ServiceHost, and its Services must be a BuildServices
            // for the getters below.
            return ((ServiceHost )host ). Services ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object GetSourceItem (object services )
        {
            // In BuildPartLayout this item is cast to IWindowBuildIdProvider to look up the window
            // build id.
            return ((BuildServices )services ). SourceItem ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static Guid GetWindowId (object normalInfo )
        {
            return ((UserRightsNormalPropertyModel )normalInfo ). Window ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static uint QueryWindowBuildId (object provider , Guid windowId )
        {
            return ((IWindowBuildIdProvider )provider ). GetWindowBuildId (windowId );
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object GetComponentLocation (object component )
        {
            // The frame is attached to a BuildFailure so the failure can point at the component
            // that could not be built.
            return ((ComponentBaseModel )component ). GetLocationFrame ();
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static void SetLocationFrame (object failure , object frame )
        {
            ((BuildFailure )failure ). SetComponentLocation ((ComponentLocationFrame )frame );
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static void SetTabItemFrame (object failure , object frame )
        {
            ((BuildFailure )failure ). SetTabItemLocation ((TabItemLocationFrame )frame );
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static MouseActionTypes GetMouseActionType (object normalInfo )
        {
            return ((UserRightsNormalPropertyModel )normalInfo ). MouseActionType ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object ConcatMessage (object first , object second )
        {
            // Both arguments are cast to string, and String.Concat treats a null argument as an
            // empty string.
            return String . Concat ((string )first , (string )second );
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static void ApplyOverflowFlags (object model , object config )
        {
            SetOverflowFlags (model , config );
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object GetDisplaySettings (object model )
        {
            return ((UserRightsBrowserModel )model ). DisplaySettings ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object GetPosition (object displaySettings )
        {
            return ((DisplaySettingsWithConditionModel )displaySettings ). Position ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object OffsetPosition (object position , Vector offset )
        {
            // Shifts the position from the display settings by the caller's offset, so the part
            // lands relative to its container.
            return LayoutHelper . Offset (position , offset );
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object GetBrowseMode (object normalInfo )
        {
            return ((UserRightsNormalPropertyModel )normalInfo ). BrowseMode ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static void ApplyBrowseMode (object browseMode , object config , object context )
        {
            BrowseModeApplier . Apply (browseMode , config , context );
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static int GetRowSpacing (object normalInfo )
        {
            return ((UserRightsNormalPropertyModel )normalInfo ). RowSpacing ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static uint ToUnsigned (int value )
        {
            // Convert.ToUInt32(int) throws OverflowException for negative input: a spacing of 8
            // gives 8u, while -1 throws.
            return Convert . ToUInt32 (value );
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static int GetColumnSpacing (object normalInfo )
        {
            return ((UserRightsNormalPropertyModel )normalInfo ). ColumnSpacing ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object GetServiceObject (object normalInfo )
        {
            return DataAccess . GetServiceObject (normalInfo );
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object GetDataItem (object normalInfo , object context )
        {
            return DataAccess . GetDataItem (normalInfo , context );
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object GetTableDrawing (object model )
        {
            return ((UserRightsBrowserModel )model ). TableDrawing ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object ResolveTableItem (object tableDrawing , object context )
        {
            return TableDrawingProvider . Resolve (tableDrawing , context );
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object GetQueryPropertyInfo (object model )
        {
            return ((UserRightsBrowserModel )model ). UserRightQueryPropertyInfo ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object ResolveQueryValue (object queryInfo , object context )
        {
            return UserRightQueryMapper . BuildSearchControl (queryInfo , context );
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object GetSettings (object displaySettings )
        {
            return ((DisplaySettingsWithConditionModel )displaySettings ). Settings ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object GetRowSource (object services )
        {
            return ((BuildServices )services ). RowSource ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object GetSourceRows (object services )
        {
            return ((BuildServices )services ). SourceRows ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object GetSourceColumns (object services )
        {
            return ((BuildServices )services ). SourceColumns ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object GetSourceCells (object services )
        {
            return ((BuildServices )services ). SourceCells ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static object ComputeCellLayout (object settings , object rowSource , object rows , object columns , object cells )
        {
            return CellFactory . Create (settings , rowSource , rows , columns , cells );
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static bool GetShowTitle (object normalInfo )
        {
            return ((UserRightsNormalPropertyModel )normalInfo ). ShowTitle ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        internal static ContentOverflowAction GetContentOverflowAction (object normalInfo )
        {
            return ((UserRightsNormalPropertyModel )normalInfo ). ContentOverflowAction ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        public static PartLayoutInfo BuildPartLayout (this object model , object context , Vector offset )
        {
            // The try block covers all three initializers, so a cast error, an overflow or an
            // unknown enum value in any of them ends in the catch below.
            try
            {
                // WindowBuildId is only queried when UseViewDetailInfo is true; otherwise it is 0
                // and the context's SourceItem is never touched.
                return new PartLayoutInfo
                {
                    Config = CreateTableCell (model , context , offset ),
                    MouseFlags = ResolveMouseFlags (model ),
                    WindowBuildId = GetUseViewDetailInfo (GetNormalPropertyInfo (model )) ? QueryWindowBuildId (GetSourceItem (GetServices (context )) , GetWindowId (GetNormalPropertyInfo (model ))) : 0 ,
                };
            }
            catch (Exception)
            {
                // Any exception is caught, and the caught exception is not attached; the new
                // failure carries only location information.
                var failure = new BuildFailure ();
                SetLocationFrame (failure , GetComponentLocation (model ));
                // The tab item frame is the fixed UserRightsNormalPropertyInfo entry of the
                // location table, whichever step actually failed.
                SetTabItemFrame (failure , UserRightsBrowserLocationTable . UserRightsNormalPropertyInfo );
                // Callers therefore see a BuildFailure rather than the original exception type.
                throw failure;
            }
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        static uint ComputeMouseFlags (object model )
        {
            // Starts from 0 so a part without view detail info reports no mouse handling at all.
            uint flags = 0u ;
            // Leaving early also skips the action type check, so an unexpected MouseActionType
            // only throws when view detail info is enabled.
            if (! GetUseViewDetailInfo (GetNormalPropertyInfo (model )))
            {
                return flags ;
            }
            // Bit 1 marks that mouse handling is enabled, and the action type adds to it.
            flags |= 1u ;
            MouseActionTypes actionType = GetMouseActionType (GetNormalPropertyInfo (model ));
            if (actionType == MouseActionTypes . Click )
            {
                // ORing with 0 changes nothing, so Click leaves the flags at 1.
                flags |= 0u ;
            }
            else if (actionType == MouseActionTypes . Drag )
            {
                // Drag sets bit 2, giving 1 | 2 = 3.
                flags |= 2u ;
            }
            else
            {
                // Any other action type is rejected, and the message ends with the enum value's
                // name; from BuildPartLayout this becomes a BuildFailure.
                throw new InvalidOperationException ((string )ConcatMessage ("鼠标事件类型异常:" , GetMouseActionType (GetNormalPropertyInfo (model )) . ToString ()));
            }
            return flags ;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        public static OperateLogColumnConfig BuildColumnConfig (this object model , object context , Vector offset )
        {
            // Flags are set first because SetOverflowFlags ORs bits into the existing Flags value,
            // and an unsupported overflow action throws before any other field is filled.
            var config = new OperateLogColumnConfig ();
            ApplyOverflowFlags (model , config );
            // Position comes from the display settings, shifted by the offset passed in.
            config . Position = OffsetPosition (GetPosition (GetDisplaySettings (model )) , offset );
            // BrowseModeApplier.Apply receives the config itself, so it can change fields set
            // above.
            ApplyBrowseMode (GetBrowseMode (GetNormalPropertyInfo (model )) , config , context );
            // A negative row or column spacing throws OverflowException here, leaving the config
            // partly filled.
            config . RowSpacing = ToUnsigned (GetRowSpacing (GetNormalPropertyInfo (model )));
            config . ColumnSpacing = ToUnsigned (GetColumnSpacing (GetNormalPropertyInfo (model )));
            // Here the context is cast directly to ServiceHost, so a context of another type fails
            // at this call.
            DataAccess . FillColumnConfig (GetNormalPropertyInfo (model ) , config , (ServiceHost )context );
            config . ServiceObject = GetServiceObject (GetNormalPropertyInfo (model ));
            config . DataItem = GetDataItem (GetNormalPropertyInfo (model ) , context );
            // The table item is resolved from the model's TableDrawing using the same context.
            config . TableItem = ResolveTableItem (GetTableDrawing (model ) , context );
            // The query value is the search control built from the model's user right query
            // property info.
            config . QueryValue = ResolveQueryValue (GetQueryPropertyInfo (model ) , context );
            // Cell layout combines the display settings with four values read from the context's
            // BuildServices, and GetServices is evaluated once per argument.
            config . CellLayout = ComputeCellLayout (GetSettings (GetDisplaySettings (model )) , GetRowSource (GetServices (context )) , GetSourceRows (GetServices (context )) , GetSourceColumns (GetServices (context )) , GetSourceCells (GetServices (context )));
            return config;
        }

        [MethodImpl (MethodImplOptions . NoInlining )]
        static void SetOverflowFlags (object model , object config )
        {
            // Showing the title adds bit 64 to the flags.
            if (GetShowTitle (GetNormalPropertyInfo (model )))
            {
                ((OperateLogColumnConfig )config). Flags = ((OperateLogColumnConfig )config). Flags | 64u ;
            }
            ContentOverflowAction action = GetContentOverflowAction (GetNormalPropertyInfo (model ));
            // TextWrap ORs in 0 and leaves the flags unchanged; Auto adds 65536, so ShowTitle with
            // Auto gives 64 | 65536 = 65600.
            if (action == ContentOverflowAction . TextWrap )
            {
                ((OperateLogColumnConfig )config). Flags = ((OperateLogColumnConfig )config). Flags | 0u ;
            }
            else if (action == ContentOverflowAction . Auto )
            {
                ((OperateLogColumnConfig )config). Flags = ((OperateLogColumnConfig )config). Flags | 65536u ;
            }
            else
            {
                // Any other overflow action throws, and the message ends with the enum value's
                // name; bit 64 may already have been set on the config at that point.
                throw new InvalidOperationException ((string )ConcatMessage ("内容超出表格动作类型异常:" , GetContentOverflowAction (GetNormalPropertyInfo (model )) . ToString ()));
            }
        }
    }
}
