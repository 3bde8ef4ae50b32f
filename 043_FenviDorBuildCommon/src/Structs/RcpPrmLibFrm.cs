/*
 * Binds the generic library frame to recipe entries: each id yields a new RcpPrm tagged "->RcpPrm"
 * and labelled "配方_" plus the id, so id 3 shows as 配方_3.
 */
using System;
using Caliburn.Micro;
using System.Windows.Controls;
using System.Windows;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Common;
namespace FenviDor.Build.Common.Structs
{
    public partial class RcpPrmLibFrm : LibFrm<RcpPrm>
    {
        protected override string GetTypeName()
        {
            return "->RcpPrm"; 
        }

        protected override RcpPrm CreateObject(uint id)
        {
            return new RcpPrm();
        }

        protected override string GetDescription(uint id)
        {
            return "配方_" + id;
        }
    }
}
