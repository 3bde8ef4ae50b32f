/*
 * Holds the settings edited in the public-property dialog of the graphics designer and supplies
 * that dialog's view. CreateView sets the window title from a localized resource and returns the
 * view instance. Each setting is a backing field behind one of two kinds of accessor: public
 * pass-through properties, or private Get/Set method pairs. All of these accessors read or assign
 * the field directly, so they do no validation and raise no change notification. Shared font data
 * sits in static fields, so every instance sees the same data.
 */
namespace FenviDor.GraphicsDesigner.PublicProperty
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using Torvoto.Controls;
    using FenviDor.GraphicsDesign;
    using FenviDor.Hmi.Components.Parts.DisplaySettingsWithoutPosition;
    using FenviDor.View;
    using Torvoto.Obdetor.Commons.Collections;
    using ContinuousLinq;
    using ICSharpCode.SharpDevelop;

	public partial class PublicPropertyViewModel : DialogScreenBase<PublicPropertyInfo>
	{
		/// <summary>
		/// Backing fields for the four public visibility properties. Each starts as null until a
		/// caller assigns it.
		/// </summary>
		private string fontLibraryVisibilityValue;
		private string fontVisibilityValue;
		private string positionVisibilityValue;
		private string displaySetVisibilityValue;
		/// <summary>
		/// The four grid lists hold only the reference they are handed. Nothing here allocates
		/// them, so they stay null until their setter runs.
		/// </summary>
		private List<double> columnWidths;
		private List<double> rowHeights;
		private List<double> gridXPositions;
		private List<double> gridYPositions;
		private double dmodelMinWidthValue;
		private double dmodelMaxWidthValue;
		private double dmodelMinHeightValue;
		private double dmodelMaxHeightValue;
		private int panelCount;
		private int panelOffset;
		private int panelSpacing;
		private string fontFamilyName;
		private int fontWeight;
		private string fontStyleName;
		private int lineWidth;
		private int lineStyleIndex;
		private int colorIndex;
		private int opacityLevel;
		private int alignmentMode;
		private string titleText;
		private int gridColumnCount;
		private int gridRowCount;
		private int snapStep;
		private double zoomFactor;
		private int rotationSteps;
		private double scaleX;
		private int displayMode;
		private double offsetX;
		private int precision;
		private double tolerance;
		/// <summary>
		/// Keeps whatever sequence the caller supplies, without copying it. A deferred LINQ query
		/// stored here is re-run each time it is enumerated.
		/// </summary>
		private IEnumerable<IGraphic> selectedGraphics;
		private string errorMessage;
		private string captionText;
		private bool fontIsEnabled;
		private bool disCondEnabled;
		/// <summary>
		/// Set to null at construction. Nothing in this class creates the collection.
		/// </summary>
		private ReadOnlyContinuousCollection<string> availableFontNames;
		private string displayTextValue;
		private bool isLocked;
		private ObservableDictionary<string, string> fontsByName;
		private ObservableCollection<string> fontSizeItems;
		private ObservableDictionary<int, string> fontBoldItems;
		private ObservableDictionary<int, string> fontItalicItems;
		private ObservableDictionary<int, string> fontAlignItems;
		/// <summary>
		/// Resolved from the IoC container by a field initializer, so the lookup runs each time an
		/// instance is created, before any constructor body. Whether the instance is shared depends
		/// on how the container registers the type.
		/// </summary>
		private DisplaySettingsWithoutPositionViewModel displaySettingsViewModel = Torvoto.Infrastructure.IoC.Resolve<DisplaySettingsWithoutPositionViewModel>();
		private bool aCheck = true;

		/// <summary>
		/// 字体
		/// </summary>
		private static Dictionary<string, string> fontFamilyMap;

		/// <summary>
		/// Static, so one list is shared by every instance of the view model and lives for the life
		/// of the type. It starts empty.
		/// </summary>
		private static List<FontFamily> FontFamilies = new List<FontFamily>();

		private IList<ColorItem> availableColors;

		/// <summary>
		/// Sets DisplayName before building the view, so the title is ready when the view is
		/// constructed. The parser replaces the ${res:...} tag with the resource text for that key.
		/// </summary>
		protected override object CreateView()
		{
			this.DisplayName = SD.StringParser.Parse("${res:FenviDor.public.property_do_up}");
			return new PublicPropertyView();
		}

		/// <summary>
		/// Setting this property only stores the string. A bound view is not told about the change,
		/// so it has to read the value again to see it.
		/// </summary>
		public string FontLibraryVisibility
		{
			get { return fontLibraryVisibilityValue; }
			set { fontLibraryVisibilityValue = value; }
		}

		public string FontVisibility
		{
			get { return fontVisibilityValue; }
			set { fontVisibilityValue = value; }
		}

		public string PositionVisibility
		{
			get { return positionVisibilityValue; }
			set { positionVisibilityValue = value; }
		}

		public string DisplaySetVisibility
		{
			get { return displaySetVisibilityValue; }
			set { displaySetVisibilityValue = value; }
		}

		/// <summary>
		/// Returns the stored list itself, not a copy. Changes made through the returned list are
		/// therefore seen by every later caller.
		/// </summary>
		private List<double> GetColumnWidths()
		{
			return columnWidths;
		}

		private void SetColumnWidths(List<double> value)
		{
			columnWidths = value;
		}

		private List<double> GetRowHeights()
		{
			return rowHeights;
		}

		private void SetRowHeights(List<double> value)
		{
			rowHeights = value;
		}

		private List<double> GetGridXPositions()
		{
			return gridXPositions;
		}

		private void SetGridXPositions(List<double> value)
		{
			gridXPositions = value;
		}

		private List<double> GetGridYPositions()
		{
			return gridYPositions;
		}

		private void SetGridYPositions(List<double> value)
		{
			gridYPositions = value;
		}

		/// <summary>
		/// The four size bounds are stored exactly as given. Nothing clamps them or checks the
		/// minimum against the maximum.
		/// </summary>
		public double DmodelMinWidth
		{
			get { return dmodelMinWidthValue; }
			set { dmodelMinWidthValue = value; }
		}

		public double DmodelMaxWidth
		{
			get { return dmodelMaxWidthValue; }
			set { dmodelMaxWidthValue = value; }
		}

		public double DmodelMinHeight
		{
			get { return dmodelMinHeightValue; }
			set { dmodelMinHeightValue = value; }
		}

		public double DmodelMaxHeight
		{
			get { return dmodelMaxHeightValue; }
			set { dmodelMaxHeightValue = value; }
		}

		/// <summary>
		/// Private Get/Set pairs like this one can be called only from inside the class. Each one
		/// reads or assigns its field with no range check, so zero and negative values pass through
		/// unchanged.
		/// </summary>
		private int GetPanelCount()
		{
			return panelCount;
		}

		private void SetPanelCount(int value)
		{
			panelCount = value;
		}

		private int GetPanelOffset()
		{
			return panelOffset;
		}

		private void SetPanelOffset(int value)
		{
			panelOffset = value;
		}

		private int GetPanelSpacing()
		{
			return panelSpacing;
		}

		private void SetPanelSpacing(int value)
		{
			panelSpacing = value;
		}

		/// <summary>
		/// Strings are stored as given, including null or empty.
		/// </summary>
		private string GetFontFamilyName()
		{
			return fontFamilyName;
		}

		private void SetFontFamilyName(string value)
		{
			fontFamilyName = value;
		}

		private int GetFontWeight()
		{
			return fontWeight;
		}

		private void SetFontWeight(int value)
		{
			fontWeight = value;
		}

		private string GetFontStyleName()
		{
			return fontStyleName;
		}

		private void SetFontStyleName(string value)
		{
			fontStyleName = value;
		}

		private int GetLineWidth()
		{
			return lineWidth;
		}

		private void SetLineWidth(int value)
		{
			lineWidth = value;
		}

		private int GetLineStyleIndex()
		{
			return lineStyleIndex;
		}

		private void SetLineStyleIndex(int value)
		{
			lineStyleIndex = value;
		}

		private int GetColorIndex()
		{
			return colorIndex;
		}

		private void SetColorIndex(int value)
		{
			colorIndex = value;
		}

		private int GetOpacityLevel()
		{
			return opacityLevel;
		}

		private void SetOpacityLevel(int value)
		{
			opacityLevel = value;
		}

		private int GetAlignmentMode()
		{
			return alignmentMode;
		}

		private void SetAlignmentMode(int value)
		{
			alignmentMode = value;
		}

		private string GetTitleText()
		{
			return titleText;
		}

		private void SetTitleText(string value)
		{
			titleText = value;
		}

		private int GetGridColumnCount()
		{
			return gridColumnCount;
		}

		private void SetGridColumnCount(int value)
		{
			gridColumnCount = value;
		}

		private int GetGridRowCount()
		{
			return gridRowCount;
		}

		private void SetGridRowCount(int value)
		{
			gridRowCount = value;
		}

		private int GetSnapStep()
		{
			return snapStep;
		}

		private void SetSnapStep(int value)
		{
			snapStep = value;
		}

		/// <summary>
		/// Doubles are stored unchanged, so NaN or infinity passes through as given.
		/// </summary>
		private double GetZoomFactor()
		{
			return zoomFactor;
		}

		private void SetZoomFactor(double value)
		{
			zoomFactor = value;
		}

		private int GetRotationSteps()
		{
			return rotationSteps;
		}

		private void SetRotationSteps(int value)
		{
			rotationSteps = value;
		}

		private double GetScaleX()
		{
			return scaleX;
		}

		private void SetScaleX(double value)
		{
			scaleX = value;
		}

		/// <summary>
		/// The integer is kept as given. Nothing in this code maps it to a named mode.
		/// </summary>
		private int GetDisplayMode()
		{
			return displayMode;
		}

		private void SetDisplayMode(int value)
		{
			displayMode = value;
		}

		private double GetOffsetX()
		{
			return offsetX;
		}

		private void SetOffsetX(double value)
		{
			offsetX = value;
		}

		private int GetPrecision()
		{
			return precision;
		}

		private void SetPrecision(int value)
		{
			precision = value;
		}

		private double GetTolerance()
		{
			return tolerance;
		}

		private void SetTolerance(double value)
		{
			tolerance = value;
		}

		/// <summary>
		/// Hands back the same enumerable reference that SetSelectedGraphics stored, or null if the
		/// setter has not been called.
		/// </summary>
		private IEnumerable<IGraphic> GetSelectedGraphics()
		{
			return selectedGraphics;
		}

		private void SetSelectedGraphics(IEnumerable<IGraphic> value)
		{
			selectedGraphics = value;
		}
	}
}
