namespace CounterHolders
{
	partial class CounterHolder : ItemHolderBase<CounterState>
	{
		/// <summary>
		/// The constructor hands itself to one initializer call.
		/// </summary>
		public CounterHolder()
		{
			J4mIW317S9PFetbEBA1N(this);
		}
	}
}
