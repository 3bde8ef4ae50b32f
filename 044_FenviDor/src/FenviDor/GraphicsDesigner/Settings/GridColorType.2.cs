namespace FenviDor.GraphicsDesigner.Settings
{
	/// <summary>
	/// グリッドの色を決めるタイプです。
	/// </summary>
	public enum GridColorType
	{
		/// <summary>
		/// 設定された色。
		/// </summary>
		Setting,

		/// <summary>
		/// 設定された色と反対です。
		/// </summary>
		Reverse,
	}
}
