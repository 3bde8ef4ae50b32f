using Torvoto.Services;
using Xunit;

namespace FenviDor.Tests.Torvoto
{
    /// <summary>
    /// The one aggregator that the add-in registers serves both its own interface and Caliburn's: the screens, the window
    /// service and the address editors publish and subscribe through Caliburn's, the models through Torvoto's.
    /// </summary>
    public class EventAggregatorTests
    {
        private class Message
        {
        }

        private class CaliburnSubscriber : Caliburn.Micro.IHandle<Message>
        {
            public int Handled;
            public void Handle(Message message) { Handled++; }
        }

        private class TorvotoSubscriber : IHandle<object>
        {
            public int Handled;
            public void Handle(object message) { Handled++; }
        }

        [Fact]
        public void AMessageReachesTheSubscribersOfBothInterfaces()
        {
            var aggregator = new EventAggregator { DelayedHandlerDuplicationRemoval = true };
            Caliburn.Micro.IEventAggregator caliburn = aggregator;
            var viaCaliburn = new CaliburnSubscriber();
            var viaTorvoto = new TorvotoSubscriber();
            caliburn.Subscribe(viaCaliburn);
            ((IEventAggregator)aggregator).Subscribe(viaTorvoto);

            caliburn.Publish(new Message());
            ((IEventAggregator)aggregator).Publish(new Message());

            Assert.Equal(2, viaCaliburn.Handled);
            Assert.Equal(2, viaTorvoto.Handled);
        }
    }
}
