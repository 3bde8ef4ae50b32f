/*
 * Holds the XML namespace that the data contracts share; stored XML must use the same namespace to
 * be read back.
 */
namespace FenviDor
{
    public class DataContractConstants
    {
        public const string Namespace = "http://schemas.torvoto.com/fs/model/1";
    }
}
