/*
 * Names the two areas a multi-copy can target.
 */
namespace FenviDor.GraphicsDesigner.MultiCopy
{
    public enum CopyAreaType
	{
		Canvas,
		Workspace
	}
}
