#region Namespace and Assemblies

using System;
using Caliburn.Micro;

#endregion



namespace FenviDor.View
{
    /// <summary>
    /// Defines a interface at which you can get notified when
    /// the view has been switched.
    /// </summary>
    public interface IViewSwitchTarget
    {
        /// <summary>
        /// Called after a switch, with the object that started it and any arguments it passed.
        /// </summary>
        void OnViewSwitched(Object initiator, Object arguments);
    }
}
