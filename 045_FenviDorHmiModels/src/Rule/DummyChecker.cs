/*
 * Used for graphics that have no registered checker. Check throws ArgumentNullException if either
 * argument is null, and otherwise does nothing.
 */
using System;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Rule
{
    /// <summary>一个空的<see cref="IChecker"/>的实现。</summary>
    public class DummyChecker : IChecker
    {
        /// <inheritdoc />
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
        }
    }
}
