/*
 * Provides HMI product information, returning a fixed constant name string.
 */
namespace ProductInfo
{
    internal class ProductInformation : FenviDor.Hmi.IHmiProductInformation
    {
        public string ValneNixName
        {
            get
            {
                return "ValneNix";
            }
        }
    }
}
