using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Formula;

namespace FormulaServices
{
    /// <summary>
    /// 公式服务。
    /// </summary>
    internal interface IFormulaLibrary : IReadonlyFormulaService
    {
        /// <summary>
        /// 获取一个公式的寄存器Id。
        /// </summary>
        /// <param name="key">公式寄存器键。</param>
        /// <returns>公式的寄存器Id。</returns>
        UInt16 GetFormulaRegisterId(FormulaRegisterKey key);

        /// <summary>
        /// 获取一个公式的构建Id。
        /// </summary>
        /// <param name="formulaId">公式Id。</param>
        /// <returns>公式的构建Id。</returns>
        UInt32 GetFormulaId(Guid formulaId);

        /// <summary>
        /// 获取公式模型。
        /// </summary>
        /// <returns>公式模型。</returns>
        [NotNull]
        IEnumerable<FormulaModel> GetFormulas();

        /// <summary>
        /// 冻结服务。
        /// </summary>
        void Freeze();
    }
}
