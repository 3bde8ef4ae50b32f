/*
 * Lets implementers expose a settable, nullable Guid for an associated address label.
 */
using System;

namespace FenviDor.Hmi.Address
{
	public interface IHasAddressLabel
	{
		/// <summary>
		///     关联标签编号
		/// </summary>
		Guid? AddressLabelId { get; set; }
	}
}
