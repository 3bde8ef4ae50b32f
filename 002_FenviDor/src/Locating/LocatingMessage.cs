/*
 * Wraps a locating context in a message object. The constructor rejects null, and the property has
 * a private setter, so LocatingContext is set once and is never null afterwards.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Locating;


namespace FenviDor.Locating
{
	#region Apis

	#region Classes

	/// <summary>
	/// 定位消息
	/// </summary>
	public class LocatingMessage 
	{
		/// <summary>
		/// 定位上下文
		/// </summary>
		[NotNull]
		public LocatingContext LocatingContext { get; private set; }

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="locatingContext">定位上下文</param>
		public LocatingMessage([NotNull] LocatingContext locatingContext)
		{
			if (locatingContext == null)
				throw new ArgumentNullException("locatingContext");

			LocatingContext = locatingContext;
		}
	}

	#endregion

	#endregion	
}
