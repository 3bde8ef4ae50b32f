/*
 * Maps CLR types to the XAML types used for saving and loading, and holds the writer settings used
 * when loading. Each type gets one XamlType, cached under a lock. IXamlSerializable types get
 * DefaultXamlType, byte[] and TimeZoneInfo get converter-backed types, and all other types get a
 * plain XamlType. The writer settings call an object's notification methods before and after its
 * properties are set.
 */
using System;
using System.Collections.Generic;
using System.Xaml;


namespace FenviDor.Xaml
{
    internal class DefaultXamlSchemaContext : XamlSchemaContext
    {
        /// <summary>
        /// Built once in the constructor; XamlService's private Load passes these settings to each
        /// XamlObjectWriter it creates.
        /// </summary>
        public XamlObjectWriterSettings XamlObjectWriterSettings { get; private set; }


        private readonly object _masterTypesLock = new object();
        private readonly Dictionary<Type, XamlType> _masterTypes = new Dictionary<Type, XamlType>();


        public DefaultXamlSchemaContext()
        {
            XamlObjectWriterSettings = CreateXamlObjectWriterSettings();
        }

        private static XamlObjectWriterSettings CreateXamlObjectWriterSettings()
        {
            return new XamlObjectWriterSettings
                {
                    BeforePropertiesHandler = BeforePropertiesHandler,
                    AfterPropertiesHandler = AfterPropertiesHandler
                };
        }

        /// <summary>
        /// Runs once all properties of an object are set, so an IXamlSerializationNotification
        /// object can finish its setup; other objects are ignored.
        /// </summary>
        private static void AfterPropertiesHandler(object sender, XamlObjectEventArgs e)
        {
            if (e.Instance is IXamlSerializationNotification)
            {
                (e.Instance as IXamlSerializationNotification).OnDeserializedFromXaml();
            }
        }

        private static void BeforePropertiesHandler(object sender, XamlObjectEventArgs e)
        {
            if (e.Instance is IXamlSerializationNotification)
            {
                (e.Instance as IXamlSerializationNotification).OnDeSerializingFromXaml();
            }
        }

        public override XamlType GetXamlType(Type type)
        {
            // The lock makes the lookup, the creation and the Add a single step, so two threads
            // asking for the same type get the same instance and Add never meets a duplicate key.
            lock (_masterTypesLock)
            {
                XamlType xamlType;
                if (_masterTypes.TryGetValue(type, out xamlType))
                {
                    return xamlType;
                }

                if (IsXamlSerializableType(type))
                {
                    xamlType = new DefaultXamlType(type, this);
                }
                else if (typeof(byte[]) == type)
                {
                    xamlType = new ByteArrayXamlType(type, this);
                }
                else if (typeof(TimeZoneInfo) == type)
                {
                    xamlType = new TimeZoneInfoXamlType(type, this);
                }
                else
                {
                    xamlType = new XamlType(type, this);
                }

                _masterTypes.Add(type, xamlType);
                return xamlType;
            }
        }

        internal static bool IsXamlSerializableType(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            return typeof(IXamlSerializable).IsAssignableFrom(type);
        }
    }
}
