namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// One cached tag of the new-format tag tables (VariableTagManagerV2): the tags are kept per
    /// parent id, with ParentId naming the struct or array they belong to. AddressType holds the
    /// address bits (1 bit, 2 word, 3 both) that the address filters match.
    /// </summary>
    public class VariableTagListItemV2
    {
        public string Id { get; set; }
        public string ParentId { get; set; }
        public string OPCUAId { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string DataType { get; set; }
        public bool IsArray { get; set; }
        public int Start { get; set; }
        public int End { get; set; }
        public bool IsLeafNode { get; set; }
        public string Comments { get; set; }
        public int AddressType { get; set; }
        public string CfgUUID { get; set; }
        public string IPAddrA { get; set; }
        public string IPAaddrB { get; set; }
        public string ReduFlag { get; set; }
        public string Index_Z { get; set; }
        public string BitOffset { get; set; }
        public string Offset { get; set; }
        public bool IsSafety { get; set; }
        public int AccessRight { get; set; }

        public VariableTagListItemV2()
        {
        }

        public VariableTagListItemV2(string id, string parentId, string name, string fullName, string comments)
        {
            Id = id;
            ParentId = parentId;
            Name = name;
            FullName = fullName;
            Comments = comments;
        }

        public VariableTagListItemV2(string id, string parentId, string name, string fullName, string comments, string dataType, int addressType)
            : this(id, parentId, name, fullName, comments)
        {
            DataType = dataType;
            AddressType = addressType;
        }

        public VariableTagListItemV2(string id, string parentId, string name, string fullName, bool isArray, int start, int end, string comments)
            : this(id, parentId, name, fullName, comments)
        {
            IsArray = isArray;
            Start = start;
            End = end;
        }

        public VariableTagListItemV2(string id, string parentId, string name, string fullName, bool isArray, int start, int end, string comments, string dataType, int addressType)
            : this(id, parentId, name, fullName, isArray, start, end, comments)
        {
            DataType = dataType;
            AddressType = addressType;
        }

        /// <summary>
        /// Every member is a string or a value, so a member-wise copy shares nothing with the original.
        /// </summary>
        public VariableTagListItemV2 DeepCopy()
        {
            return (VariableTagListItemV2)MemberwiseClone();
        }
    }
}
