/*
 * Binds the generic library frame to remote connections by creating a RemotePrm for each id.
 */
using System;
using Caliburn.Micro;
using System.Windows.Controls;
using System.Windows;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    public partial class RemotePrmLibFrm : LibFrm<RemotePrm>
    {
        protected override string GetTypeName()
        {
            return "->RemotePrm";
        }

        protected override RemotePrm CreateObject(uint id)
        {
            return new RemotePrm();
        }

        protected override string GetDescription(uint id)
        {
            // id is unsigned, so this branch is taken only for id 0, which is labelled as the
            // local connection; id 2 becomes 远程连接_2.
            if (id <= 0)
            {
                return "本地连接";
            }
            else
            {
                return "远程连接_" + id;
            }
        }
    }
}
