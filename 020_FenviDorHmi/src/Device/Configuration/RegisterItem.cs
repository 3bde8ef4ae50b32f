namespace FenviDor.Hmi.Device.Configuration
{
    /// <summary>
    /// One register a device offers in the address editors' register lists: its identity (id and
    /// width), which the address stores, and the name shown.
    /// </summary>
    public class RegisterItem
    {
        public RegisterItem(RegisterIdentity id, string name)
        {
            Id = id;
            Name = name;
        }

        public RegisterIdentity Id { get; }

        public string Name { get; }
    }
}
