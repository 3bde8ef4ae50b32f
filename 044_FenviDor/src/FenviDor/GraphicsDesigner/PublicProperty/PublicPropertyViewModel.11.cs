/*
 * Holds the state of a property dialog for graphics as one part of a partial view-model derived
 * from DialogScreenBase<PublicPropertyInfo>. CreateView sets the window's display name and then
 * builds the view. The other members each read or write a single backing field, with no checks,
 * conversion or change notification of their own. Four public string properties carry visibility
 * text and four public doubles carry width and height bounds, while private Get/Set pairs give the
 * rest of the class access to layout, font and selection values. All state is per instance except
 * the font lookup and font family list, which are static and so shared by every dialog.
 */
namespace FenviDor.GraphicsDesigner.PublicProperty
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Windows;
    using Caliburn.Micro;
    using ContinuousLinq;
    using Torvoto.Controls;
    using Torvoto.Obdetor.Commons.Collections;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner.Presentation;
    using FenviDor.Hmi.Components.Parts.DisplaySettingsWithoutPosition;
    using FenviDor.View;


    /// <summary>
    /// Description of PublicPropertyViewModel.
    /// </summary>
    public partial class PublicPropertyViewModel : DialogScreenBase<PublicPropertyInfo>
    {
        /// <summary>
        /// The four visibility values are kept as strings, not as a visibility enum, and whatever
        /// text a caller sets is handed back unchanged.
        /// </summary>
        private string                                          fontLibraryVisibilityText;
        private string                                          fontVisibilityText;
        private string                                          positionVisibilityText;
        private string                                          displaySetVisibilityText;
        /// <summary>
        /// These fields keep the caller's list reference rather than a copy, so later changes to
        /// that list show up here; a null assignment stays null.
        /// </summary>
        private List<double>                                    minWidthList;
        private List<double>                                    maxWidthList;
        private List<double>                                    minHeightList;
        private List<double>                                    maxHeightList;
        /// <summary>
        /// Each Dmodel bound is a single double kept apart from the lists above, and nothing ties a
        /// minimum to its maximum, so a minimum larger than its maximum is stored as given.
        /// </summary>
        private double                                          dmodelMinWidthValue;
        private double                                          dmodelMaxWidthValue;
        private double                                          dmodelMinHeightValue;
        private double                                          dmodelMaxHeightValue;
        private int                                             sortOrder;
        private int                                             maxRows;
        private int                                             maxColumns;
        private string                                          titleText;
        /// <summary>
        /// The selected index and the selected name are separate fields, and setting one never
        /// updates the other, so the two can disagree.
        /// </summary>
        private int                                             selectedIndex;
        private string                                          selectedName;
        private int                                             spacing;
        private int                                             offsetX;
        private int                                             offsetY;
        private int                                             zoomLevel;
        private int                                             rotationAngle;
        private string                                          fontFamilyName;
        private int                                             lineWidth;
        private int                                             fillMode;
        private int                                             strokeStyle;
        private double                                          scaleFactor;
        private int                                             columnCount;
        private double                                          opacityValue;
        private int                                             depthLevel;
        private double                                          marginValue;
        private int                                             tabIndex;
        private double                                          dpiValue;
        /// <summary>
        /// The selection is kept as the IEnumerable it was given and is not materialized, so each
        /// enumeration walks the source again and sees its contents at that moment.
        /// </summary>
        private IEnumerable<IGraphic>                           selectedGraphics;
        private string                                          errorMessageText;
        private string                                          errorVisibilityText;
        private bool                                            fontEnabledFlag;
        private bool                                            disCondEnabledFlag;
        private ReadOnlyContinuousCollection<string>            fontNames;
        private string                                          colorText;
        private bool                                            isEnabled;
        /// <summary>
        /// The font tables map strings to strings, while the bold, incline and align tables are
        /// keyed by int.
        /// </summary>
        private ObservableDictionary<string, string>            fonts;
        private ObservableCollection<string>                    fontSizes;
        private ObservableDictionary<int, string>               fontBold;
        private ObservableDictionary<int, string>               fontIncline;
        private ObservableDictionary<int, string>               fontAlign;
        private DisplaySettingsWithoutPositionViewModel         displaySettingsModel;
        private bool                                            isLoaded;
        /// <summary>
        /// These two fields are static, so every instance of the dialog shares the same font lookup
        /// and font family list, and a change made through one instance is seen by all of them.
        /// </summary>
        private static Dictionary<string, string>               fontLookup;
        private static List<FontFamily>                         FontFamilies;
        private IList<ColorItem>                                availableColors;

        #region CreateView

        /// <summary>
        /// The attribute keeps the JIT from inlining this method, so it always runs as its own
        /// call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override Object CreateView()
        {
            // The display name is set before the view is created, so the title is already in place
            // when the view is returned; the "${res:...}" text goes through the string parser
            // instead of being shown literally.
            SetDisplayName(this, ParseString(GetStringParser(), "${res:FenviDor.public.property_do_up}"));
            // Each call builds a new view, because nothing here caches or reuses an earlier
            // instance.
            return new PublicPropertyView();
        }

        #endregion

        /// <summary>
        /// Like the other plain properties in this part, the setter raises no change event itself,
        /// so a bound view sees a new value only if something else signals the change.
        /// </summary>
        public string FontLibraryVisibility
        {
            get { return fontLibraryVisibilityText; }
            set { fontLibraryVisibilityText = value; }
        }

        public string FontVisibility
        {
            get { return fontVisibilityText; }
            set { fontVisibilityText = value; }
        }

        public string PositionVisibility
        {
            get { return positionVisibilityText; }
            set { positionVisibilityText = value; }
        }

        public string DisplaySetVisibility
        {
            get { return displaySetVisibilityText; }
            set { displaySetVisibilityText = value; }
        }

        /// <summary>
        /// Each private Get/Set pair in this part reads or replaces exactly one field, with no
        /// validation and no side effects.
        /// </summary>
        private List<double> GetMinWidthList()
        {
            return minWidthList;
        }

        private void SetMinWidthList(List<double> value)
        {
            minWidthList = value;
        }

        private List<double> GetMaxWidthList()
        {
            return maxWidthList;
        }

        private void SetMaxWidthList(List<double> value)
        {
            maxWidthList = value;
        }

        private List<double> GetMinHeightList()
        {
            return minHeightList;
        }

        private void SetMinHeightList(List<double> value)
        {
            minHeightList = value;
        }

        private List<double> GetMaxHeightList()
        {
            return maxHeightList;
        }

        private void SetMaxHeightList(List<double> value)
        {
            maxHeightList = value;
        }

        /// <summary>
        /// The getter returns the last stored double unchanged, and a NaN or infinity is kept as it
        /// is.
        /// </summary>
        public Double DmodelMinWidth
        {
            get { return dmodelMinWidthValue; }
            set { dmodelMinWidthValue = value; }
        }

        public Double DmodelMaxWidth
        {
            get { return dmodelMaxWidthValue; }
            set { dmodelMaxWidthValue = value; }
        }

        public Double DmodelMinHeight
        {
            get { return dmodelMinHeightValue; }
            set { dmodelMinHeightValue = value; }
        }

        public Double DmodelMaxHeight
        {
            get { return dmodelMaxHeightValue; }
            set { dmodelMaxHeightValue = value; }
        }

        private int GetSortOrder()
        {
            return sortOrder;
        }

        private void SetSortOrder(int value)
        {
            sortOrder = value;
        }

        /// <summary>
        /// No range is enforced on the row and column limits, so zero or negative counts are stored
        /// exactly as given.
        /// </summary>
        private int GetMaxRows()
        {
            return maxRows;
        }

        private void SetMaxRows(int value)
        {
            maxRows = value;
        }

        private int GetMaxColumns()
        {
            return maxColumns;
        }

        private void SetMaxColumns(int value)
        {
            maxColumns = value;
        }

        private string GetTitleText()
        {
            return titleText;
        }

        private void SetTitleText(string value)
        {
            titleText = value;
        }

        /// <summary>
        /// A value of -1 or any other out-of-range index is accepted here, because no bounds check
        /// is made against a list.
        /// </summary>
        private int GetSelectedIndex()
        {
            return selectedIndex;
        }

        private void SetSelectedIndex(int value)
        {
            selectedIndex = value;
        }

        private string GetSelectedName()
        {
            return selectedName;
        }

        private void SetSelectedName(string value)
        {
            selectedName = value;
        }

        /// <summary>
        /// Spacing and the two offsets are plain ints, so any sign is kept and no unit conversion
        /// is applied.
        /// </summary>
        private int GetSpacing()
        {
            return spacing;
        }

        private void SetSpacing(int value)
        {
            spacing = value;
        }

        private int GetOffsetX()
        {
            return offsetX;
        }

        private void SetOffsetX(int value)
        {
            offsetX = value;
        }

        private int GetOffsetY()
        {
            return offsetY;
        }

        private void SetOffsetY(int value)
        {
            offsetY = value;
        }

        /// <summary>
        /// The zoom level and rotation angle are stored as raw ints, and an angle such as 450 is
        /// not wrapped into a 0–359 range.
        /// </summary>
        private int GetZoomLevel()
        {
            return zoomLevel;
        }

        private void SetZoomLevel(int value)
        {
            zoomLevel = value;
        }

        private int GetRotationAngle()
        {
            return rotationAngle;
        }

        private void SetRotationAngle(int value)
        {
            rotationAngle = value;
        }

        /// <summary>
        /// The family name is a plain string and is not checked against FontFamilies or the font
        /// lookup, so an unknown or null name is stored as given.
        /// </summary>
        private string GetFontFamilyName()
        {
            return fontFamilyName;
        }

        private void SetFontFamilyName(string value)
        {
            fontFamilyName = value;
        }

        private int GetLineWidth()
        {
            return lineWidth;
        }

        private void SetLineWidth(int value)
        {
            lineWidth = value;
        }

        /// <summary>
        /// Fill mode and stroke style are bare ints rather than enums, so the meaning of each
        /// number depends on the code that reads them.
        /// </summary>
        private int GetFillMode()
        {
            return fillMode;
        }

        private void SetFillMode(int value)
        {
            fillMode = value;
        }

        private int GetStrokeStyle()
        {
            return strokeStyle;
        }

        private void SetStrokeStyle(int value)
        {
            strokeStyle = value;
        }

        /// <summary>
        /// The scale factor, opacity, margin and dpi are doubles without clamping, so an opacity of
        /// 1.5 or a scale of zero is stored as given.
        /// </summary>
        private double GetScaleFactor()
        {
            return scaleFactor;
        }

        private void SetScaleFactor(double value)
        {
            scaleFactor = value;
        }

        private int GetColumnCount()
        {
            return columnCount;
        }

        private void SetColumnCount(int value)
        {
            columnCount = value;
        }

        private double GetOpacityValue()
        {
            return opacityValue;
        }

        private void SetOpacityValue(double value)
        {
            opacityValue = value;
        }

        private int GetDepthLevel()
        {
            return depthLevel;
        }

        private void SetDepthLevel(int value)
        {
            depthLevel = value;
        }

        private double GetMarginValue()
        {
            return marginValue;
        }

        private void SetMarginValue(double value)
        {
            marginValue = value;
        }

        private int GetTabIndex()
        {
            return tabIndex;
        }

        private void SetTabIndex(int value)
        {
            tabIndex = value;
        }

        private double GetDpiValue()
        {
            return dpiValue;
        }

        private void SetDpiValue(double value)
        {
            dpiValue = value;
        }

        /// <summary>
        /// The getter returns the stored reference itself, so a caller that enumerates it sees the
        /// same sequence the setter received.
        /// </summary>
        private IEnumerable<IGraphic> GetSelectedGraphics()
        {
            return selectedGraphics;
        }

        /// <summary>
        /// Assigning a new sequence replaces the previous one completely; the old and new
        /// selections are not merged.
        /// </summary>
        private void SetSelectedGraphics(IEnumerable<IGraphic> value)
        {
            selectedGraphics = value;
        }
    }
}
