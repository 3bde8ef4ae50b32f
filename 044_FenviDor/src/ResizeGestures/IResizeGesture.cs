/*
 * Declares a disposable resize gesture: start, resize by delta, then commit or abort.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign;

namespace ResizeGestures {
	internal interface IResizeGesture : IDisposable
	{
		void Resize(Vector delta);
		void Abort();
		void Start();
		void Commit();
	}
}
