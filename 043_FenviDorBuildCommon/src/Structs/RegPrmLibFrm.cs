/*
 * Binds the generic library frame to register parameters: each id yields a new RegPrm tagged
 * "->RegPrm" and labelled "寄存器_" plus the id, so id 5 shows as 寄存器_5.
 */
using System;
using Caliburn.Micro;
using System.Windows.Controls;
using System.Windows;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 一堆寄存器参数库类
    /// </summary>
    public partial class RegPrmLibFrm : LibFrm<RegPrm>
    {
        protected override string GetTypeName()
        {
            return "->RegPrm";
        }

        protected override RegPrm CreateObject(uint id)
        {
            return new RegPrm();
        }

        protected override string GetDescription(uint id)
        {
            return "寄存器_" + id;
        }

    }
}
