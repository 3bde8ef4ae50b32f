namespace FenviDor.Components.Parts.WindowSelectorPart
{
    using System.Linq;
	using System.Windows.Input;
	using Caliburn.Micro;
    using Csla;
	using Torvoto.Obdetor.Commons.Windows.Commands;
	using FenviDor.Components;
    using FenviDor.Components.Parts;
    using FenviDor.HMI;
    using FenviDor.Models.HMI;
    using FenviDor.View;

	/// <summary>
	/// 窗口选择设定ViewModel
	/// </summary>
	public class WindowSelectorCommonViewModel : ScreenBase<WindowSelectorCommonInfo>
	{/// <summary>
	 /// 窗口选择设定界面
	 /// </summary>
	 /// <param name="commonInfo">The common info.</param>
		public WindowSelectorCommonViewModel(WindowSelectorCommonInfo commonInfo)
		{

			this.Model = commonInfo;
			this.DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.WindowSelectorPart.WindowSelectorCommonViewModel.DisplayName}");

			this.HmiWindows = FenviDor.Components.DataSource.WindowsNumberCollection.Fetch();

			var languages = FenviDor.Components.DataSource.DisplayLanguageCollection
				.Fetch().Select(x => x.Key).ToArray();

			// A DisplayLanguage of 0 counts as unset and is replaced with the first available
			// language; an empty language list leaves it at 0.
			if (languages.Any() && this.Model.DisplayLanguage == 0)
				this.Model.DisplayLanguage = languages.First();
		}

		/// <summary>
		/// 窗口列表
		/// </summary>
		public DataSource.WindowsNumberCollection HmiWindows
		{
			get;
			set;
		}

		/// <summary>
		/// 创建视图
		/// </summary>
		/// <returns>The UI presentation for the model</returns>
		protected override object CreateView()
		{
			return new WindowSelectorCommonView();
		}

		private WindowSelectorTabItem selectedTabItem;

		/// <summary>
		/// Gets or sets the selected tab item.
		/// </summary>
		/// <value>The selected tab item.</value>
		public WindowSelectorTabItem SelectedTabItem
		{
			get { return this.selectedTabItem; }
			set
			{
				this.selectedTabItem = value;
				this.NotifyOfPropertyChange(() => this.SelectedTabItem);
			}
		}

		private ICommand chooseLabelCommand;

		/// <summary>
		/// Gets the choose label command.
		/// </summary>
		/// <value>The choose label command.</value>
		public ICommand ChooseLabelCommand
		{
			get { return this.chooseLabelCommand ?? (this.chooseLabelCommand = new DelegateCommand<WindowSelectorTabItem>(this.ChooseLabel)); }
		}

		private ICommand chooseFontCommand;

		/// <summary>
		/// Gets the choose font command.
		/// </summary>
		/// <value>The choose font command.</value>
		public ICommand ChooseFontCommand
		{
			get { return this.chooseFontCommand ?? (this.chooseFontCommand = new DelegateCommand<string>(this.ChooseFont)); }
		}

		private void ChooseLabel(WindowSelectorTabItem item)
		{
            // A null result means the user cancelled, and the item is left unchanged.
            TextItemInfo selectedGhost = TextLibService.OpenTextLibAndReturnUserSelected(null);
			if (selectedGhost != null)
			{
				// The value is reset to Empty first so that choosing the same text again still
				// changes the property and refreshes the title.
				item.TabTitleId = System.Guid.Empty;
				item.TabTitleId = selectedGhost.Id;
			}
		}

		/// <summary>
		/// Chooses the font.
		/// </summary>
		/// <param name="prop">The prop.</param>
		public void ChooseFont(string prop)
        {
            // prop must name a property of the model's runtime type that holds a
            // LocalizedFontCollection; any other name throws.
            LocalizedFontCollection collection = (LocalizedFontCollection)this.Model.GetType().GetProperty(prop).GetValue(this.Model, null);

            // First throws if the current display language has no default font.
            FontInfo defaultfont = FenviDor.Components.DataSource.LanguageDefaultFontCollection
                .Fetch().Where(x => x.Key == this.Model.DisplayLanguage).Select(x => x.Value).First();
            // The shared default font is centred before it is cloned into the collection.
            defaultfont.Alignment = Hmi.Font.FontAlignment.Center;

            LocalizedTitleFontItem item;
            // When the language has no entry yet, the item from GetItemByKey gets a clone of the
            // default font, so the dialog never edits the shared default.
            if (!collection.ContainsKey(this.Model.DisplayLanguage))
            {
                item = collection.GetItemByKey(this.Model.DisplayLanguage);
                item.Value = defaultfont.Clone();
            }
            else
            {
                item = collection.GetItemByKey(this.Model.DisplayLanguage);
            }

            var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            // The dialog edits item.Value in place; there is no result to copy back afterwards.
            var fsvm = new FontSettingViewModel(item.Value, false, true);
            windowManager.ShowDialog(fsvm);
        }

		private ICommand moveUpCommand;

		/// <summary>
		/// Gets the move up command.
		/// </summary>
		/// <value>The move up command.</value>
		public ICommand MoveUpCommand
		{
			get
			{
				return this.moveUpCommand ??
				       (this.moveUpCommand =
					       new DelegateCommand<WindowSelectorTabItem>(x =>
					       {
						       this.MoveUp(this.Model.TabItems, x);
						       // The moved item is selected again so the grid keeps it highlighted
						       // and the buttons re-evaluate for its new position.
						       this.SelectedTabItem = x;
					       }, x => x != null && this.CanMoveUp(this.Model.TabItems, x)));
			}
		}

		private ICommand moveDownCommand;

		/// <summary>
		/// Gets the move down command.
		/// </summary>
		/// <value>The move down command.</value>
		public ICommand MoveDownCommand
		{
			get
			{
				return this.moveDownCommand ??
				       (this.moveDownCommand =
					       new DelegateCommand<WindowSelectorTabItem>(x =>
					       {
						       this.MoveDown(this.Model.TabItems, x);
						       this.SelectedTabItem = x;
					       }, x => x != null && this.CanMoveDown(this.Model.TabItems, x)));
			}
		}

		/// <summary>
		/// Determines whether this instance [can move up] the specified alarm event items.
		/// </summary>
		/// <param name="alarmEventItems">The alarm event items.</param>
		/// <param name="alertAndEventItem">The alert and event item.</param>
		/// <returns></returns>
		bool CanMoveUp(WindowSelectorTabItemCollection alarmEventItems,
			WindowSelectorTabItem alertAndEventItem)
		{
			// An item not in the list has index -1 and cannot move up.
			return alarmEventItems.IndexOf(alertAndEventItem) > 0;
		}

		/// <summary>
		/// Moves up.
		/// </summary>
		/// <param name="alarmEventItems">The alarm event items.</param>
		/// <param name="alertAndEventItem">The alert and event item.</param>
		void MoveUp(WindowSelectorTabItemCollection alarmEventItems,
			WindowSelectorTabItem alertAndEventItem)
		{
			int index = alarmEventItems.IndexOf(alertAndEventItem);
			if (index <= 0)
				return;

			// Move reorders in place, so the collection raises a single move change and the item
			// is not removed and re-added.
			alarmEventItems.Move(index, index - 1);
		}

		/// <summary>
		/// Determines whether this instance [can move down] the specified alarm event items.
		/// </summary>
		/// <param name="alarmEventItems">The alarm event items.</param>
		/// <param name="alertAndEventItem">The alert and event item.</param>
		/// <returns></returns>
		bool CanMoveDown(WindowSelectorTabItemCollection alarmEventItems,
			WindowSelectorTabItem alertAndEventItem)
		{
			// An item not in the list has index -1 and cannot move down.
			int index = alarmEventItems.IndexOf(alertAndEventItem);
			return index >= 0 && index < alarmEventItems.Count - 1;
		}

		/// <summary>
		/// Moves down.
		/// </summary>
		/// <param name="alarmEventItems">The alarm event items.</param>
		/// <param name="alertAndEventItem">The alert and event item.</param>
		void MoveDown(WindowSelectorTabItemCollection alarmEventItems,
			WindowSelectorTabItem alertAndEventItem)
		{
			int index = alarmEventItems.IndexOf(alertAndEventItem);
			if (index < 0 || index >= alarmEventItems.Count - 1)
				return;

			alarmEventItems.Move(index, index + 1);
		}

		/// <summary>
		/// Gets the help context key.
		/// </summary>
		/// <value>The help context key.</value>
		public string HelpContextKey
		{
			// Fixed key that links this page to its help topic.
			get { return "WindowSelector"; }
		}
	}
}
