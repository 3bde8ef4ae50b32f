using System;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// 配方视图服务接口
    /// </summary>
    public interface IFormulaViewService
    {
        /// <summary>
        /// 打开配方
        /// </summary>
        /// <param name="model"></param>
        FormulaInfo OpenFormula(FormulaInfo model);

        /// <summary>
        /// 打开配方
        /// </summary>
        /// <param name="id"></param>
        FormulaInfo OpenFormula(Guid id);
    }
}
