/*
 * Wraps the child elements of one XML element as an enumerable list of ArgumentItem, one per child
 * in document order, built once in the constructor.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace FenviDor.Macro
{
    public class Arguments : IEnumerable<ArgumentItem>
    {
        private IList<ArgumentItem> items = new List<ArgumentItem>();

        public Arguments(XElement xl)
        {
            // Every child element becomes an argument, whatever its name.
            foreach (var xa in xl.Elements())
            {
                items.Add(new ArgumentItem(xa));
            }    
        }

        public IEnumerator<ArgumentItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
