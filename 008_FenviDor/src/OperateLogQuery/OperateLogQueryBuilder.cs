/*
 * Turns an operate-log query model into a SerchCtrl for the build, or returns null when search is
 * disabled. The query type first decides one field: a fixed code in _flag for the date,
 * time-range, order and username kinds, or a compiled register address in _mode for
 * RegisterControl. The trigger-bit and search-register addresses are then compiled into _trig and
 * _serch. All three addresses go through RegisterCompiler.BuildAddressValue with the same five
 * services taken from the context.
 */
using System;

using AddressCompiler;
using BuildContexts;
using BuildServices;

using FenviDor.Build.Common.Structs;

using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query;

namespace OperateLogQuery
{
    internal static class OperateLogQueryBuilder
    {
        /// <summary>
        /// 操作日志的查询项目对应的查询功能。
        /// </summary>
        /// <param name="model">操作日志查询功能对应的查询数据模型。</param>
        /// <param name="context">构建上下文。</param>
        /// <returns>操作日志查询功能的查询结构，未启用查询功能时为 null。</returns>
        public static SerchCtrl BuildOperateLogQuery(this OperateLogQueryModel model, IBuildContext context)
        {
            SerchCtrl structOfDataQueryFunctionSetting = null;

            // When search is off, the method returns before it creates a SerchCtrl or reads any
            // service, so callers must handle a null result.
            if (model.UseSearchFunction == false)
            {
                return structOfDataQueryFunctionSetting;
            }

            structOfDataQueryFunctionSetting = new SerchCtrl();
            HmiServiceContainer services = context.Services;

            switch (model.QueryType)
            {
                case OperateLogQueryType.ByDate:
                    // The flag starts at zero on a new SerchCtrl, so ByDate leaves it at 0 and
                    // each case sets one code, not combined bits.
                    structOfDataQueryFunctionSetting._flag |= 0u;
                    break;
                case OperateLogQueryType.ByTimeRange:
                    structOfDataQueryFunctionSetting._flag |= 1u;
                    break;
                case OperateLogQueryType.ByOrder:
                    structOfDataQueryFunctionSetting._flag |= 2u;
                    break;
                case OperateLogQueryType.ByUsername:
                    structOfDataQueryFunctionSetting._flag |= 3u;
                    break;
                case OperateLogQueryType.RegisterControl:
                    // RegisterControl sets no _flag code: it compiles RegisterControlAddress into
                    // _mode and leaves _flag as the new SerchCtrl holds it.
                    structOfDataQueryFunctionSetting._mode = RegisterCompiler.BuildAddressValue(model.RegisterControlAddress,
                        services.RegisterTableService(),
                        services.HmiProjectService(),
                        services.AddressLabelService(),
                        services.DeviceTagLibraryService(),
                        services.SessionCache());
                    break;
                default:
                    // An unexpected query type throws here, so _trig and _serch are never compiled
                    // for it, and the message carries the type's name.
                    throw new InvalidOperationException("查询功能数据异常:" + model.QueryType.ToString());
            }

            // The trigger and search addresses are compiled for every accepted query type, after
            // the type-specific field has been set.
            structOfDataQueryFunctionSetting._trig = RegisterCompiler.BuildAddressValue(model.TriggerBitAddress,
                services.RegisterTableService(),
                services.HmiProjectService(),
                services.AddressLabelService(),
                services.DeviceTagLibraryService(),
                services.SessionCache());

            structOfDataQueryFunctionSetting._serch = RegisterCompiler.BuildAddressValue(model.SearchRegisterAddress,
                services.RegisterTableService(),
                services.HmiProjectService(),
                services.AddressLabelService(),
                services.DeviceTagLibraryService(),
                services.SessionCache());

            return structOfDataQueryFunctionSetting;
        }

    }
}
