/*
 * Defines the frames that make up locations inside a history-data part and resolves such locations
 * back to the part's sub-models. HistoryDataLocationTable supplies tab frames for sections,
 * identity frames for single items and index frames for list positions. Checkers append these
 * frames to build locations, and location managers dequeue them in the same order.
 * HistoryDataLocationManager takes the first frame, picks the matching section's sub-model and
 * passes the rest of the context to that section's own manager. Resolution therefore proceeds one
 * frame per level.
 */
using System;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// Frame catalog shared by checkers and location managers. Each frame is built from a fixed
    /// name, so reading the same member always yields a frame with the same name.
    /// </summary>
    public static class HistoryDataLocationTable
    {

        /// <summary>
        /// Tab frames mark the top-level sections; HistoryDataChecker appends them and
        /// HistoryDataLocationManager compares against them. Each read constructs a new instance
        /// rather than returning a cached one.
        /// </summary>
        public static FenviDor.Locating.TabItemLocationFrame NormalInfo
        {
            get
            {
                return new FenviDor.Locating.TabItemLocationFrame("NormalInfo");
            }
        }

        public static FenviDor.Locating.TabItemLocationFrame HistoryDataQuery
        {
            get
            {
                return new FenviDor.Locating.TabItemLocationFrame("HistoryDataQuery");
            }
        }

        /// <summary>
        /// Section holding the channel list; paths below it continue with the
        /// SimpleHistoryDataChannels field frame and an index frame.
        /// </summary>
        public static FenviDor.Locating.TabItemLocationFrame HistoryDataChannelDisplayInfo
        {
            get
            {
                return new FenviDor.Locating.TabItemLocationFrame("HistoryDataChannelDisplayInfo");
            }
        }
        public static FenviDor.Locating.TabItemLocationFrame DisplaySettingsInfo
        {
            get
            {
                return new FenviDor.Locating.TabItemLocationFrame("DisplaySettingsInfo");
            }
        }
        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.TabItemLocationFrame TableDrawingInfo
        {
            get
            {
                return new FenviDor.Locating.TabItemLocationFrame("TableDrawingInfo");
            }
        }
        /// <summary>
        /// Identity frames name single items inside a section, one level below the tab frames. Like
        /// the tab getters, each read builds a new frame.
        /// </summary>
        public static FenviDor.Locating.IdentityLocationFrame DataSourceIdProperty
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("DataSourceIdProperty");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame PauseAddress
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("PauseAddress");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame BrowserAddress
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("BrowserAddress");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame ColumnHiddenAddress
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("ColumnHiddenAddress");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame GridSettings
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("GridSettings");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame BrowseMode
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("BrowseMode");
            }
        }

        /// <summary>
        /// Builds the position step for list items. The channel checker passes its zero-based loop
        /// index, and the channel location manager reads it back through IndexLocationFrame.Index
        /// to select the element.
        /// </summary>
        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IndexLocationFrame GetIndexLocationFrame(
            int index)
        {
            return new FenviDor.Locating.IndexLocationFrame(index);
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame RegisterSearchAddress
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("RegisterSearchAddress");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame SearchTriggerAddress
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("SearchTriggerAddress");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame SearchRegisterAddress
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("SearchRegisterAddress");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame ExportCSV
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("ExportCSV");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame ExportPDF
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("ExportPDF");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame SearchChannelAddress
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("SearchChannelAddress");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame MinAddress
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("MinAddress");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame MaxAddress
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("MaxAddress");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame AvgAddress
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("AvgAddress");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame ZoomGainAddress
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("ZoomGainAddress");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame ZoomOffsetAddress
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("ZoomOffsetAddress");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame MinValueAddress
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("MinValueAddress");
            }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static FenviDor.Locating.IdentityLocationFrame MaxValueAddress
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("MaxValueAddress");
            }
        }

        /// <summary>
        /// Unlike the getters, this is a field created once when the class initializes, so every
        /// use shares one instance. The channel checker appends it and the channel location manager
        /// compares the dequeued frame against it.
        /// </summary>
        public static FenviDor.Locating.IdentityLocationFrame SimpleHistoryDataChannels = new FenviDor.Locating.IdentityLocationFrame("SimpleHistoryDataChannels");
    }

    /// <summary>
    /// Top-level locator for a history-data part, the counterpart of HistoryDataChecker: it maps
    /// the same five tab frames to the same sub-models.
    /// </summary>
    public class HistoryDataLocationManager : FenviDor.Hmi.Models.Locating.LocationManager, FenviDor.Hmi.Models.Locating.ILocationChecker
    {
        private readonly FenviDor.Hmi.Components.Parts.HistoryDataPart.IHistoryDataModel _model;

        public HistoryDataLocationManager([Torvoto.Annotations.NotNullAttribute] FenviDor.Hmi.Components.Parts.HistoryDataPart.IHistoryDataModel model)
        {
            if (model == null)
            {
                throw new System.ArgumentNullException("model");
            }
            _model = model;
        }

        protected override bool GetDataCore(FenviDor.Hmi.Locating.LocatingContext locatingContext, System.Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new System.ArgumentNullException("locatingContext");
            }
            // The first frame is consumed whatever its type. Only a TabItemLocationFrame can
            // match; any other type leaves currentFrame null.
            var peek = locatingContext.Dequeue();
            var currentFrame = peek as FenviDor.Locating.TabItemLocationFrame;
            if (currentFrame != null)
            {
                // The comparisons run in sequence and the first match delegates. The section
                // manager receives the context without the frame just removed.
                if (currentFrame == HistoryDataLocationTable.NormalInfo)
                {
                    return new HistoryDataNormalLocationManager(_model.NormalModel).TryGetData(locatingContext, getData);
                }

                if (currentFrame == HistoryDataLocationTable.HistoryDataQuery)
                {
                    // The query manager gets the same true argument that HistoryDataChecker passes
                    // to the query checker, so both address the query section alike.
                    return new FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery.HistoryDataQueryLocationManager(_model.DataQueryModel, true).TryGetData(locatingContext, getData);
                }

                if (currentFrame == HistoryDataLocationTable.DisplaySettingsInfo)
                {
                    return new FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
                }

                if (currentFrame == HistoryDataLocationTable.TableDrawingInfo)
                {
                    // This section resolves to the printing settings inside TableDrawingInfo,
                    // which is the object HistoryDataChecker checks under the same frame.
                    return new PrinttingSettingLocationManager(_model.TableDrawingInfo.PrinttingSettingInfo).TryGetData(locatingContext, getData);
                }

                if (currentFrame == HistoryDataLocationTable.HistoryDataChannelDisplayInfo)
                {
                    return new HistoryDataChannelDisplayLocationManager(_model.HistoryDataChannelDisplayInfo).TryGetData(locatingContext, getData);
                }
            }
            // Reached when a tab frame matches none of the five sections. It is also reached when
            // the frame was not a tab frame, in which case the exception receives null.
            throw new FenviDor.Locating.NotRecognizedLocationFrameException(currentFrame);
        }

        public bool CanLocate(FenviDor.Hmi.Locating.LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }
    }
}
