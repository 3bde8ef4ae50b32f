/*
 * One item of a lamp's value-to-color table, pairing an address value string with a color name;
 * its parent is an item collection. A validation rule flags an item whose address value appears
 * more than once among its siblings, and CheckRules lets callers re-run that rule when a sibling
 * changes. On creation, a static one-shot flag decides which default color the item gets. Fetch
 * and save copy both strings to and from a DTO.
 */
using System;
using System.Linq;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Model;
using FenviDor.Services.Fs;
using Csla.Core;
using Csla.Rules;

namespace FenviDor.Components.Graphicses
{
    [Serializable]
    public class LampAddressValueColorItemInfo : XmlModelBase<LampAddressValueColorItemInfo>
    {
        #region Properties

        #region AddressValue
        /// <summary>
        /// Static, so it is shared by every instance. Setting it to true makes only the next
        /// Child_Create take the static-text branch, which then clears it.
        /// </summary>
        public static bool isStaticText = false;

        public static PropertyInfo<string> AddressValueProperty = RegisterProperty<string>(c => c.AddressValue);

        public string AddressValue
        {
            get { return GetProperty(AddressValueProperty); }
            set { SetProperty(AddressValueProperty, value); }
        }
        #endregion

        #region ValueColor
        public static PropertyInfo<string> ValueColorProperty = RegisterProperty<string>(c => c.ValueColor);

        public string ValueColor
        {
            get { return GetProperty(ValueColorProperty); }
            set { SetProperty(ValueColorProperty, value); }
        }
        #endregion
        #endregion

        public static LampAddressValueColorItemInfo CreateAsChild()
        {
            return DataPortal.CreateChild<LampAddressValueColorItemInfo>();
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // Every new item starts with address value "1", whichever branch follows.
                AddressValue = "1";
                if (isStaticText == true)
                {
                    ValueColor = GraphicsHelper.GetColorName(100);

                    //当前Lamp动态添加静态文本，集电器状态要默认为true，方便直观的知道设置的数值
                    if (LampAddressValueColorCollection.CurrentSelectStaticTextInfoProperty != null)
                    {
                        // Only a selected static text that is currently hidden is switched to
                        // visible; one that is already visible is left as is.
                        if (LampAddressValueColorCollection.CurrentSelectStaticTextInfoProperty.NormalInfo.IsVisable == false)
                        {
                            LampAddressValueColorCollection.CurrentSelectStaticTextInfoProperty.NormalInfo.IsVisable = true;
                        }
                    }

                    // Cleared here so later creations fall back to the other color.
                    isStaticText = false;
                }
                else
                {
                    ValueColor = GraphicsHelper.GetColorName(0);
                }
            }
            base.Child_Create();
        }
        #region 规则

        protected override void AddBusinessRules()
        {
            BusinessRules.AddRule(new AddressValuePropertyValidRule());
            base.AddBusinessRules();
        }

        #region 地址验证

        private class AddressValuePropertyValidRule : BusinessRule
        {
            public AddressValuePropertyValidRule()
                : base(AddressValueProperty)
            {
            }

            protected override void Execute(RuleContext context)
            {
                var target = (LampAddressValueColorItemInfo)context.Target;
                // Items whose IsReferenced is false are never flagged.
                if (!target.IsReferenced) return;
                var collection = (LampAddressValueColorItemCollection)target.Parent;
                // Counts siblings with an equal address value, the item itself included, so any
                // count above one is a duplicate. Example: values "1", "1", "2" give a count of 2
                // for either "1" item, so each gets the error when its rule runs; "2" counts 1 and
                // passes.
                if (collection.Count(t => t.AddressValue.Equals(target.AddressValue)) > 1)
                {
                        context.AddErrorResult(StringParser.Parse("${res:Graphicses_ValueIsNotNull}"));
                }
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// 重新检验指定属性的业务逻辑
        /// </summary>
        public void CheckRules()
        {
            // Runs only the rules attached to AddressValue. Duplicates depend on siblings, so
            // editing one item does not re-check the others unless this is called on them.
            BusinessRules.CheckRules(AddressValueProperty);
        }

        #region Child_Fetch

        public LampAddressValueColorItemInfo()
        {
        }

        public static LampAddressValueColorItemInfo FetchAsChild(LampAddressValueColorItemInfoDto lampAddressValueColorItemInfoDto)
        {
            return DataPortal.FetchChild<LampAddressValueColorItemInfo>(lampAddressValueColorItemInfoDto);
        }
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(LampAddressValueColorItemInfoDto lampAddressValueColorItemInfoDto)
        {
            if (lampAddressValueColorItemInfoDto == null)
            {
                throw new ArgumentNullException("lampAddressValueColorItemInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // An empty or missing stored value is read back as "0", unlike new items, which
                // get "1".
                AddressValue = string.IsNullOrEmpty(lampAddressValueColorItemInfoDto.AddressValue) ? "0" : lampAddressValueColorItemInfoDto.AddressValue;
                ValueColor = lampAddressValueColorItemInfoDto.ValueColor;
            }
        }

        #endregion

        #region Save

        public void Save(LampAddressValueColorItemInfoDto lampAddressValueColorItemInfoDto)
        {
            if (lampAddressValueColorItemInfoDto == null)
            {
                throw new ArgumentNullException("lampAddressValueColorItemInfoDto");
            }

            lampAddressValueColorItemInfoDto.AddressValue = AddressValue;
            lampAddressValueColorItemInfoDto.ValueColor = ValueColor;
        }

        #endregion
    }
}
