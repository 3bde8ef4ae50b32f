/*
 * Mirrors, as IsLanguageIndependent, the language-independence flag of whichever sub-model the
 * switch change type selects: the bit info for Bit and the word info for Word. A static
 * registration reruns the refresh whenever the type or either sub-model's flag changes. The setter
 * raises PropertyChanged only when the value really differs.
 */
namespace FenviDor.Components.Parts.SwitchChangePart
{
	using System;
	using System.ComponentModel;
	using Torvoto.Annotations;
	using FenviDor.Components.Text;
	using FenviDor.Hmi.Components.Parts.SwitchChangePart;
	using FenviDor.Model;
	using ContinuousLinq.Reactive;

	/// <summary>
	/// 开关切换语言相关设置。
	/// </summary>
	public class SwitchChangeLanguageDependentSetting : ModelReactiveObject<SwitchChangeInfo>, ILanguageDependentSetting
	{
		#region IsLanguageIndependent

		private bool _isLanguageIndependent;

		/// <summary>
		/// 是否为语言独立文本的标识。
		/// </summary>
		/// <value><c>true</c> 如果此实例中的语言独立文本; 否则，<c>false</c>。</value>
		public bool IsLanguageIndependent
		{
			get { return _isLanguageIndependent; }
			private set
			{
				if (value == _isLanguageIndependent)
				{
					return;
				}
				_isLanguageIndependent = value;
				OnPropertyChanged(() => IsLanguageIndependent);
			}
		}

		#endregion 是否为语言独立文本

		/// <summary>
		/// Registered once for the type, so every instance reacts to changes in the type and in
		/// both flags, even the flag of the sub-model not currently selected.
		/// </summary>
		static SwitchChangeLanguageDependentSetting()
		{
			ReactiveObject.Register<SwitchChangeLanguageDependentSetting>()
				.Call(t => t.OnIsLanguageIndependentChanged())
				.OnChanged(t => t.Model.SwitchChangeNormalInfo.SwitchChangeType)
				.OnChanged(t => t.Model.SwitchChangeBitInfo.IsLanguageIndependent)
				.OnChanged(t => t.Model.SwitchChangeWordInfo.IsLanguageIndependent);
		}
		
		/// <summary>
		/// 初始化一个 <see cref="SwitchChangeLanguageDependentSetting"/> 类的新实例。
		/// </summary>
		/// <param name="switchChangeInfo">开关切换数据模型。</param>
		public SwitchChangeLanguageDependentSetting(
			[NotNull] SwitchChangeInfo switchChangeInfo)
		{
			if (switchChangeInfo == null)
			{
				throw new ArgumentNullException("switchChangeInfo");
			}

			// Initing stays true while Model is assigned, so any callback fired by that assignment
			// returns early; the state is then computed exactly once by the explicit refresh
			// below.
			Initing = true;

			Model = switchChangeInfo;

			RefreshIsLanguageIndependent();

			Initing = false;
		}

		private void OnIsLanguageIndependentChanged()
		{
			if (Initing)
			{
				return;
			}

			RefreshIsLanguageIndependent();
		}

		/// <summary>
		/// 刷新语言是否为独立语言的属性。
		/// </summary>
		private void RefreshIsLanguageIndependent()
		{
			switch (Model.SwitchChangeNormalInfo.SwitchChangeType)
			{
				case SwitchChangeType.Bit:
					IsLanguageIndependent = Model.SwitchChangeBitInfo.IsLanguageIndependent;
					break;
				case SwitchChangeType.Word:
					IsLanguageIndependent = Model.SwitchChangeWordInfo.IsLanguageIndependent;
					break;
				default:
					// Any type other than Bit or Word throws, both during construction and on
					// every later change notification.
					throw new InvalidEnumArgumentException(
						"SwitchChangeType",
						(int)Model.SwitchChangeNormalInfo.SwitchChangeType,
						typeof(SwitchChangeType));
			}
		}
	}
}
