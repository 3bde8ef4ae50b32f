/*
 * Applies font, alignment and position edits to the text of a designer item, for whichever
 * language the subclass picks through GetLanguageIndex. SetTextContext stores the design item,
 * refresh target, text model and language configuration, and every later edit reads them back
 * through the getters, so it must run before any edit. Most edits go through RunTextOperation,
 * which surrounds the change with refresh edits in the current transaction and refreshes the text
 * and its size. Preview methods change only the current language's font and refresh directly, with
 * no transaction edits. Position edits switch the text model to per-item position settings before
 * writing to the current language's item.
 */
namespace TextFormatting.Operations
{
	using FenviDor.GraphicsDesigner.Presentation.Shapes;
	using FenviDor.Hmi.Components.Text;
	using FenviDor.Hmi.Configurations.Language;
	using FenviDor.Hmi.Font;
	using Services;
	using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
	using ICSharpCode.WpfDesign;
	using Reversible;
	using Torvoto.Annotations;
	using FenviDor.Components.Text;
	using FenviDor.GraphicsDesigner.Binders.Text;
	using FenviDor.GraphicsDesigner.Operations.Text;
	using FenviDor.Hmi.Window;
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Media;

	internal abstract class TextOperationHandlerBase : IHandleTextOperation
	{
		/// <summary>
		/// Backing state set once by SetTextContext and read by every edit; the designer item is
		/// also publicly readable through DesignItem.
		/// </summary>
		ICSharpCode.WpfDesign.DesignItem designItem;
		ITextRefreshable textRefreshable;
		ILanguageConfigurationService languageConfigurationService;
		IWritableTextModel textModel;

		/// <summary>
		/// Called by Initialize only after the item, the configuration service and both ids have
		/// passed their checks.
		/// </summary>
		protected abstract void ApplyTextOperation(DesignItem item, ILanguageConfigurationService configurationService, int languageId, int statusId);
		/// <summary>
		/// Chooses which language's model item the font and position helpers read or create; it is
		/// called again on each lookup rather than cached.
		/// </summary>
		protected abstract int GetLanguageIndex();
		public abstract bool CheckStatusId();
		public abstract bool UseFontStyle();

