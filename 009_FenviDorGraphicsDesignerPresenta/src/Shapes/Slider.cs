namespace FenviDor.GraphicsDesigner.Presentation.Shapes {
	/// <summary>
	///     提供滚动条绘制
	/// </summary>
	public class Slider : DefaultShape {
	}
}
