using System;

namespace FenviDor.Model
{
	/// <summary>
	/// Contains the interface that tells the implemented
	/// object has the parent.
	/// </summary>
	public interface IHasParent
	{
		/// <summary>
		/// Gets the parent owner of this
		/// view model object.
		/// </summary>
		Object Parent { get; }
	}
}
