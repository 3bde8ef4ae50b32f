/*
 * On every Fetch through the data portal, fills a fixed name/value list with the three
 * RelationshipType values None, AND and OR, in that order, each paired with its name as the text.
 */
using System.Diagnostics.CodeAnalysis;
using Csla;
using FenviDor.Hmi;

namespace FenviDor.Models.HMI
{
    public class RelationshipItems : NameValueListBase<RelationshipType, string>
    {
        public static RelationshipItems Fetch()
        {
            return DataPortal.Fetch<RelationshipItems>();
        }

        private void DataPortal_Fetch()
        {
            this.Items.Add(new NameValuePair(RelationshipType.None, "None"));
            this.Items.Add(new NameValuePair(RelationshipType.AND, "AND"));
            this.Items.Add(new NameValuePair(RelationshipType.OR, "OR"));
        }
    }
}
