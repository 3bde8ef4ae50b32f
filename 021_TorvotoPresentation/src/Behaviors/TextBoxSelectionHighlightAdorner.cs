/*
 * Draws a translucent highlight over a TextBox's selected text while the TextBox does not have
 * keyboard focus, so the selection stays visible. OnRender takes the text from the first to the
 * last visible line and lays it out as FormattedText, using the TextBox's font and its wrapping
 * mode. It intersects the selection with that visible range and builds highlight geometry for the
 * overlap. It then shifts the geometry to the on-screen position of the first visible character.
 * If layout has not produced that position yet, it queues another render.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using Torvoto.Infrastructure;
using Torvoto.Services;

namespace Torvoto.Presentation.Behaviors
{
	/// <summary>
	///     Implements TextBox Selection Adorner.
	/// </summary>
	public class TextBoxSelectionHighlightAdorner : Adorner
	{
		#region Fields

		/// <summary>
		/// This is the TextBox being adorned; it is also passed to the base constructor as the
		/// adorned element.
		/// </summary>
		private readonly TextBox _textBox;

		#endregion

		#region Constructors

		/// <summary>
		///     Initializes a new instance of the <see cref="TextBoxSelectionHighlightAdorner" /> class.
		/// </summary>
		/// <param name="textBox">The text box.</param>
		public TextBoxSelectionHighlightAdorner(TextBox textBox)
			: base(textBox)
		{
			_textBox = textBox;
		}

		#endregion

		#region Methods

		/// <summary>
		///     Implement this method to provide rendering for this adorner.
		///     An adorner is not permitted to do any rendering outside of it's RenderSize.
		/// </summary>
		/// <param name="drawingContext">The drawing instructions for a specific element. This context is provided to the layout system.</param>
		protected override void OnRender(DrawingContext drawingContext)
		{
			// Verify whether the current text is selected
			if (_textBox.SelectionLength <= 0 || _textBox.Text.IsNullOrEmpty() || _textBox.IsKeyboardFocused)
				return;

			int firstVisibleLineIndex = _textBox.GetFirstVisibleLineIndex();
			int startIndex = firstVisibleLineIndex == 0 ? 0 : _textBox.GetCharacterIndexFromLineIndex(firstVisibleLineIndex);
			// The rectangle's X and Y become the offset for the highlight, because FormattedText
			// lays out the visible text from an origin of (0,0).
			Rect rectangle = _textBox.GetRectFromCharacterIndex(startIndex);

			// Verify whether the visual representation has been initialized
			if (rectangle.IsEmpty)
			{
				// The rectangle is empty until layout has run. A repaint is queued so that
				// OnRender can try again later, and nothing is drawn on this pass.
				Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(InvalidateVisual));
				return;
			}

			// Get visible text
			string visibleText = GetVisibleText(_textBox);

			if (visibleText.IsNullOrEmpty())
				return;

			// The text uses the TextBox's font family, size and flow direction and the current
			// thread culture, so that its character positions line up with the rendered text.
			FormattedText formattedText = new FormattedText(visibleText,
															Thread.CurrentThread.CurrentCulture,
															_textBox.FlowDirection,
															new Typeface(_textBox.FontFamily.Source),
															_textBox.FontSize,
															_textBox.Foreground)
			{
				Trimming = TextTrimming.None
			};

			// Line breaks in the FormattedText must match the TextBox; otherwise the highlight
			// would land on the wrong lines.
			ApplyTextWrapping(formattedText, _textBox);

			Pair textRange = new Pair(startIndex, visibleText.Length);
			Pair selectionRange = new Pair(_textBox.SelectionStart, _textBox.SelectionLength);

			// This checks whether the selection overlaps the visible range. For example, visible
			// text starting at 100 with length 50 and a selection starting at 90 with length 20
			// (ending at 110) overlap, because 110 > 100 and 90 < 150.
			if (selectionRange.End > textRange.Start && selectionRange.Start < textRange.Start + visibleText.Length)
			{
				// Calculate start and count of character
				int start = Math.Max(selectionRange.Start - textRange.Start, 0);
				// The inner Min removes the part of the selection that lies before the visible
				// text, and the outer Min cuts it off at the end. Continuing the example, start =
				// max(-10, 0) = 0 and count = min(20 - 10, 50 - 0) = 10, so visible characters 0–9
				// are highlighted.
				int count = Math.Min(selectionRange.Length + Math.Min(selectionRange.Start - textRange.Start, 0), textRange.Length - start);

				// Get selected geometry
				Geometry geometry = formattedText.BuildHighlightGeometry(new Point(0, 0), start, count);

				// Paint selected area
				if (geometry != null)
				{
					geometry.Transform = new TranslateTransform(rectangle.X, rectangle.Y);

					// Clipping to the TextBox bounds keeps highlight from wrapped or scrolled
					// lines inside the control, and the 0.4 opacity lets the text show through.
					drawingContext.PushClip(new RectangleGeometry(new Rect(0, 0, _textBox.ActualWidth, _textBox.ActualHeight)));
					drawingContext.PushOpacity(0.4);
					drawingContext.DrawGeometry(_textBox.SelectionBrush, null, geometry);
					drawingContext.Pop();
				}
			}
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Returns the text from the start of the first visible line to the end of the last visible
		/// line, capped at the end of Text. On any exception it logs through the resolved logging
		/// service and returns empty, which makes OnRender draw nothing.
		/// </summary>
		private static string GetVisibleText(TextBox textBox)
		{
			if (textBox.Text.IsNullOrEmpty())
				return string.Empty;

			string result = string.Empty;

			try
			{
				int textLength = textBox.Text.Length;
				int firstVisibleLineIndex = textBox.GetFirstVisibleLineIndex();
				int lastVisibleLineIndex = textBox.GetLastVisibleLineIndex();
				int startIndex = firstVisibleLineIndex == 0 ? 0 : textBox.GetCharacterIndexFromLineIndex(firstVisibleLineIndex);
				// The -1 and +1 cancel out, so the length is the start of the last visible line
				// plus that line's length minus startIndex. For example, with startIndex 20 and a
				// last line starting at 40 with length 15, the result is 55 - 20 = 35 characters.
				int visibleLength = textBox.GetCharacterIndexFromLineIndex(lastVisibleLineIndex) + textBox.GetLineLength(lastVisibleLineIndex) - 1 - startIndex + 1;
				int restTextLength = textLength - startIndex;

				// Min keeps Substring inside the text when the computed visible length runs past
				// its end.
				result = textBox.Text.Substring(startIndex, Math.Min(restTextLength, visibleLength));
			}
			catch
			{
				IoC.Resolve<ILoggingService>().Debug("GetVisibleText failure");
			}

			return result;
		}

		/// <summary>
		/// With Wrap, one maximum width equal to the viewport is used; with WrapWithOverflow, a
		/// width is set per line; for any other mode the FormattedText keeps an unlimited width.
		/// </summary>
		private static void ApplyTextWrapping(FormattedText formattedText, TextBox textBox)
		{
			switch (textBox.TextWrapping)
			{
				case TextWrapping.Wrap:
					formattedText.MaxTextWidth = textBox.ViewportWidth;
					break;
				case TextWrapping.WrapWithOverflow:
					formattedText.SetMaxTextWidths(VisibleLineWidthsIncludingTrailingWhitespace(textBox));
					break;
			}
		}

		/// <summary>
		/// Produces one width per visible line, each the measured width of that line including
		/// trailing whitespace, so the FormattedText breaks where the TextBox does.
		/// </summary>
		private static double[] VisibleLineWidthsIncludingTrailingWhitespace(TextBox textBox)
		{
			int firstVisibleLineIndex = textBox.GetFirstVisibleLineIndex();
			// Max keeps the array at least one entry long when the last visible line index reports
			// lower than the first.
			int lastVisibleLineIndex = Math.Max(textBox.GetLastVisibleLineIndex(), firstVisibleLineIndex);

			double[] widths = new double[lastVisibleLineIndex - firstVisibleLineIndex + 1];

			if (widths.Length == 1)
			{
				// With a single visible line, the whole Text is measured instead of a single
				// line's text.
				widths[0] = MeasureString(textBox.Text, textBox);
				return widths;
			}

			for (int i = firstVisibleLineIndex; i <= lastVisibleLineIndex; i++)
			{
				string line = textBox.GetLineText(i);
				widths[i - firstVisibleLineIndex] = MeasureString(line, textBox);	
			}

			return widths;
		}

		/// <summary>
		/// Measures the width of a string in the TextBox's font; the black brush has no effect on
		/// the width.
		/// </summary>
		private static double MeasureString(string str, TextBox textBox)
		{
			FormattedText formattedText = new FormattedText(str,
															Thread.CurrentThread.CurrentCulture,
															textBox.FlowDirection,
															new Typeface(textBox.FontFamily.Source),
															textBox.FontSize,
															new SolidColorBrush(Colors.Black));

			if (str == "")
				return formattedText.WidthIncludingTrailingWhitespace;

			return formattedText.WidthIncludingTrailingWhitespace;
		}

		#endregion

		/// <summary>
		/// Describes a character range from Start up to, but not including, End.
		/// </summary>
		private class Pair
		{
			#region Properties

			public int Start { get; private set; }
			public int Length { get; private set; }
			public int End { get { return Start + Length; } }

			#endregion

			#region Constructors


			public Pair(int start, int length)
			{
				Start = start;
				Length = length;
			}

			#endregion
		}
	}
}
