namespace FenviDor.Hmi.Components.Parts.PipelinePart
{
	/// <summary>
	/// 管环方向
	/// </summary>
	public enum PipelineDirectionType
	{
		/// <summary>
		/// The values are not in declaration order, and Vertical is 0, so these numbers must be
		/// kept exactly as they are.
		/// </summary>
		Horizontal = 1,	// 水平
		Vertical = 0,	// 垂直
		UpperLeft = 3,	//左上角
		UpperRight = 7,	// 右上角
		BottomLeft = 15,	// 左下角
		BottomRight = 31	// 右下角
	}

	/// <summary>
	/// 流块方向
	/// </summary>
	public enum FlowBlockDirectionType
	{
		Left,
		Right,
		Up,
		Down,
	}
}
