/*
 * Turns an alert and event query model into a search-control structure, or returns null when the
 * model's search function is switched off. The model's search tag type either ORs a fixed value
 * into the control's _flag or, for the control-register case, resolves an address into _mode. An
 * unrecognised type throws. The trigger bit address and the search register address are then
 * resolved in every accepted case, each through RegisterAddressBuilder.ToVar with the same five
 * service objects.
 */
namespace AlertEventSearch
{
    using System;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.Components.Graphicses;
    using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
    using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
    using VariableFactories;
    
    internal static class AlertSearchBuilder
    {
        /// <summary>
        /// Extension method. The five object parameters are not inspected here; they are only
        /// forwarded to each ToVar call, so callers must supply what ToVar expects.
        /// </summary>
        public static SerchCtrl BuildSearchControl(this AlertAndEventQueryModel model,
            object tempStore,
            object projectBuilder,
            object addressLabelService,
            object addressConversionService,
            object tagLibraryUpdater)
        {
            if (!(model.UseSearchFunction))
            {
                return null;
            }
            SerchCtrl serchCtrl = new SerchCtrl();
            // Values ORed into _flag per type: BitChange 0, RegisterChange 1, OpcItemChange 2,
            // CalcItemChange 3, AlwaysTrue 4, PIItemChange 5; for example RegisterChange runs
            // _flag |= 1.
            switch (model.SearchTagType)
            {
                case (SearchAlertAndEventQueryType.BitChange):
                    serchCtrl._flag |= 0;
                    break;

                case (SearchAlertAndEventQueryType.RegisterChange):
                    serchCtrl._flag |= 1;
                    break;

                case (SearchAlertAndEventQueryType.OpcItemChange):
                    serchCtrl._flag |= 2;
                    break;

                case (SearchAlertAndEventQueryType.CalcItemChange):
                    serchCtrl._flag |= 3;
                    break;

                case (SearchAlertAndEventQueryType.PIItemChange):
                    serchCtrl._flag |= 5;
                    break;
                case (SearchAlertAndEventQueryType.AlwaysTrue):
                    serchCtrl._flag |= 4;
                    break;

                // This case leaves _flag untouched and fills _mode instead, while every other case
                // leaves _mode unset.
                case (SearchAlertAndEventQueryType.ControlRegisterChange):
                    serchCtrl._mode = (Var)(RegisterAddressBuilder.ToVar(model.SearchControlRegisterAddress, tempStore, projectBuilder, addressLabelService, addressConversionService, tagLibraryUpdater));
                    break;

                // Any other enum value stops the build with the type name appended to the message,
                // instead of yielding a control with no flag or mode.
                default:
                    throw new InvalidOperationException("查询功能数据异常:" + model.SearchTagType.ToString());
            }
            // Runs after the switch, so a ToVar failure here comes after _mode may already have
            // been resolved, and no control is returned.
            serchCtrl._trig = (Var)(RegisterAddressBuilder.ToVar(model.RegisterBitAddress, tempStore, projectBuilder, addressLabelService, addressConversionService, tagLibraryUpdater));
            serchCtrl._serch = (Var)(RegisterAddressBuilder.ToVar(model.SearchRegisterAddress, tempStore, projectBuilder, addressLabelService, addressConversionService, tagLibraryUpdater));
            return serchCtrl;
        }
    }
}
