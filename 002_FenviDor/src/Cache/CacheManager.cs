using System.Collections.Generic;

namespace FenviDor.Cache
{
	/// <summary>
	/// The program's named caches: one cache object a key, a later one replacing the earlier.
	/// </summary>
	public sealed class CacheManager
	{
		private readonly Dictionary<string, ICacheObject> _caches = new Dictionary<string, ICacheObject>();

		public static CacheManager Instance { get; } = new CacheManager();

		private CacheManager()
		{
		}

		public void AddCache(string key, ICacheObject cacheObject)
		{
			lock (_caches)
			{
				_caches[key] = cacheObject;
			}
		}

		/// <summary>
		/// The cache object of the key; null when there is none.
		/// </summary>
		public ICacheObject GetCache(string key)
		{
			lock (_caches)
			{
				ICacheObject cacheObject;
				return _caches.TryGetValue(key, out cacheObject) ? cacheObject : null;
			}
		}

		public void RemoveCache(string key)
		{
			lock (_caches)
			{
				_caches.Remove(key);
			}
		}

		/// <summary>
		/// Lets every cache object drop what it may (see ICacheObject.Optimize).
		/// </summary>
		public void Optimize()
		{
			lock (_caches)
			{
				foreach (var cacheObject in _caches.Values)
				{
					cacheObject.Optimize();
				}
			}
		}
	}
}
