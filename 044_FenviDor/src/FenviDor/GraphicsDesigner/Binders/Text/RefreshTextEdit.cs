/*
 * An undoable edit that, on every other Reverse call, asks the design item's view to refresh its
 * text, size or both. Each call flips the flag and returns this same edit object.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using ICSharpCode.WpfDesign;
using Reversible;

namespace FenviDor.GraphicsDesigner.Binders.Text
{
	public class RefreshTextEdit : Edit
	{
		private readonly DesignItem _targetDesignItem;
		private readonly bool _refreshText;
		private readonly bool _refreshSize;
		private bool _isReversed;

		public RefreshTextEdit([NotNull] DesignItem designItem, bool isReversed, bool refreshText = true,
			bool refreshSize = true)
		{
			_refreshText = refreshText;
			_refreshSize = refreshSize;

			if (designItem == null) throw new ArgumentNullException("designItem");
			_targetDesignItem = designItem;
			_isReversed = isReversed;
		}

		public override Edit Reverse()
		{
			// Refresh runs only while the flag is set. With isReversed false, the first Reverse
			// does nothing and the second one refreshes.
			if (_isReversed)
			{
				var textRefreshable = DesignItemExtension.GetViewAs<ITextRefreshable>(_targetDesignItem);

				if (textRefreshable != null)
				{
					if (_refreshText)
					{
						textRefreshable.RefreshText();
					}

					if (_refreshSize)
					{
						textRefreshable.RefreshSize();
					}
				}
			}

			_isReversed = !_isReversed;
			return this;
		}
	}
}
