/*
 * Gathers, searches and replaces the addresses used by a PDF component by delegating to three
 * section providers: normal info, dynamic graph and display conditions. GetAddresses and
 * FindAddress build a fresh section provider on each call around the matching sub-model of the
 * shared IPDFModel. FindAddress tags each section's results with its own PDFLocationTable frame
 * appended to the caller's location. ReplaceAddress instead resolves a single address from a
 * locating context through PDFLocationManager and hands it to the replace options, so the frames
 * used in search results must be ones that the location manager accepts.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.PDF;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.PDF
{
    /// <summary>
    /// PDF 地址存储切换程序
    /// </summary>
    public class PDFAddressProvider : IComponentAddressProvider
    {
        /// <summary>
        /// The component model whose three sub-models are read again on every call, so changes made
        /// to it after construction are seen by later listings and searches.
        /// </summary>
        private readonly IPDFModel _model;

        public PDFAddressProvider([NotNull] IPDFModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// Returns one flat list: normal-info addresses first, then dynamic-graph ones, then
        /// display-condition ones; nothing is filtered or de-duplicated at this level.
        /// </summary>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();

            addresses.AddRange(new PDFNormalInfoAddressProvider(_model.NormalInfo).GetAddresses());
            addresses.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).GetAddresses());
            addresses.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
            return addresses;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId )
        {
            var isReturn = false;

            var l = new List<AddressSearchResult>();

            // A null id or Guid.Empty skips this guard entirely, and the search then runs over all
            // three sections.
            if ( UniqueId != null )
            {
                if ( UniqueId != Guid.Empty )
                {
                    if ( _model.UniqueId != UniqueId )
                    {
                        return l;
                    }

                    isReturn = true;
                }
            }

            if ( isReturn )
            {
                return l;
            }

            // Each section gets its own frame appended to parentLocation, so a result points back
            // into NormalInfo, DynamicGraphInfo or DisplaySetting of this PDF.
            l.AddRange(new PDFNormalInfoAddressProvider(_model.NormalInfo).FindAddresses(options,
                                                                                           parentLocation.AppendNew(
                                                                                               PDFLocationTable.NormalInfo)));
            l.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).FindAddresses(options,
                                                                                               parentLocation.
                                                                                                   AppendNew(
                                                                                                       PDFLocationTable.
                                                                                                           DynamicGraphInfo
                                                                                                       )));

            l.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options,
                                                                                                 parentLocation.
                                                                                                     AppendNew(
                                                                                                         PDFLocationTable.
                                                                                                             DisplaySetting)));
            return l;
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager walks the frames in locatingContext down to the address stored
            // at that spot, and options.Replace produces the replacement from it.
            return options.Replace(new PDFLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
