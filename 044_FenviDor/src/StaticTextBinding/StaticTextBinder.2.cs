using System;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Components.Graphicses;
using ICSharpCode.WpfDesign;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Components.Text;

namespace StaticTextBinding
{
	/// <summary>
	/// Represent a class used for handle text operation of StaticText.
	/// </summary>
	internal class StaticTextBinder : ItemBinderBase
	{
		/// <summary>
		/// Holds the StaticTextViewModel taken from the design item; GetRank depends on it, so
		/// ApplyTextBinding has to run first.
		/// </summary>
		private object m_staticTextViewBinder;

		private int m_default_langage_id;

		/// <summary>
		/// Initialize a new instance of the <see cref="StaticTextBinder"/> class.
		/// </summary>
		/// <param name="designItem"></param>
		/// <param name="service"></param>
		/// <param name="default_language_id">default language id</param>
		/// <param name="current_language_id">current language id</param>
		protected override void ApplyTextBinding(DesignItem designItem, ILanguageConfigurationService service, int default_language_id, int current_language_id)
		{
			// Throws when the item carries no StaticTextViewModel, so this binder suits only
			// static text elements.
			var stConvertViewModel = designItem.GetViewModel<StaticTextViewModel>();
			if (stConvertViewModel == null)
				throw new InvalidOperationException("The designItem must has as viewModel of " + typeof(StaticTextViewModel).FullName);

			m_staticTextViewBinder = stConvertViewModel;
			m_default_langage_id = default_language_id;

			// The adapter wraps the model's NormalInfo, which has to be an IStaticTextNormalModel
			// or the cast throws.
			InitializeViewModelText(designItem, (ITextRefreshable)m_staticTextViewBinder, 
				new FenviDor.Hmi.Models.Components.Graphicses.StaticText.StaticTextWritableTextModelAdapter((IStaticTextNormalModel)(m_staticTextViewBinder as StaticTextViewModel).Model.NormalInfo), service, 
				default_language_id, current_language_id);
		}

		/// <summary>
		/// Get the id of current language taken to text.
		/// </summary>
		/// <returns>an id.</returns>
		protected override int GetRank()
		{
			// Text that depends on language takes the default language id kept at binding time;
			// language-independent text always uses language 1.
			if (!((m_staticTextViewBinder as StaticTextViewModel).Model.NormalInfo as StaticTextNormalInfo).IsLanguageIndependent)
				return m_default_langage_id;
			else
				return 1;// return first language.
		}
	}
}
