/*
 * Models one named entry of a font style library: a name plus a font object loaded from the
 * entry's data. Load fills both from a data object with checks bypassed. Reload repeats that from
 * the stored data and then tells bindings that every property changed. Name rules require a value
 * and cap its encoded byte length at 50. When the item sits in a FontStyleItemInfoList, they also
 * reject a name that another item in that list already uses.
 */
using System;
using System.Linq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.FontStyleLibrary;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.FontStyleLibrary;
using FenviDor.Model;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.FontStyleLibrary
{
    public class FontStyleItemInfo : DataModelBase<FontStyleItemInfo, FontStyleItemData>
    {
        private readonly IDependencyResolver _resolver;

        public FontStyleItemInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        public string Name
        {
            get => GetProperty(NameProperty);
            set => SetProperty(NameProperty, value);
        }

        public static readonly PropertyInfo<NewFontInfo> FontProperty = RegisterProperty<NewFontInfo>(c => c.Font);
        public NewFontInfo Font
        {
            get => GetProperty(FontProperty);
            set => SetProperty(FontProperty, value);
        }

        public FontStyleItemInfo Load([NotNull] FontStyleItemData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            using (BypassPropertyChecks)
            {
                Name = data.Name;
                // Each load resolves a new font object, so Reload replaces Font rather than
                // updating the old one.
                Font = _resolver.Resolve<NewFontInfo>().Load(data.Font);
            }

            return this;
        }

        public void Reload()
        {
            this.Load(this.Data);
            // A single unknown-property notification refreshes every binding after both properties
            // were replaced.
            this.OnUnknownPropertyChanged();
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new Required(NameProperty, StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataInfo.NameNotNull}")));
            BusinessRules.AddRule(new FontStyleNameRule());
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property == NameProperty)
            {
                // IsValid depends on the Name rules, so its bindings are refreshed whenever Name
                // changes.
                OnPropertyChanged("IsValid");
            }
        }

        public void CheckNameProperty()
        {
            BusinessRules.CheckRules(NameProperty);
        }

        class FontStyleNameRule : BusinessRule
        {
            public FontStyleNameRule() : base(NameProperty)
            {

            }

            protected override void Execute(RuleContext context)
            {
                var target = (FontStyleItemInfo)context.Target;
                var parent = target.Parent as FontStyleItemInfoList;

                // The limit counts bytes in Encoding.Default, not characters. A name of 26
                // two-byte characters gives 52 bytes and fails. Returning early means only this
                // error is reported.
                if (System.Text.Encoding.Default.GetBytes(target.Name).Length > 50)
                {
                    context.AddErrorResult(StringParser.Parse("${res:FontStyleLib_MaxAsciiLength}").FormatWith(50));
                    return;
                }

                // The item itself is in the list, so a count of one is just the item and two or
                // more means a duplicate. Equals is case-sensitive, so names that differ only in
                // case pass.
                if (parent != null && parent.Count(t => t.Name.Equals(target.Name)) > 1)
                {
                    context.AddErrorResult(StringParser.Parse("${res:FontStyleLib_FontStyleNameHasExsit}"));
                }
            }
        }
    }
}
