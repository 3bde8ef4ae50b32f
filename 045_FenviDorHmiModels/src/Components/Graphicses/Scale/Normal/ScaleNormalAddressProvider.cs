/*
 * Reports, searches and replaces the variable-bound addresses of a scale's normal settings. An
 * address is included only when the model's IsUseFlag is set and the matching value type is
 * ScaleValueType.Variables. Search hits are tagged with an identity frame from
 * ScaleNormalLocationTable. ScaleNormalLocationManager reads that frame back when a replacement
 * resolves the address.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.Scale;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal
{
	public class ScaleNormalAddressProvider : AddressProvider
	{
		#region Fields

		private readonly IScaleNormalModel _model;

		#endregion

		#region Constructors

		public ScaleNormalAddressProvider([NotNull] IScaleNormalModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			this._model = model;
		}

		#endregion

		#region Implementation of IHmiPropertyLocator

		/// <summary>
		/// Max comes before min. Example: with IsUseFlag true, MaxValueType Variables and
		/// MinValueType not Variables, the result is a one-item list holding MaxVariablesValue.
		/// With IsUseFlag false the list is empty.
		/// </summary>
		public override IEnumerable<IWritableAddress> GetAddresses()
		{
			var addresses = new List<IWritableAddress>();
			if (this._model.IsUseFlag)
			{
				if (this._model.MaxValueType == ScaleValueType.Variables)
				{
					addresses.Add(this._model.MaxVariablesValue);
				}
				if (this._model.MinValueType == ScaleValueType.Variables)
				{
					addresses.Add(this._model.MinVariablesValue);
				}
			}
			return addresses;
		}

		/// <summary>
		/// Uses the same conditions and the same max-then-min order as GetAddresses.
		/// AddressUtils.FindAddress applies the filter to each address under its own identity
		/// frame.
		/// </summary>
		protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
		{
			var addresses = new List<AddressSearchResult>();
			if (this._model.IsUseFlag)
			{
				if (this._model.MaxValueType == ScaleValueType.Variables)
				{
					addresses.AddRange(AddressUtils.FindAddress(this._model.MaxVariablesValue, parentLocation.AppendNew(ScaleNormalLocationTable.MaxVariablesValue), filter));
				}
				if (this._model.MinValueType == ScaleValueType.Variables)
				{
					addresses.AddRange(AddressUtils.FindAddress(this._model.MinVariablesValue, parentLocation.AppendNew(ScaleNormalLocationTable.MinVariablesValue), filter));
				}
			}
			return addresses;
		}

		/// <summary>
		/// The locating context must name MaxVariablesValue or MinVariablesValue of this model. The
		/// resolved address is passed to options.Replace.
		/// </summary>
		protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
		{
			return options.Replace(new ScaleNormalLocationManager(this._model).GetData<IWritableAddress>(locatingContext));
		}

		#endregion
	}
}
