/*
 * A CSLA rule that checks a window id property while every given bool property is true. An id that
 * IsEmpty reports empty is an error; otherwise the id must name an existing basic window in the
 * target's project.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Window;
using FenviDor.Reference;

namespace FenviDor.Models.Rules
{
    public class CheckDependencyWindowValidRule : CommonBusinessRule
    {
        private readonly IEnumerable<IPropertyInfo> _effectiveProperties;

        public CheckDependencyWindowValidRule([NotNull] IPropertyInfo primaryProperty, 
            params IPropertyInfo[] effectiveProperties) : base(primaryProperty)
        {
            if (primaryProperty == null)
            {
                throw new System.ArgumentNullException("primaryProperty");
            }

            if (InputProperties == null)
            {
                InputProperties = new List<IPropertyInfo>();
            }

            _effectiveProperties = effectiveProperties;
            InputProperties.Add(primaryProperty);
            InputProperties.AddRange(_effectiveProperties);
        }

        protected override void Execute(RuleContext context)
        {
            var windowId = (System.Guid)context.InputPropertyValues[PrimaryProperty];

            // All flags are ANDed starting from true, so any false flag skips the check, and with
            // no flags the check always runs.
            var equalsWithBrotherCode = _effectiveProperties.Aggregate(true,
                (current, effectedProperty) => current & (bool)context.InputPropertyValues[effectedProperty]);

            if (!equalsWithBrotherCode)
            {
                return;
            }

            // An empty id reports one error and stops, so the existence lookup never runs for it.
            if (windowId.IsEmpty())
            {
                context.AddErrorResult(PrinttingSettingChecker.WindowEmpty);
                return;
            }

            var referencable = context.Target as IReferencable;
            // Without an IReferencable target that has a project context there is nothing to look
            // the window up in, so the rule passes.
            if (referencable?.ProjectContext == null)
            {
                return;
            }
            // Only windows of WindowType.Basic count.
            if (!referencable.ProjectContext.Services.WindowService.WindowManager.Exists(WindowType.Basic, windowId))
            {
                context.AddErrorResult(PrinttingSettingChecker.WindowNotExsit);
            }
        }
    }
}
