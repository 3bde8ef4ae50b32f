/*
 * Declares a disposable resize: Start with an alignment, Resize by deltas, then Commit or Abort.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Operations.Resize
{
	public interface IResizeOperation : IDisposable
	{
		void Start(PlacementAlignment alignment);

		void Resize(Vector delta);

		void Commit();

		void Abort();
	}
}
