/*
 * Validates a data-sample configuration and records problems in the rule context. Every address
 * found by DataSamplePropertyAddressProvider is checked at the location where it was found. The
 * database-operation and file-manager parts get their own checkers when present and enabled. If
 * the sample is limited to an open window, the referenced window id must be non-empty and must
 * name an existing basic window.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.CustomFileManager;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    public class DataSamplePropertyChecker : IChecker
    {

        private readonly IDataSamplePropertyModel _model;


        public DataSamplePropertyChecker([NotNull]IDataSamplePropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Both arguments are required; findings are added to ruleContext rather than returned.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            foreach (var result in new DataSamplePropertyAddressProvider(_model).GetAddresses(parentLocation))
            {
                // Only DataType.Real gives true; every other data type passes false to
                // AddressUtils.Check.
                bool isRealAddress = (result.Address.DataType == DataType.Real);

                AddressUtils.Check(result.Address, ruleContext, result.Location, isRealAddress);

            }


            if (_model.HistoryDataSaveInfo.DbOperationData != null && _model.HistoryDataSaveInfo.DbOperationData.UseDbOpeartion)
            {
                new DbOperationChecker(_model.HistoryDataSaveInfo.DbOperationData).Check(ruleContext, parentLocation.AppendNew(DataSampleConfigLocationTable.DbOperation));
            }


            if (_model.HistoryDataSaveInfo.FileManagerData != null && _model.HistoryDataSaveInfo.FileManagerData.UseFileManager)
            {
                new FileManagerChecker(_model.HistoryDataSaveInfo.FileManagerData).Check(ruleContext, parentLocation.AppendNew(DataSampleConfigLocationTable.FileManager));
            }


            // The window checks apply only when IsValidOnOpenWindow is set; otherwise the id is
            // not examined at all.
            if (_model.IsValidOnOpenWindow == false)
            {
                return;
            }
            if (_model.EffectiveWindowsId == Guid.Empty)
            {
                ruleContext.AddErrorResult(WindowGuidEmpty,parentLocation.AppendNew(DataSampleConfigLocationTable.EffectiveWindowsId));
                // Stopping here keeps the window service from being asked about Guid.Empty, so the
                // field gets one error, not two.
                return;
            }
            var windowService = ruleContext.Services.WindowService;
            if (windowService.Exists(WindowType.Basic, _model.EffectiveWindowsId) == false)
            {
                ruleContext.AddErrorResult(WindowGuidNotExist, parentLocation.AppendNew(DataSampleConfigLocationTable.EffectiveWindowsId));
            }
        }



        /// <summary>
        /// The message text is looked up through StringParser each time the property is read.
        /// </summary>
        public static string WindowGuidEmpty
        {
            get
            {
                return StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.WindowsIdWarning}");
            }
        }

        public static string WindowGuidNotExist
        {
            get
            {
                return StringParser.Parse("${res:引用的窗口不存在}");
            }
        }
    }
}
