/*
 * A CSLA name-value list that maps each contact group number to a display name. The private
 * constructor forces callers to go through Fetch, whose DataPortal call fills the list in
 * DataPortal_Fetch.
 */
using Csla;
using FenviDor.Hmi.Main;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.Controls
{
    public class EmailContactGroupCollection : NameValueListBase<int, string>
    {
        private EmailContactGroupCollection()
        { /* Require use of factory methods */ }

        public static EmailContactGroupCollection Fetch()
        {
            return DataPortal.Fetch<EmailContactGroupCollection>();
        }
        public void DataPortal_Fetch()
        {
            const int range = ActionGlobals.GroupMaximum - ActionGlobals.GroupMinimum + 1;

            for (int n = ActionGlobals.GroupMinimum; n <= range; n++)
            {
                // Each name is the localized Alarm_ContactGroup resource text, formatted with the
                // group number through FormatWith.
                Items.Add(new NameValuePair(n, StringParser.Parse("${res:Alarm_ContactGroup}").FormatWith(n)));
            }
        }
    }
}
