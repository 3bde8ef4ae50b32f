namespace Torvoto.Core
{
	/// <summary>
	/// A node of the parent/child tree that knows its parent (see <see cref="ChildBase"/>); a tree is
	/// saved with <see cref="Archive"/>, node by node.
	/// </summary>
	public interface IChild : IArchivable
	{
		IParent Parent { get; set; }

		/// <summary>Called when the node has been added to the children of <paramref name="parent"/>.</summary>
		void OnAttached( IParent parent );

		/// <summary>Called when the node has been removed from the children of <paramref name="parent"/>.</summary>
		void OnDetached( IParent parent );
	}
}
