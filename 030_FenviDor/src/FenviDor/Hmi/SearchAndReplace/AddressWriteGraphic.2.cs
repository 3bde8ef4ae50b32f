/*
 * Pairs one graphic with a list of writable addresses; the constructor starts the list empty so
 * callers can add to it without a null check.
 */
using System.Collections.Generic;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.SearchAndReplace
{
    public class AddressWriteGraphic
    {
        public IGraphic Graphic { get; set; }

        public List<IWritableAddress> IWritableAddress { get; set; }

        public AddressWriteGraphic()
        {
            IWritableAddress = new List<IWritableAddress>();
        }
    }
}
