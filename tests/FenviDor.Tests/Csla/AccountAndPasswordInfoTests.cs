using FenviDor.Models.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Csla
{
    /// <summary>
    /// A project model on the Csla stand-in: 004's account of an internet PLC, fetched through the data
    /// portal from its record, its rule gated by the account switch, and undo.
    /// </summary>
    [Collection("IDE host")]
    public class AccountAndPasswordInfoTests
    {
        [Fact]
        public void AFetchedAccountBreaksItsRuleWithoutANameOnlyWhileInUseAndUndoRestoresTheName()
        {
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
            var account = AccountAndPasswordInfo.FetchAsChild(
                new AccountAndPasswordInfoDto { UseAccountAndPwd = true, UserName = "operator", Password = "1234" });
            Assert.Equal("operator", account.UserName);
            Assert.True(account.IsValid);
            Assert.False(account.IsNew);

            account.BeginEdit();
            account.UserName = "";
            Assert.False(account.IsValid);
            Assert.Contains(account.BrokenRulesCollection, r => r.Property == AccountAndPasswordInfo.UserNameProperty.Name);
            account.UseAccountAndPwd = false;
            Assert.True(account.IsValid);

            account.CancelEdit();
            Assert.Equal("operator", account.UserName);
            Assert.True(account.UseAccountAndPwd);
            var saved = new AccountAndPasswordInfoDto();
            account.Save(saved);
            Assert.Equal("1234", saved.Password);
        }
    }
}
