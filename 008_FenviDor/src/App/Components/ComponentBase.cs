using App.Serialization;

namespace App.Components
{
	/// <summary>
	/// Base for component lists; adds no state, so serialization is exactly that of
	/// SerializableList.
	/// </summary>
	internal abstract class ComponentBase<T> : SerializableList<T> where T : SerializableNode
	{
		protected ComponentBase() : base()
		{
		}
	}
}
