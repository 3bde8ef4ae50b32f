/*
 * A bit condition made of a trigger mode and an auto-reverse flag. It is built only through its
 * factories, because the constructor is private. One Child_Fetch overload loads raw values and
 * another loads from a BitConditionInfoDto. Save writes the values back into a DTO. The trigger
 * mode is converted in both directions by TriggerModeTypeExtension.FromDto and ToDto, so the DTO
 * form and the model form of the mode never meet directly.
 */
namespace FenviDor.Models.HMI
{
    using System;
    using System.Reflection;
    using Csla;
    using Torvoto.Annotations;
    using FenviDor.Hmi;
    using FenviDor.Model;

    /// <summary>触发类型。</summary>
    [Serializable]
    public class BitConditionInfo : XmlModelBase<BitConditionInfo>
    {
        #region Business Properties and Methods

        #region Property - TriggerMode

        /// <summary>开关量的触发方式。</summary>
        public static readonly PropertyInfo<TriggerModeType> TriggerModeProperty = RegisterProperty<TriggerModeType>(c => c.TriggerMode);

        /// <summary>开关量的触发方式。</summary>
        public TriggerModeType TriggerMode
        {
            get { return this.GetProperty(TriggerModeProperty); }
            // Both public setters use SetProperty, so edits made after loading run rules and raise
            // change notifications.
            set { this.SetProperty(TriggerModeProperty, value); }
        }
        #endregion  Property - TriggerMode
        #region Property - IsAutoReverse

        /// <summary>是否自动置反。</summary>
        public static readonly PropertyInfo<bool> IsAutoReverseProperty = RegisterProperty<bool>(c => c.IsAutoReverse);

        /// <summary>是否自动置反。</summary>
        public bool IsAutoReverse
        {
            get { return this.GetProperty(IsAutoReverseProperty); }
            set { this.SetProperty(IsAutoReverseProperty, value); }
        }
        #endregion Property - IsAutoReverse
        #endregion Business Properties and Methods

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="BitConditionInfo"/> class.</summary>
        private BitConditionInfo()
        {
        }
        #endregion Constructors

        #region Factory Methods

        /// <summary>初始化开关量子对象。</summary>
        /// <returns>开关量。</returns>
        public static BitConditionInfo CreateAsChild()
        {
            return DataPortal.CreateChild<BitConditionInfo>();
        }

        /// <summary>初始化开关量子对象。</summary>
        /// <param name="triggerMode">触发方式。</param>
        /// <param name="isAutoReverse">是否自动置反。</param>
        /// <returns>开关量。</returns>
        public static BitConditionInfo FetchAsChild(TriggerModeType triggerMode, bool isAutoReverse)
        {
            // The two arguments are passed on to the Child_Fetch overload with the same parameter
            // list, not to the DTO overload.
            return DataPortal.FetchChild<BitConditionInfo>(triggerMode, isAutoReverse);
        }

        /// <summary>加载开关量子对象。</summary>
        /// <param name="triggerMode">触发方式。</param>
        /// <param name="isAutoReverse">是否自动置反。</param>
        private void Child_Fetch(TriggerModeType triggerMode, bool isAutoReverse)
        {
            // LoadProperty stores both values without rule checks or change notifications. The
            // bypass block therefore adds nothing beyond what LoadProperty already does here.
            using (this.BypassPropertyChecks)
            {
                this.LoadProperty(TriggerModeProperty, triggerMode);
                this.LoadProperty(IsAutoReverseProperty, isAutoReverse);
            }
        }

        /// <summary>初始化开关量子对象。</summary>
        /// <param name="bitConditionInfoDto">开关量DTO。</param>
        /// <returns>开关量。</returns>
        public static BitConditionInfo FetchAsChild(BitConditionInfoDto bitConditionInfoDto)
        {
            return DataPortal.FetchChild<BitConditionInfo>(bitConditionInfoDto);
        }

        /// <summary>加载开关量。</summary>
        /// <param name="bitConditionInfoDto">开关量DTO。</param>
        [Obfuscation]
        private void Child_Fetch(BitConditionInfoDto bitConditionInfoDto)
        {
            if (bitConditionInfoDto == null)
            {
                throw new ArgumentNullException("bitConditionInfoDto");
            }

            using (this.BypassPropertyChecks)
            {
                // The DTO's trigger mode is converted back into TriggerModeType before it is
                // stored. The assignments go through the SetProperty setters, with checks bypassed
                // by the surrounding block.
                TriggerMode = TriggerModeTypeExtension.FromDto(bitConditionInfoDto.TriggerMode);
                IsAutoReverse = bitConditionInfoDto.IsAutoReverse;
            }
        }
        #endregion Factory Methods

        #region Data Access

        #region Data Access - Save

        /// <summary>存储开关量。</summary>
        /// <param name="bitConditionInfoDto">开关量。</param>
        public void Save([NotNull] BitConditionInfoDto bitConditionInfoDto)
        {
            if (bitConditionInfoDto == null)
            {
                throw new ArgumentNullException("bitConditionInfoDto");
            }

            // Overwrites both fields of the caller's DTO, converting the mode with ToDto, the
            // counterpart of FromDto used when fetching.
            bitConditionInfoDto.TriggerMode = TriggerModeTypeExtension.ToDto(TriggerMode);
            bitConditionInfoDto.IsAutoReverse = IsAutoReverse;
        }
        #endregion Data Access - Save
        #endregion Data Access
    }
}
