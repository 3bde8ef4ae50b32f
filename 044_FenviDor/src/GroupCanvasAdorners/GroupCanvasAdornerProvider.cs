/*
 * Registers a permanent adorner provider for GroupCanvas items in the WPF designer, overriding
 * GroupCanvasDefaultExtension. The constructor only hands the new instance to InitializeInstance.
 */
namespace GroupCanvasAdorners
{

    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Adorners;
    using ICSharpCode.WpfDesign.Extensions;
	
    using System.Runtime.CompilerServices;

	[ExtensionFor(typeof(GroupCanvas), OverrideExtension=typeof (GroupCanvasDefaultExtension))]
    internal partial class GroupCanvasAdornerProvider : PermanentAdornerProvider
    {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public GroupCanvasAdornerProvider()
		{
			InitializeInstance(this);
		}
    }


}
