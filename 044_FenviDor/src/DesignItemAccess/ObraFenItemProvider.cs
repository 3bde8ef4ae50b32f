/*
 * Declares a provider whose one method returns a DesignItem.
 */
using ICSharpCode.WpfDesign;

namespace DesignItemAccess {
	internal interface ObraFenItemProvider
	{
		DesignItem GetDesignItem5();
	}
}
