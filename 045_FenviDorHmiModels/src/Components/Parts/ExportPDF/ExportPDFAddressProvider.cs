/*
 * Lists, searches and replaces the addresses used by PDF export, including each one only when the
 * export settings actually use it. If PDF export is off, nothing is returned at all. GetAddresses
 * and FindAddressesCore apply the same inclusion rules in the same order, while FindAddressesCore
 * also attaches a location frame from ExportPDFLocationTable to every hit.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ExportPDF;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Components.Parts.ExportPDF
{
    /// <summary>
    /// Holds a reference to the model rather than a copy, so later setting changes show up in later
    /// calls.
    /// </summary>
    class ExportPDFAddressProvider : AddressProvider
    {
        private readonly IExportPDFModel _model;

        public ExportPDFAddressProvider([NotNull] IExportPDFModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        /// <summary>
        /// Yields lazily, so the settings are read when the sequence is enumerated, not when the
        /// method is called. The trigger address is always included once export is on. The register
        /// location address is included only for the RegisterLocation save type. The custom file
        /// name address is included only when saving to a single file with a custom name. For
        /// example, with export on, a non-register location type, and only the progress option
        /// enabled, the result is the trigger address followed by the progress address.
        /// </summary>
        [NotNull]
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            //***************************************
            // 导出设置
            //***************************************
            if (!_model.IsExportPDF) yield break;
            // 触发地址
            yield return _model.TriggerRegisterAddressPDF;
            // 保存位置
            if (_model.PDFExportLocationType == CSVExportLocationType.RegisterLocation)
                yield return _model.RegisterLocationAddressPDF;
            // 起始目录地址
            if (_model.IsUseSubAddressDirectoryPDF)
                yield return _model.SubDirectoryAddressPDF;
            // 导出进度地址
            if (_model.IsUseProgressRegPDF)
                yield return _model.ExportProgressAddressPDF;
            // 文件名地址
            if ((_model.SaveMethodPDF == HistoryDataSaveMethod.SingleFile) && _model.IsCustomFileNamePDF)
                yield return _model.CustomFileNameAddressPDF;
        }

        /// <summary>
        /// The filter is evaluated on each address before its enable condition, and it is passed on
        /// so AddressUtils.FindAddress can apply it to nested parts as well.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var retVal = new List<AddressSearchResult>();
            //***************************************
            // 导出设置
            //***************************************
            if (!_model.IsExportPDF) return retVal;
            // 触发地址
            if (filter(_model.TriggerRegisterAddressPDF))
                retVal.AddRange(AddressUtils.FindAddress(_model.TriggerRegisterAddressPDF,
                    parentLocation.AppendNew(ExportPDFLocationTable.TriggerRegisterAddressPDF), filter));
            // 保存位置
            if (filter(_model.RegisterLocationAddressPDF) && _model.PDFExportLocationType == CSVExportLocationType.RegisterLocation)
                retVal.AddRange(AddressUtils.FindAddress(_model.RegisterLocationAddressPDF,
                    parentLocation.AppendNew(ExportPDFLocationTable.RegisterLocationAddressPDF), filter));
            // 起始目录地址
            if (filter(_model.SubDirectoryAddressPDF) && _model.IsUseSubAddressDirectoryPDF)
                retVal.AddRange(AddressUtils.FindAddress(_model.SubDirectoryAddressPDF,
                    parentLocation.AppendNew(ExportPDFLocationTable.SubDirectoryAddressPDF), filter));
            // 导出进度地址
            if (filter(_model.ExportProgressAddressPDF) && _model.IsUseProgressRegPDF)
                retVal.AddRange(AddressUtils.FindAddress(_model.ExportProgressAddressPDF,
                    parentLocation.AppendNew(ExportPDFLocationTable.ExportProgressAddressPDF), filter));
            // 文件名地址
            if (filter(_model.CustomFileNameAddressPDF) && ((_model.SaveMethodPDF == HistoryDataSaveMethod.SingleFile)) && _model.IsCustomFileNamePDF)
                retVal.AddRange(AddressUtils.FindAddress(_model.CustomFileNameAddressPDF,
                    parentLocation.AppendNew(ExportPDFLocationTable.CustomFileNameAddressPDF), filter));
            // An empty list, never null, is returned when nothing matches.
            return retVal;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            // The addressed field is found by following the context's frames through the PDF
            // location manager.
            return options.Replace(new ExportPDFLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
