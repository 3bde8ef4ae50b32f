/*
 * A serializable CSLA child object describing one named address used by macros. AddressType
 * chooses between two AddressInfo children, BitAddress and WordAddress, and both are kept;
 * IsPropertyEffective, Abbreviation and the reference relations all follow that choice. A rule
 * checks that Name is non-empty, made of legal characters and unique within the owning
 * MacroAddressCollection. Name can also be filled from a label picked in the active child. Objects
 * are built empty or from a MacroAddressInfoDto through the DataPortal, and Save copies the state
 * back into a DTO.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using FenviDor.Services.Fs;

namespace FenviDor.Macro
{
    /// <summary>
    /// 宏中的地址信息
    /// </summary>
	[Serializable]
    public class MacroAddressInfo : XmlModelBase<MacroAddressInfo>, IMacroAddressDefinition
    {
        /// <summary>
        /// <c>AddressType</c>的属性信息。
        /// </summary>
        public static readonly PropertyInfo<AddressType> AddressTypeProperty =
            RegisterProperty<AddressType>(c => c.AddressType);

		/// <summary>
		/// 获取或设置 <c>AddressType</c>。当前软元件的类型。
		/// </summary>
		public AddressType AddressType
		{
			get
			{
				return GetProperty(AddressTypeProperty);
			}
			set
			{
				SetProperty(AddressTypeProperty, value);
			}
		}

        /// <summary>
        /// <c>BitAddress</c>的属性信息。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BitAddressProperty =
            RegisterProperty<AddressInfo>(c => c.BitAddress, RelationshipTypes.Child);

        /// <summary>
        /// 获取或设置 <c>BitAddress</c>。当前需指定的位软元件。
        /// </summary>
        public AddressInfo BitAddress
        {
            get
            {
                return GetProperty(BitAddressProperty);
            }
            set
            {
                SetProperty(BitAddressProperty, value);
            }
        }

        /// <summary>
        /// <c>WordAddress</c>的属性信息。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> WordAddressProperty =
            RegisterProperty<AddressInfo>(c => c.WordAddress, RelationshipTypes.Child);

        /// <summary>
        /// 获取或设置 <c>WordAddress</c>。当前需指定的字软元件。
        /// </summary>
        public AddressInfo WordAddress
        {
            get
            {
                return GetProperty(WordAddressProperty);
            }
            set
            {
                SetProperty(WordAddressProperty, value);
            }
        }

        /// <summary>
        /// <c>Name</c>的属性信息。
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty =
            RegisterProperty<string>(c => c.Name);

        /// <summary>
        /// 获取或设置 <c>Name</c>。软器件的名称。
        /// </summary>
        public String Name
        {
            get
            {
                return GetProperty(NameProperty);
            }
            set
            {
                SetProperty(NameProperty, value);
            }
        }

        /// <summary>
        /// <c>AddressIndex</c>的属性信息。
        /// </summary>
        public static readonly PropertyInfo<Int32> AddressIndexProperty =
            RegisterProperty<Int32>(c => c.AddressIndex);

        /// <summary>
        /// 获取或设置 <c>AddressIndex</c>。该软元件配置时在软元件集合中的索引值。
        /// </summary>
        public Int32 AddressIndex
        {
            get
            {
                return GetProperty(AddressIndexProperty);
            }
            set
            {
                SetProperty(AddressIndexProperty, value);
            }
        }

        /// <summary>
        /// <c>ReferenceCount</c>的属性信息。
        /// </summary>
        public static readonly PropertyInfo<Int32> ReferenceCountProperty =
            RegisterProperty<Int32>(c => c.ReferenceCount);

        /// <summary>
        /// 获取或设置 <c>ReferenceCount</c>。该软元件被引用的次数。
        /// </summary>
        public Int32 ReferenceCount
        {
            get
            {
                return GetProperty(ReferenceCountProperty);
            }
            set
            {
                SetProperty(ReferenceCountProperty, value);
            }
        }

        /// <summary>
        /// Both children are exposed to IMacroAddressDefinition whatever AddressType is.
        /// </summary>
        IWritableAddress IMacroAddressDefinition.BitAddress
        {
            get { return BitAddress; }
        }

        IWritableAddress IMacroAddressDefinition.WordAddress
        {
            get { return WordAddress; }
        }

        /// <summary>
        /// Private, so instances come only through the DataPortal factories.
        /// </summary>
        private MacroAddressInfo()
        {
        }

        /// <summary>
        /// 创建默认的子节点实例。
        /// </summary>
        public static MacroAddressInfo CreateAsChild()
        {
            // The DataPortal runs the parameterless Child_Create override below.
            return DataPortal.CreateChild<MacroAddressInfo>();
        }

        /// <summary>
        /// Sets up both children at once, each fixed to its own type, so switching AddressType
        /// later needs no new child. BypassPropertyChecks keeps these assignments from running
        /// rules or raising change events while the object is incomplete, and base.Child_Create
        /// runs only after both children exist.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                BitAddress = AddressInfo.CreateAsChild();
                BitAddress.AddressType = AddressType.Bit;
                WordAddress = AddressInfo.CreateAsChild();
                WordAddress.AddressType = AddressType.Word;

                BitAddress.UseAddressReferenceIsVisible = false;
                WordAddress.UseAddressReferenceIsVisible = false;
                WordAddress.DataTypeIsVisible = false;
            }
            base.Child_Create();
        }

        public const string MacroAddressAliasFormat = "@{0}@";

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            AddNameRule();
        }

        private void AddNameRule()
        {
            // Two independent checks, so one Name can carry both errors: empty or illegal, and
            // already used by another item of the parent. The parent must be a
            // MacroAddressCollection, because the cast result is used without a null test.
            var rule = new Lambda(NameProperty, t =>
            {
                var address = t.Target as MacroAddressInfo;
                if (address.Name == string.Empty || !IsLegalName(address.Name))
                    t.AddErrorResult(StringParser.Parse("${res:HMI_Macro_AddressStatementRule}"));
                if (address.Parent != null)
                {
                    var parent = address.Parent as MacroAddressCollection;
                    if (parent.IsNameExist(address))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:HMI_Macro_AddressStatementExist}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Letters, digits and '_' always pass; any other character passes only if its code lies
        /// strictly between 0x4E00 and 0x9FFF. Example: "a_1" passes, "a-b" fails because '-' is
        /// 0x2D. An empty string returns true, which is why the rule tests string.Empty on its own.
        /// </summary>
        private Boolean IsLegalName(string input)
        {
            var comparer = true;

            foreach (var ch in input)
            {
                if (!Char.IsLetterOrDigit(ch) && ch != '_')
                {
                    if (ch >= 0x9FFF || ch <= 0x4E00)
                    {
                        comparer = false;
                        break;
                    }
                }
            }
            return comparer;
        }

        #region IMacroAddressDefinition Members

        /// <summary>
        /// Built from Name on every read, so it follows renames.
        /// </summary>
        public string MacroAliasString
        {
            get { return string.Format(MacroAddressAliasFormat, Name); }
        }

        #endregion

        /// <summary>
        /// Word uses the word child; Bit and any other type use the bit child.
        /// </summary>
        public string Abbreviation
        {
            get
            {
                return AddressType == AddressType.Word ? WordAddress.Abbreviation : BitAddress.Abbreviation;
            }
        }

        /// <summary>
        /// Any change inside either child can alter Abbreviation, so it is raised for both.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            if (e.ChildObject == WordAddress)
            {
                OnPropertyChanged("Abbreviation");
            }
            else if (e.ChildObject == BitAddress)
            {
                OnPropertyChanged("Abbreviation");
            }

            // When a label property changes in either child and Name is still empty, Name is taken
            // from the label of the child matching AddressType, or set to null if that child has
            // no label info; a Name already set is kept. Example: AddressType Bit, Name empty,
            // BitAddress given a label named "Start" makes Name "Start".
            if (e.PropertyChangedArgs != null)
            {
                if (e.PropertyChangedArgs.PropertyName == AddressInfo.IsLabelAddressProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == AddressInfo.AddressLabelIdProperty.Name)
                {
                    if (String.IsNullOrEmpty(Name))
                    {
                        if (AddressType == AddressType.Bit && BitAddress.IsLabelAddress)
                        {
                            Name = BitAddress.AddressLabelInfo == null ? null : BitAddress.AddressLabelInfo.Name;
                            return;
                        }
                        else if (AddressType == AddressType.Word && WordAddress.IsLabelAddress)
                        {
                            Name = WordAddress.AddressLabelInfo == null ? null : WordAddress.AddressLabelInfo.Name;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Abbreviation depends on AddressType and on which child objects are assigned, so
        /// replacing any of these raises it as well.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property == AddressTypeProperty || property == WordAddressProperty || property == BitAddressProperty)
                OnPropertyChanged("Abbreviation");
        }

        /// <summary>
        /// Registers both children as Address references, each paired with AddressTypeProperty.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(BitAddressProperty, AddressTypeProperty,
                                                             Hmi.Reference.ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(WordAddressProperty, AddressTypeProperty,
                                                             Hmi.Reference.ReferenceTypes.Address));
        }

        /// <summary>
        /// Only the child matching AddressType counts as effective; with AddressType Word,
        /// BitAddress is not effective though it still exists. Other properties defer to the base
        /// class.
        /// </summary>
        public override Boolean IsPropertyEffective(IPropertyInfo property)
        {
            if (property == BitAddressProperty)
            {
                return AddressType == AddressType.Bit;
            }
            if (property == WordAddressProperty)
            {
                return AddressType == AddressType.Word;
            }

            return base.IsPropertyEffective(property);
        }

        #region 关于以dto的形式创建和删除数据

        /// <summary>
        ///     通过数据传输对象<see cref="MacroAddressInfoDto" />
        /// 作为子节点获取相应的宏地址<see cref="MacroAddressInfo" />。
        /// </summary>
        /// <param name="macroAddressInfoDto">
        /// <see cref="MacroAddressInfoDto" />的实例。
        /// </param>
        [NotNull]
        public static MacroAddressInfo FetchAsChild([NotNull] MacroAddressInfoDto macroAddressInfoDto)
        {
            if (macroAddressInfoDto == null)
            {
                throw new ArgumentNullException("macroAddressInfoDto");
            }

            // The DataPortal passes the DTO to the private Child_Fetch, which loads it with
            // isCreate false.
            return DataPortal.FetchChild<MacroAddressInfo>(macroAddressInfoDto);
        }

        /// <summary>
        ///     通过数据传输对象<see cref="MacroAddressInfoDto" />
        /// 作为子节点创建相应的宏地址<see cref="MacroAddressInfo" />。
        /// </summary>
        /// <param name="macroAddressInfoDto">
        /// <see cref="MacroAddressInfoDto" />的实例。
        /// </param>
        [NotNull]
        public static MacroAddressInfo CreateAsChild([NotNull] MacroAddressInfoDto macroAddressInfoDto)
        {
            if (macroAddressInfoDto == null)
            {
                throw new ArgumentNullException("macroAddressInfoDto");
            }

            // Routes to Child_Create taking the DTO, not the parameterless override, so the
            // children come only from the DTO.
            return DataPortal.CreateChild<MacroAddressInfo>(macroAddressInfoDto);
        }

        /// <summary>
        /// Reached through the DataPortal by reflection.
        /// </summary>
        [UsedImplicitly]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "macroAddressInfoDto")]
        [Obfuscation]
        private void Child_Fetch(MacroAddressInfoDto macroAddressInfoDto)
        {
            if (macroAddressInfoDto == null)
            {
                throw new ArgumentNullException("macroAddressInfoDto");
            }

            LoadFromDto(macroAddressInfoDto);
        }

        /// <summary>
        /// Reached through the DataPortal by reflection; loads with isCreate true.
        /// </summary>
        [UsedImplicitly]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "macroAddressInfoDto")]
        [Obfuscation]
        private void Child_Create(MacroAddressInfoDto macroAddressInfoDto)
        {
            if (macroAddressInfoDto == null)
            {
                throw new ArgumentNullException("macroAddressInfoDto");
            }

            LoadFromDto(macroAddressInfoDto, true);
        }

        /// <summary>
        /// A null child DTO leaves that child unassigned instead of creating a default one.
        /// isCreate picks AddressInfo.CreateAsChild over FetchAsChild for the children. All
        /// assignments bypass rules and change events.
        /// </summary>
        private void LoadFromDto(MacroAddressInfoDto macroAddressInfoDto, Boolean isCreate = false)
        {
            using (BypassPropertyChecks)
            {
                AddressType = macroAddressInfoDto.AddressType.FromDto();
                if (macroAddressInfoDto.BitAddress != null)
                {
                    BitAddress = isCreate
                                     ? AddressInfo.CreateAsChild(macroAddressInfoDto.BitAddress)
                                     : AddressInfo.FetchAsChild(macroAddressInfoDto.BitAddress);
                }
                if (macroAddressInfoDto.WordAddress != null)
                {
                    WordAddress = isCreate
                                      ? AddressInfo.CreateAsChild(macroAddressInfoDto.WordAddress)
                                      : AddressInfo.FetchAsChild(macroAddressInfoDto.WordAddress);
                }
                Name = macroAddressInfoDto.Name;
                AddressIndex = macroAddressInfoDto.AddressIndex;
                ReferenceCount = macroAddressInfoDto.ReferenceCount;
            }
        }

        /// <summary>
        ///     将宏地址信息<see cref="MacroAddressInfo" />以<see cref="MacroAddressInfoDto" />的形式
        /// 将相应的宏地址信息保存到传入的类型中。
        /// </summary>
        /// <param name="macroAddressInfoDto">
        /// <see cref="MacroAddressInfoDto" />的实例。
        /// </param>
        public void Save(MacroAddressInfoDto macroAddressInfoDto)
        {
            // Child DTOs already in the target are reused and allocated only when null. A null
            // child here skips that part, so whatever the DTO held there stays. Scalar fields are
            // always overwritten.
            if (macroAddressInfoDto == null)
            {
                throw new ArgumentNullException("macroAddressInfoDto");
            }

            macroAddressInfoDto.AddressType = AddressType.ToDto();
            if (BitAddress != null)
            {
                if (macroAddressInfoDto.BitAddress == null)
                {
                    macroAddressInfoDto.BitAddress = new AddressInfoDto();
                }
                BitAddress.Save(macroAddressInfoDto.BitAddress);
            }
            if (WordAddress != null)
            {
                if (macroAddressInfoDto.WordAddress == null)
                {
                    macroAddressInfoDto.WordAddress = new AddressInfoDto();
                }
                WordAddress.Save(macroAddressInfoDto.WordAddress);
            }
            macroAddressInfoDto.Name = Name;
            macroAddressInfoDto.AddressIndex = AddressIndex;
            macroAddressInfoDto.ReferenceCount = ReferenceCount;
        }

        #endregion
    }
}
