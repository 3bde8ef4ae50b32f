/*
 * Holds a tag's name, data-type text and optional description; the two-argument constructor leaves
 * Description null.
 */
namespace Foundation.Service.Solution.Utilities.StructVariableTag
{
    public class OmronTagModel
    {
        public string Name { get; set; }
        public string DataType { get; set; }
        public string Description { get; set; }
        public OmronTagModel(string name, string dataType)
        {
            Name = name;
            DataType = dataType;
        }

        public OmronTagModel(string name, string dataType, string description)
        {
            Name = name;
            DataType = dataType;
            Description = description;
        }
    }
}
