/*
 * A CSLA rule that checks a text library entry id while every given bool property is true. An id
 * that IsEmpty reports empty is an error; otherwise the entry must exist in the current project's
 * text library.
 */
using System.Collections.Generic;
using System.Linq;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;

namespace FenviDor.Models.Rules
{
    public class CheckTextLibIdValidRule : CommonBusinessRule
    {
        private readonly IEnumerable<IPropertyInfo> _effectiveProperties;

        public CheckTextLibIdValidRule([NotNull] IPropertyInfo primaryProperty, 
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
            var textLibId = (System.Guid)context.InputPropertyValues[PrimaryProperty];

            // ANDs the flags starting from true, so a single false flag skips the checks and an
            // empty flag list leaves them always on.
            var equalsWithBrotherCode = _effectiveProperties.Aggregate(true,
                (current, effectedProperty) => current & (bool)context.InputPropertyValues[effectedProperty]);

            if (!equalsWithBrotherCode)
            {
                return;
            }

            // An empty id gets its own error and returns, skipping the existence lookup.
            if (textLibId.IsEmpty())
            {
                context.AddErrorResult(StringParser.Parse("${res:请选择一个文本库条目。}"));
                return;
            }

            // Looks in the globally current project, not the target's. With no project open, the
            // existence check is skipped and the id passes.
            if (HmiServices.ProjectService.CurrentProject != null && !HmiServices.ProjectService.CurrentProject.Services.TextLibService.TextItemExists(textLibId))
            {
                context.AddErrorResult(StringParser.Parse("${res:引用的文本库条目不存在。}"));
            }
        }
    }
}
