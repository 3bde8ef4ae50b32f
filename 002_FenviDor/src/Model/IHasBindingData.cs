using System;
using System.Diagnostics.Contracts;
using Torvoto.Annotations;

namespace FenviDor.Model
{
	/// <summary>
	/// Contains an interface that tells others
	/// the object must have a property <see cref="Data"/>.
	/// </summary>
	public interface IHasBindingData
	{
		/// <summary>
		/// The real data object which view
		/// bounds item's data context to.
		/// <note>Sometimes <see cref="Data"/> is real object.
		/// <note>At this time, we must be care of
		/// if the object is implicit <see cref="IHasParent"/>.
		/// It'll think the implicit object we used(e.g. <see cref="ViewModelBase"/>)
		/// may <b>be the parent one</b>!
		/// </note>
		/// </note>
		/// </summary>
		[NotNull]
		Object Data { get; }
	}
}
