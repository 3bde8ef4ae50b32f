using System.Collections.Generic;
using FenviDor.HMI;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Csla
{
    /// <summary>
    /// A child's change reaching its parent on the Csla stand-in, through 034's alarm group counter set: its report
    /// address is a child, and the parent checks that address again when the child's abbreviation changes.
    /// </summary>
    [Collection("IDE host")]
    public class ChildChangeTests
    {
        [Fact]
        public void AClearedReportAddressBreaksTheRuleOfTheGroupThatHoldsIt()
        {
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
            var address = AddressInfoDto.GetWordAddress();
            address.Abbreviation = "D100";
            var group = GroupAlertAndEventCounterSet.FetchAsChild(new GroupAlertAndEventCounterSetDto
            {
                Version = 2,
                GroupId = 1,
                IsReportCurEventCount = true,
                CurEventCountAddress = address,
            });
            Assert.True(group.IsValid);
            Assert.False(group.IsDirty);
            var changed = new List<string>();
            group.ChildChanged += (s, e) => changed.Add(e.PropertyChangedArgs.PropertyName);

            group.CurEventCountAddress.ClearAbbreviation();

            Assert.Contains("Abbreviation", changed);
            Assert.False(group.IsValid);
            Assert.Contains(group.BrokenRulesCollection, r => r.Property == GroupAlertAndEventCounterSet.CurEventCountAddressProperty.Name);
            Assert.True(group.IsDirty);
            group.IsReportCurEventCount = false;
            Assert.True(group.IsValid);
        }
    }
}
