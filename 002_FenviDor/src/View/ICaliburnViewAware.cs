using Caliburn.Micro;

namespace FenviDor.View
{
    public interface ICaliburnViewAware : IViewAware
    {
        /// <summary>
        /// Get view of the specified view context,
        /// you can pass null to get default view.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        object GetView(object context = null);
    }
}
