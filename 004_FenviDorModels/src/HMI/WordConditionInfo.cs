/*
 * A CSLA child model for a word condition made of two comparators, a relationship between them,
 * and two NumberInfo children holding the compared values. RelationshipAB decides how B is
 * treated: changing it toggles BValue.Enable, IsPropertyEffective counts BValue only for BetweenOf
 * and OutOfBound, and a reference relation ties BValue to RelationshipAB. Objects come from
 * CreateAsChild, which sets Equal comparators, a Single relationship and fresh children, or from
 * FetchAsChild, which loads a WordConditionInfoDto. Save writes the state back into a DTO.
 */
namespace FenviDor.Models.HMI
{
    using System;
    using System.Collections.Generic;
    using Csla;
    using Csla.Core;
    using Torvoto.Annotations;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
    using FenviDor.Hmi.Number;
    using FenviDor.Model;
    using FenviDor.Reference;


    [Serializable]
    public class WordConditionInfo : XmlModelBase<WordConditionInfo>, IWordConditionModel
    {
        #region Property Definitions

        #region ComparatorA Property

        /// <summary>
        /// ComparatorA属性
        /// </summary>
        public ComparatorType ComparatorA
        {
            get
            {
                return GetProperty(ComparatorAProperty);
            }
            set
            {
                SetProperty(ComparatorAProperty, value);
            }
        }

        /// <summary>
        /// ComparatorA属性
        /// </summary>
        public static readonly PropertyInfo<ComparatorType> ComparatorAProperty =
            RegisterProperty<ComparatorType>(c => c.ComparatorA);

        #endregion

        #region ComparatorB Property

        /// <summary>
        /// ComparatorB属性
        /// </summary>
        public ComparatorType ComparatorB
        {
            get
            {
                return GetProperty(ComparatorBProperty);
            }
            set
            {
                SetProperty(ComparatorBProperty, value);
            }
        }

        /// <summary>
        /// ComparatorB属性
        /// </summary>
        public static readonly PropertyInfo<ComparatorType> ComparatorBProperty =
            RegisterProperty<ComparatorType>(c => c.ComparatorB);

        #endregion

        #region RelationshipAB Property

        /// <summary>
        /// RelationshipAB属性
        /// </summary>
        public RelationshipType RelationshipAB
        {
            get
            {
                return GetProperty(RelationshipABProperty);
            }
            set
            {
                SetProperty(RelationshipABProperty, value);
            }
        }

        /// <summary>
        /// RelationshipAB属性
        /// </summary>
        public static readonly PropertyInfo<RelationshipType> RelationshipABProperty =
            RegisterProperty<RelationshipType>(c => c.RelationshipAB);

        #endregion

        #region AValue Property

        /// <summary>
        /// AValue属性
        /// </summary>
        public NumberInfo AValue
        {
            get
            {
                return GetProperty(AValueProperty);
            }
            // The setter is private, so only this class's create and fetch code replaces the
            // child. Outside code edits the NumberInfo that the getter returns.
            private set
            {
                SetProperty(AValueProperty, value);
            }
        }

        /// <summary>
        /// AValue属性
        /// </summary>
        public static readonly PropertyInfo<NumberInfo> AValueProperty =
            RegisterProperty<NumberInfo>(c => c.AValue, RelationshipTypes.Child);

        #endregion

        #region BValue Property

        /// <summary>
        /// BValue属性
        /// </summary>
        public NumberInfo BValue
        {
            get
            {
                return GetProperty(BValueProperty);
            }
            private set
            {
                SetProperty(BValueProperty, value);
            }
        }

        /// <summary>
        /// BValue属性
        /// </summary>
        public static readonly PropertyInfo<NumberInfo> BValueProperty =
            RegisterProperty<NumberInfo>(c => c.BValue,  RelationshipTypes.Child);

        #endregion

        /// <summary>
        /// Get-only, with no initializer and no assignment in this class, so it holds NumberType's
        /// default value.
        /// </summary>
        public NumberType Type { get; }

        /// <summary>
        /// These explicit implementations hand out the same NumberInfo children typed as
        /// INumberModel, so interface callers cannot replace them.
        /// </summary>
        INumberModel IWordConditionModel.AValue
        {
            get { return AValue; }
        }

