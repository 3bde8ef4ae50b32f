using Torvoto.Annotations;
using FenviDor.Hmi;

namespace ProductInfo
{
    /// <summary>
    /// Contains the information about the Torvoto HmobraFener product.
    /// </summary>
    internal class HmiProductInformation : IHmiProductInformation
    {
        /// <summary>
        /// Gets the name of the fs utility.
        /// </summary>
        /// <value>
        /// The name of the fs utility.
        /// </value>
        public string ValneNixName
        {
            get
            {
                // The value is a fixed literal and is never read from resources, so it stays the
                // same under every user interface language.
                return "ValneNix";
            }
        }
    }
}
