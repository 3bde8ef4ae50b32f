/*
 * Holds one process-wide static flag; instances carry no state of their own.
 */
#region using


using Csla.Core;
using Csla.Rules;
using Torvoto.Core;
using Torvoto.Obdetor.Commons;


#endregion

namespace FenviDor
{
    public class OperationRecordDAL
    {
        /// <summary>
        /// Static, so every caller shares one value; it reads false until set.
        /// </summary>
        public static bool isExportLabel;

        public OperationRecordDAL()
        {

        }
    }
}
