namespace BuildItemProxies
{
	partial class BuildItemProxy : ProxyBase<BuildItem>
	{
		/// <summary>
		/// The constructor hands itself to one initializer call.
		/// </summary>
		public BuildItemProxy()
		{
			i3nyWl18qhbLvREdEEey(this);
		}
	}
}
