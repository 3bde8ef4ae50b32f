/*
 * Turns an alert-and-event query model into a search control block, or returns null when searching
 * is turned off. The search kind selects either a flag code or a compiled mode register. The
 * trigger and search registers are then compiled from the same view, window, pic, task and group
 * context.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using System;
using AddressCompiler;

namespace AlertEventSearch
{
    static class AlertSearchBuilder
    {
        public static SerchCtrl BuildSearchControl(this object buildContext, object view, object window, object pic, object task, object group)
        {
            SerchCtrl _serch = null;
            // The cast throws InvalidCastException unless the caller passes an
            // AlertAndEventQueryModel as the extension receiver.
            var queryModel = (AlertAndEventQueryModel)buildContext;

            if (queryModel.UseSearchFunction)
            {
                _serch = new SerchCtrl();
                var _s = queryModel.SearchTagType;

                // Each kind ORs a fixed code into _flag: date 0 (leaves it unchanged), time period
                // 1, order 2, number 3, group 4 and level 5. Control-register searches set _mode
                // instead.
                switch (_s)
                {
                    case SearchAlertAndEventQueryType.SearchByDate:
                        _serch._flag |= 0; break;
                    case SearchAlertAndEventQueryType.SearchByTimePeriod:
                        _serch._flag |= 1; break;
                    case SearchAlertAndEventQueryType.SearchByOrder:
                        _serch._flag |= 2; break;
                    case SearchAlertAndEventQueryType.SearchByNumber:
                        _serch._flag |= 3; break;
                    case SearchAlertAndEventQueryType.SearchByLevel:
                        _serch._flag |= 5; break;
                    case SearchAlertAndEventQueryType.SearchByControlRegister:
                        _serch._mode = RegisterCompiler.BuildAddressValue(queryModel.SearchControlRegisterAddress, view, window, pic, task, group);
                        break;
                    case SearchAlertAndEventQueryType.SearchByGroup:
                        _serch._flag |= 4; break;
                    default:
                        // Any kind not listed here stops the build before the trigger and search
                        // registers are compiled.
                        throw new InvalidOperationException("查询功能数据异常:" + queryModel.SearchTagType.ToString());
                }
                _serch._trig = RegisterCompiler.BuildAddressValue(queryModel.RegisterBitAddress, view, window, pic, task, group);
                _serch._serch = RegisterCompiler.BuildAddressValue(queryModel.SearchRegisterAddress, view, window, pic, task, group);
            }

            return _serch;
        }
    }
}
