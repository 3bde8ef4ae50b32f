namespace FenviDor.Components.Parts.SwitchChangePart
{
	using System;
	using Torvoto.Annotations;
	using FenviDor.Components.Text;

	/// <summary>
	/// 用于开关切换的当前文本行为。
	/// </summary>
	public class SwitchChangeCurrentTextBehavior : CurrentTextBehavior
	{
		#region Fields
		
		/// <summary>
		/// Kept in a field, although base(switchChangeInfo) receives the model first, before this
		/// null check runs.
		/// </summary>
		private readonly SwitchChangeInfo _switchChangeInfo;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SwitchChangeCurrentTextBehavior"/> class.
		/// </summary>
		/// <param name="switchChangeInfo">开关切换数据模型。</param>
		public SwitchChangeCurrentTextBehavior(
			[NotNull] SwitchChangeInfo switchChangeInfo)
			: base(switchChangeInfo)
		{
			if (switchChangeInfo == null)
			{
				throw new ArgumentNullException("switchChangeInfo");
			}

			_switchChangeInfo = switchChangeInfo;
		}

		#endregion
	}
}
