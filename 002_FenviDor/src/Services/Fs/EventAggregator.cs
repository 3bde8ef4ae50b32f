using Torvoto.Infrastructure;
using Torvoto.Services;

namespace FenviDor.Services.Fs
{
    /// <summary>
    /// Static access to the program's event aggregator.
    /// </summary>
    public static class EventAggregator
    {
        private static IEventAggregator Service
        {
            get { return IoC.Resolve<IEventAggregator>(); }
        }

        public static void Publish(object message)
        {
            Service.Publish(message);
        }

        public static void Subscribe(object subscriber)
        {
            Service.Subscribe(subscriber);
        }

        public static void Unsubscribe(object subscriber)
        {
            Service.Unsubscribe(subscriber);
        }
    }
}
