/*
 * Builds Messaging.ActionItem messages for an address from a build context. Each public factory
 * takes the services host out of the context, reads its Items, Label, Flags and Checksum, and
 * passes them with the address to AddressRegisterBuilder.Build to form the payload. The factories
 * differ only in the Kind number they set. The two timed variants also write the given value,
 * truncated to an unsigned integer and wrapped, into the first argument slot.
 */
namespace MessageFactories
{
    internal static class PayloadFactory
    {
        public static Messaging.ActionItem CreateHeaderMessage(object address, object context)
        {
            var services = GetServices(context);
            // Kind numbers used here are 1 message, 2 header, 3 ack, 4 error, 5 timed message and
            // 6 timed header, so each timed kind is its untimed kind plus 4.
            return new Messaging.ActionItem
            {
                Kind = 2u,
                Payload = BuildPayload(address, GetItems(services), GetLabel(services), GetFlags(services), GetChecksum(services))
            };
        }

        public static Messaging.ActionItem CreateTimedHeaderMessage(object address, double value, object context)
        {
            var services = GetServices(context);
            var item = new Messaging.ActionItem
            {
                Kind = 6u,
                Payload = BuildPayload(address, GetItems(services), GetLabel(services), GetFlags(services), GetChecksum(services))
            };
            ((object[])item.Arguments)[0] = WrapUnsigned((uint)value);
            return item;
        }

        public static Messaging.ActionItem CreateMessage(object address, object context)
        {
            var services = GetServices(context);
            return new Messaging.ActionItem
            {
                Kind = 1u,
                Payload = BuildPayload(address, GetItems(services), GetLabel(services), GetFlags(services), GetChecksum(services))
            };
        }

        public static Messaging.ActionItem CreateTimedMessage(object address, double value, object context)
        {
            var services = GetServices(context);
            var item = new Messaging.ActionItem
            {
                Kind = 5u,
                Payload = BuildPayload(address, GetItems(services), GetLabel(services), GetFlags(services), GetChecksum(services))
            };
            ((object[])item.Arguments)[0] = WrapUnsigned((uint)value);
            return item;
        }

        public static Messaging.ActionItem CreateErrorMessage(object address, object context)
        {
            var services = GetServices(context);
            return new Messaging.ActionItem
            {
                Kind = 4u,
                Payload = BuildPayload(address, GetItems(services), GetLabel(services), GetFlags(services), GetChecksum(services))
            };
        }

        public static Messaging.ActionItem CreateAckMessage(object address, object context)
        {
            var services = GetServices(context);
            return new Messaging.ActionItem
            {
                Kind = 3u,
                Payload = BuildPayload(address, GetItems(services), GetLabel(services), GetFlags(services), GetChecksum(services))
            };
        }

        /// <summary>
        /// The context must be a ServiceHost.BuildContext whose Services is an
        /// AddressBook.ServiceHost. Any other type fails with InvalidCastException in these casts,
        /// and a null context or host fails on member access.
        /// </summary>
        internal static object GetServices(object context)
        {
            return ((ServiceHost.BuildContext)context).Services;
        }

        internal static object GetItems(object host)
        {
            return ((AddressBook.ServiceHost)host).Items;
        }

        internal static object GetLabel(object host)
        {
            return ((AddressBook.ServiceHost)host).Label;
        }

        internal static object GetFlags(object host)
        {
            return ((AddressBook.ServiceHost)host).Flags;
        }

        internal static object GetChecksum(object host)
        {
            return ((AddressBook.ServiceHost)host).Checksum;
        }

        internal static object BuildPayload(object address, object items, object label, object flags, object checksum)
        {
            // The five values are forwarded by position, so their order here must match Build's
            // parameters: address, items, label, flags, checksum.
            return RegisterAddressing.AddressRegisterBuilder.Build(address, items, label, flags, checksum);
        }

        internal static object WrapUnsigned(uint value)
        {
            return ArrayHelpers.ArrayUtility.FromUInt32(value);
        }
    }
}
