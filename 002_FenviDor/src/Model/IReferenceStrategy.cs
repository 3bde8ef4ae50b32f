using System;
using FenviDor.Reference;

namespace FenviDor.Model
{
	/// <summary>
	/// Defines a reference strategy which
	/// used to hold all reference related
	/// informations.
	/// </summary>
	internal interface IReferenceStrategy
	{
		/// <summary>
		/// These events follow the order of the Notify methods: Referencing before a reference is
		/// made and Referenced after it; UnReferencing before a reference is removed and
		/// UnReferenced after it.
		/// </summary>
		event EventHandler Referencing;
		event EventHandler<ReferenceEventArgs> Referenced;
		event EventHandler<ReferenceEventArgs> UnReferencing;
		event EventHandler UnReferenced;

		/// <summary>
		/// Notify something is about referencing a object
		/// implmicted by <see cref="IReferencable"/>.
		/// </summary>
		void NotifyReferencing();

		/// <summary>
		/// Notify something is referencing a object
		/// implmicted by <see cref="IReferencable"/>.
		/// </summary>
		/// <param name="args"></param>
		void NotifyReferenced(ReferenceEventArgs args);

		/// <summary>
		/// Notify something is about
		/// unreferencing a object implmicted
		/// by <see cref="IReferencable"/> interface.
		/// </summary>
		/// <param name="args"></param>
		void NotifyUnReferencing(ReferenceEventArgs args);

		/// <summary>
		/// Notify something is about unreferenced a object implmicted
		/// by the <see cref="IReferencable"/> interface.
		/// </summary>
		void NotifyUnReferenced();
	}
}
