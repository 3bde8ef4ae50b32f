/*
 * Defines an undoable edit that asks a design item's view to refresh its text and/or size. Each
 * Reverse call flips the edit's direction flag and returns the same instance, so undo and redo
 * alternate between doing nothing and refreshing.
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
        private readonly DesignItem _designItem;
        private bool _isReversed;
        private readonly bool _refreshText;
        private readonly bool _refreshSize;

        public RefreshTextEdit([NotNull] DesignItem designItem, bool isReversed, bool refreshText = true, bool refreshSize = true)
        {
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }

            _designItem = designItem;
            _isReversed = isReversed;
            _refreshText = refreshText;
            _refreshSize = refreshSize;
        }

        public override Edit Reverse()
        {
            // The refresh happens only when the flag is set on entry. For example, built with
            // isReversed false, the first Reverse only flips the flag to true, and the second
            // refreshes and flips it back to false.
            if (_isReversed)
            {
                var temp = DesignItemExtension.GetViewAs<ITextRefreshable>(_designItem);

                // When the view does not come back as ITextRefreshable, nothing is refreshed, but
                // the flag still flips below.
                if (temp != null)
                {
                    if (_refreshText)
                    {
                        temp.RefreshText();
                    }

                    if (_refreshSize)
                    {
                        temp.RefreshSize();
                    }
                }
            }

            _isReversed = !_isReversed;

            return this;
        }
    }
}
