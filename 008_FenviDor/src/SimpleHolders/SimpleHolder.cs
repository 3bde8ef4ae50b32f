namespace SimpleHolders
{
	partial class SimpleHolder : ItemHolderBase<SimpleTarget>
	{
		/// <summary>
		/// The constructor hands itself to one initializer call.
		/// </summary>
		public SimpleHolder()
		{
			DUkxEr1NmKenpLDflbu4(this);
		}
	}
}
