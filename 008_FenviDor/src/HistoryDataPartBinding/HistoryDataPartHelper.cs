/*
 * Turns a history-data component model into the options the drawing layer uses. BuildPartLocation
 * wraps BuildPartLayout and adds the build id, display value and component. BuildPartLayout fills
 * AlertEventOptions from the model's normal, query, table and display settings. ApplySortOrder
 * runs first so the flag bits it ORs in are already set before later steps add bits 22 and 23.
 * Both public methods expect model to be a HistoryDataModel and context a BuildContext; otherwise
 * the casts throw.
 */
using System;
using System.Windows;
using Torvoto;
using Torvoto.DataSamples;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using DeviceRegisterMapping;

namespace HistoryDataPartBinding
{
    internal static class HistoryDataPartHelper
    {
        #region 绘图信息转换

        public static HistoryLocationResult BuildPartLocation(this object model, object context, Vector offset)
        {
            // Any exception raised here, including failures inside BuildPartLayout such as an
            // unknown sort order or a bad spacing value, is replaced by a LocationException.
            try
            {
                var result = new HistoryLocationResult { Layout = BuildPartLayout(model, context, offset) };
                // Bit 0 is set on the result's own Flags, which are separate from the Flags of the
                // layout options stored just above.
                BitHelper.SetBitOn(ref result.Flags, 0);

                var historyData = (HistoryDataModel)model;
                var services = ((BuildContext)context).Services;
                // The symbol store is cast to IDataSampleBuildService to map the data source id to
                // a build id; if the cast fails, the catch block reports it.
                result.BuildId = ((IDataSampleBuildService)services.SymbolStore).GetBuildId(
                    historyData.HistoryDataNormalInfo.DataSourceId);
                result.DisplayValue = HistoryDataServices.ResolveDisplayValue(historyData.HistoryDataNormalInfo,
                                                                              historyData.HistoryDataChannelDisplayInfo,
                                                                              context);
                result.Component = ComponentLookup.LookupComponent(historyData.HistoryDataChannelDisplayInfo, context);

                return result;
            }
            catch (Exception)
            {
                // The new exception carries the component's location frame and points at the
                // normal-info tab, so the error can be traced to the model's settings.
                var exception = new LocationException();
                exception.SetLocationFrame(((ComponentBaseModel)model).GetLocationFrame());
                exception.SetTabLocation(HistoryDataLocationTable.NormalInfo);
                throw exception;
            }
        }

        public static AlertEventOptions BuildPartLayout(this object model, object context, Vector offset)
        {
            var historyData = (HistoryDataModel)model;
            var options = new AlertEventOptions();

            // Must run before the bits are set below, because it ORs its own bits into
            // options.Flags and can throw on an unknown sort order.
            ApplySortOrder(historyData, options);

            options.Position = DisplayLayoutBuilder.OffsetPosition(historyData.DisplaySettings.Position, offset);
            LayoutWriter.WriteLayout(historyData.HistoryDataNormalInfo.BrowseMode, options, context);

            // Convert.ToUInt32 throws on negative or out-of-range spacing values, and in
            // BuildPartLocation that becomes a LocationException.
            options.RowSpace = Convert.ToUInt32(historyData.HistoryDataNormalInfo.RowSpace);
            options.ColumnSpace = Convert.ToUInt32(historyData.HistoryDataNormalInfo.ColumnSpace);

            HistoryDataServices.UpdateLayout(historyData.HistoryDataNormalInfo, options, context);
            options.Title = HistoryDataServices.ResolveTitle(historyData.HistoryDataNormalInfo);
            options.Value = HistoryDataServices.ResolveValue(historyData.HistoryDataNormalInfo, context);

            if (historyData.HistoryDataNormalInfo.UseCommonWidth)
            {
                BitHelper.SetBitOn(ref options.Flags, 22);
            }

            options.TableStyle = TableHelper.ResolveTableStyle(historyData.TableDrawingInfo, context);
            options.Query = QueryBuilder.BuildQuery(historyData.HistoryDataQueryInfo, context);

            var services = ((BuildContext)context).Services;
            // The binding, pause address and CSV export are each resolved against the same four
            // service stores from the build context.
            options.DisplayBinding = BindingFactory.Create(historyData.DisplaySettings.Settings,
                                                           services.ScreenStore,
                                                           services.TagStore,
                                                           services.AddressLabelService,
                                                           services.ReportStore);
            options.PauseAddress = AddressMapper.MapAddress(historyData.HistoryDataNormalInfo.PauseAddress,
                                                            services.ScreenStore,
                                                            services.TagStore,
                                                            services.AddressLabelService,
                                                            services.ReportStore);
            options.Export = CsvExporter.FormatExport(historyData.HistoryDataQueryInfo.ExportCSVInfo,
                                                      services.ScreenStore,
                                                      services.TagStore,
                                                      services.AddressLabelService,
                                                      services.ReportStore);

            // The auto-recover time is only set when refresh is on, matching the refresh flag bit
            // set in ApplySortOrder.
            if (historyData.HistoryDataNormalInfo.IsRefresh)
            {
                options.AutoRecoverTime = DataValueConverter.ToValue(historyData.HistoryDataNormalInfo.AutoRecoverTime);
            }

            // When printing is enabled, bit 23 is set and the printing settings are built with the
            // same context and offset as the table.
            if (historyData.TableDrawingInfo.PrinttingSettingInfo.UsePrintting)
            {
                BitHelper.SetBitOn(ref options.Flags, 23);
                options.Printing = ComponentBuilder.Build(historyData.TableDrawingInfo.PrinttingSettingInfo, context, offset);
            }

            return options;
        }

        private static void ApplySortOrder(HistoryDataModel historyData, AlertEventOptions options)
        {
            var normalInfo = historyData.HistoryDataNormalInfo;

            if (normalInfo.IsUseDisplayTitle)
            {
                // 64u is bit 6 and 128u is bit 7, one bit for each of the two display options.
                options.Flags |= 64u;
            }

            if (normalInfo.IsUseFontFit)
            {
                options.Flags |= 128u;
            }

            var sortOrder = normalInfo.HistoryDataSortOrder;
            switch (sortOrder)
            {
                // Ascending leaves bit 11 clear, so only Descending ORs in 2048u (bit 11); any
                // other enum value throws.
                case HistoryDataSortOrder.Ascending:
                    break;
                case HistoryDataSortOrder.Descending:
                    options.Flags |= 2048u;
                    break;
                default:
                    throw new InvalidOperationException("排序方式异常:" + sortOrder.ToString());
            }

            // 262144u (bit 18) is always set, whatever the options; 2097152u below is bit 21.
            options.Flags |= 262144u;

            if (normalInfo.IsRefresh)
            {
                options.Flags |= 2097152u;
            }
        }

        #endregion
    }
}
