using FenviDor.Hmi;

namespace ProductInfo
{
    class ValneNixProductInformation : IHmiProductInformation
    {
        public string ValneNixName
        {
            get { return "ValneNix"; }
        }

        public ValneNixProductInformation()
        {
        }

    }
}
