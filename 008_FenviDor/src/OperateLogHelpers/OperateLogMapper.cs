/*
 * Converts an operate-log component model into an OperateLogEntry whose render config is a
 * FontItemList. CreateOperateLogEntry wraps BuildRenderConfig and replaces any failure with a
 * BuildException that records the component's location frame and the normal-settings tab location.
 * BuildRenderConfig casts the model to OperateLogModel and the context to BuildContext. It sets
 * the flag bits first, then fills the address, position, browse mode, spacing, layout, table,
 * query, display and export fields through resolver helpers that share the context's data
 * services.
 */
using System;
using System.Windows;

using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal;

using SortOrder = FenviDor.Hmi.Components.Parts.OperateLogPart.SortOrder;

namespace OperateLogHelpers
{
    /// <summary>
    /// 操作日志数据转换
    /// </summary>
    internal static class OperateLogMapper
    {
        // 显示标题标志位
        private const uint DisplayTitleFlag = 64u;

        // 采用浏览器打开标志位
        private const uint UseBrowserRegFlag = 256u;

        // 升序标志位
        private const uint AscendingFlag = 0u;

        // 降序标志位
        private const uint DescendingFlag = 2048u;

        /// <summary>
        /// 将操作日志数据转换为操作日志条目
        /// </summary>
        /// <param name="model">操作日志数据模型</param>
        /// <param name="context">构建上下文</param>
        /// <param name="offset">位置偏移</param>
        /// <returns>操作日志条目</returns>
        public static OperateLogEntry CreateOperateLogEntry(this object model, object context, Vector offset) {
            // Any exception raised while building, including a failed cast or an unknown sort
            // order, is replaced by a new BuildException that does not carry the original
            // exception.
            try {
                return new OperateLogEntry() { RenderConfig = BuildRenderConfig(model, context, offset) };
            } catch (Exception) {
                // 抛出异常，附带组件位置信息
                BuildException exception = new BuildException();
                // This cast is outside the try, so a model that is not a ComponentBaseModel throws
                // InvalidCastException here instead of a BuildException.
                exception.SetComponentLocationFrame(((ComponentBaseModel)model).GetLocationFrame());
                exception.SetTabItemLocationFrame(OperateLogLocationTable.OperateLogNormalModel);
                throw exception;
            }
        }

        /// <summary>
        /// 将操作日志数据转换为运行配置
        /// </summary>
        /// <param name="model">操作日志数据模型</param>
        /// <param name="context">构建上下文</param>
        /// <param name="offset">位置偏移</param>
        /// <returns>运行配置</returns>
        public static FontItemList BuildRenderConfig(this object model, object context, Vector offset) {
            // Both casts throw InvalidCastException for a wrong model or context type, which
            // CreateOperateLogEntry turns into a BuildException.
            OperateLogModel operateLogModel = (OperateLogModel)model;
            OperateLogNormalModel operateLogNormalModel = operateLogModel.OperateLogNormalInfo;
            DisplaySettingsWithConditionModel displaySettings = operateLogModel.DisplaySettings;
            ServiceContainer services = ((BuildContext)context).Services;

            FontItemList config = new FontItemList();

            #region 标志位

            // The flags are ORed into the new config, so bits already set there are kept. A bad
            // sort order stops the build here before any other field is filled.
            ApplyDisplayFlags(operateLogModel, config);

            #endregion 标志位

            #region 操作日志配置

            // 浏览器地址
            if (operateLogNormalModel.UseBrowserReg) {
                // The address is mapped only when UseBrowserReg is set, and the same condition
                // sets bit 256 in ApplyDisplayFlags. Otherwise BrowserAddress keeps its default.
                config.BrowserAddress = RegisterMapper.Map(operateLogNormalModel.BrowserAddress, services.DataSource, services.DataKey, services.DataMapper, services.DataFilter);
            }

            // 显示位置
            config.Position = PositionCalculator.Offset(displaySettings.Position, offset);

            // 浏览方式
            BrowseSettingApplier.Apply(operateLogNormalModel.BrowseMode, config, context);

            #endregion 操作日志配置

            #region 表格样式信息

            // 间隔
            config.RowSpace = Convert.ToUInt32(operateLogNormalModel.RowSpace);
            // Convert.ToUInt32 throws OverflowException for a negative or out-of-range spacing
            // value.
            config.ColumnSpace = Convert.ToUInt32(operateLogNormalModel.ColumnSpace);

            LayoutResolver.ApplyLayout(operateLogNormalModel, config, context);
            config.BrowserValue = LayoutResolver.ResolveBrowserValue(operateLogNormalModel);
            config.QueryValue = LayoutResolver.ResolveQueryValue(operateLogNormalModel, context);
            config.TableSetting = TableSettingResolver.Resolve(operateLogModel.TableDrawingInfo, context);

            #endregion 表格样式信息

            #region 查询与显示参数

            // 查询参数
            config.QueryOptions = QueryOptionsResolver.Resolve(operateLogModel.OperateLogQuery, context);

            // 显示参数
            config.DisplayValue = ConditionalResolver.Resolve(displaySettings.Settings, services.DataSource, services.DataKey, services.DataMapper, services.DataFilter);

            // 导出CSV
            config.ExportValue = ExportValueResolver.Resolve(operateLogModel.OperateLogQuery.ExportCSVInfo, services.DataSource, services.DataKey, services.DataMapper, services.DataFilter);

            #endregion 查询与显示参数

            return config;
        }

        #region 私有方法

        /// <summary>
        /// 根据操作日志配置设置显示标志位
        /// </summary>
        /// <param name="operateLogModel">操作日志数据模型</param>
        /// <param name="config">运行配置</param>
        private static void ApplyDisplayFlags(OperateLogModel operateLogModel, FontItemList config) {
            OperateLogNormalModel operateLogNormalModel = operateLogModel.OperateLogNormalInfo;

            // 显示标题
            if (operateLogNormalModel.IsUseDisplayTitle) {
                config.Flags |= DisplayTitleFlag;
            }

            // 采用浏览器打开
            if (operateLogNormalModel.UseBrowserReg) {
                config.Flags |= UseBrowserRegFlag;
            }

            // 排序方式
            SortOrder sortOrder = operateLogNormalModel.SortOrder;
            // Each sort order sets its own bit. For example, title shown, browser open and
            // Descending give 64 | 256 | 2048 = 2368.
            switch (sortOrder) {
                case SortOrder.Ascending:
                    // Ascending ORs in zero, so it leaves the flags unchanged; ascending is shown
                    // by bit 2048 being clear.
                    config.Flags |= AscendingFlag;
                    break;
                case SortOrder.Descending:
                    config.Flags |= DescendingFlag;
                    break;
                default:
                    // Any other value aborts the conversion, and the message includes the value.
                    throw new InvalidOperationException("排序方式数据异常:" + operateLogNormalModel.SortOrder);
            }
        }

        #endregion 私有方法
    }
}
