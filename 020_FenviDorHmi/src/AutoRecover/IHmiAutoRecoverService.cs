/*
 * Gives the NotNull recovery information and a directory, and raises RequestRecovering as a plain
 * EventHandler.
 */
using System;
using Torvoto.Annotations;

namespace FenviDor.Hmi.AutoRecover
{
    public interface IHmiAutoRecoverService
    {
        [NotNull]
        IHmiRecoverInformation RecoverInformation { get; }
        string Directory { get; }
        event EventHandler RequestRecovering;
    }
}
