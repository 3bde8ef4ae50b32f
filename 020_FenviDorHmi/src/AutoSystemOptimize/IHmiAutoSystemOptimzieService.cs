/*
 * Attach and Dettach service with an IsOpenSystemOptimize switch, a memory tip and ClearMemory.
 */
namespace FenviDor.Hmi.AutoSystemOptimize
{
    public interface IHmiAutoSystemOptimzieService
    {
        void Attach();
        void Dettach();
        bool IsOpenSystemOptimize { get; set; }
        void GetMemoryTip();

        bool ClearMemory(int msg);
    }
}
