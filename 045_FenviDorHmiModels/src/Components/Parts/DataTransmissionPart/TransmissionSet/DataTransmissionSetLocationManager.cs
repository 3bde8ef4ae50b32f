/*
 * Resolves a location path to one address of a transmission set. It dequeues an identity frame and
 * checks that the named address is in use for the current DataType or RegisterNumberType. If no
 * frames remain, it hands the address itself to getData. Otherwise it passes the remaining frames
 * to AddressLocationManager. An address that is not in use gives false, and an unknown frame
 * throws.
 */
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet
{
  public class DataTransmissionSetLocationManager : LocationManager
  {
		private readonly IDataTransmissionSetModel _model;
		public DataTransmissionSetLocationManager([Torvoto.Annotations.NotNull] IDataTransmissionSetModel model)
		{
			if(model==null)
				throw new ArgumentNullException("model");
			_model=model;
		}
		protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData=null)
		{
      if(locatingContext==null)
        throw new ArgumentNullException("locatingContext");
			var identityLocationFrame=locatingContext.Dequeue<IdentityLocationFrame>();
			if(identityLocationFrame==DataTransmissionSetLocationTable.NumberVariableAddress)
			{
				// Here Variable means this address is in use. For example, a path naming
				// NumberVariableAddress while RegisterNumberType is not Variable returns false,
				// which matches the address provider leaving that address out.
				if(_model.RegisterNumberType==DataTransmissionRegisterNumberType.Variable)
				{
				  // No remaining frames means the path ends at the address object itself rather
				  // than at something inside it.
				  if(!locatingContext.HasFrame)
				  {
				    // getData is optional. Passing null only tests whether the path resolves.
				    if(getData!=null)
				      getData(_model.NumberVariableAddress);
				    return true;
				  }
					var addressLocationManager=new AddressLocationManager(_model.NumberVariableAddress);
					return addressLocationManager.TryGetData(locatingContext, getData);
				}
				return false;
			}
			if(identityLocationFrame==DataTransmissionSetLocationTable.SourceBitAddress)
			{
				// The bit source address counts only when DataType is Bit.
				if(_model.DataType==DataTransmissionDataType.Bit)
				{
				  if(!locatingContext.HasFrame)
				  {
				    if(getData!=null)
				      getData(_model.SourceBitAddress);
				    return true;
				  }
					var addressLocationManager=new AddressLocationManager(_model.SourceBitAddress);
					return addressLocationManager.TryGetData(locatingContext, getData);
				}
				return false;
			}
			if(identityLocationFrame==DataTransmissionSetLocationTable.SourceWordAddress)
			{
				// The word source address counts only when DataType is Word.
				if(_model.DataType==DataTransmissionDataType.Word)
				{
				  if(!locatingContext.HasFrame)
				  {
				    if(getData!=null)
				      getData(_model.SourceWordAddress);
				    return true;
				  }
					var addressLocationManager=new AddressLocationManager(_model.SourceWordAddress);
					return addressLocationManager.TryGetData(locatingContext, getData);
				}
				return false;
			}
			if(identityLocationFrame==DataTransmissionSetLocationTable.TargetBitAddress)
			{
				// The bit target address counts only when DataType is Bit.
				if(_model.DataType==DataTransmissionDataType.Bit)
				{
				  if(!locatingContext.HasFrame)
				  {
				    if(getData!=null)
				      getData(_model.TargetBitAddress);
				    return true;
				  }
					var addressLocationManager=new AddressLocationManager(_model.TargetBitAddress);
					return addressLocationManager.TryGetData(locatingContext, getData);
				}
				return false;
			}
			if(identityLocationFrame==DataTransmissionSetLocationTable.TargetWordAddress)
			{
				// The word target address counts only when DataType is Word.
				if(_model.DataType==DataTransmissionDataType.Word)
				{
				  if(!locatingContext.HasFrame)
				  {
				    if(getData!=null)
				      getData(_model.TargetWordAddress);
				    return true;
				  }
					var addressLocationManager=new AddressLocationManager(_model.TargetWordAddress);
					return addressLocationManager.TryGetData(locatingContext, getData);
				}
				return false;
			}
			throw new NotRecognizedLocationFrameException(identityLocationFrame);
		}
	}
}
