/*
 * Runs a design edit inside a change group titled from a resource key. RunInGroup commits
 * unconditionally once the action returns. RunIfSucceeded commits or aborts depending on what the
 * callback returns. Subclasses supply the key and pass the design items or context they act on to
 * the base constructor.
 */
using System;
using System.Collections.Generic;
using App.Placement;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;

namespace Designer.Core
{
    internal abstract class DesignOperationBase : NudgeOperation
    {
        protected abstract string GetTitleKey();

        public string Title
        {
            // The key is parsed again on every read, so each new group gets the current resource
            // text.
            get { return StringParser.Parse(GetTitleKey()); }
        }

        protected DesignOperationBase(ICollection<DesignItem> items) : base(items)
        {
        }

        protected DesignOperationBase(DesignItem item) : base(item)
        {
        }

        protected DesignOperationBase(DesignContext context) : base(context)
        {
        }

        protected void RunInGroup(Action action)
        {
            var changeGroup = Context()
                .OpenGroup(Title, AffectedElements2());

            action();

            changeGroup.Commit();
        }

        protected void RunIfSucceeded(System.Func<bool> func)
        {
            var changeGroup = Context()
                .OpenGroup(Title, AffectedElements2());
           
            // Returning false undoes every change the callback made inside the group.
            if (func())
            {
                changeGroup.Commit();
            }
            else
            {
                changeGroup.Abort();
            }
        }
    }
}
