/*
 * Holds one OPC UA tag's address choice as a CSLA child model. ConditionModel picks either the bit
 * address or the word address, and it also decides which OPC UA data type is allowed. That data
 * type in turn sets the word address's HMI data type and word count. Business rules check that the
 * chosen address has an abbreviation and that the browse name and node id are present and not
 * already taken on the server. IsEdit and the Old* values let a record being edited keep its own
 * name and node id. LoadFromDto and Save copy state to and from OPCUAAddressInfoDto.
 */
using System;
using System.Collections.Generic;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using ICSharpCode.Core;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.OPCUA;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.OPCUA;
using FenviDor.Reference;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// OPCUA组件地址类型
    /// </summary>
    public class OPCUAAddressSelectorInfo : ModelBase<OPCUAAddressSelectorInfo>, IOPCUAAddressSelectorModel
    {
        /// <summary>
        /// 地址类型
        /// </summary>
        public static readonly PropertyInfo<AddressType> ConditionModelProperty = RegisterProperty<AddressType>(c => c.ConditionModel);

        /// <summary>
        /// Selects which child address is in effect: IsPropertyEffective, IsTagDevice and both
        /// address rules branch on it, and changing it drives NewDataType through
        /// PropertyHasChanged.
        /// </summary>
        public AddressType ConditionModel
        {
            get { return GetProperty(ConditionModelProperty); }
            set { SetProperty(ConditionModelProperty, value); }
        }

        /// <summary>
        /// 位地址属性
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BitAddressInfoProperty = RegisterProperty<AddressInfo>(c => c.BitAddressInfo);

        /// <summary>
        /// Created in Child_Create whatever ConditionModel is, so it exists even while the word
        /// address is the effective one.
        /// </summary>
        public AddressInfo BitAddressInfo
        {
            get { return GetProperty(BitAddressInfoProperty); }
            set { SetProperty(BitAddressInfoProperty, value); }
        }

        /// <summary>
        /// Word地址属性
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> WordAddressInfoProperty = RegisterProperty<AddressInfo>(c => c.WordAddressInfo);

        /// <summary>
        /// Also created in Child_Create up front; PropertyHasChanged and RefresheWordCount
        /// dereference it without a null check, so it must be set before NewDataType changes.
        /// </summary>
        public AddressInfo WordAddressInfo
        {
            get { return GetProperty(WordAddressInfoProperty); }
            set { SetProperty(WordAddressInfoProperty, value); }
        }

        #region IOPCUAAddressSelectorModel 接口实现
        /// <summary>
        /// 位地址属性
        /// </summary>
        IWritableAddress IOPCUAAddressSelectorModel.BitAddressInfo
        {
            // Exposes the concrete child through the interface as a read-only IWritableAddress.
            get { return BitAddressInfo; }
        }

        /// <summary>
        /// Word地址属性
        /// </summary>
        IWritableAddress IOPCUAAddressSelectorModel.WordAddressInfo
        {
            get { return WordAddressInfo; }
        }
        #endregion

        /// <summary>
        /// 创建组件对象。
        /// </summary>
        /// <returns>组件对象。</returns>
        public static OPCUAAddressSelectorInfo CreateAsChild()
        {
            // Goes through the data portal so Child_Create runs and fills in the default
            // addresses.
            return DataPortal.CreateChild<OPCUAAddressSelectorInfo>();
        }

        /// <summary>
        /// 数据类型属性
        /// </summary>
        public static readonly PropertyInfo<NumericCharDataType> DataTypeProperty = RegisterProperty<NumericCharDataType>(c => c.DataType);

        /// <summary>
        /// Save writes it out as its enum name; LoadFromDto does not read it back.
        /// </summary>
        public NumericCharDataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        public static readonly PropertyInfo<OPCUAAddressDataType> NewDataTypeProperty =
            RegisterProperty<OPCUAAddressDataType>(c => c.NewDataType);

        /// <summary>
        /// Changing it resizes the word address in PropertyHasChanged: Int16/Uint16 give 1 word,
        /// Int32/Uint32 give 2, and String is resized by RefresheWordCount.
        /// </summary>
        public OPCUAAddressDataType NewDataType
        {
            get { return GetProperty(NewDataTypeProperty); }
            set { SetProperty(NewDataTypeProperty, value); }
        }

        public static readonly PropertyInfo<int> WordCountProperty =
            RegisterProperty<int>(c => c.WordCount);

        /// <summary>
        /// For the four integer types this is forced to 1 or 2; for String it is halved and rounded
        /// up before reaching the word address, and the String rule requires it to be above zero.
        /// </summary>
        public int WordCount
        {
            get { return GetProperty(WordCountProperty); }
            set { SetProperty(WordCountProperty, value); }
        }

        public static readonly PropertyInfo<string> BrowseNameProperty = RegisterProperty<string>(c => c.BrowseName);

        public string BrowseName
        {
            get { return GetProperty(BrowseNameProperty); }
            set { SetProperty(BrowseNameProperty, value); }
        }

        public static readonly PropertyInfo<NodeId> NodeIdProperty =
            RegisterProperty<NodeId>(c => c.NodeId);

        public NodeId NodeId
        {
            get { return GetProperty(NodeIdProperty); }
            set { SetProperty(NodeIdProperty, value); }
        }

        /// <summary>
        /// Requires NodeId to be set, since it reads NamespaceIndex directly.
        /// </summary>
        public ushort NameSpace
        {
            get { return NodeId.NamespaceIndex; }
        }

        public string NodeIdValue
        {
            get
            {
                // Returns an empty string when no NodeId exists, so bindings still get a value
                // before one is assigned.
                return NodeId == null ? string.Empty : NodeId.Identifier.ToString();
            }

            set
            {
                // value must not be null because it is trimmed first; non-numeric or out-of-range
                // text such as "-1" or "4294967296" makes uint.Parse throw.
                if (NodeId != null && !value.Trim().IsNullOrEmpty())
                {
                    NodeId.Identifier = uint.Parse(value);
                }

                // The identifier is changed inside the existing NodeId, so SetProperty would see
                // no new value; raising the change by hand reruns the node id rule.
                PropertyHasChanged(NodeIdProperty);
            }
        }

        /// <summary>
        /// These plain properties sit outside CSLA's registered properties; the browse name and
        /// node id rules use them to let an edited record keep its current values.
        /// </summary>
        public bool IsEdit { get; set; }
        public NodeId OldNodeId { get; set; }
        public string OldBrowseName { get; set; }

        /// <summary>
        /// Scopes the DAL uniqueness lookups in the browse name and node id rules to one server.
        /// </summary>
        public string ServerId { get; set; }

        public string Organizes { get; set; }

        public bool IsTagDevice
        {
            get
            {
                // Reports the flag of whichever address is in effect; it gives false if that
                // address is null or ConditionModel is neither Bit nor Word.
                if (ConditionModel == AddressType.Bit && BitAddressInfo != null)
                {
                    return BitAddressInfo.IsTagDevice;
                }
                else if (ConditionModel == AddressType.Word && WordAddressInfo != null)
                {
                    return WordAddressInfo.IsTagDevice;
                }
                return false;
            }
        }

        #region Business Methods
        /// <summary>
        /// 当子对象属性发生变化时被调用的方法。
        /// </summary>
        /// <param name="e">事件参数。</param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Children are told apart by reference. Only an abbreviation change, or a change with
            // no property name, reruns that slot's rule, so the required-address error appears or
            // clears as the user types.
            if (e.ChildObject == BitAddressInfo)
            {
                if (string.IsNullOrEmpty(e.PropertyChangedArgs.PropertyName) || e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
                {
                    CheckRules(BitAddressInfoProperty);
                    OnPropertyChanged(BitAddressInfoProperty);
                }
            }
            else if (e.ChildObject == WordAddressInfo)
            {
                if (string.IsNullOrEmpty(e.PropertyChangedArgs.PropertyName) || e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
                {
                    CheckRules(WordAddressInfoProperty);
                    OnPropertyChanged(WordAddressInfoProperty);
                }
            }
        }

        /// <summary>
        /// 方法：当对象属性值被改变时被调用
        /// </summary>
        /// <param name="property">IPropertyInfo</param>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property == ConditionModelProperty)
            {
                // Bit forces Boolean. For Word, Boolean is replaced with SByte but any other type,
                // e.g. Int32, is kept; the nested setter call re-enters this method for
                // NewDataTypeProperty.
                if (ConditionModel == AddressType.Bit)
                {
                    NewDataType = OPCUAAddressDataType.Boolean;
                }
                else
                {
                    if (NewDataType == OPCUAAddressDataType.Boolean)
                    {
                        NewDataType = OPCUAAddressDataType.SByte;
                    }
                }
            }

            if (property == NewDataTypeProperty)
            {
                // Handles String first; the switch then covers the four integer types. Other types
                // such as SByte or Boolean leave the word address unchanged.
                RefresheWordCount();

                switch (NewDataType)
                {
                    case OPCUAAddressDataType.Int16:
                        {
                            WordAddressInfo.DataType = Hmi.DataType.SignedDecimal;
                            WordCount = 1;
                            WordAddressInfo.SetWordCount(WordCount);
                        }
                        break;
                    case OPCUAAddressDataType.Int32:
                        {
                            WordAddressInfo.DataType = Hmi.DataType.SignedDoubleDecimal;
                            // Int32 example: the word address becomes SignedDoubleDecimal and both
                            // WordCount and the address are set to 2 words.
                            WordCount = 2;
                            WordAddressInfo.SetWordCount(WordCount);
                        }
                        break;
                    case OPCUAAddressDataType.Uint16:
                        {
                            WordAddressInfo.DataType = Hmi.DataType.UnsignedDecimal;
                            WordCount = 1;
                            WordAddressInfo.SetWordCount(WordCount);
                        }
                        break;
                    case OPCUAAddressDataType.Uint32:
                        {
                            WordAddressInfo.DataType = Hmi.DataType.UnsignedDoubleDecimal;
                            WordCount = 2;
                            WordAddressInfo.SetWordCount(WordCount);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Only acts for String and runs only when NewDataType changes, not when WordCount alone
        /// changes. A zero count is raised to 1, then halved rounding up: 5 gives 5/2=2 plus 1 for
        /// the remainder, so 3 words; 4 gives 2.
        /// </summary>
        private void RefresheWordCount()
        {
            if (NewDataType == OPCUAAddressDataType.String)
            {
                if (WordCount == 0)
                {
                    WordCount = 1;
                }

                WordAddressInfo.DataType = Hmi.DataType.ASCII;
                var wordCount = WordCount / 2;
                if (WordCount % 2 != 0)
                {
                    wordCount++;
                }
                WordAddressInfo.SetWordCount(wordCount);
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }
        #endregion

        #region Child Data Access
        /// <summary>
        /// 创建对象时被调用。用于初始化一些加载默认值。
        /// </summary>
        protected override void Child_Create()
        {
            // Defaults are loaded inside BypassPropertyChecks so no validation runs on the
            // half-built object.
            using (BypassPropertyChecks)
            {
                BitAddressInfo = AddressInfo.CreateAsChild();
                BitAddressInfo.AddressType = AddressType.Bit;
                BitAddressInfo.Speed = SpeedType.Normal;
                BitAddressInfo.SpeedIsVisible = true;

                // Bit with Boolean touches only the bit side, so the word address can safely be
                // created after these two lines.
                ConditionModel = AddressType.Bit;
                NewDataType = OPCUAAddressDataType.Boolean;

                WordAddressInfo = AddressInfo.CreateAsChild();
                WordAddressInfo.AddressType = AddressType.Word;
                WordAddressInfo.Speed = SpeedType.Normal;
                WordAddressInfo.SpeedIsVisible = true;
            }
            base.Child_Create();
        }

        /// <summary>
        /// 检查规则（不会自动保存模型模型）。
        /// </summary>
        public void CheckRules()
        {
            // Public wrappers over BusinessRules; OnChildChanged uses the per-property form to
            // revalidate one address slot.
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// 检查规则（不会自动保存模型模型）。
        /// </summary>
        public void CheckRules(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }
        #endregion
        #region Validation Rules
        /// <summary>
        /// 添加对象有效性验证规则，由框架调用。
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            AddConditionAddressValidation();

            // When ConditionModel changes, both address rules run again, so switching from bit to
            // word moves the required-address error to the other slot.
            BusinessRules.AddRule(new Dependency(ConditionModelProperty, BitAddressInfoProperty, WordAddressInfoProperty));
            BusinessRules.AddRule(new Dependency(BitAddressInfoProperty, ConditionModelProperty));

            // Only String tags are checked: a WordCount of 0 or less is an error, and other data
            // types accept any count.
            var addressRelationValidation = new Lambda(WordCountProperty, t =>
            {
                OPCUAAddressSelectorInfo target = t.Target as OPCUAAddressSelectorInfo;

                if (target.NewDataType == OPCUAAddressDataType.String)
                {
                    if (target.WordCount <= 0)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:HmiConfiguration_OPCUA_WordCnout_Rule}"));
                    }
                }
            });
            BusinessRules.AddRule(addressRelationValidation);
        }

        private void AddConditionAddressValidation()
        {
            var bitAddressValidation = new Lambda(BitAddressInfoProperty, t =>
            {
                OPCUAAddressSelectorInfo target = t.Target as OPCUAAddressSelectorInfo;

                // Only the selected bit slot is validated; with Word selected an empty bit
                // abbreviation is not an error.
                if (target.ConditionModel == AddressType.Bit)
                {
                    if (target.BitAddressInfo != null)
                    {
                        if (string.IsNullOrEmpty(target.BitAddressInfo.Abbreviation))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}"));
                        }
                    }

                    if (target.BitAddressInfo != null)
                    {
                        // Running the rule also forces the child's AddressType back to Bit.
                        target.BitAddressInfo.AddressType = AddressType.Bit;
                    }
                }
            });

            var wordAddressValidation = new Lambda(WordAddressInfoProperty, t =>
            {
                OPCUAAddressSelectorInfo target = t.Target as OPCUAAddressSelectorInfo;

                // Mirrors the bit rule for the word slot and resets its AddressType to Word.
                if (target.ConditionModel == AddressType.Word)
                {
                    if (target.WordAddressInfo != null)
                    {
                        if (string.IsNullOrEmpty(target.WordAddressInfo.Abbreviation))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}"));
                        }
                    }

                    if (target.WordAddressInfo != null)
                    {
                        target.WordAddressInfo.AddressType = AddressType.Word;
                    }
                }
            });

            BusinessRules.AddRule(bitAddressValidation);
            BusinessRules.AddRule(wordAddressValidation);


            var browseNameValidation = new Lambda(BrowseNameProperty, t =>
            {
                var target = t.Target as OPCUAAddressSelectorInfo;

                // An empty name reports the required-name error and skips the DAL lookup.
                if (target.BrowseName.IsNullOrEmpty())
                {
                    t.AddErrorResult(StringParser.Parse("${res:HmiConfiguration_OPCUATag_AddressSelect_NeedTagName}"));
                    return;
                }

                // Uniqueness is checked within the Organizes parent and ServerId. A new tag may
                // never reuse an existing name, while an edited tag may keep OldBrowseName.
                if (DAL.OPCUAServerDAL.IsBrowseNameExist(target.BrowseName, target.Organizes, target.ServerId))
                {
                    if (!target.IsEdit || target.BrowseName != target.OldBrowseName)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:HmiConfiguration_OPCUATag_TagNameExist}"));
                    }
                }
            });

            BusinessRules.AddRule(browseNameValidation);

            var nodeIdValidation = new Lambda(NodeIdProperty, t =>
            {
                var target = t.Target as OPCUAAddressSelectorInfo;

                // The cast assumes the identifier is a uint, as the NodeIdValue setter stores it;
                // a null NodeId or identifier 0 counts as missing.
                if (target.NodeId == null || ((uint)target.NodeId.Identifier == 0))
                {
                    t.AddErrorResult(StringParser.Parse("${res:HmiConfiguration_OPCUATag_AddressSelect_NeedNodeId}"));
                    return;
                }

                // Existence is looked up by the formatted node id text on this server.
                bool result = DAL.OPCUAServerDAL.IsNodeIdExist(target.NodeId.Format(), target.ServerId);

                if (target.IsEdit)
                {
                    // An edit with no OldNodeId skips the duplicate check entirely; otherwise it
                    // is an error only if the id changed to one already in use.
                    if (target.OldNodeId == null) return;
                    if (target.OldNodeId.Format() != target.NodeId.Format() && result)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:HmiConfiguration_OPCUATag_NodeId_Exist}"));
                    }
                }
                else if (result)
                {
                    t.AddErrorResult(StringParser.Parse("${res:HmiConfiguration_OPCUATag_NodeId_Exist}"));
                }
            });

            BusinessRules.AddRule(nodeIdValidation);
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Ties each address slot to ConditionModel with the Address reference type.
            referenceRelations.Add(new ReferenceRelationInfo(BitAddressInfoProperty, ConditionModelProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(WordAddressInfoProperty, ConditionModelProperty, ReferenceTypes.Address));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == BitAddressInfoProperty)
            {
                // The slot not chosen by ConditionModel is reported as not effective; every other
                // property defers to the base class.
                return ConditionModel == AddressType.Bit;
            }
            else if (property == WordAddressInfoProperty)
            {
                return ConditionModel == AddressType.Word;
            }

            return base.IsPropertyEffective(property);
        }

        #endregion
        #region Persistence
        public static OPCUAAddressSelectorInfo FetchAsChild(OPCUAAddressInfoDto dto)
        {
            // Hands the dto to the data portal's child fetch.
            return DataPortal.FetchChild<OPCUAAddressSelectorInfo>(dto);
        }

        public void LoadFromDto(OPCUAAddressInfoDto dto)
        {
            if (dto == null) return;

            // Addresses are rebuilt first, since the ConditionModel and NewDataType cascades touch
            // WordAddressInfo. NewDataType is set last so the cascade's automatic pick does not
            // override the stored type. WordCount is loaded before it so a String resize uses the
            // stored count. NodeId and DataType are not read here.
            BitAddressInfo = AddressInfo.CreateAsChild(dto.BitAddressInfo);
            WordAddressInfo = AddressInfo.CreateAsChild(dto.WordAddressInfo);
            ConditionModel = dto.ConditionModel;
            BrowseName = dto.BrowseName;
            WordCount = dto.WordCount;
            NewDataType = dto.NewDataType;
        }

        public OPCUAAddressInfoDto Save(OPCUAAddressInfoDto dto)
        {
            // A null dto is returned as is; children write into the dto's existing sub-objects,
            // and NodeId is not written.
            if (dto == null) return dto;

            if (BitAddressInfo != null)
            {
                BitAddressInfo.Save(dto.BitAddressInfo);
            }

            if (WordAddressInfo != null)
            {
                WordAddressInfo.Save(dto.WordAddressInfo);
            }

            dto.ConditionModel = ConditionModel;
            dto.DataType = DataType.ToString();
            dto.BrowseName = BrowseName;
            dto.WordCount = WordCount;
            dto.NewDataType = NewDataType;
            return dto;
        }

        #endregion

        public void LoadAddressProperty(IAddress address, AddressType addressType)
        {
            var property = BitAddressInfoProperty;

            // Every type other than Bit, including Word, goes to the word slot; SetProperty keeps
            // the usual change handling.
            if (addressType != AddressType.Bit)
            {
                property = WordAddressInfoProperty;
            }

            SetProperty(property, address);
        }

        public OPCUAAddressSelectorInfo()
        {

        }
    }
}
