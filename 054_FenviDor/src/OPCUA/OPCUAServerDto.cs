/*
 * Plain property bag that pairs an integer Id with a server id and name.
 */
namespace FenviDor.OPCUA
{
    public class OPCUAServerDto
    {
        public int Id { get; set; }

        public string ServerId { get; set; }

        public string ServerName { get; set; }
    }
}
