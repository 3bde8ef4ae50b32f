/*
 * Mirrors the text selection between the attached TextBox (the source) and TargetTextBox, in both
 * directions. While one side applies its selection to the other, a flag makes the other side's
 * resulting SelectionChanged return without copying it back. After a text change on either side,
 * the next SelectionChanged on that side is consumed, so caret moves caused by editing are not
 * copied. When a new target is assigned after attachment, its current selection is stored and
 * applied to the source on the source's next TextChanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Torvoto.Presentation.Behaviors
{
	public class TextBoxSynchronousBehavior : Behavior<TextBox>
	{
		#region Properties

		/// <summary>
		/// This is a regular dependency property on the behavior; its change callback moves the
		/// target's event handlers from the old TextBox to the new one.
		/// </summary>
		public static readonly DependencyProperty TargetTextBoxProperty = DependencyProperty.Register("TargetTextBox",
																									 typeof(TextBox),
																									 typeof(TextBoxSynchronousBehavior),
																									 new FrameworkPropertyMetadata(null, OnTargetTextBoxPropertyChanged));

		public TextBox TargetTextBox
		{
			get { return (TextBox)GetValue(TargetTextBoxProperty); }
			set { SetValue(TargetTextBoxProperty, value); }
		}

		#endregion

		#region Fields

		/// <summary>
		/// Set when a new target is assigned; it is cleared after the source's next TextChanged
		/// copies the stored target selection into the source once.
		/// </summary>
		private bool _needHandleTargetTextSelection;
		private bool _sourceSelectionChanging;
		private bool _sourceTextChanging;
		private bool _targetSelectionChanging;
		private int _targetSelectionLength;
		private int _targetSelectionStart;
		private bool _targetTextChanging;

		#endregion

		#region PorpertyChanging Events

		private static void OnTargetTextBoxPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			TextBoxSynchronousBehavior behavior = (TextBoxSynchronousBehavior)sender;
			// Before attachment nothing is hooked here, because OnAttached subscribes to whatever
			// target is set at that point.
			if (behavior.AssociatedObject == null)
				return;

			TextBox oldTextBox = e.OldValue as TextBox;
			if (oldTextBox != null)
			{
				oldTextBox.TextChanged -= behavior.TargetTextBox_TextChanged;
				oldTextBox.SelectionChanged -= behavior.TargetTextBox_SelectionChanged;
			}

			TextBox newTextBox = e.NewValue as TextBox;
			if (newTextBox != null)
			{
				// The target's selection is captured now and applied to the source on the source's
				// next TextChanged.
				behavior._needHandleTargetTextSelection = true;
				behavior._targetSelectionStart = newTextBox.SelectionStart;
				behavior._targetSelectionLength = newTextBox.SelectionLength;

				newTextBox.TextChanged += behavior.TargetTextBox_TextChanged;
				newTextBox.SelectionChanged += behavior.TargetTextBox_SelectionChanged;
			}
		}

		#endregion

		#region Overrides

		protected override void OnAttached()
		{
			base.OnAttached();

			AssociatedObject.TextChanged += AssociatedObject_TextChanged;
			AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;

			if (TargetTextBox != null)
			{
				TargetTextBox.TextChanged += TargetTextBox_TextChanged;
				TargetTextBox.SelectionChanged += TargetTextBox_SelectionChanged;
			}
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();

			AssociatedObject.TextChanged -= AssociatedObject_TextChanged;
			AssociatedObject.SelectionChanged -= AssociatedObject_SelectionChanged;

			if (TargetTextBox != null)
			{
				TargetTextBox.TextChanged -= TargetTextBox_TextChanged;
				TargetTextBox.SelectionChanged -= TargetTextBox_SelectionChanged;
			}
		}

		#endregion

		#region Event Handlers

		private void AssociatedObject_SelectionChanged(object sender, RoutedEventArgs e)
		{
			// The SelectionChanged that follows a source text change is consumed, and the flag is
			// cleared, without pushing a selection to the target.
			if (_sourceTextChanging)
			{
				_sourceTextChanging = false;
				return;
			}

			if (_targetSelectionChanging)
				return;

			// While this flag is true, the target's SelectionChanged, raised by the Select call
			// below, returns early instead of copying back to the source.
			_sourceSelectionChanging = true;

			TextBox targetTextBox = TargetTextBox;
			if (targetTextBox != null)
				targetTextBox.Select(AssociatedObject.SelectionStart, AssociatedObject.SelectionLength);

			_sourceSelectionChanging = false;
		}

		private void AssociatedObject_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (_needHandleTargetTextSelection)
			{
				// The flag stops AssociatedObject_SelectionChanged from pushing the restored
				// selection back to the target.
				_targetSelectionChanging = true;

				AssociatedObject.Select(_targetSelectionStart, _targetSelectionLength);

				_targetSelectionChanging = false;
				_needHandleTargetTextSelection = false;
			}

			// This is set after the restore, so only the next source SelectionChanged is
			// swallowed.
			_sourceTextChanging = true;
		}

		private void TargetTextBox_SelectionChanged(object sender, RoutedEventArgs e)
		{
			// Mirrors the source side: the first SelectionChanged after a target text change is
			// ignored, and the flag is reset.
			if (_targetTextChanging)
			{
				_targetTextChanging = false;
				return;
			}

			if (_sourceSelectionChanging)
				return;

			TextBox targetTextBox = (TextBox)sender;

			_targetSelectionChanging = true;

			// Copies the target's selection into the source; _targetSelectionChanging blocks the
			// echo from the source's handler.
			AssociatedObject.Select(targetTextBox.SelectionStart, targetTextBox.SelectionLength);

			_targetSelectionChanging = false;
		}

		private void TargetTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Only marks that the target's text changed; the text itself is never copied between
			// the boxes.
			_targetTextChanging = true;
		}

		#endregion
	}
}
