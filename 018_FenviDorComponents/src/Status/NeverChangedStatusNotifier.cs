/*
 * A status notifier whose StatusId is fixed at creation; nothing here raises a change. The private
 * constructors leave FixedStatus0, with status 0, as the only instance.
 */
namespace FenviDor.Components.Status
{
    using Torvoto.Model;
    using FenviDor.Hmi.Models.Status;

    public class NeverChangedStatusNotifier : PropertyChangedBase, INotifyStatusChanged
    {
        private readonly int _statusId;

        private NeverChangedStatusNotifier() : this(0)
        {
        }
        
        private NeverChangedStatusNotifier(int statusId)
        {
            this._statusId = statusId;
        }

        public int StatusId
        {
            get
            {
                return this._statusId;
            }
        }

        public static readonly NeverChangedStatusNotifier FixedStatus0 = new NeverChangedStatusNotifier();
    }
}
