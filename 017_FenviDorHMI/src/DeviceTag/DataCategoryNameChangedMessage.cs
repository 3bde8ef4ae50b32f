/*
 * Carries a data category's old and new names together in one message.
 */
namespace FenviDor.Hmi.DeviceTag
{
    public class DataCategoryNameChangedMessage
    {
        public string OldCategoryName { get; set; }

        public string NewCategoryName { get; set; }
    }
}
