/*
 * Lists and searches the addresses of the PDF normal info, gated by its flags: page control
 * contributes the current-page and total-page addresses, while adapter control and zoom contribute
 * one address each. FindAddressesCore tests each enabled address with the filter. On a match it
 * searches that address through AddressUtils under a child location named by the matching
 * PDFLocationTable frame. ReplaceAddressCore resolves the target through
 * PDFNormalInfoLocationManager, which applies the same flags.
 */
using System;
using System.Collections.Generic;

using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.PDF;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.PDF;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PDF
{
	public class PDFNormalInfoAddressProvider : Address.AddressProvider
	{
		private readonly IPDFNormalModel _model;

		public PDFNormalInfoAddressProvider([Torvoto.Annotations.NotNull]IPDFNormalModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException(nameof(model));
			}
			_model = model;
		}

		#region Overrides of AddressProvider

		public override IEnumerable<IWritableAddress> GetAddresses()
		{

			// Enumeration is lazy, so the flags are read when the caller iterates. With only
			// UsePageControl set, two addresses come back: current page, then total page.
			if (_model.UsePageControl)
			{
				yield return _model.CurrentPageAddress;
				yield return _model.TotalPageAddress;
			}
			if (_model.UseAdapterControl)
			{
				yield return _model.AdapterControlAddress;
			}
			if (_model.UseZoom)
			{
				yield return _model.ZoomControlAddress;
			}
		}
		#endregion

		#region Overrides of AddressProvider

		protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
		{
			List<AddressSearchResult> addressSearchResults = new List<AddressSearchResult>();
			//当前页地址
			if (_model.UsePageControl)
			{
				// An address that fails the filter is skipped entirely; one that passes is
				// searched again with the same filter under its own location.
				if (filter(_model.CurrentPageAddress))
				{
					addressSearchResults.AddRange(AddressUtils.FindAddress(_model.CurrentPageAddress, parentLocation.AppendNew(PDFLocationTable.CurrentPageAddress), filter));
				}
				if (filter(_model.TotalPageAddress))
				{
					addressSearchResults.AddRange(AddressUtils.FindAddress(_model.TotalPageAddress, parentLocation.AppendNew(PDFLocationTable.TotalPageAddress), filter));
				}
			}
			//适配控件
			if (_model.UseAdapterControl)
			{
				if (filter(_model.AdapterControlAddress))
				{
					addressSearchResults.AddRange(AddressUtils.FindAddress(_model.AdapterControlAddress, parentLocation.AppendNew(PDFLocationTable.AdapterControlAddress), filter));
				}
			}
			//缩放控件地址
			if (_model.UseZoom)
			{
				if (filter(_model.ZoomControlAddress))
				{
					addressSearchResults.AddRange(AddressUtils.FindAddress(_model.ZoomControlAddress, parentLocation.AppendNew(PDFLocationTable.ZoomControlAddress), filter));
				}
			}
			return addressSearchResults;
		}

		protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
		{
			return options.Replace(new PDFNormalInfoLocationManager(_model).GetData<IWritableAddress>(locatingContext));
		}


		#endregion
	}
}
