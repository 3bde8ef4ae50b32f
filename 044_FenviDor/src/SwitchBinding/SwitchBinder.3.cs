using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using System;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Components.Text;

namespace SwitchBinding
{
	/// <summary>
	/// Represent a class used for handle text operation of Switch.
	/// </summary>
	internal class SwitchBinder : ItemBinderBase
	{
		/// <summary>
		/// Holds the SwitchViewModel from the design item; GetRank reads it, so ApplyTextBinding
		/// must run first.
		/// </summary>
		private object m_switchViewBinder;

		private int m_current_language_id;

		/// <summary>
		/// Initialize a new instance of the <see cref="SwitchBinder"/> class.
		/// </summary>
		/// <param name="designItem"></param>
		/// <param name="service"></param>
		/// <param name="default_language_id"></param>
		/// <param name="current_language_id"></param>
		protected override void ApplyTextBinding(DesignItem designItem, ILanguageConfigurationService service, int default_language_id, int current_language_id)
		{
			var readoutViewModel = designItem.GetViewModel<SwitchViewModel>();
			if (readoutViewModel == null)
				throw new InvalidOperationException("The designItem must has as viewModel of " + typeof(SwitchViewModel).FullName);

			m_switchViewBinder = readoutViewModel;
			// This field is filled with the default language id, not the current one, and GetRank
			// returns that value.
			m_current_language_id = default_language_id;
			// The model's Tag has to be TagData or the cast throws; the adapter is also exposed
			// through TagProperty.
			TagProperty = new TagPropertyInfoAdapter((TagData)readoutViewModel.Model.Tag);

			// Unlike the text binder, this adapter receives current_language_id, so writes go to
			// the selected language.
			InitializeViewModelText(designItem, (ITextRefreshable)m_switchViewBinder, 
				new FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagWritableTextModelAdapter((ITagPropertyModel)TagProperty, current_language_id), service, 
				default_language_id, current_language_id);
		}

		public TagPropertyInfoAdapter TagProperty
		{
			get;set;
		}
		/// <summary>
		/// Get the id of current language taken to text.
		/// </summary>
		/// <returns></returns>
		protected override int GetRank()
		{
			// Builds a new adapter over the tag on every call rather than reusing TagProperty, so
			// it reads the model's present tag even if TagProperty was replaced.
			if ((new TagPropertyInfoAdapter((TagData)(m_switchViewBinder as SwitchViewModel).Model.Tag)).IsLanguageIndependent == false)
				return m_current_language_id;
			else
				return 1;
		}
	}
}
