/*
 * Adjusts QR code resizing in the designer: the base operation computes the size first, and only
 * when the view's CodeType is QRCode is that size passed through GetRestrictSize with the current
 * drag alignment.
 */
using System.Windows;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using System.Runtime.CompilerServices;

namespace QRCodeResizeOperations
{
	internal class QRCodeResizeOperation : ResizeOperation
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public QRCodeResizeOperation(DesignItem item) : base(item)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ProcessNewSize(ref Size newSize)
		{
			base.ProcessNewSize(ref newSize);
			// Every other code type keeps the base result unchanged.
			if ((this.ItemToResize.View as QRCode).CodeType == FenviDor.Hmi.Components.Parts.QRCodePart.CodeType.QRCode)
			{
				newSize = GraphicAlgorithm.GetRestrictSize(newSize, this.GraphicAlgorithm.DragAlignment, 1.0);
			}
		}
	}
}
