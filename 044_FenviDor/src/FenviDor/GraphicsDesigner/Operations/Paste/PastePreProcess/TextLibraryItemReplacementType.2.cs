/*
 * Lists three choices for a text library item during paste: Rename, Replace, NoChanges.
 */
namespace FenviDor.GraphicsDesigner.Operations.Paste.PastePreProcess
{
	public enum TextLibraryItemReplacementType
	{
		Rename,
		Replace,
		NoChanges,
	}
}
