namespace FenviDor.Hmi.Components.Parts.WindowSelectorPart {
	using Torvoto.Obdetor.Commons.Windows;

	/// <summary>
	///     タブの位置
	/// </summary>
	public enum TabPosition {
		/// <summary>
		///     上
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.WindowSelectorPart.TabPosition.Top" )]
		Top,

		/// <summary>
		///     下
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.WindowSelectorPart.TabPosition.Bottom" )]
		Bottom,

		/// <summary>
		///     左
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.WindowSelectorPart.TabPosition.Left" )]
		Left,

		/// <summary>
		///     右
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.WindowSelectorPart.TabPosition.Right" )]
		Right
	}
}
