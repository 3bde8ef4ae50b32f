using Torvoto.Annotations;
using System;

namespace FenviDor.Hmi.Address
{
	/// <summary>
	/// Message that gets sent when an address label is selected.
	/// </summary>
	public class AddressLabelSelectedMessage
	{
		/// <summary>
		/// Gets the model.
		/// </summary>
		[NotNull]
		public IHasAddressLabel Model { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="AddressLabelSelectedMessage"/> class.
		/// </summary>
		/// <param name="model">The model.</param>
		public AddressLabelSelectedMessage([NotNull] IHasAddressLabel model)
		{
			// A null model is rejected here, so handlers can compare Model without a null check.
			Model = model ?? throw new ArgumentNullException(nameof(model));
		}
	}
}
