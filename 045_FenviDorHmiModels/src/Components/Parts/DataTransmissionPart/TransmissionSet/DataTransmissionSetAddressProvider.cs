/*
 * Lists and searches the addresses used by a transmission set. Which addresses count depends on
 * DataType: the source and target word addresses for Word, the source and target bit addresses for
 * Bit. The number variable address is added when RegisterNumberType is Variable. Search results
 * carry locations built from DataTransmissionSetLocationTable frames, and
 * DataTransmissionSetLocationManager resolves those locations back to addresses when replacing.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet
{
  public class DataTransmissionSetAddressProvider : AddressProvider
  {
		private readonly IDataTransmissionSetModel _model;
    public DataTransmissionSetAddressProvider([Torvoto.Annotations.NotNull] IDataTransmissionSetModel model)
		{
			if(model==null)
				throw new ArgumentNullException("model");
			_model=model;
		}
    public override IEnumerable<IWritableAddress> GetAddresses()
    {
      var addressList=new List<IWritableAddress>();
			// The word and bit branches are separate ifs, so a DataType that is neither Word nor
			// Bit adds no pair. For example, Word with Variable yields three addresses, and Bit
			// with a non-variable number type yields two.
			if(_model.DataType==DataTransmissionDataType.Word)
			{
				addressList.Add(_model.SourceWordAddress);
			  addressList.Add(_model.TargetWordAddress);
			}
			if(_model.DataType==DataTransmissionDataType.Bit)
			{
				addressList.Add(_model.SourceBitAddress);
			  addressList.Add(_model.TargetBitAddress);
			}
			if(_model.RegisterNumberType==DataTransmissionRegisterNumberType.Variable)
				addressList.Add(_model.NumberVariableAddress);
      return addressList;
    }

		/// <summary>
		/// This uses the same selection rules as GetAddresses. A change to one needs the same
		/// change in the other, or search and listing will disagree.
		/// </summary>
		protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
		{
			var addressSearchResultList=new List<AddressSearchResult>();
			if(_model.DataType==DataTransmissionDataType.Word)
			{
				// Each address is searched under its own identity frame appended to the parent
				// location. The location manager later dequeues that frame to find the address
				// again.
				addressSearchResultList.AddRange(AddressUtils.FindAddress(_model.SourceWordAddress, parentLocation.AppendNew(DataTransmissionSetLocationTable.SourceWordAddress),  filter));
				addressSearchResultList.AddRange(AddressUtils.FindAddress(_model.TargetWordAddress, parentLocation.AppendNew(DataTransmissionSetLocationTable.TargetWordAddress),  filter));
			}
			if(_model.DataType==DataTransmissionDataType.Bit)
			{
				addressSearchResultList.AddRange(AddressUtils.FindAddress(_model.SourceBitAddress, parentLocation.AppendNew(DataTransmissionSetLocationTable.SourceBitAddress),  filter));
				addressSearchResultList.AddRange(AddressUtils.FindAddress(_model.TargetBitAddress, parentLocation.AppendNew(DataTransmissionSetLocationTable.TargetBitAddress),  filter));
			}
			if(_model.RegisterNumberType==DataTransmissionRegisterNumberType.Variable)
				addressSearchResultList.AddRange(AddressUtils.FindAddress(_model.NumberVariableAddress, parentLocation.AppendNew(DataTransmissionSetLocationTable.NumberVariableAddress),  filter));
			return addressSearchResultList;
		}

		/// <summary>
		/// The location from a search result is resolved to the address it names, and that address
		/// is handed to options.Replace.
		/// </summary>
		protected override IAddress ReplaceAddressCore(Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
		{
			return options.Replace(new DataTransmissionSetLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
		}
	}
}
