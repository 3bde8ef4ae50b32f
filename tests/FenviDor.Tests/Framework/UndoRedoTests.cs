using FenviDor.Project;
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
