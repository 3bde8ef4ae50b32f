/*
 * Three helpers work from one IAlertAndEventQueryModel and apply the same activation rules. The
 * search bit and search register count only while UseSearchFunction is set. The search control
 * register also needs the SearchByControlRegister tag type, and the control register needs
 * UseControlFunction. The address provider lists and searches these addresses, tagging each with a
 * frame from AlertAndEventLocationTable. The location manager resolves those same frames back to
 * addresses, and the provider's replace step relies on it. The checker runs address rules over
 * whatever the provider yields, so changing a gate in one class without the others makes search,
 * replace and checking disagree.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
using FenviDor.Hmi.Models.Components.Parts.ExportPDF;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// Lists, searches and replaces the register addresses that the query model currently uses,
    /// then adds those of its CSV and PDF export settings.
    /// </summary>
    public class AlertAndEventQueryAddressProvider : AddressProvider
    {
        private readonly IAlertAndEventQueryModel _model;

        public AlertAndEventQueryAddressProvider([NotNull] IAlertAndEventQueryModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// A lazy iterator: the flags are read at enumeration time, not at construction. The order
        /// is bit, search register, search control, control, CSV, then PDF.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (_model.UseSearchFunction)
            {
                yield return _model.RegisterBitAddress;
                yield return _model.SearchRegisterAddress;
                // The search control register only counts when the search tag type is SearchByControlRegister, and only
                // inside the search function.
                if (_model.SearchTagType == SearchAlertAndEventQueryType.SearchByControlRegister)
                {
                    yield return _model.SearchControlRegisterAddress;
                }
            }

            if (_model.UseControlFunction)
            {
                yield return _model.ControlRegisterAddress;
            }

            // The export blocks are passed as they are to their own providers, which decide which
            // export addresses to yield.
            foreach (var address in new ExportCSVAddressProvider(_model.ExportCSVInfo).GetAddresses())
            {
                yield return address;
            }

            foreach (var address in new ExportPDFAddressProvider(_model.ExportPDFInfo).GetAddresses())
            {
                yield return address;
            }
        }

        /// <summary>
        /// Each address found is located under parentLocation plus a frame from
        /// AlertAndEventLocationTable. These are the frames GetDataCore later dequeues, so a search
        /// result can be fed back for replacement. The method is still an iterator, so the list is
        /// only filled when enumeration starts.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();
            if (_model.UseSearchFunction)
            {
                results.AddRange(AddressUtils.FindAddress(_model.RegisterBitAddress, parentLocation.AppendNew(AlertAndEventLocationTable.RegisterBitAddress), filter));
            }
            if (_model.UseSearchFunction)
            {
                results.AddRange(AddressUtils.FindAddress(_model.SearchRegisterAddress, parentLocation.AppendNew(AlertAndEventLocationTable.SearchRegisterAddress), filter));
            }
            if (_model.UseSearchFunction && _model.SearchTagType == SearchAlertAndEventQueryType.SearchByControlRegister)
            {
                results.AddRange(AddressUtils.FindAddress(_model.SearchControlRegisterAddress, parentLocation.AppendNew(AlertAndEventLocationTable.SearchControlRegisterAddress), filter));
            }
            if (_model.UseControlFunction)
            {
                results.AddRange(AddressUtils.FindAddress(_model.ControlRegisterAddress, parentLocation.AppendNew(AlertAndEventLocationTable.ControlRegisterAddress), filter));
            }

            foreach (var searchResult in results)
            {
                yield return searchResult;
            }

            // Export results are nested one level deeper, under the ExportCSVInfo or ExportPDFInfo
            // frame, so their locations route to the export location managers.
            foreach (var searchResult in new ExportCSVAddressProvider(_model.ExportCSVInfo).FindAddresses(parentLocation.AppendNew(AlertAndEventLocationTable.ExportCSVInfo), filter))
            {
                yield return searchResult;
            }

            foreach (var searchResult in new ExportPDFAddressProvider(_model.ExportPDFInfo).FindAddresses(parentLocation.AppendNew(AlertAndEventLocationTable.ExportPDFInfo), filter))
            {
                yield return searchResult;
            }
        }

        /// <summary>
        /// The location manager finds the address named by the context, and options.Replace
        /// produces the replacement from it.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new AlertAndEventQueryLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
    /// <summary>
    /// Applies the address rules to every address the provider reports as active, each with its
    /// location so that rule results point to the right frame.
    /// </summary>
    public class AlertAndEventQueryChecker : IChecker
    {
        private readonly IAlertAndEventQueryModel _model;

        public AlertAndEventQueryChecker([NotNull] IAlertAndEventQueryModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Using the provider keeps the checked set identical to the searched set. For example,
            // with UseControlFunction off, the control register is never checked.
            foreach (var addressResult in new AlertAndEventQueryAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(addressResult.Address, ruleContext, addressResult.Location, false);
            }
        }
    }
    /// <summary>
    /// Resolves a location path under the alert-and-event query back to the model's data, consuming
    /// one frame here and passing the rest down.
    /// </summary>
    public class AlertAndEventQueryLocationManager : LocationManager
    {
        private readonly IAlertAndEventQueryModel _model;

        public AlertAndEventQueryLocationManager([NotNull] IAlertAndEventQueryModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Removes the first frame; any frames left in the context belong to the nested address
            // or export manager.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            // Each address branch follows the same pattern: return false if the feature is
            // inactive, delegate if more frames follow, otherwise pass the address to getData and
            // return true. For example, a single-frame path with UseSearchFunction on and the
            // SearchByControlRegister tag type returns the search control register; with any other
            // tag type it returns false.
            if (frame == AlertAndEventLocationTable.SearchControlRegisterAddress)
            {
                if (_model.UseSearchFunction && _model.SearchTagType == SearchAlertAndEventQueryType.SearchByControlRegister)
                {
                    if (locatingContext.HasFrame)
                    {
                        return new AddressLocationManager(_model.SearchControlRegisterAddress).TryGetData(locatingContext, getData);
                    }
                    else
                    {
                        // getData is optional, so a caller can test whether a location resolves
                        // without taking its value.
                        if (getData != null)
                        {
                            getData(_model.SearchControlRegisterAddress);
                        }

                        return true;
                    }
                }
                return false;
            }
            if (frame == AlertAndEventLocationTable.RegisterBitAddress)
            {
                if (_model.UseSearchFunction)
                {
                    if (locatingContext.HasFrame)
                    {
                        return new AddressLocationManager(_model.RegisterBitAddress).TryGetData(locatingContext, getData);
                    }
                    else
                    {
                        if (getData != null)
                        {
                            getData(_model.RegisterBitAddress);
                        }
                        return true;
                    }
                }
                return false;
            }
            if (frame == AlertAndEventLocationTable.SearchRegisterAddress)
            {
                if (_model.UseSearchFunction)
                {
                    if (locatingContext.HasFrame)
                    {
                        return new AddressLocationManager(_model.SearchRegisterAddress).TryGetData(locatingContext, getData);
                    }
                    else
                    {
                        if (getData != null)
                        {
                            getData(_model.SearchRegisterAddress);
                        }
                        return true;
                    }
                }
                return false;
            }
            if (frame == AlertAndEventLocationTable.ControlRegisterAddress)
            {
                if (_model.UseControlFunction)
                {
                    if (locatingContext.HasFrame)
                    {
                        return new AddressLocationManager(_model.ControlRegisterAddress).TryGetData(locatingContext, getData);
                    }
                    else
                    {
                        if (getData != null)
                        {
                            getData(_model.ControlRegisterAddress);
                        }
                        return true;
                    }
                }
                return false;
            }
            if (frame == AlertAndEventLocationTable.ExportCSVInfo)
            {
                // Export locations resolve only while export is switched on, and the && skips the
                // nested lookup otherwise. ExportCSVInfo must not be null here, since its flag is
                // read first.
                return _model.ExportCSVInfo.IsExportCSV && new ExportCSVLocationManager(_model.ExportCSVInfo).TryGetData(locatingContext, getData);
            }
            if (frame == AlertAndEventLocationTable.ExportPDFInfo)
            {
                return _model.ExportPDFInfo.IsExportPDF && new ExportPDFLocationManager(_model.ExportPDFInfo).TryGetData(locatingContext, getData);
            }
            // An unknown frame throws rather than returning false, so false always means a known
            // location whose feature is switched off.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }


}
