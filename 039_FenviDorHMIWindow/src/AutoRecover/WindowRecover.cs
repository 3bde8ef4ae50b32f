using System;
using System.IO;
using System.Linq;
using Torvoto;
using FenviDor.Hmi.AutoRecover;

namespace FenviDor.HMI.Window.AutoRecover
{
    /// <summary>
    /// Restores the windows saved for auto-recovery (WindowAutoRecoverService writes each edited window's file into the
    /// project's recovery folder, laid out as in the project): recovery is needed when that folder holds a file, and
    /// recovering copies its files over the project's. Registered by the HMI registry as the "WindowRecover" IRecover.
    /// </summary>
    public class WindowRecover : IRecover
    {
        public bool NeedRecovering(string recoverDirectory)
        {
            return Directory.Exists(recoverDirectory)
                   && Directory.EnumerateFiles(recoverDirectory, "*", SearchOption.AllDirectories).Any();
        }

        public void Recover(string recoverDirectory, string targetDirectory)
        {
            try
            {
                FileHelper.CopyDirectory(recoverDirectory, targetDirectory);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new RecoverException("Recover windows from " + recoverDirectory + " failed.", e);
            }
        }
    }
}
