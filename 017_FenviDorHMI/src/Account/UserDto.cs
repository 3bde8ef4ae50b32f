/*
 * Carries a user's identifier and name as plain settable string properties.
 */
namespace FenviDor.Hmi.Account
{
    public class UserDto
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
