/*
 * Lists, searches and replaces the writable addresses of the operate-log query settings. Which
 * addresses count depends on the model: the search register and trigger bit count only when
 * UseSearchFunction is on. The register control address counts only when the query type is also
 * RegisterControl. Replacement resolves a location through OperateLogQueryLocationManager, which
 * applies the same conditions to the three address frames.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
using FenviDor.Hmi.Models.Components.Parts.ExportPDF;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query
{
    public class OperateLogQueryAddressProvider : AddressProvider
    {
        private readonly IOperateLogQueryModel _model;

        public OperateLogQueryAddressProvider([NotNull] IOperateLogQueryModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var list = new List<IWritableAddress>();
            // With UseSearchFunction off the list is empty, and that includes the export CSV and
            // PDF addresses.
            if (_model.UseSearchFunction)
            {
                list.Add(_model.SearchRegisterAddress);
                list.Add(_model.TriggerBitAddress);
                // Example: with the search function on and query type RegisterControl, the list
                // holds the search register, trigger bit and register control, followed by the
                // export addresses. Any other query type drops the register control address.
                if (_model.QueryType == OperateLogQueryType.RegisterControl)
                {
                    list.Add(_model.RegisterControlAddress);
                }

                list.AddRange(new ExportCSVAddressProvider(_model.ExportCsvInfo).GetAddresses());
                list.AddRange(new ExportPDFAddressProvider(_model.ExportPdfInfo).GetAddresses());
            }

            return list;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            var list = new List<AddressSearchResult>();
            // Each address is searched under its own frame appended to the parent location, using
            // the frame names from OperateLogQueryLocationTable.
            if (_model.UseSearchFunction)
            {
                list.AddRange(_model.SearchRegisterAddress.FindAddress(
                    parentLocation.AppendNew(OperateLogQueryLocationTable.SearchRegisterAddress), filter));
                list.AddRange(_model.TriggerBitAddress.FindAddress(
                    parentLocation.AppendNew(OperateLogQueryLocationTable.TriggerBitAddress), filter));
                if (_model.QueryType == OperateLogQueryType.RegisterControl)
                {
                    list.AddRange(_model.RegisterControlAddress.FindAddress(
                        parentLocation.AppendNew(OperateLogQueryLocationTable.RegisterControlAddress),
                        filter));
                }
            }

            // Unlike GetAddresses, this searches the export CSV and PDF addresses whatever the
            // value of UseSearchFunction.
            list.AddRange(new ExportCSVAddressProvider(_model.ExportCsvInfo).FindAddresses(
                parentLocation.AppendNew(OperateLogQueryLocationTable.ExportCsvInfo), filter));
            list.AddRange(new ExportPDFAddressProvider(_model.ExportPdfInfo).FindAddresses(
                parentLocation.AppendNew(OperateLogQueryLocationTable.ExportPdfInfo), filter));

            return list;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager returns the address the context points to, and options.Replace
            // supplies the result.
            return
                options.Replace(
                    new OperateLogQueryLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
