/*
 * Declares three ways to ask for a switch to a screen: by predicate, by instance or by type. Each
 * passes its initiator and optional arguments and returns whether the switch happened.
 */
#region Namespace and Assemblies

using System;
using Caliburn.Micro;

#endregion



namespace FenviDor.View
{
    public interface IViewSwitcher
    {
        bool TrySwitchToView(Object initiator,
            Func<IScreen, Boolean> screenSelector,
            Object arguments = default(Object));
        
        bool TrySwitchToView(Object initiator,
            IScreen screen,
            Object arguments = default(Object));
        
        bool TrySwitchToView(Object initiator,
            Type screenType,
            Object arguments = default(Object));
    }
}
