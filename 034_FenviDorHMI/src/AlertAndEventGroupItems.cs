/*
 * Builds read-only lists of 32 numbered groups, keyed 1 through 32, for selection. One fetch
 * labels each group by its number alone; the other also shows, in brackets, an array value.
 */
namespace FenviDor.HMI
{
    using Csla;
    using Csla.Rules;
    using Torvoto.Annotations;

    public class AlertAndEventGroupItems : NameValueListBase<int, string>
    {
        public static AlertAndEventGroupItems Fetch(int[] pairs)
        {
            return DataPortal.Fetch<AlertAndEventGroupItems>(pairs);
        }

        private void DataPortal_Fetch(int[] pairs)
        {
            // Reads pairs[1] through pairs[32], so the array needs at least 33 elements; pairs[0]
            // is never used.
            for (int i = 32, j = 1; j <= i; j++)
            {
                Items.Add(new NameValuePair(j, string.Format("第{0}组[{1}]", j, pairs[j])));
            }
        }

        public static AlertAndEventGroupItems Fetch()
        {
            return DataPortal.Fetch<AlertAndEventGroupItems>();
        }

        private void DataPortal_Fetch()
        {
            for (int i = 32, j = 1; j <= i; j++)
            {
                Items.Add(new NameValuePair(j, string.Format("第{0}组", j)));
            }
        }
    }
}