        INumberModel IWordConditionModel.BValue
        {
            get { return BValue; }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Private, so instances are made through the data portal factories below.
        /// </summary>
        private WordConditionInfo()
        {
        }

        public static WordConditionInfo CreateAsChild()
        {
            return DataPortal.CreateChild<WordConditionInfo>();
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                ComparatorA = ComparatorType.Equal;
                ComparatorB = ComparatorType.Equal;
                // Under Single, IsPropertyEffective treats BValue as not effective, but BValue is
                // still created alongside AValue.
                RelationshipAB = RelationshipType.Single;
                AValue = NumberInfo.CreateAsChild();
                BValue = NumberInfo.CreateAsChild();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Public wrappers over the protected BusinessRules checks: one checks the whole object,
        /// the other a single property.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        public void CheckRules(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // Enable follows the relationship: any value other than Single turns BValue on, and
            // Single turns it off. The base handler runs first.
            if (RelationshipABProperty.Name == propertyName && BValue != null)
            {
                // BValue is always set by Child_Create, but a fetched object keeps null if the
                // stored BValue was null; in that case there is nothing to enable or disable.
                BValue.Enable = RelationshipAB != RelationshipType.Single;
            }
        }

        /// <summary>
        /// 初始化引用关系信息（重写）
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Registers BValue as depending on RelationshipAB, on top of whatever relations the
            // base class adds.
            referenceRelations.Add(new ReferenceRelationInfo(BValueProperty, RelationshipABProperty));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == BValueProperty)
            {
                // With BetweenOf or OutOfBound, BValue counts. With Single or any other
                // relationship it does not, even while Enable is true.
                return RelationshipAB == RelationshipType.BetweenOf || RelationshipAB == RelationshipType.OutOfBound;
            }
            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// Re-declared as public with `new` so outside callers can mark the object clean. It hides
        /// the base method rather than overriding it.
        /// </summary>
        public new void MarkClean()
        {
            base.MarkClean();
        }
       
        public static WordConditionInfo FetchAsChild(WordConditionInfoDto wordConditionInfoDto)
        {
            return DataPortal.FetchChild<WordConditionInfo>(wordConditionInfoDto);
        }
        [System.Reflection.Obfuscation]
        private void Child_Fetch(WordConditionInfoDto wordConditionInfoDto)
        {
            // A null DTO is rejected before any property changes.
            if (wordConditionInfoDto==null)
            {
                throw new ArgumentNullException("wordConditionInfoDto");
            }
            using (BypassPropertyChecks)
            {
                // Enum values are converted with FromDto inside the bypass, so rules do not run on
                // each assignment.
                ComparatorA = wordConditionInfoDto.ComparatorA.FromDto();
                ComparatorB = wordConditionInfoDto.ComparatorB.FromDto();
                RelationshipAB = wordConditionInfoDto.RelationshipAB.FromDto();
                // A null child in the DTO leaves that NumberInfo null on the fetched object. That
                // is the case the BValue guard in OnPropertyChanged handles.
                if (wordConditionInfoDto.AValue != null)
                {
                    AValue = NumberInfo.FetchAsChild(wordConditionInfoDto.AValue);
                }
                if (wordConditionInfoDto.BValue != null)
                {
                    BValue = NumberInfo.FetchAsChild(wordConditionInfoDto.BValue);
                }
            }
        }

      
        public void Save(WordConditionInfoDto wordConditionInfoDto)
        {
            if (wordConditionInfoDto == null)
            {
                throw new ArgumentNullException("wordConditionInfoDto");
            }
            // Scalars are converted back with ToDto. Rule results are not consulted here.
            wordConditionInfoDto.ComparatorA = this.ComparatorA.ToDto();
            wordConditionInfoDto.ComparatorB = this.ComparatorB.ToDto();
            wordConditionInfoDto.RelationshipAB = this.RelationshipAB.ToDto();
            // A child DTO is created only when missing, so an existing NumberInfoDto is filled in
            // place. A null model child leaves the DTO's child untouched.
            if (AValue!=null)
            {
                if (wordConditionInfoDto.AValue==null)
                {
                    wordConditionInfoDto.AValue=new NumberInfoDto();
                }
                this.AValue.Save(wordConditionInfoDto.AValue);
            }
            if (BValue !=null)
            {
                if (wordConditionInfoDto.BValue==null)
                {
                    wordConditionInfoDto.BValue=new NumberInfoDto();
                }
                this.BValue.Save(wordConditionInfoDto.BValue);

            }
        }
        #endregion
    }
}
