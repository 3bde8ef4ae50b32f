/*
 * Holds one row of a variable tag list: identifiers, name, type and array bounds, network and
 * offset fields, access right and comments, nearly all as plain auto-properties. Only IsSelected
 * is a registered CSLA property, so only selection changes go through SetProperty and its change
 * notification. TagType is computed from IsLeafNode and IsArray on each read.
 */
namespace FenviDor.HMIWizard.Configurations
{
    using Csla;
    using FenviDor.Model;

    public class VariableTagListItem : XmlModelBase<VariableTagListItem>
    {
        public string OPCUAId { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string DataType { get; set; }
        public bool IsArray { get; set; }
        public int Start { get; set; }
        public int End { get; set; }
        public int Index { get; set; }
        public bool IsLeafNode { get; set; }
        public string Comments { get; set; }
        public string CfgUUID { get; set; }
        public string IPAddrA { get; set; }
        public string IPAaddrB { get; set; }
        public string ReduFlag { get; set; }
        public string Index_Z { get; set; }
        public string BitOffset { get; set; }
        public string Offset { get; set; }
        public bool IsSafety { get; set; }
        public static readonly PropertyInfo<bool> IsSelectedProperty = RegisterProperty<bool>(c => c.IsSelected);
        public bool IsSelected
        {
            get { return GetProperty<bool>(IsSelectedProperty); }
            set { SetProperty<bool>(IsSelectedProperty, value); }
        }
        public int AccessRight { get; set; }

        public VariableTagTypeEnum TagType
        {
            get
            {
                // A leaf is always Tag, even with IsArray set; a non-leaf with IsArray true is
                // StructArray, and one without it is Struct.
                if (this.IsLeafNode)
                {
                    return VariableTagTypeEnum.Tag;
                }
                else
                {
                    if (this.IsArray)
                    {
                        return VariableTagTypeEnum.StructArray;
                    }
                    else
                    {
                        return VariableTagTypeEnum.Struct;
                    }
                }
            }
        }
    }
}