		public ICSharpCode.WpfDesign.DesignItem DesignItem
		{ [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return designItem; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] protected set { designItem = value; } }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected ITextRefreshable GetTextRefreshable() { return textRefreshable; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetTextRefreshable(ITextRefreshable value) { textRefreshable = value; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected ILanguageConfigurationService GetLanguageConfigService() { return languageConfigurationService; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetLanguageConfigService(ILanguageConfigurationService value) { languageConfigurationService = value; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected IWritableTextModel GetTextModel() { return textModel; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetTextModel(IWritableTextModel value) { textModel = value; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected void SetTextContext(DesignItem item, ITextRefreshable refreshable, [NotNull] IWritableTextModel textModel, ILanguageConfigurationService configurationService, int languageId, int statusId)
		{
			DesignItem = item;
			SetTextRefreshable(refreshable);
			SetLanguageConfigService(configurationService);
			SetTextModel(textModel);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Initialize(DesignItem item, ILanguageConfigurationService configurationService, int languageId, int statusId)
		{
			// Null arguments are rejected here, before any id check or subclass work runs.
			if (item == null) throw new ArgumentNullException("designItem");
			if (configurationService == null) throw new ArgumentNullException("languageConfigurationService");
			// Both ids go through their constraint checks before ApplyTextOperation, so subclasses
			// receive ids that have already been checked.
			LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");
			StatusIdConstraint.CheckStatusIdArgument(statusId, "statusId");
			ApplyTextOperation(item, configurationService, languageId, statusId);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetFontSize(double fontSize)
		{
			// With a single-selector adapter model this may be several fonts, and each one gets
			// its own pair of refresh edits and its own refresh; otherwise it is just the current
			// language's font.
			foreach (var font in GetWritableFonts())
			{
				// Each lambda captures its own local, so it writes to the font of that iteration.
				var item = font;
				RunTextOperation(() => item.FontSize = fontSize);
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void PreviewFontSize(double fontSize)
		{
			// Writes straight to the current language's font, creating its model item if missing,
			// and records nothing in the transaction.
			GetCurrentFont().FontSize = fontSize;
			GetTextRefreshable().RefreshText();
			GetTextRefreshable().RefreshSize();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetFontName(FontFamily fontFamily)
		{
			foreach (var font in GetWritableFonts())
			{
				var item = font;
				// Only the family's Source string is stored as the font name.
				RunTextOperation(() => item.FontName = fontFamily.Source);
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void PreviewFontName(FontFamily fontFamily)
		{
			GetCurrentFont().FontName = fontFamily.Source;
			GetTextRefreshable().RefreshText();
			GetTextRefreshable().RefreshSize();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetFontColor(Color color)
		{
			foreach (var font in GetWritableFonts())
			{
				// Unlike RunTextOperation, these edits and the refresh cover the text only and not
				// the size, so a color change never triggers a size refresh.
				AddPreRefreshEdit(true, false);
				// Stored as the Color's string form rather than as a Color value.
				font.FontColor = color.ToString();
				GetTextRefreshable().RefreshText();
				AddPostRefreshEdit(true, false);
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void PreviewFontColor(Color color)
		{
			// The color preview refreshes text only, matching the refresh flags SetFontColor
			// records.
			GetCurrentFont().FontColor = color.ToString();
			GetTextRefreshable().RefreshText();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetFontBold(bool isBold)
		{
			foreach (var font in GetWritableFonts())
			{
				var item = font;
				RunTextOperation(() => item.IsBold = isBold);
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetFontItalic(bool isItalic)
		{
			foreach (var font in GetWritableFonts())
			{
				var item = font;
				RunTextOperation(() => item.IsItalic = isItalic);
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetFontUnderline(bool isUnderline)
		{
			// Acts on the current language's font alone, even when the model is a single-selector
			// adapter that offers several fonts.
			RunTextOperation(() => GetCurrentFont().IsUnderline = isUnderline);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetTextAlignment(TextAlignment alignment)
		{
			foreach (var font in GetWritableFonts())
			{
				var item = font;
				RunTextOperation(() => item.Alignment = FontAlignmentExtension.FromTextAlignment(alignment));
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetFont(FontFamily fontFamily, double fontSize, Color color, bool isBold, bool isItalic, bool isUnderline, TextAlignment alignment)
		{
			// All seven properties are set inside one operation, so the transaction gets a single
			// pre and post refresh pair for the whole font.
			RunTextOperation(() =>
			{
				var font = GetCurrentFont();
				font.FontName = fontFamily.Source;
				font.FontSize = fontSize;
				font.FontColor = color.ToString();
				font.IsBold = isBold;
				font.IsItalic = isItalic;
				font.IsUnderline = isUnderline;
				// The WPF TextAlignment is converted through FontAlignmentExtension before being
				// stored on the font.
				font.Alignment = FontAlignmentExtension.FromTextAlignment(alignment);
			});
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void AlignBottom() { RunTextOperation(AlignBottomCore); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void AlignHorizontalCenter() { RunTextOperation(AlignHorizontalCenterCore); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void AlignLeft() { RunTextOperation(AlignLeftCore); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void AlignRight() { RunTextOperation(AlignRightCore); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void AlignTop() { RunTextOperation(AlignTopCore); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void AlignVerticalCenter() { RunTextOperation(AlignVerticalCenterCore); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void MoveCenter() { RunTextOperation(MoveCenterCore); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void MoveDown() { RunTextOperation(MoveDownCore); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void MoveUp() { RunTextOperation(MoveUpCore); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void MoveLeft() { RunTextOperation(MoveLeftCore); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void MoveRight() { RunTextOperation(MoveRightCore); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private IWritableFont GetCurrentFont()
		{
			// Example: if the index is 2 and the model has no item for it, an item is added for
			// the language that the configuration service lists at index 2, and that new item's
			// font is returned.
			var languageIndex = GetLanguageIndex();
			// The object cast lets both branches of the ?? share one type; the result is then cast
			// to IWritableTextModelItem.
			var item = (object)GetTextModel().TryGetTextModelItem(languageIndex) ?? GetTextModel().AddItem(GetLanguageConfigService().Languages.GetValue(languageIndex));
			return ((IWritableTextModelItem)item).Font;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private List<IWritableFont> GetWritableFonts()
		{
			try
			{
				var fonts = new List<IWritableFont>();
				GetLanguageIndex();
				// A single-selector adapter supplies its own list of fonts; any other model
				// contributes only the current language's font.
				var adapter = GetTextModel() as SingleSelectorWritableTextModelAdapter;
				if (adapter != null)
					fonts = adapter.GetTrySetTextModelItem();
				else
				{
					var font = GetCurrentFont();
					fonts.Add(font);
				}
				return fonts;
			}
			catch (Exception)
			{
				return null;
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private IWritableTextPosition GetCurrentPosition()
		{
			// When per-item position settings are off, the text model itself acts as the position,
			// so position edits apply to all languages at once.
			if (!GetTextModel().UsePositionSettingsOfItem)
				return GetTextModel();
			var languageIndex = GetLanguageIndex();
			// Same lookup as GetCurrentFont: the current language's item is created if it does not
			// exist yet, and it is returned as a position.
			var item = (object)GetTextModel().TryGetTextModelItem(languageIndex) ?? GetTextModel().AddItem(GetLanguageConfigService().Languages.GetValue(languageIndex));
			return (IWritableTextPosition)item;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AddPreRefreshEdit(bool refreshText = true, bool refreshSize = true) { if (Transaction.Current != null) Transaction.Current.AddEdit(new RefreshTextEdit(DesignItem, true, refreshText, refreshSize)); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AddPostRefreshEdit(bool refreshText = true, bool refreshSize = true) { if (Transaction.Current != null) Transaction.Current.AddEdit(new RefreshTextEdit(DesignItem, false, refreshText, refreshSize)); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RunTextOperation(Action operation)
		{
			AddPreRefreshEdit();
			operation();
			GetTextRefreshable().RefreshText();
			GetTextRefreshable().RefreshSize();
			AddPostRefreshEdit();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AlignBottomCore()
		{
			// Turning per-item positions on first makes GetCurrentPosition return the language's
			// item rather than the shared model; every Core method below begins this way.
			GetTextModel().UsePositionSettingsOfItem = true;
			var position = GetCurrentPosition();
			position.VerticalAlignment = VerticalAlignment.Bottom;
			// A vertical alignment zeroes the top and bottom margins and keeps the left and right
			// ones; for example, a margin of (5,8,5,3) becomes (5,0,5,0).
			position.Margin = new Thickness(position.Margin.Left, 0, position.Margin.Right, 0);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AlignHorizontalCenterCore()
		{
			GetTextModel().UsePositionSettingsOfItem = true;
			var position = GetCurrentPosition();
			position.HorizontalAlignment = HorizontalAlignment.Center;
			// A horizontal alignment does the reverse: left and right become 0 while top and
			// bottom are kept.
			position.Margin = new Thickness(0, position.Margin.Top, 0, position.Margin.Bottom);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AlignLeftCore()
		{
			GetTextModel().UsePositionSettingsOfItem = true;
			var position = GetCurrentPosition();
			position.HorizontalAlignment = HorizontalAlignment.Left;
			position.Margin = new Thickness(0, position.Margin.Top, 0, position.Margin.Bottom);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AlignRightCore()
		{
			GetTextModel().UsePositionSettingsOfItem = true;
			var position = GetCurrentPosition();
			position.HorizontalAlignment = HorizontalAlignment.Right;
			position.Margin = new Thickness(0, position.Margin.Top, 0, position.Margin.Bottom);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AlignTopCore()
		{
			GetTextModel().UsePositionSettingsOfItem = true;
			var position = GetCurrentPosition();
			position.VerticalAlignment = VerticalAlignment.Top;
			position.Margin = new Thickness(position.Margin.Left, 0, position.Margin.Right, 0);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AlignVerticalCenterCore()
		{
			GetTextModel().UsePositionSettingsOfItem = true;
			var position = GetCurrentPosition();
			position.VerticalAlignment = VerticalAlignment.Center;
			position.Margin = new Thickness(position.Margin.Left, 0, position.Margin.Right, 0);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void MoveCenterCore()
		{
			GetTextModel().UsePositionSettingsOfItem = true;
			var b = GetCurrentPosition();
			b.HorizontalAlignment = HorizontalAlignment.Center;
			b.VerticalAlignment = VerticalAlignment.Center;
			// Centering on both axes resets all four margins to zero.
			b.Margin = new Thickness();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void MoveDownCore()
		{
			GetTextModel().UsePositionSettingsOfItem = true;
			// Each text block of the design item is measured from its live layout values, that is,
			// its current vertical alignment, margin and actual height, together with the view's
			// actual height.
			foreach (TextBlock textBlock in TextBlockHelper.CollectTextBlocksOf(DesignItem))
			{
				var view = (FrameworkElement)DesignItem.View;
				// The helper result's Item1 becomes the new margin and Item2 the new vertical
				// alignment.
				var result = TextBlockHelper.NudgeVerticalMargin(textBlock.VerticalAlignment, textBlock.Margin, textBlock.ActualHeight, view.ActualHeight);
				// Every iteration writes to the same language position, so with several text
				// blocks the values from the last block collected remain.
				var position = GetCurrentPosition();
				position.VerticalAlignment = result.Item2;
				position.Margin = result.Item1;
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void MoveUpCore()
		{
			GetTextModel().UsePositionSettingsOfItem = true;
			foreach (TextBlock textBlock in TextBlockHelper.CollectTextBlocksOf(DesignItem))
			{
				var view = (FrameworkElement)DesignItem.View;
				// Same flow as MoveDownCore, but it calls NudgeVerticalMarginBack with the same
				// inputs.
				var result = TextBlockHelper.NudgeVerticalMarginBack(textBlock.VerticalAlignment, textBlock.Margin, textBlock.ActualHeight, view.ActualHeight);
				var position = GetCurrentPosition();
				position.VerticalAlignment = result.Item2;
				position.Margin = result.Item1;
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void MoveLeftCore()
		{
			GetTextModel().UsePositionSettingsOfItem = true;
			foreach (TextBlock textBlock in TextBlockHelper.CollectTextBlocksOf(DesignItem))
			{
				var view = (FrameworkElement)DesignItem.View;
				// Horizontal counterpart: it uses the text block's horizontal alignment and actual
				// width and the view's actual width, then stores the resulting alignment and
				// margin.
				var result = TextBlockHelper.NudgeHorizontalMargin(textBlock.HorizontalAlignment, textBlock.Margin, textBlock.ActualWidth, view.ActualWidth);
				var position = GetCurrentPosition();
				position.HorizontalAlignment = result.Item2;
				position.Margin = result.Item1;
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void MoveRightCore()
		{
			GetTextModel().UsePositionSettingsOfItem = true;
			foreach (TextBlock textBlock in TextBlockHelper.CollectTextBlocksOf(DesignItem))
			{
				var view = (FrameworkElement)DesignItem.View;
				// Same as MoveLeftCore, but it calls NudgeHorizontalMarginBack; the result again
				// overwrites the single per-language position on each pass.
				var result = TextBlockHelper.NudgeHorizontalMarginBack(textBlock.HorizontalAlignment, textBlock.Margin, textBlock.ActualWidth, view.ActualWidth);
				var position = GetCurrentPosition();
				position.HorizontalAlignment = result.Item2;
				position.Margin = result.Item1;
			}
		}
	}
}
