/*
 * Turns a history-data query model into a SerchCtrl, or null when search is disabled. The search
 * type and statistics options are packed into the _flag bit field. Each configured address becomes
 * a Var through CreateVariable, which pulls its services from the build context.
 */
using System;
using BuildContexts;
using DeviceHosting;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
using VariableFactories;

namespace HistoryQueryConversion
{
    internal static class HistoryQueryConverter
    {
        /// <summary>
        /// Both parameters are object and are cast without checks, so a wrong type throws
        /// InvalidCastException.
        /// </summary>
        public static SerchCtrl BuildQuery(this object _Model, object _Services)
        {
            HistoryDataQueryModel model = (HistoryDataQueryModel)_Model;
            SerchCtrl result;
            if (model.EnableSearch)
            {
                result = new SerchCtrl();
                // The low values 0 to 3 encode the search type, and 256 is set whenever _prm gets
                // a variable.
                switch (model.SearchType)
                {
                    case SearchType.查询时间段:
                        result._flag |= 0;
                        break;
                    case SearchType.上一次满足条件的数据:
                        result._flag |= 1;
                        break;
                    case SearchType.查询一数据段:
                        result._flag |= 2;
                        break;
                    case SearchType.关键字查询:
                        // For a keyword search, _mode takes the register address. _prm and flag
                        // 256 are added only if the keyword is effective.
                        result._mode = CreateVariable(model.RegisterAddress, _Services);
                        if (model.IsKeywordEffective)
                        {
                            result._flag |= 256;
                            result._prm = CreateVariable(model.SearchChannelAddress, _Services);
                        }
                        break;
                    case SearchType.查询一定数量的数据:
                        result._flag |= 3;
                        result._flag |= 256;
                        result._prm = CreateVariable(model.SearchChannelAddress, _Services);
                        break;
                    default:
                        // Any search type not listed here stops the build with an exception.
                        throw new InvalidOperationException("查询功能数据异常:" + model.SearchType);
                }
                // The statistics bits are combined. For example, an effective keyword search with
                // CalculateMax and CalculateAvg gives 256 | 512 | 2048 = 2816.
                if (model.CalculateMax)
                {
                    result._flag |= 512;
                }
                if (model.CalculateMin)
                {
                    result._flag |= 1024;
                }
                if (model.CalculateAvg)
                {
                    result._flag |= 2048;
                }
                // The trigger and search register variables are always created, whatever the
                // search type.
                result._trig = CreateVariable(model.SearchTriggerAddress, _Services);
                result._serch = CreateVariable(model.SearchRegisterAddress, _Services);
            }
            else
            {
                result = null;
            }
            return result;
        }

        private static Var CreateVariable(object address, object _Services)
        {
            // _Services must be a BuildContext whose Services is a StudioServiceContainer.
            StudioServiceContainer services = (StudioServiceContainer)((BuildContext)_Services).Services;
            return (Var)RegisterAddressBuilder.CreateVariable(address, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetVariableResolver(), services.GetTagLibraryUpdater());
        }
    }
}
