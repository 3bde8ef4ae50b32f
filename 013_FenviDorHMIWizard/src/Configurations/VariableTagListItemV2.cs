namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// One cached tag of the new-format tag tables (VariableTagManagerV2): the tags are kept per
    /// parent id, with ParentId naming the struct or array they belong to. AddressType holds the
    /// address bits (1 bit, 2 word, 3 both) that the address filters match. The lists the manager
    /// hands out hold them as plain tag list items.
    /// </summary>
    public class VariableTagListItemV2 : VariableTagListItem
    {
        public string ParentId { get; set; }
        public int AddressType { get; set; }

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
        /// A copy of the tag's values; the selection (a model property) starts unset.
        /// </summary>
        public VariableTagListItemV2 DeepCopy()
        {
            return new VariableTagListItemV2(Id, ParentId, Name, FullName, IsArray, Start, End, Comments, DataType, AddressType)
            {
                OPCUAId = OPCUAId, Index = Index, IsLeafNode = IsLeafNode, CfgUUID = CfgUUID, IPAddrA = IPAddrA,
                IPAaddrB = IPAaddrB, ReduFlag = ReduFlag, Index_Z = Index_Z, BitOffset = BitOffset, Offset = Offset,
                IsSafety = IsSafety, AccessRight = AccessRight
            };
        }
    }
}
