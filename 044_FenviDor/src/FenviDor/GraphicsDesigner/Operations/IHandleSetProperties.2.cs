/*
 * Declares one operation that sets properties on a non-null DesignItem.
 */
using System.Windows;
using Torvoto.Annotations;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Operations
{
	public interface IHandleSetProperties
	{
		void SetProperties([NotNull]DesignItem designItem);
	}
}
