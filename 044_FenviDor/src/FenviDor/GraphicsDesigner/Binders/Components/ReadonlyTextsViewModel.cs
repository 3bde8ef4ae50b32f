/*
 * Abstract base for read-only views that show a sequence of texts, built on
 * ReadonlyTextViewModelBase. Subclasses publish the texts through the protected Texts setter,
 * which raises a change notice for each new instance.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using System;
using System.Windows;
using FenviDor.Hmi.Components.Text;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
	public abstract class ReadonlyTextsViewModel<TView, TModel> : ReadonlyTextViewModelBase<TView, TModel>
		where TView : FrameworkElement
		where TModel : class
	{
		#region Properties

		public IEnumerable<IReadonlyText> Texts
		{
			get { return m_texts; }
			protected set
			{
				// The comparison is by reference. A new but equal sequence still notifies.
				// Changing the held collection in place raises no notice.
				if (ReferenceEquals(value, m_texts)) return;
				m_texts = value;
				NotifyOfPropertyChange(() => Texts);
			}
		}

		#endregion

		#region Fields

		private IEnumerable<IReadonlyText> m_texts;

		#endregion

		#region Ctor


		/// <inheritdoc />
		protected ReadonlyTextsViewModel([NotNull] TView view, [NotNull] TModel model) : base(view, model)
		{
			// These checks run after the base constructor, because base(view, model) executes
			// first.
			if (view == null) throw new ArgumentNullException("view");
			if (model == null) throw new ArgumentNullException("model");
		}

		#endregion
	}
}
