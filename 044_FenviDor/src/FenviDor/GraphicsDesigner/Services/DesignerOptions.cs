/*
 * Holds one settable flag saying whether this is a graph designer.
 */
namespace FenviDor.GraphicsDesigner.Services
{
    public class DesignerOptions
    {
        public bool IsGraphDesigner { get; set; }
    }
}
