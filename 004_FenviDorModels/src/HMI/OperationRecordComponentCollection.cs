/*
 * Child list of OperationRecordComponent items that belongs to an OperationRecordWindow.
 * CreateAsChild makes an empty list through the CSLA data portal.
 */
using Csla;
using Csla.Core;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 画面集合
    /// </summary>
    public class OperationRecordComponentCollection : FenviDor.Model.ModelListBase<OperationRecordComponentCollection, OperationRecordComponent>
    {
        public static OperationRecordComponentCollection CreateAsChild()
        {
            return DataPortal.CreateChild<OperationRecordComponentCollection>();
        }
    }
}
