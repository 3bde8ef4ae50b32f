namespace FenviDor.Cache
{
	/// <summary>
	/// Impl cache object interface.
	/// </summary>
	/// <typeparam name="T">Type of cache object.</typeparam>
	public class CacheObject<T> : ICacheObject
		where T : class
	{
		private T _cacheObj = null;
		private bool _canOptimize = false;

		public CacheObject(T cacheObj, bool canOptimize)
		{
			_cacheObj = cacheObj;
			_canOptimize = canOptimize;
		}

		#region ICacheObject

		/// <summary>
		/// Drops the held object only when the instance was built with canOptimize true; afterwards
		/// GetCacheObject returns null, so callers must handle null.
		/// </summary>
		public void Optimize()
		{
			if (_canOptimize)
			{
				_cacheObj = null;
			}
		}

		#endregion

		public T GetCacheObject()
		{
			return _cacheObj;
		}
	}
}
