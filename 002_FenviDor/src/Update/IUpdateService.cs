/*
 * Reports through ClosingForInstall whether the application is closing so that an update can be
 * installed.
 */
namespace FenviDor.Update
{
    public interface IUpdateService
    {
        bool ClosingForInstall { get; }
    }
}
