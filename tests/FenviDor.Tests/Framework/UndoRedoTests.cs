using System;
using System.Collections.Generic;
using Csla;
using FenviDor.Hmi.Project;
using FenviDor.Model;
using FenviDor.Project;
using FenviDor.UndoRedo;
using Reversible;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Framework
{
    /// <summary>Undo and redo of an edit of a project model: 002's ModelBase records each property change in the open
    /// transaction, and the session that the transaction belongs to takes it back and applies it again.</summary>
    [Collection("IDE host")]
    public class UndoRedoTests
    {
        // A named item of a project list whose rule reads a state outside the item: names that are taken.
        [Serializable]
        public class NamedItem : ModelBase<NamedItem>
        {
            public static readonly HashSet<string> Taken = new HashSet<string>();
            public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

            public string Name
            {
                get => GetProperty(NameProperty);
                set => SetProperty(NameProperty, value);
            }

            protected override void AddBusinessRules()
            {
                base.AddBusinessRules();
                BusinessRules.AddRule<NamedItem>(NameProperty, i => !Taken.Contains(i.Name), () => "taken");
            }
        }

        [Serializable]
        public class NamedItems : ModelListBase<NamedItems, NamedItem>
        {
        }

        [Fact]
        public void AnItemThatAnUndoBringsBackIsCheckedAgainstItsRules()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var items = new NamedItems();
            var item = new NamedItem { Name = "Pump" };
            items.Add(item);
            items.EnableReference(Fake.Of<IHmiProject>());
            Assert.True(item.IsValid);

            using (var session = UndoRedoSession.Create())
            {
                // As a screen of the project begins its edit (002's ScreenBase.BeginEdit).
                using (var transaction = session.Begin(new FsTransaction(null, "Remove")))
                {
                    items.Remove(item);
                    transaction.Commit();
                }
                NamedItem.Taken.Add("Pump");
                try
                {
                    session.Undo();

                    Assert.Same(item, Assert.Single(items));
                    Assert.False(item.IsValid);
                }
                finally
                {
                    NamedItem.Taken.Clear();
                }
            }
        }

        [Fact]
        public void AnItemRemovedWhileTheReferenceTriggerIsOffIsBroughtBackByAnUndo()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            var items = new NamedItems();
            var item = new NamedItem { Name = "Pump" };
            items.Add(item);

            using (var session = UndoRedoSession.Create())
            {
                // As the text library's "delete all" removes its items.
                using (var transaction = session.Begin("Delete all"))
                {
                    items.DisableReferencedTrigger = true;
                    items.RemoveAt(0);
                    items.DisableReferencedTrigger = false;
                    transaction.Commit();
                }

                session.Undo();
                Assert.Same(item, Assert.Single(items));
            }
        }

        [Fact]
        public void AnEditOfTheProjectPasswordSettingIsUndoneAndRedone()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            var setting = PasswordInfo.CreateAsChild();
            var passwordBefore = setting.Password;

            using (var session = UndoRedoSession.Create())
            {
                using (var transaction = session.Begin("Password"))
                {
                    setting.IsUse = true;
                    setting.Password = "secret1";
                    transaction.Commit();
                }

                session.Undo();
                Assert.False(setting.IsUse);
                Assert.Equal(passwordBefore, setting.Password);
                Assert.True(session.CanRedo());

                session.Redo();
                Assert.True(setting.IsUse);
                Assert.Equal("secret1", setting.Password);
            }
        }
    }
}
