namespace Torvoto.Core
{
	/// <summary>
	/// An object that writes itself to, and reads itself back from, an <see cref="Archive"/>.
	/// It needs a public parameterless constructor, since the archive creates it by its type name.
	/// </summary>
	public interface IArchivable
	{
		void Serialize( Archive ar );
	}
}
