namespace CollectionContracts
{
	using System.Collections.Generic;

	/// <summary>
	/// The register key table.
	/// </summary>
	internal interface IItemCollection
	{
		#region Methods

		/// <summary>
		/// The get all items.
		/// </summary>
		/// <returns>
		/// All items. 
		/// </returns>
		[Torvoto.Annotations.NotNullAttribute]
		System.Collections.Generic.IEnumerable<AddressModel> GetItems();

		/// <summary>
		/// The get key index.
		/// </summary>
		/// <param name="item">
		/// The item.
		/// </param>
		/// <returns>
		/// key index. 
		/// </returns>
		int IndexOf([Torvoto.Annotations.NotNullAttribute] AddressModel item);

		/// <summary>
		/// The freeze.
		/// </summary>
		void Freeze();

		/// <summary>
		/// The get table high limit key index.
		/// </summary>
		/// <returns>
		/// The get table high limit key index. 
		/// </returns>
		int Count();

		#endregion
	}
}
