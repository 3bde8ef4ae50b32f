/*
 * Window automation peer that reports no children, so automation clients see an empty window tree.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using Torvoto.Annotations;

namespace FenviDor.View
{
    internal class DummyAutomationPeer : WindowAutomationPeer
    {
        public DummyAutomationPeer([NotNull] Window window)
            : base(window)
        {
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            return null;
        }
    }
}
