using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using FenviDor.Components.Parts.MovePart;
using FenviDor.Hmi.Models.Common;
using FenviDor.Rules;
using Xunit;

namespace FenviDor.Tests.Csla
{
    /// <summary>
    /// The project's rules and list base on business objects. The models that add these rules (the FD2000 transform
    /// browser, the move part's settings) are not in the build yet, so small hosts register the same properties and
    /// add the same rules the same way.
    /// </summary>
    public class ModelRuleTests
    {
        [Serializable]
        public class TransformBrowserHost : BusinessBase<TransformBrowserHost>
        {
            public static readonly PropertyInfo<string> SourceProjectFileNameProperty = RegisterProperty<string>(c => c.SourceProjectFileName);

            public string SourceProjectFileName
            {
                get => GetProperty(SourceProjectFileNameProperty);
                set => SetProperty(SourceProjectFileNameProperty, value);
            }

            private TransformBrowserHost() { }

            protected override void AddBusinessRules()
            {
                base.AddBusinessRules();
                BusinessRules.AddRule(new Required(SourceProjectFileNameProperty, () => "required"));
                BusinessRules.AddRule(new PathRule(SourceProjectFileNameProperty, () => "not valid") { Priority = 2 });
            }
        }

        [Serializable]
        public class MovePartHost : BusinessBase<MovePartHost>
        {
            public static readonly PropertyInfo<bool> IsUseXRatioProperty = RegisterProperty<bool>(c => c.IsUseXRatio);
            public static readonly PropertyInfo<bool> IsUseXReverseProperty = RegisterProperty<bool>(c => c.IsUseXReverse);

            public bool IsUseXRatio
            {
                get => GetProperty(IsUseXRatioProperty);
                set => SetProperty(IsUseXRatioProperty, value);
            }

            public bool IsUseXReverse
            {
                get => GetProperty(IsUseXReverseProperty);
                set => SetProperty(IsUseXReverseProperty, value);
            }

            protected override void AddBusinessRules()
            {
                base.AddBusinessRules();
                BusinessRules.AddRule(new RatioReverseDependentRule(IsUseXRatioProperty, IsUseXReverseProperty));
            }
        }

        [Serializable]
        public class ItemHost : BusinessBase<ItemHost>
        {
            public static readonly PropertyInfo<int> ValueProperty = RegisterProperty<int>(c => c.Value);

            public int Value
            {
                get => GetProperty(ValueProperty);
                set => SetProperty(ValueProperty, value);
            }

            private ItemHost() { }

            private void Child_Fetch(int value)
            {
                using (BypassPropertyChecks)
                    Value = value;
            }
        }

        [Serializable]
        public class ItemListHost : ReversableBusinessListBase<ItemListHost, ItemHost>
        {
            private ItemListHost() { }

            private void Child_Fetch(int count)
            {
                for (var i = 0; i < count; i++)
                    Add(DataPortal.FetchChild<ItemHost>(i));
            }
        }

        [Serializable]
        public class ItemsOwnerHost : BusinessBase<ItemsOwnerHost>
        {
            public static readonly PropertyInfo<ItemListHost> ItemsProperty = RegisterProperty<ItemListHost>(c => c.Items, RelationshipTypes.Child);

            public ItemListHost Items => GetProperty(ItemsProperty);

            [NotUndoable] [NonSerialized] public List<ChildChangedEventArgs> Changes = new List<ChildChangedEventArgs>();

            private ItemsOwnerHost() { }

            private void DataPortal_Fetch(int count)
            {
                LoadProperty(ItemsProperty, DataPortal.FetchChild<ItemListHost>(count));
            }

            protected override void OnChildChanged(ChildChangedEventArgs e)
            {
                base.OnChildChanged(e);
                Changes.Add(e);
            }
        }

        [Fact]
        public void ThePathIsRequiredFirstAndThenMustBeValid()
        {
            var browser = DataPortal.Create<TransformBrowserHost>();

            Assert.True(browser.IsNew);
            Assert.False(browser.IsValid);
            Assert.Equal(new[] { "required" }, browser.BrokenRulesCollection.Select(r => r.Description));

            browser.SourceProjectFileName = "project|1.ev";
            Assert.Equal(new[] { "not valid" }, browser.BrokenRulesCollection.Select(r => r.Description));

            browser.SourceProjectFileName = "/projects/line1.ev";
            Assert.True(browser.IsValid);
            Assert.Empty(browser.BrokenRulesCollection);
        }

        [Fact]
        public void CancelEditPutsBackTheValueAndItsRuleState()
        {
            var browser = DataPortal.Create<TransformBrowserHost>();
            browser.SourceProjectFileName = "/projects/line1.ev";

            browser.BeginEdit();
            browser.SourceProjectFileName = "project|1.ev";
            Assert.False(browser.IsValid);
            browser.CancelEdit();

            Assert.Equal("/projects/line1.ev", browser.SourceProjectFileName);
            Assert.True(browser.IsValid);
        }

        [Fact]
        public void TurningTheRatioOffTurnsTheReverseOff()
        {
            var move = new MovePartHost { IsUseXRatio = true, IsUseXReverse = true };
            var changed = new List<string>();
            move.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            move.IsUseXRatio = false;

            Assert.False(move.IsUseXReverse);
            Assert.Contains("IsUseXReverse", changed);
        }

        [Fact]
        public void AnItemChangeInAListReachesTheModelThatHoldsTheList()
        {
            var owner = DataPortal.Fetch<ItemsOwnerHost>(3);
            Assert.False(owner.IsDirty);

            owner.Items[1].Value = 42;

            var change = Assert.Single(owner.Changes);
            Assert.Same(owner.Items[1], change.ChildObject);
            Assert.Equal("Value", change.PropertyChangedArgs.PropertyName);
            Assert.True(owner.IsDirty);
            Assert.False(owner.IsSelfDirty);
        }
    }
}
