namespace Torvoto.Services
{
    /// <summary>
    ///     A subscriber of the event aggregator (it implements <see cref="IHandle{TMessage}"/> for its messages).
    /// </summary>
    public interface IHandle
    {
    }

    /// <summary>
    ///     A subscriber to the messages of type <typeparamref name="TMessage"/> (and of types derived from it).
    /// </summary>
    public interface IHandle<in TMessage> : IHandle
    {
        void Handle(TMessage message);
    }

    /// <summary>
    ///     Hands published messages to the subscribers that handle them (<see cref="IHandle{TMessage}"/>).
    /// </summary>
    public interface IEventAggregator
    {
        /// <summary>Subscribes every <see cref="IHandle{TMessage}"/> that <paramref name="subscriber"/> implements.</summary>
        void Subscribe(object subscriber);

        void Unsubscribe(object subscriber);

        void Publish(object message);
    }
}
