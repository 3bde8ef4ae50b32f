/*
 * Backs the recipe data settings page. It edits a RecipeSettingInfo model and runs three child
 * view models as conductor items: a recipe data-source selector, a language selector and a
 * numeric-limit editor created on demand. Picking a recipe in the selector rebuilds the model's
 * per-item setting list from that formula's data entries. It either replaces the list outright or
 * merges it with cached entries, depending on DisplayFormat. Language changes add missing
 * localized entries, and formula-changed messages refresh the model. Model must be set before
 * OnInitialize, which reads it without a null check when wiring the language selector.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Threading;
using Caliburn.Micro;
using Csla;
using Csla.Core;
using ICSharpCode.Core;
using Torvoto.Infrastructure;
using FenviDor;
using FenviDor.Asynchronous;
using FenviDor.Components.Common;
using FenviDor.Components.Common.LocalizedFont;
using FenviDor.Components.Common.LocalizedLanguage;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Font;
using FenviDor.Hmi.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Components.Common.LocalizedFont;
using FenviDor.Hmi.Components.Common.NumericLimit;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Main;
using FenviDor.Hmi.Models.Components.Common.LocalizedFont;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Formula;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Services;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.Recipe.DataConfig
{
	/// <summary>
	/// Children are activated with ActivateItem into an all-active collection conductor, so the
	/// data-source, language and numeric-limit view models can stay active side by side.
	/// </summary>
	public sealed class RecipeDataSettingsViewModel : ConductorWithModel<object, RecipeSettingInfo>.Collection.AllActive, ILocator, Torvoto.Services.IHandle<FormulaChangedByIdMessage>
	{
		#region 只读字段

		/// <summary>
		/// Used to create the child view models, font popups and new model objects.
		/// </summary>
		readonly IDependencyResolver _resolver;

		#endregion

		#region 属性

		/// <summary>
		/// Read from the model on every access, so it always reflects the model's current broken
		/// rules.
		/// </summary>
		public string ValidationErrorMessages => ModelHelper.GetValidationErrorMessages(Model);

		RecipeDataSourceSelectorViewModel _dataSourceView;

		public RecipeDataSourceSelectorViewModel DataSourceView
		{
			get
			{
				return _dataSourceView;
			}
			set
			{
				// The reference check skips the notification when the same instance is assigned
				// again.
				if (ReferenceEquals(value, _dataSourceView))
				{
					return;
				}
				_dataSourceView = value;
				NotifyOfPropertyChange(() => DataSourceView);
			}
		}

		LanguageSelectorViewModel _languageSelectorView;

		public LanguageSelectorViewModel LanguageSelectorView
		{
			get
			{
				return _languageSelectorView;
			}
			set
			{
				if (ReferenceEquals(value, _languageSelectorView))
				{
					return;
				}
				_languageSelectorView = value;
				NotifyOfPropertyChange(() => LanguageSelectorView);
			}
		}

		NumericLimitViewModel _numericLimitView;

		public NumericLimitViewModel NumericLimitView
		{
			get
			{
				return _numericLimitView;
			}
			set
			{
				if (ReferenceEquals(value, _numericLimitView))
				{
					return;
				}
				_numericLimitView = value;
				NotifyOfPropertyChange(() => NumericLimitView);
			}
		}

		RecipeItemSettingInfo _selectedRecipeItem;

		public RecipeItemSettingInfo SelectedRecipeItem
		{
			get
			{
				return _selectedRecipeItem;
			}
			set
			{
				if (ReferenceEquals(value, _selectedRecipeItem))
				{
					return;
				}
				_selectedRecipeItem = value;
				NotifyOfPropertyChange(() => SelectedRecipeItem);

				// A new selection re-evaluates numeric-limit availability. The resulting
				// CanNumericLimitView change is what loads the item's limits into
				// NumericLimitView, in RecipeDataSettingsViewModel_PropertyChanged.
				UpdateCanNumericLimit();
			}
		}

		/// <summary>
		/// Limits are editable only with a model, a recipe id and a selected item that is in use,
		/// has a non-empty Id and is not String. For example, a used numeric item gives true, and
		/// the same item unchecked gives false.
		/// </summary>
		void UpdateCanNumericLimit()
		{
			if (Model == null || Model.RecipeId == null)
			{
				CanNumericLimitView = false;
				return;
			}

			if (SelectedRecipeItem != null)
			{
				var dataType = SelectedRecipeItem.DataType;

				// Flipping the flag before recomputing it makes sure at least one change
				// notification fires. When moving between two numeric items, true→false→true
				// raises the handler again, so the new item's limits are loaded even though
				// availability did not change.
				CanNumericLimitView = !CanNumericLimitView;

				//string
				CanNumericLimitView = Model != null && SelectedRecipeItem != null && SelectedRecipeItem.IsUse && SelectedRecipeItem.Id != Guid.Empty && dataType != DataType.String;
			}
			else
			{
				CanNumericLimitView = false;
			}
		}

		bool _canNumericLimitView;
		public bool CanNumericLimitView
		{
			get
			{
				return _canNumericLimitView;
			}
			set
			{
				// The equality guard means only real transitions notify. This is why the flip
				// above is needed.
				if (value == _canNumericLimitView)
				{
					return;
				}
				_canNumericLimitView = value;
				NotifyOfPropertyChange(() => CanNumericLimitView);
			}
		}

		public bool ShowAsyncButtons
		{
			get
			{
				// A null Model makes both lifted comparisons false, so the result is false. Since
				// this value is computed, code that changes DisplayFormat or the data version must
				// raise a notification for it by hand.
				if (Model?.DisplayFormat == 0 && Model?.Data.Version == 0)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Holds the formula returned by the last confirmed RefreshDataVersion(true) in
		/// AsyncRecipeSetting.
		/// </summary>
		public FormulaInfo SaveFormulaInfo { get; private set; }

		#endregion

		#region 构造函数

		public RecipeDataSettingsViewModel(IDependencyResolver resolver)
		{
			if (resolver == null)
			{
				throw new ArgumentNullException(nameof(resolver));
			}
			_resolver = resolver;

			// The title comes from a resource key resolved through the string parser.
			DisplayName = ICSharpCode.Core.StringParser.Parse("${res:Hmi.Main.RecipeDataSetting.DataSetting}");
		}

		#endregion

		#region 方法

		/// <summary>
		/// Handles this page's own PropertyChanged events. It is subscribed in OnInitialize.
		/// </summary>
		private void RecipeDataSettingsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(CanNumericLimitView))
			{
				if (CanNumericLimitView)
				{
					// The editor is created and activated once. Later selections only swap its
					// Model.
					if (NumericLimitView == null)
					{
						NumericLimitView = _resolver.Resolve<NumericLimitViewModel>();
						NumericLimitView.CanBlink = false;
						ActivateItem(NumericLimitView);
					}
					// SelectedRecipeItem is non-null here, because UpdateCanNumericLimit sets
					// CanNumericLimitView true only when an item is selected.
					NumericLimitView.Model = SelectedRecipeItem.NumericLimit;

					NumericLimitView.NumericalLimit();
				}
			}

			// When this page becomes active and the data version is still 0, ShowAsyncButtons is
			// re-raised so the view re-reads it.
			if (e.PropertyName == nameof(IsActive))
			{
				//检查失效
				var res = Model.IsValid;
				var result = Model.IsSelfValid;

				if (Model.Data.Version == 0)
				{
					if (sender is RecipeDataSettingsViewModel tabitem)
					{
						if (tabitem.IsActive)
						{
							NotifyOfPropertyChange(() => ShowAsyncButtons);
						}
					}
				}
			}
		}

		#endregion

		#region 重写方法  

		/// <summary>
		/// Creates the recipe and language selectors from the model, as the neighbouring settings pages do, and joins
		/// them (and this page's own changes) to their handlers.
		/// </summary>
		protected override void OnInitialize()
		{
			base.OnInitialize();
			// Removing the handler before adding it keeps a repeated initialization from attaching
			// it twice.
			PropertyChanged -= RecipeDataSettingsViewModel_PropertyChanged;
			PropertyChanged += RecipeDataSettingsViewModel_PropertyChanged;

			DataSourceView = _resolver.Resolve<RecipeDataSourceSelectorViewModel>();
			// A null RecipeId becomes Guid.Empty. The selected id is set before the change handler
			// is attached, so this first assignment does not start the list rebuild.
			DataSourceView.SelectedRecipeId = Model?.RecipeId ?? Guid.Empty;
			DataSourceView.PropertyChanged += DataSourceView_PropertyChanged;
			ActivateItem(DataSourceView);

			LanguageSelectorView = _resolver.Resolve<LanguageSelectorViewModel>();
			LanguageSelectorView.LanguageConfigurationService = Model.LanguageConfigurationService;
			// As with the data source, the starting language is assigned before subscribing, so it
			// adds no localized entries.
			LanguageSelectorView.SelectedLanguageId = Model.RecipeCommonSetting.DisplayLanguage;
			LanguageSelectorView.PropertyChanged += LanguageSelectorView_PropertyChanged;
			ActivateItem(LanguageSelectorView);
		}

		protected override void OnViewLoaded(object view)
		{
			base.OnViewLoaded(view);

			UseLabel();

			// Re-runs the RecipeId rule once the view exists, so a missing recipe is shown as an
			// error straight away.
			Model?.CheckRule(RecipeSettingInfo.RecipeIdProperty);
		}

		/// <summary>
		/// Runs when the user picks a recipe. It stores the id, tells listeners that address
		/// lengths changed, and then rebuilds the item settings from the chosen formula.
		/// </summary>
		private void DataSourceView_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "SelectedRecipeId")
			{
				Model.RecipeId = DataSourceView.SelectedRecipeId;

				EventAggregator.Publish(new RecipeQueryAddressLengthChangedMessage { RecipeId = DataSourceView.SelectedRecipeId });
				EventAggregator.Publish(new RecipeHiddenAddressLengthChangedMessage { RecipeId = DataSourceView.SelectedRecipeId });

				// If there is no current project or no matching formula, the rebuild is skipped,
				// but RecipeId and the messages above have already been applied.
				var formula = HmiServices.ProjectService.CurrentProject?.Services.FormulaService.Formulas.FirstOrDefault(x => x.Id == DataSourceView.SelectedRecipeId);
				if (formula != null)
				{
					var mgmt = HmiServices.ProjectService.CurrentProject;
					// A fresh, empty list that is filled with one setting per formula data slot.
					var recipeItemSettingInfos = _resolver.Resolve<RecipeItemSettingInfoList>().Load
						(
							new RecipeItemSettingDataList(mgmt.Services.LanguageConfigurationService, Model.DisplayFormat),
							mgmt.Services.LanguageConfigurationService,
							mgmt.Services.TextLibraryService,
							mgmt.Services.DeviceService,
							mgmt.Services.AddressLabelService,
							1
						);

					int countOfLanguage = mgmt.Services.LanguageConfigurationService.Configurations.Count;
					foreach (var item in formula.DataProperty.FormulaDataInfos)
					{
						// Only the Constant part of each limit is carried into the new item
						// defaults.
						var maxLimit = new VariableDto
						{
							Constant = item.MaxLimit.Constant
						};

						var minLimit = new VariableDto
						{
							Constant = item.MinLimit.Constant
						};

						// A data group becomes one entry per member, with indices 1 to
						// GroupLength. For example, GroupLength 3 gives entries 1, 2 and 3. A
						// plain data entry gets index 0.
						if (item.IsDataGroup)
						{
							for (int i = 1; i <= item.GroupLength; i++)
							{
								recipeItemSettingInfos.Add(
									_resolver.Resolve<RecipeItemSettingInfo>().Load
									(
										new RecipeItemSettingData
										(
											RecipeItemSettingDto.Default(item.Id, item.Name, item.DataType.ToDto(), i, countOfLanguage, item.IntergerPlace, item.DecimalPlace, item.IsLeadZero, maxLimit, minLimit, true)
										),
										mgmt.Services.LanguageConfigurationService,
										mgmt.Services.TextLibraryService,
										mgmt.Services.DeviceService,
										mgmt.Services.AddressLabelService));
							}
						}
						else
						{
							recipeItemSettingInfos.Add(
								_resolver.Resolve<RecipeItemSettingInfo>().Load
								(
									new RecipeItemSettingData
									(
										RecipeItemSettingDto.Default(item.Id, item.Name, item.DataType.ToDto(), 0, countOfLanguage, item.IntergerPlace, item.DecimalPlace, item.IsLeadZero, maxLimit, minLimit, true)
									),
									mgmt.Services.LanguageConfigurationService,
									mgmt.Services.TextLibraryService,
									mgmt.Services.DeviceService,
									mgmt.Services.AddressLabelService));
						}
					}

					// With DisplayFormat 0, the freshly built list replaces the model's list
					// directly.
					if (Model.DisplayFormat == 0)
					{
						Model.RecipeItemSettingList = recipeItemSettingInfos;
					}
					else
					{
						//修改
						Model.DwCacheSetData = Model.RecipeItemSettingList.Data.Clone();
						Model.RecipeItemSettingList.Clear();

						var recipeItemSettingDatas = new RecipeItemSettingDataList(mgmt.Services.LanguageConfigurationService, Model.DisplayFormat);
						var mcRecipeItemSetting = recipeItemSettingDatas;
						var dataRecipeItemSetting = new RecipeItemSettingDataList(mgmt.Services.LanguageConfigurationService, Model.DisplayFormat);
						dataRecipeItemSetting.Clear();

						// For each entry of the new data list, the merge prefers a cached entry
						// with an empty Id and the same DataItemName. Otherwise it inserts the new
						// entry at the same position.
						for (int i = 0; i < mcRecipeItemSetting.Count; i++)
						{
							//数据信息
							var cacheRecipeItemSetting = Model.DwCacheSetData?.FirstOrDefault(x => x.Id == Guid.Empty && x.DataItemName == mcRecipeItemSetting[i].DataItemName);
							if (cacheRecipeItemSetting != null)
							{
								dataRecipeItemSetting.Add(cacheRecipeItemSetting);
							}
							else
							{
								dataRecipeItemSetting.Insert(i, mcRecipeItemSetting[i]);
							}
						}

						Model.RecipeItemSettingList = _resolver.Resolve<RecipeItemSettingInfoList>().Load
						(
							dataRecipeItemSetting,
							mgmt.Services.LanguageConfigurationService,
							mgmt.Services.TextLibraryService,
							mgmt.Services.DeviceService,
							mgmt.Services.AddressLabelService,
							1
						);
					}

					if (Model.DisplayFormat == 0)
					{
						// RecipeId is a nullable Guid. Its string form is parsed back to look up
						// the formula.
						var formulaInfo = HmiServices.ProjectService.CurrentProject.Services.FormulaService.GetFormula(Guid.Parse(Model.RecipeId.ToString())) as FormulaInfo;
						//配方名称
						if (formulaInfo?.FormulaDataInfo != null)
						{
							// When the formula does not define a recipe name, the row named after
							// the localized recipe-name label is removed from the list.
							if (!formulaInfo.FormulaDataInfo.IsSetRecipeName)
							{
								string recipeName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");

								//存在，则删除
								var recipeItemSettingInfo = Model.RecipeItemSettingList.FirstOrDefault(x => x.DataItemName == recipeName);
								if (recipeItemSettingInfo != null)
								{
									Model.RecipeItemSettingList.Remove(recipeItemSettingInfo);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Makes sure every item has a localized entry for the newly selected language before that
		/// language becomes the display language. This lets OnTextChanged find an entry for it.
		/// </summary>
		private void LanguageSelectorView_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(LanguageSelectorView.SelectedLanguageId))
			{
				var selectedLanguage = LanguageSelectorView.SelectedLanguageId;
				foreach (var item in Model.RecipeItemSettingList)
				{
					if (item.LocalizedLanguageList.All(t => t.LanguageId != selectedLanguage))
					{
						item.LocalizedLanguageList.Add(Torvoto.Infrastructure.IoC.Resolve<LocalizedLanguageInfo>()
							.Load(new LocalizedLanguageData(new LocalizedLanguageDto { LanguageId = selectedLanguage })));
					}
				}

				Model.RecipeCommonSetting.DisplayLanguage = selectedLanguage;
			}
		}

		/// <summary>
		/// Sets IsEdit on every item behind a wait dialog. Progress is i/count, so for 4 items it
		/// reports 0, 0.25, 0.5 and 0.75. An empty list skips the loop and never divides.
		/// </summary>
		public void EditAll(bool isChecked)
		{
			using (var mon = AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:Fs.ShowDialog.CheckAllMessage}")))
			{
				mon.Progress = 0;
				int nameCount = Model.RecipeItemSettingList.Count;
				for (int i = 0; i < Model.RecipeItemSettingList.Count; i++)
				{
					Model.RecipeItemSettingList[i].IsEdit = isChecked;
					mon.Progress = (double)i / nameCount;
				}
			}
		}

		public void OnTextChanged(string text, RecipeItemSettingInfo recipeItem)
		{
			var currentTextLanguage =
				recipeItem.LocalizedLanguageList.FirstOrDefault(
					t => t.LanguageId == Model.RecipeCommonSetting.DisplayLanguage);
			// Text is written only to the display language's entry. If no entry exists for that
			// language, the text is dropped.
			if (currentTextLanguage != null)
			{
				currentTextLanguage.Text = text;
			}

			var isLib = Model.RecipeCommonSetting.UseLabel;
			// Toggling and restoring UseLabel leaves its value unchanged. The pair only serves
			// whatever reacts to a change of that property.
			Model.RecipeCommonSetting.UseLabel = !Model.RecipeCommonSetting.UseLabel;
			Model.RecipeCommonSetting.UseLabel = isLib;
		}

		public void ChooseTitleFont()
		{
			var windowManager = _resolver.Resolve<IWindowManager>();
			var popupWinVM = _resolver.Resolve<FontEditorPopupViewModel>();

			var displayLanguage = Model.RecipeCommonSetting.DisplayLanguage;
			// A default font entry is added for the display language if it is missing, so the
			// First call below cannot throw.
			if (Model.RecipeCommonSetting.TitleFonts.All(t => t.LanguageId != displayLanguage))
			{
				Model.RecipeCommonSetting.TitleFonts.Add(
					_resolver.Resolve<LocalizedFontInfo>()
						.Load(new LocalizedFontData(new LocalizedFontDto { LanguageId = displayLanguage, Font = NewFontDto.Default() })));
			}
			// The popup edits the stored font object for that language.
			popupWinVM.Model = Model.RecipeCommonSetting.TitleFonts.First(t => t.LanguageId == displayLanguage).Font;

			windowManager.ShowDialog(popupWinVM, null, WindowManagerSettings.DefaultShowDialogSettings);
		}

		public void ChooseListFont()
		{
			var windowManager = _resolver.Resolve<IWindowManager>();
			var popupWinVM = _resolver.Resolve<FontEditorPopupViewModel>();
			// Same flow as the title font, but colour choice is turned off for list fonts.
			popupWinVM.CanChooseColor = false;
			var displayLanguage = Model.RecipeCommonSetting.DisplayLanguage;
			if (Model.RecipeCommonSetting.ListFonts.All(t => t.LanguageId != displayLanguage))
			{
				Model.RecipeCommonSetting.ListFonts.Add(
					_resolver.Resolve<LocalizedFontInfo>()
						.Load(new LocalizedFontData(new LocalizedFontDto { LanguageId = displayLanguage, Font = NewFontDto.Default() })));
			}
			popupWinVM.Model = Model.RecipeCommonSetting.ListFonts.First(t => t.LanguageId == displayLanguage).Font;

			windowManager.ShowDialog(popupWinVM, null, WindowManagerSettings.DefaultShowDialogSettings);
		}

		/// <summary>
		/// When the text is language-independent, both the selector and the model are forced to
		/// language 1. If the selector raises its change, the language handler also adds language-1
		/// entries.
		/// </summary>
		public void IsLanguageIndependent()
		{
			if (Model.RecipeCommonSetting.IsLanguageIndependent)
			{
				LanguageSelectorView.SelectedLanguageId = 1;
				Model.RecipeCommonSetting.DisplayLanguage = 1;
			}
		}

		public void ChooseTextLibItem(RecipeItemSettingInfo recipeItem)
		{
			// A cancelled or empty selection yields Guid.Empty, which clears the item's
			// description id.
			var textLibItemId = Model.TextLibraryService.SelectFromTextLibrary(recipeItem.TitleDescriptionId)?.Id
							  ?? Guid.Empty;

			// When the same id is chosen again, the rule is run explicitly, since assigning an
			// equal value may not re-check it.
			if (textLibItemId == recipeItem.TitleDescriptionId)
			{
				recipeItem.CheckRule(RecipeItemSettingInfo.TitleDescriptionIdProperty);
			}

			recipeItem.TitleDescriptionId = textLibItemId;
		}

		/// <summary>
		/// Re-validates the title description of every item in use. It runs on view load.
		/// </summary>
		public void UseLabel()
		{
			if (Model?.RecipeCommonSetting != null)
			{
				foreach (var item in Model.RecipeItemSettingList.Where(p => p.IsUse))
				{
					item.CheckRule(RecipeItemSettingInfo.TitleDescriptionIdProperty);
				}
			}
		}

		public void CheckAll(bool isChecked)
		{
			using (var mon = AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:Fs.ShowDialog.CheckAllMessage}")))
			{
				mon.Progress = 0;
				int nameCount = Model.RecipeItemSettingList.Count;
				for (int i = 0; i < Model.RecipeItemSettingList.Count; i++)
				{
					Model.RecipeItemSettingList[i].IsUse = isChecked;
					mon.Progress = (double)i / nameCount;
				}

				// Checking or unchecking every item can change whether the selected item allows
				// limit editing.
				UpdateCanNumericLimit();
			}
		}

		#endregion

		/// <summary>
		/// Handles navigation requests. A NumericLimit frame must be followed by an index frame.
		/// That item is selected first, so the editor gets created and bound before the rest of the
		/// path is handed to it. An AsyncButtons frame waits for the view to attach. Any other
		/// frame completes at once.
		/// </summary>
		public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
			var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
			if (locationFrame == RecipeSettingLocationTable.NumericLimit)
			{
				var index = locatingContext.Dequeue<IndexLocationFrame>().Index;
				SelectedRecipeItem = Model.RecipeItemSettingList[index];
				return NumericLimitView.Locate(locatingContext, token, errorCallback);
			}

			if (locationFrame == RecipeSettingLocationTable.AsyncButtons)
			{
				return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
			}

			return TaskExtensions.FromResult();
		}

		public void Handle(FormulaChangedByIdMessage message)
		{
			if (Model != null)
			{
				var recipeId = Model.RecipeId;
				// Only a change to this page's own formula refreshes the model and republishes the
				// query-address-length message.
				if (recipeId == message.Id)
				{
					if (Model.DisplayFormat == 0)
					{
						Model.RefreshNew();
					}
					EventAggregator.Publish(new RecipeQueryAddressLengthChangedMessage { RecipeId = message.Id });
				}
			}

			// Runs for every message, including ones about other formulas.
			UpdateCanNumericLimit();
		}

		public void OnSelectedItemChecked()
		{
			UpdateCanNumericLimit();
		}

		/// <summary>
		/// Copies the selected item's FontColor and ColumnSpacing to every item of the same data
		/// type, skipping the list's first entry. This applies only when the selected item has a
		/// real Id.
		/// </summary>
		public void AsyncSetting()
		{
			if (SelectedRecipeItem != null && SelectedRecipeItem.Id != Guid.Empty)
			{
				var selectedDataType = SelectedRecipeItem.DataType;
				foreach (var item in Model.RecipeItemSettingList.Skip(1))
				{
					if (item.DataType == selectedDataType)
					{
						item.FontColor = SelectedRecipeItem.FontColor;
						item.ColumnSpacing = SelectedRecipeItem.ColumnSpacing;
					}
				}
			}
		}

		/// <summary>
		/// Requires a non-empty recipe id and the user's confirmation. It keeps the returned
		/// formula and then refreshes the async buttons, whose visibility depends on the data
		/// version.
		/// </summary>
		public void AsyncRecipeSetting()
		{
			if (Model.RecipeId != null)
			{
				if (!Model.RecipeId.Value.IsEmpty()
					&& FenviDor.Services.Fs.MessageService.AskQuestion(ICSharpCode.Core.StringParser.Parse("${res:Recipe.DataConfig.RecipeDataSettingsView.AsyncRecipeSettingConfirm}"), ICSharpCode.Core.StringParser.Parse("${res:MessageBox_CaptionTip}")))
				{
					SaveFormulaInfo = Model.RefreshDataVersion(true);

					NotifyOfPropertyChange(() => ShowAsyncButtons);
				}
			}
		}

		/// <summary>
		/// Unlike AsyncRecipeSetting, this needs no confirmation and discards the returned value.
		/// It only refreshes the data version and the buttons' visibility.
		/// </summary>
		public void UseRecipeSetting()
		{
			Model.RefreshDataVersion(false);

			NotifyOfPropertyChange(() => ShowAsyncButtons);
		}
	}
}
