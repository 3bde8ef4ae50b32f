/*
 * Holds one imported top-level tag row. CfgUUID, IsSelected, Name, DataType, StringLength and
 * AccessRight are CSLA-managed through GetProperty/SetProperty. Addresses, offsets, the comment
 * and the child tag tree are plain auto-properties. SuperConVarConver.ConvertVariables fills one
 * instance per tag and hangs the expanded array and struct members under SubVariableTags.
 */
using FenviDor.HMIWizard;
using System.Collections.Generic;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using System;
using FenviDor.HMIWizard.Configurations.VariableTag;

namespace FenviDor.Hmi.DeviceTag.SuperConImport.SuperConHelp
{
    public class SuperConInfo : BusinessBase<SuperConInfo>
    {

        /// <summary>
        /// The lambda ties this field to the CfgUUID property.
        /// </summary>
        public static readonly PropertyInfo<String> CfgIDProperty = RegisterProperty<String>(c => c.CfgUUID);

        public String CfgUUID
        {
            get { return GetProperty(CfgIDProperty); }
            set { SetProperty(CfgIDProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsSelectedProperty = RegisterProperty<bool>(c => c.IsSelected);

        public bool IsSelected
        {
            get { return GetProperty(IsSelectedProperty); }
            set { SetProperty(IsSelectedProperty, value); }
        }

        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }
        public static readonly PropertyInfo<string> DataTypeProperty = RegisterProperty<string>(c => c.DataType);

        public string DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }



        public static readonly PropertyInfo<int> StringLengthProperty = RegisterProperty<int>(c => c.StringLength);

        public int? StringLength
        {
            get { return GetProperty(StringLengthProperty); }
            set { SetProperty(StringLengthProperty, value); }
        }



        public static readonly PropertyInfo<int> AccessRightProperty = RegisterProperty<int>(c => c.AccessRight);

        /// <summary>
        /// ConvertVariables sets 1 for tags whose access right is "ReadOnly" and otherwise leaves
        /// the default.
        /// </summary>
        public int AccessRight
        {
            get { return GetProperty(AccessRightProperty); }
            set { SetProperty(AccessRightProperty, value); }
        }


        public List<ArrayDimInfo> ArrayDims { get; set; }

        /// <summary>
        /// Holds child nodes for array elements and struct members, nested to any depth.
        /// ConvertVariables always assigns a list here, which stays empty for tags that do not
        /// expand.
        /// </summary>
        public List<VariableTagNode> SubVariableTags { get; set; }


        public string Comment { get; set; }


        public string IPAddrA { get; set; }

        public string IPAaddrB { get; set; }

        public string ReduFlag { get; set; }

        public string Index { get; set; }

        public string BitOffset { get; set; }

        public string Offset { get; set; }

        /// <summary>
        /// True for rows built from the safety tag list, which ConvertVariables appends after the
        /// regular tags.
        /// </summary>
        public bool IsSafety { get; set; }


    }
}
