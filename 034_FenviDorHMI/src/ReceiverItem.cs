/*
 * Models one mail receiver entry: a group serial id, an in-use flag and a mail address that a rule
 * limits to 64 characters. New entries come from CreateAsChild, which forces the group id to be
 * positive. Stored entries come from FetchAsChild, which copies a ReceiverItemDto as it is. Save
 * copies the three values back into a DTO. All creation and loading goes through the CSLA data
 * portal to the private Child_ methods.
 */
using System;
using System.Reflection;
using Csla;
using Torvoto;
using FenviDor.Hmi;
using FenviDor.Hmi.Configurations.Email;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Services.Fs;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;

namespace FenviDor.HMI
{
    [Serializable]
    public class ReceiverItem : XmlModelBase<ReceiverItem>, IReceiverItemModel
    {
        #region 字段变量

        /// <summary>
        /// These registrations are private, so outside code reaches the values only through the
        /// public properties.
        /// </summary>
        private static readonly Csla.PropertyInfo<int> GroupSerialIdProperty = RegisterProperty<int>(c => c.GroupSerialId);
        private static readonly Csla.PropertyInfo<bool> IsUseProperty = RegisterProperty<bool>(c => c.IsUse);
        private static readonly Csla.PropertyInfo<string> ReceiverMailProperty = RegisterProperty<string>(c => c.ReceiverMail);

        #endregion

        #region 属性

        public int GroupSerialId
        {
            get { return GetProperty(GroupSerialIdProperty); }
            set { SetProperty(GroupSerialIdProperty, value); }
        }

        public bool IsUse
        {
            get { return GetProperty(IsUseProperty); }
            set { SetProperty(IsUseProperty, value); }
        }

        public string ReceiverMail
        {
            get { return GetProperty(ReceiverMailProperty); }
            set { SetProperty(ReceiverMailProperty, value); }
        }

        #endregion

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // The MaxLength rule does not stop a longer address from being stored; it only marks
            // ReceiverMail as broken, with a resource message that has 64 filled in.
            BusinessRules.AddRule(new MaxLength(ReceiverMailProperty, 64, StringParser.Parse("${res:MaxLengthRuleMessage}").FormatWith(64)));
        }

        #region 构造方法

        private ReceiverItem()
            : base()
        {
        }

        #endregion

        #region Create methods

        /// <summary>
        /// 以子对象方式创建ReceiverItem对象
        /// </summary>
        public static ReceiverItem CreateAsChild(int groupSerialId)
        {
            return DataPortal.CreateChild<ReceiverItem>(groupSerialId);
        }

        [UsedImplicitly, Obfuscation]
        private void Child_Create(int groupSerialId)
        {
            using (BypassPropertyChecks)
            {
                // A zero or negative group id becomes 1: 0 or -2 gives 1, while 5 stays 5. IsUse
                // and ReceiverMail keep their registered defaults.
                GroupSerialId = groupSerialId > 0 ? groupSerialId : 1;
            }

            base.Child_Create();
        }

        #endregion

        #region Fetch methods

        /// <summary>
        /// 以子对象方式加载ReceiverItem对象
        /// </summary>
        public static ReceiverItem FetchAsChild(ReceiverItemDto receiverItemDto)
        {
            return DataPortal.FetchChild<ReceiverItem>(receiverItemDto);
        }

        [UsedImplicitly, Obfuscation]
        private void Child_Fetch([NotNull]ReceiverItemDto receiverItemDto)
        {
            if (receiverItemDto == null)
            {
                throw new ArgumentNullException("receiverItemDto");
            }

            using (BypassPropertyChecks)
            {
                // Unlike creation, loading copies the stored group id without the positive check,
                // so a 0 in the DTO stays 0.
                GroupSerialId = receiverItemDto.GroupSerialId;
                IsUse = receiverItemDto.IsUse;
                ReceiverMail = receiverItemDto.ReceiverMail;
            }
        }

        #endregion

        #region Save methods

        public void Save([NotNull]ReceiverItemDto receiverItemDto)
        {
            if (receiverItemDto == null)
            {
                throw new ArgumentNullException("receiverItemDto");
            }

            // Writes the values as they stand, even when the address breaks the length rule.
            receiverItemDto.GroupSerialId = GroupSerialId;
            receiverItemDto.IsUse = IsUse;
            receiverItemDto.ReceiverMail = ReceiverMail;

        }

        #endregion
    }
}
