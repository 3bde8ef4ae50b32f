/*
 * Checks every address a transmission set currently uses, reporting each one at its own location.
 */
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet
{
	public class DataTransmissionSetChecker
	{
		private readonly IDataTransmissionSetModel _model;

		public DataTransmissionSetChecker([Torvoto.Annotations.NotNull] IDataTransmissionSetModel model)
		{
			if(model==null)
				throw new ArgumentNullException("model");
			_model=model;
		}

		public void Check(IRuleContext ruleContext, Location parentLocation)
		{
			// Addresses come from DataTransmissionSetAddressProvider, so only those selected by
			// DataType and RegisterNumberType are checked. Each result pairs an address with the
			// location to report against.
			foreach(var foundAddress in new DataTransmissionSetAddressProvider(_model).GetAddresses(parentLocation))
			{
				AddressUtils.Check(foundAddress.Address, ruleContext, foundAddress.Location, false);
			}
		}
	}
}
