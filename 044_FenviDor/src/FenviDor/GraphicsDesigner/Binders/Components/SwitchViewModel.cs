/*
 * Drives a designer switch shape from its SwitchInfo model. The constructor wraps the model's tag
 * in a tag property adapter and shares it with a text refresher and the size calculations. It then
 * computes the first text and size before binding. RefreshText picks the text for the current
 * language and status, and sets Text to null when either has no match. RefreshSize and
 * SetDefaultSize turn the tag's size limit into the model's minimum width and height. Dispose
 * releases the refresher and the weak property-changed registrations on the tag's state infos.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ContinuousLinq.WeakEvents;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesigner.Binders.Gallery;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Services;
using System.Diagnostics;
using Switch = FenviDor.GraphicsDesigner.Presentation.Shapes.Switch;
using ComponentSizeLimtFactory = FenviDor.Components.Text.ComponentSizeLimtFactory;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
	/// <summary>
	/// シェイプの表示ロジックを制御
	/// </summary>
	public sealed class SwitchViewModel : ReadonlyTextGalleryViewModel<Switch, SwitchInfo>
	{
		private readonly ILanguageConfigurationService _ConfigurationService;
		private readonly ITextLibraryService _TextLibraryService;
		private readonly ILanguageService _languageService;
		private readonly IStatusService _statusService;
		private readonly ITagPropertyModel _tagPropertyModel;
		/// <summary>
		/// Set to null in Dispose after being disposed, so it holds a live refresher only between
		/// construction and disposal.
		/// </summary>
		private TextRefresher _StatesAfterTagChanged;

		public SwitchViewModel(Switch sSwitch, SwitchInfo switchInfo, FenviDor.HMI.GraphLibInfo graphLibInfo,
			ILanguageConfigurationService languageConfigurationService, ITextLibraryService textLibraryService,
			ILanguageService languageService, IStatusService statusService)
			: base(sSwitch, switchInfo)
		{
			_ConfigurationService = languageConfigurationService;
			_TextLibraryService = textLibraryService;
			_languageService = languageService;
			_statusService = statusService;
			// One adapter over switchInfo.Tag serves the refresher, the text lookup and both size
			// methods, so all of them read the same tag state.
			_tagPropertyModel = new FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty.TagPropertyInfoAdapter(switchInfo.Tag);

			// The picture follows the designer's current status, as the text does.
			Gallery = new GraphPropertyGalleryInfo(switchInfo.GraphProperty, graphLibInfo,
				new FenviDor.Components.Status.CurrentStatusNotifier(statusService), false);

			// The refresher is wired to this view model and the shared adapter before the first
			// RefreshText, RefreshSize and Bind calls.
			var textRefresher = new SwitchTagTextRefreshers.SwitchTagTextRefresher(languageService, statusService);
			textRefresher.Initialize2(this, _tagPropertyModel, languageConfigurationService, textLibraryService);
			_StatesAfterTagChanged = textRefresher;

			RefreshText();
			RefreshSize();
			Bind();
		}

		protected override ComponentResourceKey GetComponentResourceKey()
		{
			return BinderResources.SwitchStyleKey;
		}

		public override void RefreshText()
		{
			var currentLanguageId = _languageService.CurrentLanguageId;
			// An id up to the number of configurations is accepted. With three configurations, id
			// 4 clears Text, while id 3 goes on to the lookup.
			if (currentLanguageId > _ConfigurationService.Configurations.Count)
			{
				Text = null;
				return;
			}

			if (Model.Tag.IsLanguageIndependent)
			{
				// Language-independent tags always read their text under language id 1, whatever
				// language is current.
				currentLanguageId = 1;
			}

			var currentStatusId = _statusService.CurrentStatusId;
			// Text is cleared when no status in the tag matches the current status id. This
			// includes a tag with no statuses at all, since All is true for an empty sequence.
			if (Model.Tag.Statuses.All(t => t.Id != currentStatusId))
			{
				Text = null;
				return;
			}

			// The adapter pairs the shared tag model with the current status, so the lookup reads
			// that status's text in the chosen language.
			Text = EffectiveTextManager.GetReadonlyText(
				new TagWritableTextModelAdapter(_tagPropertyModel, currentStatusId),
				currentLanguageId,
				_ConfigurationService,
				_TextLibraryService);
		}

		/// <summary>
		/// Follows the same steps as RefreshSize, and also keeps the model's minimum width and
		/// height at no less than 1.
		/// </summary>
		public void SetDefaultSize()
		{
			SizeLimt = ComponentSizeLimtFactory.CreateForTag(_tagPropertyModel, GraphicsAnimationModel.ToAnimation(Model.Tag.Animation),
					_ConfigurationService, _TextLibraryService);
			if (SizeLimt.MinWidth == SizeLimt.MinHeight && SizeLimt.MinWidth == 10d)
			{
				Model.DisplaySettings.Position.MinWidth = 1d;
				Model.DisplaySettings.Position.MinHeight = 1d;

				if (Model.DisplaySettings.Position.MinWidth < 1d)
					Model.DisplaySettings.Position.MinWidth = 1d;
				else
					Model.DisplaySettings.Position.MinWidth = Model.DisplaySettings.Position.MinWidth;

				if (Model.DisplaySettings.Position.MinHeight < 1d)
					Model.DisplaySettings.Position.MinHeight = 1d;
				else
					Model.DisplaySettings.Position.MinHeight = Model.DisplaySettings.Position.MinHeight;

				SizeLimt = ComponentSizeLimtFactory.DefaultSizeLimt(Model.DisplaySettings.Position);
			}
			else
			{
				Model.DisplaySettings.Position.MinWidth = SizeLimt.MinWidth;
				Model.DisplaySettings.Position.MinHeight = SizeLimt.MinHeight;

				if (Model.DisplaySettings.Position.MinWidth < 1d)
					Model.DisplaySettings.Position.MinWidth = 1d;
				else
					Model.DisplaySettings.Position.MinWidth = Model.DisplaySettings.Position.MinWidth;

				if (Model.DisplaySettings.Position.MinHeight < 1d)
					Model.DisplaySettings.Position.MinHeight = 1d;
				else
					Model.DisplaySettings.Position.MinHeight = Model.DisplaySettings.Position.MinHeight;
			}
		}

		public override void RefreshSize()
		{
			SizeLimt = ComponentSizeLimtFactory.CreateForTag(_tagPropertyModel, GraphicsAnimationModel.ToAnimation(Model.Tag.Animation),
				_ConfigurationService, _TextLibraryService);
			// A factory result whose two minimums both equal 10 is not copied; the model's
			// minimums become 1 and the limit is rebuilt from the model's position. Any other
			// result, such as 40 by 24, is copied straight into the position's minimums.
			if (SizeLimt.MinWidth == SizeLimt.MinHeight && SizeLimt.MinWidth == 10d)
			{
				Model.DisplaySettings.Position.MinWidth = 1;
				Model.DisplaySettings.Position.MinHeight = 1;
				SizeLimt = ComponentSizeLimtFactory.DefaultSizeLimt(Model.DisplaySettings.Position);
			}
			else
			{
				Model.DisplaySettings.Position.MinWidth = SizeLimt.MinWidth;
				Model.DisplaySettings.Position.MinHeight = SizeLimt.MinHeight;
			}
		}

		public override void Dispose()
		{
			// The refresher is disposed before the base class. Each state info is then
			// unregistered from the weak property-changed manager; items that do not implement
			// INotifyPropertyChanged reach UnregisterSource as null.
			_StatesAfterTagChanged.Dispose();
			using(var es = _tagPropertyModel.TagStateInfos.GetEnumerator())
			{
				while(es.MoveNext())
				{
					WeakPropertyChangedEventManager.UnregisterSource(
						es.Current as INotifyPropertyChanged);
				}
			}
			_StatesAfterTagChanged = null;
			base.Dispose();
		}
	}
}
