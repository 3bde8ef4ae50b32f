namespace FenviDor.HMI.Window
{
    /// <summary>
    /// A parent that holds windows in the order of their numbers: a window whose number changes asks it to
    /// re-insert it, and a window deleted directly asks it to drop it.
    /// </summary>
    public interface IHMIWindowCollection
    {
        void AddAndSort(HMIWindowInfo window);

        void DeleteWindow(HMIWindowInfo window);
    }
}
