/*
 * Runs the address rules on each PDF normal-info address that the address provider yields for
 * parentLocation, passing that address's own location, so addresses whose feature flag is off are
 * not checked.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.PDF;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PDF
{
	public class PDFNormalInfoChecker : IChecker
	{
		private readonly IPDFNormalModel _model;

		public PDFNormalInfoChecker([Torvoto.Annotations.NotNull]IPDFNormalModel model)
		{
			if (model == null)
			{
				throw new System.ArgumentNullException(nameof(model));
			}
			_model = model;
		}

		#region Implementation of IChecker

		public void Check(IRuleContext ruleContext,Location parentLocation)
		{

			foreach (var addressSearchResult in new PDFNormalInfoAddressProvider(_model).GetAddresses(parentLocation))
			{
				AddressUtils.Check(addressSearchResult.Address,ruleContext,addressSearchResult.Location,false);
			}
		}

		#endregion
	}
}
