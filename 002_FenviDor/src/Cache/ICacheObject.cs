namespace FenviDor.Cache
{
	/// <summary>
	/// Contains cache object interface.
	/// </summary>
	public interface ICacheObject
	{
		/// <summary>
		/// Optimize the storage for
		/// the cache object.
		/// </summary>
		void Optimize();
	}
}
