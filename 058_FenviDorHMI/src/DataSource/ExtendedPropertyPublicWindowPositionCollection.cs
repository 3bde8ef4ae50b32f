/*
 * CSLA name/value list of the two public window positions, Down then Up, each with a localized
 * label; Fetch fills it through the DataPortal's call to DataPortal_Fetch. Unlike the
 * private-constructor lists here, its constructor and DataPortal_Fetch are public.
 */
using System;
using Csla;
using FenviDor.Hmi.Configurations;
using ICSharpCode.Core;

namespace FenviDor.HMI.DataSource
{
    [Serializable]
    public class ExtendedPropertyPublicWindowPositionCollection : NameValueListBase<ExtendedPropertyPublicWindowPositionType, string>
    {
        public ExtendedPropertyPublicWindowPositionCollection()
        {
        }

        public static ExtendedPropertyPublicWindowPositionCollection Fetch()
        {
            return DataPortal.Fetch<ExtendedPropertyPublicWindowPositionCollection>();
        }


        public void DataPortal_Fetch()
        {
            // Unlocked for the two Adds, then locked read-only again.
            IsReadOnly = false;
            Add(new NameValuePair(ExtendedPropertyPublicWindowPositionType.Down, StringParser.Parse("${res:FenviDor.HMI.ExtendedProperty.PublicWindowPositionDown}")));
            Add(new NameValuePair(ExtendedPropertyPublicWindowPositionType.Up, StringParser.Parse("${res:FenviDor.HMI.ExtendedProperty.PublicWindowPositionUp}")));
            IsReadOnly = true;
        }
    }
}
