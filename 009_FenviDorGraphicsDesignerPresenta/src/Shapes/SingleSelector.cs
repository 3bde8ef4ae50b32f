/*
 * Draws a single-selection control either as a plain list or as a drop-down list that opens upward
 * or downward. Every dependency property is registered with AffectsRender, so any change re-runs
 * OnRender. Setting ItemsSource rebuilds Items as SingleSelectorState entries. OnRender may first
 * build a gallery parameter and shrink the drawing rectangle, then picks a layout from
 * StateAttribType. Each layout fills one or more bitmap buffers: a lambda wraps the pixel buffer
 * in a DspBuf and calls the shared helpers for background, selected row, text rows and scroll bar,
 * and the bitmap is then drawn. ArrowAndRollWidth is coerced against ActualWidth and coerced again
 * whenever ActualWidth changes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using Torvoto;
using FenviDor.GraphicsDesigner.Binders.Converters;
using FenviDor.Hmi.Components.Text;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes {
	/// <summary>
	///     提供单选显示
	/// </summary>
	public partial class SingleSelector : ItemsControlBase<SingleSelectorState>, ISelector {
		/// <summary>
		///     状态属性类型
		/// </summary>
		public static readonly DependencyProperty StateAttribTypeProperty =
			DependencyProperty.Register(
			 "StateAttribType",
			 typeof(StateAttribType),
			 typeof(SingleSelector),
			 new FrameworkPropertyMetadata(StateAttribType.ListingAndCheckBox, FrameworkPropertyMetadataOptions.AffectsRender)
		);

		/// <summary>
		///     使用滚动条
		/// </summary>
		public static readonly DependencyProperty IsUseScrollBarProperty =
			DependencyProperty.Register(
			 "IsUseScrollBar",
			 typeof(bool),
			 typeof(SingleSelector),
			 new FrameworkPropertyMetadata(
				Boxes.True,
				FrameworkPropertyMetadataOptions.AffectsRender
			)
		);

		/// <summary>
		///     行间距
		/// </summary>
		public static readonly DependencyProperty RowLineSpaceProperty =
			DependencyProperty.Register(
			 "RowLineSpace",
			 typeof(int),
			 typeof(SingleSelector),
			 new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender)
		);

		/// <summary>
		///     选中控件时，框选范围的颜色。(存储data数据)
		/// </summary>
		public static readonly DependencyProperty SelectedColorProperty =
			DependencyProperty.Register(
				"SelectedColor",
				typeof(Color),
				typeof(SingleSelector),
				new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender)
			);

		/// <summary>
		///     选中控件时，框选范围的背景颜色。(存储data数据)
		/// </summary>
		public static readonly DependencyProperty BackColorProperty =
			DependencyProperty.Register(
				"BackColor",
				typeof(Color),
				typeof(SingleSelector),
				new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender)
			);

		/// <summary>
		///     选中控件时，框选范围的边框颜色。
		/// </summary>
		public static readonly DependencyProperty BorderColorProperty =
			DependencyProperty.Register(
				"BorderColor",
				typeof(Color),
				typeof(SingleSelector),
				new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender)
			);

		/// <summary>
		///     弹出方式类型
		/// </summary>
		public static readonly DependencyProperty PopupTypeProperty =
			DependencyProperty.Register(
			 "PopupType",
			 typeof(PopupType),
			 typeof(SingleSelector),
			 new FrameworkPropertyMetadata(PopupType.Down, FrameworkPropertyMetadataOptions.AffectsRender)
		);

		/// <summary>
		///     箭头和表示框的宽度
		/// </summary>
		public static readonly DependencyProperty ArrowAndRollWidthProperty =
			DependencyProperty.Register(
			 "ArrowAndRollWidth",
			 typeof(int),
			 typeof(SingleSelector),
			 new FrameworkPropertyMetadata(
				0,
				FrameworkPropertyMetadataOptions.AffectsRender,
				null,
				CoerceArrowAndRollWidthValueCallback
			)
		);

		/// <summary>
		/// When true and GalleryParam is set, OnRender builds a gallery parameter and
		/// DrawBackground draws the gallery instead of a plain rectangle; when true but no
		/// parameter could be built, no background is drawn at all.
		/// </summary>
		public static readonly DependencyProperty UseGraphProperty =
			DependencyProperty.Register(
			 "UseGraph",
			 typeof(bool),
			 typeof(SingleSelector),
			 new FrameworkPropertyMetadata(
				Boxes.False,
				FrameworkPropertyMetadataOptions.AffectsRender
			)
		);

		/// <summary>
		/// Registered as an attached property, so GetGalleryParam and SetGalleryParam also work on
		/// other elements, while the GalleryParam property reads it from this control.
		/// </summary>
		public static readonly DependencyProperty GalleryParamProperty =
			DependencyProperty.RegisterAttached(
			 "GalleryParam",
			 typeof(GalleryParam),
			 typeof(SingleSelector),
			 new FrameworkPropertyMetadata(
				null,
				FrameworkPropertyMetadataOptions.AffectsRender
			)
		);

		/// <summary>
		/// Reference string measured in the first item's font; the selected-row height is raised to
		/// at least this string's height, so short or empty texts still get a full-height row.
		/// </summary>
		private const string CommonText = "0123456789ABCDEFabcdef+.-:/*%";

		/// <summary>
		///     状态属性类型
		/// </summary>
		public StateAttribType StateAttribType {
			get { return (StateAttribType)GetValue(StateAttribTypeProperty); }
			set { SetValue(StateAttribTypeProperty, value); }
		}

		/// <summary>
		///     使用滚动条
		/// </summary>
		public bool IsUseScrollBar {
			get { return (bool)GetValue(IsUseScrollBarProperty); }
			set { SetValue(IsUseScrollBarProperty, value); }
		}

		/// <summary>
		///     行间距
		/// </summary>
		public int RowLineSpace {
			get { return (int)GetValue(RowLineSpaceProperty); }
			set { SetValue(RowLineSpaceProperty, value); }
		}

		/// <summary>
		///     选中控件时，框选范围的颜色。(存储data数据)
		/// </summary>
		public Color SelectedColor {
			get { return (Color)GetValue(SelectedColorProperty); }
			set { SetValue(SelectedColorProperty, value); }
		}

		/// <summary>
		///     选中控件时，框选范围的背景颜色。(存储data数据)
		/// </summary>
		public Color BackColor {
			get { return (Color)GetValue(BackColorProperty); }
			set { SetValue(BackColorProperty, value); }
		}

		/// <summary>
		///     选中控件时，框选范围的边框颜色。
		/// </summary>
		public Color BorderColor {
			get { return (Color)GetValue(BorderColorProperty); }
			set { SetValue(BorderColorProperty, value); }
		}

		/// <summary>
		///     弹出方式类型
		/// </summary>
		public PopupType PopupType {
			get { return (PopupType)GetValue(PopupTypeProperty); }
			set { SetValue(PopupTypeProperty, value); }
		}

		/// <summary>
		///     箭头和表示框的宽度
		/// </summary>
		public int ArrowAndRollWidth {
			get { return (int)GetValue(ArrowAndRollWidthProperty); }
			set { SetValue(ArrowAndRollWidthProperty, value); }
		}

		public bool UseGraph {
			get { return (bool)GetValue(UseGraphProperty); }
			set { SetValue(UseGraphProperty, value); }
		}

		public GalleryParam GalleryParam {
			get { return (GalleryParam)GetValue(GalleryParamProperty); }
			set { SetValue(GalleryParamProperty, value); }
		}

		public static GalleryParam GetGalleryParam(DependencyObject obj) {
			return (GalleryParam)obj.GetValue(GalleryParamProperty);
		}

		public static void SetGalleryParam(DependencyObject obj, GalleryParam value) {
			obj.SetValue(GalleryParamProperty, value);
		}

		/// <summary>
		///     箭头和表示框的宽度矫正回调
		/// </summary>
		private static object CoerceArrowAndRollWidthValueCallback(DependencyObject dependencyObject, object baseValue) {
			// Clamps the width to ActualWidth - 3, truncated to int and never below 0: at
			// ActualWidth 50.7 the limit is 47, so 60 becomes 47 and 30 stays 30; at ActualWidth 2
			// the limit is -1, which is raised to 0.
			var singleSelector = (SingleSelector)dependencyObject;
			var width = (int)baseValue;
			var maxWidth = (int)(singleSelector.ActualWidth - 3);
			maxWidth = maxWidth < 0 ? 0 : maxWidth;
			return width <= maxWidth ? baseValue : maxWidth;
		}

		/// <summary>
		/// ActualWidth is read-only and the coercion depends on it, so a value-changed handler is
		/// attached to re-run coercion after each layout pass.
		/// </summary>
		public SingleSelector() {
			var dpd = DependencyPropertyDescriptor.FromProperty(ActualWidthProperty, typeof(SingleSelector));
			dpd.AddValueChanged(this, ActualWidhtChanged);
		}

		/// <summary>
		/// CoerceValue re-applies the callback to the stored base value, so a width clamped earlier
		/// grows back toward its requested value as the control gets wider.
		/// </summary>
		private void ActualWidhtChanged(object sender, EventArgs e) {
			((SingleSelector)sender).CoerceValue(ArrowAndRollWidthProperty);
		}

		/// <summary>
		///     The style hands the view model's texts (one <see cref="IReadonlyText" /> per state, in state order) to
		///     ItemsSource; each becomes a drawn state with its text and its font.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if (e.Property != ItemsSourceProperty) {
				return;
			}
			// Clearing first makes a new ItemsSource replace the states rather than add to them.
			Items.Clear();
			// Turns each text's font into the FontParameter the drawing helpers need, converting
			// with the invariant culture.
			var fontConverter = new FontToFontParameterConverter();
			// A null ItemsSource gives an empty Items list; any element that is not an
			// IReadonlyText makes Cast throw InvalidCastException.
			foreach (var text in (ItemsSource ?? new IReadonlyText[0]).Cast<IReadonlyText>()) {
				Items.Add(new SingleSelectorState {
					LocalizedContent = text.Text,
					Font = (FontParameter)fontConverter.Convert(text.Font, typeof(FontParameter), null, CultureInfo.InvariantCulture)
				});
			}
		}

		protected override void OnRender(DrawingContext drawingContext) {
			// A RowLineSpace of -1 or less skips drawing entirely.
			if (RowLineSpace > -1) {
				// Declared outside the try so the finally block can dispose whatever gallery
				// resources were created, even if drawing throws.
				FGLGalleryFuncParam param = null;
				GraphParam[] graphParams = null;
				try {
					var rt = new Rect(0, 0, ActualWidth, ActualHeight);
					if (UseGraph && GalleryParam != null) {
						// Passes null when shadows are off for this element.
						var shadow = GetExtendedShadow();
							param = DrawGallery.GetFGLGalleryFuncParam(rt,
							                                                             GalleryParam,
							                                                             shadow,
							                                                             out graphParams);
						if (param != null) {
							// With a gallery, drawing is limited to the gallery's inner rectangle
							// instead of the full control.
							rt = DrawGallery.FGLGetGalleryRect(param).ConvertTo();
						}
					}
					switch (StateAttribType) {
						//Listing与CheckBox(list与checkbox)
						case StateAttribType.ListingAndCheckBox:
							DrawListingAndCheckBox(drawingContext, rt, param);
							break;
						//Popup
						case StateAttribType.DropDownListing:
							// A PopupType other than Up or Down draws nothing in drop-down mode.
							if (PopupType == PopupType.Up) {
								DrawPopupUp(drawingContext, rt, param);
							}
							else if (PopupType == PopupType.Down) {
								// Unlike the other branches, this one ignores rt and sizes its
								// parts from ActualWidth, ActualHeight and the gallery rectangle
								// itself.
								DrawPopupDown(drawingContext, param);
							}
							break;
						default:
							// Any StateAttribType other than the two handled layouts throws.
							throw new ArgumentOutOfRangeException();
					}
				}
				finally {
					// graphParams is set by GetFGLGalleryFuncParam only on the gallery path; the
					// null check covers the non-gallery path.
					if (graphParams != null) {
						foreach (var graphParam in graphParams) {
							graphParam.Dispose();
						}
					}
				}
			}
		}

		/// <summary>
		///     绘制弹出菜单弹出方式下拉
		/// </summary>
		private void DrawPopupDown(DrawingContext drawingContext, FGLGalleryFuncParam param) {
			// With no items, a placeholder state with empty text and a default font is used, so
			// the frame, background and scroll bar are still drawn.
			var states = Items.ToArray();
			if (states.Length == 0) {
				states = new[]
				         	{
				         		new SingleSelectorState {
				         			LocalizedContent = string.Empty,
				         			Font =
				         				new FontParameter()
				         		}
				         	};
			}
			if (states.Length != 0) {
				var font = states[0].Font;
				if (font != null) {
					// An empty first text is measured as CommonText, so the top strip keeps a
					// usable height.
					var str = string.IsNullOrEmpty(states[0].LocalizedContent) ? CommonText : states[0].LocalizedContent;
					var selectedItemHeight = GetTextSize(str, font).Height;
					var commonHeight = GetTextSize(CommonText, font).Height;
					// The row height is the larger of the two measurements: a first item measuring
					// 12 against a CommonText height of 16 gives 16.
					selectedItemHeight = selectedItemHeight < commonHeight ? commonHeight : selectedItemHeight;
					var scrollBarWidth = IsUseScrollBar ? ArrowAndRollWidth : 0;
					// Drawn in three passes and in this order: the top strip for the chosen item,
					// then the background below it, then the rows and scroll bar across the whole
					// control last.
					DrawPopupDownPart1(drawingContext, selectedItemHeight);
					DrawPopupDownPart2(drawingContext, selectedItemHeight, scrollBarWidth, param);
					DrawPopupDownPart3(drawingContext, selectedItemHeight, scrollBarWidth, states);
				}
			}
		}

		/// <summary>
		/// Covers the whole control; the highlight goes on row index 1, just below the top strip,
		/// and the scroll bar starts at selectedItemHeight so its button lines up with that strip.
		/// </summary>
		private void DrawPopupDownPart3(DrawingContext drawingContext, double selectedItemHeight, int scrollBarWidth, SingleSelectorState[] states) {
			//绘制其他的东西
			var rt = new Rect(0, 0, ActualWidth, ActualHeight);
			var bitmapSource = BitmapHelper.GetBitmapSource(rt.Width, rt.Height, value => {
			                                                                     	var dsp = new DspBuf {
			                                                                     		_rt = TRect.ConvertFrom(rt),
			                                                                     		_buf = value,
			                                                                     		_colorBits = ColorBits
			                                                                     	};
			                                                                     	DrawSelectedRow(dsp, selectedItemHeight, scrollBarWidth, 1);
			                                                                     	DrawOtherRows(states, dsp, scrollBarWidth, true);
			                                                                     	DrawScrollBar(dsp, scrollBarWidth, selectedItemHeight);
			                                                                     }
				);
			drawingContext.DrawImage(bitmapSource, rt);
		}

		private void DrawPopupDownPart2(DrawingContext drawingContext, double selectedItemHeight, int scrollBarWidth, FGLGalleryFuncParam param) {
			//绘制背景
			var gRect = param != null ? DrawGallery.FGLGetGalleryRect(param).ConvertTo() : new Rect(0, 0, ActualWidth, ActualHeight);

			var width = gRect.Width - scrollBarWidth;
			var height = gRect.Height - selectedItemHeight;
			// Skips the background when the top strip already takes the whole height.
			if (height > 0) {
				// The bitmap is placed below the top strip, but the DspBuf it draws into uses the
				// same size at the gallery origin, so drawing coordinates start at the buffer's
				// top.
				var rt = new Rect(gRect.X, gRect.Y + selectedItemHeight, width, height);
				var bitmapSource = BitmapHelper.GetBitmapSource(rt.Width, rt.Height, value => {
				                                                                     	var dsp = new DspBuf {
				                                                                     		_rt = TRect.ConvertFrom(new Rect(gRect.X, gRect.Y, width, height)),
				                                                                     		_buf = value,
				                                                                     		_colorBits = ColorBits
				                                                                     	};
				                                                                     	// Passes 0 as the strip height and the remaining
				                                                                     	// height as gRectHeight, so DrawBackground uses
				                                                                     	// gRectHeight: ActualHeight 100 with a 20-pixel
				                                                                     	// strip gives an 80-pixel-high background.
				                                                                     	DrawBackground(dsp, 0, scrollBarWidth, param, ActualHeight - selectedItemHeight);
				                                                                     }
					);
				drawingContext.DrawImage(bitmapSource, rt);
			}
		}

		/// <summary>
		/// Top strip as wide as the control and one row high, bordered in BorderColor and filled
		/// with BackColor.
		/// </summary>
		private void DrawPopupDownPart1(DrawingContext drawingContext, double selectedItemHeight) {
			//绘制下拉所选择的选项，一般是处于上方位置
			var rt = new Rect(0, 0, ActualWidth, selectedItemHeight);
			var bitmapSource = BitmapHelper.GetBitmapSource(rt.Width, rt.Height, value => {
				var dsp = new DspBuf {
					_rt = TRect.ConvertFrom(rt),
					_buf = value,
					_colorBits = ColorBits
				};
				var borderDrawPrm = MediaHelper.GetBorderDrawPrm(BorderColor, ColorBits);
				borderDrawPrm._brh = new TBrush(BackColor, ColorBits);
				borderDrawPrm.UseBrush();
				DrawRect.FGLDrawRect(rt, borderDrawPrm, dsp);
			}
				);
			drawingContext.DrawImage(bitmapSource, rt);
		}

		/// <summary>
		/// Fills one bitmap sized to rt, which may be the gallery-narrowed rectangle, and passes a
		/// snapshot of Items to the array overload.
		/// </summary>
		private void DrawPopupUp(DrawingContext drawingContext, Rect rt, FGLGalleryFuncParam param) {
			var bitmapSource = BitmapHelper.GetBitmapSource(rt.Width, rt.Height, value => {
				var dsp = new DspBuf {
					_rt = TRect.ConvertFrom(rt),
					_buf = value,
					_colorBits = ColorBits
				};
				var states = Items.ToArray();
				DrawPopupUp(states, dsp, param);
			}
				);
			drawingContext.DrawImage(bitmapSource, rt);
		}

		/// <summary>
		/// Same pattern as the upward drop-down: one bitmap over rt, filled by the array overload
		/// from a snapshot of Items.
		/// </summary>
		private void DrawListingAndCheckBox(DrawingContext drawingContext, Rect rt, FGLGalleryFuncParam param) {
			var bitmapSource = BitmapHelper.GetBitmapSource(rt.Width, rt.Height, value => {
				var dsp = new DspBuf {
					_rt = TRect.ConvertFrom(rt),
					_buf = value,
					_colorBits = ColorBits
				};
				var states = Items.ToArray();
				DrawListingAndCheckBox(states, dsp, param);
			}
				);
			drawingContext.DrawImage(bitmapSource, rt);
		}

		private TShadow? GetExtendedShadow() {
			// Builds a shadow only when ShapeShadow's use-shadow flag is set on this element.
			return ShapeShadow.GetUseShadow(this) ? MediaHelper.GetTShadow(this, ColorBits) : null;
		}

		/// <summary>
		/// List layout: background over the full height, highlight on row 0, rows from the top and
		/// a scroll bar over the full height, because 0 is passed as its strip height.
		/// </summary>
		private void DrawListingAndCheckBox(SingleSelectorState[] states, DspBuf dsp, FGLGalleryFuncParam param) {
			if (states.Length == 0) {
				states = new[]
				         	{
				         		new SingleSelectorState {
				         			LocalizedContent = string.Empty,
				         			Font =
				         				new FontParameter()
				         		}
				         	};
			}
			if (states == null || states.Length == 0) {
				//没有可显示的文本，退出
				return;
			}
			var font = states[0].Font;
			if (font != null) {
				// Unlike the drop-down-down path, an empty first text is measured as it is; the
				// next lines still raise the height to CommonText's height.
				var selectedItemHeight = GetTextSize(states[0].LocalizedContent, font).Height;
				var commonHeight = GetTextSize(CommonText, font).Height;
				selectedItemHeight = selectedItemHeight < commonHeight ? commonHeight : selectedItemHeight;
				var scrollBarWidth = IsUseScrollBar ? ArrowAndRollWidth : 0;
				DrawBackground(dsp, 0, scrollBarWidth, param);
				DrawSelectedRow(dsp, selectedItemHeight, scrollBarWidth, 0);
				DrawOtherRows(states, dsp, scrollBarWidth, true);
				DrawScrollBar(dsp, scrollBarWidth, 0);
			}
		}

		/// <summary>
		/// Draws nothing when scroll bars are off; scrollBarWidth is then 0 as well, because
		/// callers pass 0 in that case.
		/// </summary>
		private void DrawScrollBar(DspBuf dsp, int scrollBarWidth, double selectedItemHeight) {
			if (!IsUseScrollBar) {
				return;
			}
			// The left edge and the height are both kept at 1 or more, so a scroll bar wider than
			// the control still gets a valid rectangle.
			var startPointX = ActualWidth - scrollBarWidth < 1 ? 1 : ActualWidth - scrollBarWidth;
			var scrollBarHeight = ActualHeight - selectedItemHeight < 1 ? 1 : ActualHeight - selectedItemHeight;
			// Downward drop-down: a double-arrow button sits beside the top strip (y 1, height
			// selectedItemHeight - 2), and the bar fills the rest of the height below it.
			if (StateAttribType == StateAttribType.DropDownListing && PopupType == PopupType.Down) {
				var scrollButtonPrm = new ScrollButtonPrm();
				BitHelper.SetBits(ref scrollButtonPrm._flag, 0, 4, (int)ComboBitNo.Scroll__Double);
				scrollButtonPrm._rt = TRect.ConvertFrom(new Rect(startPointX, 1,
				                                           scrollBarWidth, selectedItemHeight - 2));
				Win32.Functions.DrawScrollBar.FGLDrawScrollButton(scrollButtonPrm, dsp);
				//绘制滚动条的高度是由单项选择控件的高度减去绘制公共图形的高度来决定
				var scrollBarPrm = new ScrollBarPrm();
				BitHelper.SetBits(ref scrollBarPrm._flag, 0, 4, (int)ComboBitNo.Scroll__Double);
				scrollBarPrm._rt = TRect.ConvertFrom(new Rect(startPointX, selectedItemHeight,
				                                        scrollBarWidth, scrollBarHeight));
				Win32.Functions.DrawScrollBar.FGLDrawScrollBar(scrollBarPrm, dsp);
			}
			else {
				//因此，如果上下按钮只有一个的话，滚动条的高度就要加上按钮的高度
				if (selectedItemHeight > 0) {
					var scrollButtonPrm = new ScrollButtonPrm();
					BitHelper.SetBits(ref scrollButtonPrm._flag, 0, 4, (int)ComboBitNo.Scroll__Double_None);
					scrollButtonPrm._rt = TRect.ConvertFrom(new Rect(startPointX, (scrollBarHeight + 1),
					                                            scrollBarWidth, selectedItemHeight - 2));
					Win32.Functions.DrawScrollBar.FGLDrawScrollButton(scrollButtonPrm, dsp);
				}
				var scrollBarPrm = new ScrollBarPrm();
				BitHelper.SetBits(ref scrollBarPrm._flag, 0, 4, (int)ComboBitNo.Scroll__Double);
				scrollBarPrm._rt = TRect.ConvertFrom(new Rect(startPointX, 0,
				                                         scrollBarWidth, scrollBarHeight));
				Win32.Functions.DrawScrollBar.FGLDrawScrollBar(scrollBarPrm, dsp);
			}
		}

		/// <summary>
		/// Rows are stacked from the top; each row uses its own text height plus RowLineSpace, so
		/// rows in different fonts get different heights.
		/// </summary>
		private void DrawOtherRows(SingleSelectorState[] states, DspBuf dsp, int scrollBarWidth, bool isFullHeight) {
			var width = ActualWidth - scrollBarWidth < 1 ? 1 : ActualWidth - scrollBarWidth;
			var rect = new Rect(0, 0, width, 0);
			for (var index = 0; index < states.Length; index++) {
				var state = states[index];
				rect.Height = GetTextSize(state.LocalizedContent, state.Font).Height;
				// In the downward drop-down, the first item is drawn once in the top strip and
				// then again as the first list row.
				if (StateAttribType == StateAttribType.DropDownListing && PopupType == PopupType.Down && index == 0) {
					//绘制已经选中的文本，当它在上面的时候
					DrawText(state.LocalizedContent, state.Font, rect, dsp);
					rect.Y += rect.Height;
				}
				DrawText(state.LocalizedContent, state.Font, rect, dsp);
				var singleRowHeight = rect.Height + RowLineSpace;
				rect.Y += singleRowHeight;
				// Stops once the next row's top passes the limit: at height 100 with 20-pixel rows
				// and no spacing, isFullHeight false draws rows at 0, 20, 40, 60 and 80 and stops
				// when Y reaches 100 > 80, while true would also draw the row at 100.
				if (rect.Y > ActualHeight - (isFullHeight ? 0 : singleRowHeight)) {
					break;
				}
			}
		}

		/// <summary>
		/// The background always starts at the buffer's top; its height is ActualHeight minus
		/// selectedItemHeight unless a positive gRectHeight overrides it.
		/// </summary>
		private void DrawBackground(DspBuf dsp, double selectedItemHeight, int scrollBarWidth, FGLGalleryFuncParam param, double gRectHeight = 0) {
			//绘制背景
			var height = ActualHeight - selectedItemHeight;
			var width = ActualWidth - scrollBarWidth < 1 ? 1 : ActualWidth - scrollBarWidth;
			if (height > 0) {
				var rt = new Rect(0, 0, width, gRectHeight > 0 ? gRectHeight : height);
				var borderDrawPrm = MediaHelper.GetBorderDrawPrm(BorderColor, ColorBits);
				borderDrawPrm._brh = new TBrush(BackColor, ColorBits);
				borderDrawPrm.UseBrush();
				if (UseGraph) {
					if (param != null) {
						// Overwrites the shared gallery parameter's RawRect on every call, so the
						// gallery follows the background rectangle just computed.
						param.RawRect = TRect.ConvertFrom(rt);
						DrawGallery.FGLDrawGallery(param, dsp);
					}
				}
				else { DrawRect.FGLDrawRect(rt, borderDrawPrm, dsp); }
			}
		}

		/// <summary>
		///     绘制弹出菜单弹出方式上拉
		/// </summary>
		private void DrawPopupUp(SingleSelectorState[] states, DspBuf dsp, FGLGalleryFuncParam param) {
			if (states.Length == 0) {
				states = new[]
				         	{
				         		new SingleSelectorState {
				         			LocalizedContent = string.Empty,
				         			Font =
				         				new FontParameter()
				         		}
				         	};
			}
			if (states == null) {
				//什么都不需要做直接退出
				return;
			}
			var font = new FontParameter();
			if (states.Length > 0) {
				font = states[0].Font;
			}
			if (font != null) {
				var selectedItemHeight = GetTextSize(states[0].LocalizedContent, font).Height;
				var commonHeight = GetTextSize(CommonText, font).Height;
				selectedItemHeight = selectedItemHeight < commonHeight ? commonHeight : selectedItemHeight;
				var scrollBarWidth = IsUseScrollBar ? ArrowAndRollWidth : 0;
				//绘制箭头
				DrawComboRow(states, dsp, selectedItemHeight, scrollBarWidth);
				//绘制背景
				DrawBackground(dsp, selectedItemHeight, scrollBarWidth, param);
				//绘制选中的行
				DrawSelectedRow(dsp, selectedItemHeight, scrollBarWidth, 0);
				//绘制其他的行
				DrawOtherRows(states, dsp, scrollBarWidth, false);
				//绘制滚动条的高度是由单项选择控件的高度减去绘制公共图形的高度来决定
				DrawScrollBar(dsp, scrollBarWidth, selectedItemHeight);
			}
		}

		/// <summary>
		/// Inset by 1 pixel at left and top, 2 pixels narrower, and RowLineSpace taller than the
		/// row: ActualWidth 120, scroll bar 16, row 20, rowIndex 1 and spacing 4 give Rect(1, 21,
		/// 102, 22).
		/// </summary>
		private void DrawSelectedRow(DspBuf dsp, double selectedItemHeight, int scrollBarWidth, int rowIndex) {
			//绘制选中选项的背景，选中选项的背景颜色
			var drawPrm = new DrawPrm {
				_brh = new TBrush(SelectedColor, ColorBits)
			};
			drawPrm.UseBrush();
			// Keeping the width at 3 or more keeps width - 2 at 1 or more.
			var width = ActualWidth - scrollBarWidth < 3 ? 3 : ActualWidth - scrollBarWidth;
			DrawRect.FGLDrawRect(
			 new Rect(1, selectedItemHeight * rowIndex + 1, width - 2, (selectedItemHeight - 2 + RowLineSpace)),
			 drawPrm, dsp);
		}

		private void DrawComboRow(SingleSelectorState[] states, DspBuf dsp, double selectedItemHeight, int scrollBarWidth) {
			//绘制箭头
			var drawingPrm = MediaHelper.GetBorderDrawPrm(BorderColor, ColorBits);
			drawingPrm._brh = new TBrush(BackColor, ColorBits);
			drawingPrm.UseBrush();
			var width = ActualWidth - scrollBarWidth < 1 ? 1 : ActualWidth - scrollBarWidth;
			// The box spans the full width, under the scroll bar too, while the text is clipped to
			// the width left of the scroll bar.
			DrawRect.FGLDrawRect(new Rect(0, ActualHeight - selectedItemHeight, ActualWidth, selectedItemHeight), drawingPrm, dsp);
			DrawText(states[0].LocalizedContent, states[0].Font, new Rect(0, ActualHeight - selectedItemHeight, width,
			                                                              selectedItemHeight), dsp);
		}

		private Size GetTextSize(string text, FontParameter font) {
			// Texts that ContainsMirrorTexts flags are measured through FormattedText instead of
			// the plain text-size helper.
			if (!text.ContainsMirrorTexts()) {
				return text.GetTextSize(font);
			}
			else {
				return GetTextSize(font.GetFormattedText(text));
			}
		}

		private static Size GetTextSize(FormattedText formattedText) {
			// Rounds up to whole pixels, so a width of 13.2 becomes 14.
			return new Size(Math.Ceiling(formattedText.Width), Math.Ceiling(formattedText.Height));
		}

		private void DrawText(string text, FontParameter font, Rect rt, DspBuf dsp) {
			// Mirrored texts are drawn through DrawArbicText, all others through the plain
			// DrawText helper.
			if (!text.ContainsMirrorTexts()) {
				text.DrawText(font, rt, dsp);
			}
			else {
				DrawArbicText(text, font, rt, dsp);
			}
		}
	}
}
