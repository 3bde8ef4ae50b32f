/*
 * A CSLA rule that validates a string property while one bool property is true. It adds an error
 * for each requirement the string breaks: a minimum length of 6, not equal to a fixed reserved
 * value, ASCII only, and, when filtering, only letters, digits and allowed extra characters.
 * Several errors can come from one run.
 */
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Services.Fs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Models.Rules
{
    public class CheckStringValidRule : CommonBusinessRule
    {
        private readonly bool _isOnlyAscii;
        private readonly bool _isFilter;
        private readonly string _filterString;
        private readonly IPropertyInfo _effectiveProperty;

        /// <summary>
        /// A value exactly equal to this constant is always rejected.
        /// </summary>
        private const string ConflictString = "888888";
        private readonly bool _isIgnorLength;

        public CheckStringValidRule([NotNull] IPropertyInfo primaryProperty, IPropertyInfo effectiveProperty, bool isIgnorLength = false, bool isOnlyAscii = true, bool isFilter = false, string filterString = "") : base(primaryProperty)
        {
            if (primaryProperty == null)
            {
                throw new ArgumentNullException("primaryProperty");
            }

            if (InputProperties == null)
            {
                InputProperties = new List<IPropertyInfo>();
            }
            _isOnlyAscii = isOnlyAscii;
            _isFilter = isFilter;
            _filterString = filterString;
            _isIgnorLength = isIgnorLength;
            _effectiveProperty = effectiveProperty;

            InputProperties.Add(primaryProperty);
            InputProperties.Add(_effectiveProperty);
        }

        protected override void Execute(RuleContext context)
        {
            var targetString = (string)context.InputPropertyValues[PrimaryProperty];

            // The flag property decides whether any check runs; when it is false the string isn't
            // examined.
            if (!(bool)context.InputPropertyValues[_effectiveProperty])
            {
                return;
            }

            // For example, "abc12" has length 5 and fails unless isIgnorLength was passed as true.
            if (!_isIgnorLength && targetString.Length < 6)
            {
                context.AddErrorResult(StringParser.Parse("${res:ValidStringMinLength}").FormatWith(6));
            }

            if (string.Equals(targetString, ConflictString))
            {
                context.AddErrorResult(StringParser.Parse("${res:PasswordConfictHint}").FormatWith(ConflictString));
            }

            if (_isOnlyAscii)
            {
                // Any char above 127 is outside 7-bit ASCII. This check is on by default.
                if (targetString.Any(t => t > 127))
                {
                    context.AddErrorResult(StringParser.Parse("${res:OnlyASCIIStringRequired}"));
                }
            }


            // Passes only if every character is a letter, digit or in the filter string.
            // An empty string always fails here.
            if (_isFilter && !(targetString.Length > 0 && targetString.All(t => t >= '0' && t <= '9' || t >= 'A' && t <= 'Z' || t >= 'a' && t <= 'z' || _filterString.Any(f => f.Equals(t)))))
            {
                // With filterString "_", "ab_1" passes and "ab-1" fails; the message shows the
                // allowed extra characters.
                context.AddErrorResult(StringParser.Parse("${res:ValidStringRule}").FormatWith(_filterString));
            }
        }
    }
}
