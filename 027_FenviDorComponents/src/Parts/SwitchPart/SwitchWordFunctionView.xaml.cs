/*
 * Code-behind for the dialog that edits a switch's word-function action. Locate maps seven
 * SwitchWordFuncLocationTable frames to their named elements once the view has loaded: the target
 * address, the ASCII and logic value addresses, the add/subtract step, the upper and lower limits,
 * and the constant.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Locating;
using FenviDor.Asynchronous;
using System.Threading;
using System.Threading.Tasks;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// SwitchWordFunctionView.xaml 的交互逻辑
    /// </summary>
    public partial class SwitchWordFunctionView:ILocator
    {
        public SwitchWordFunctionView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The lambda defers reading the named elements until the context invokes it, after the
            // view has loaded.
            return locatingContext.LocateOnViewLoaded(token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {SwitchWordFuncLocationTable.Address, Address},
                {SwitchWordFuncLocationTable.ASCIIValueAddress, ASCIIValueAddress},
                {SwitchWordFuncLocationTable.LogicValueAddress, LogicValueAddress},
                {SwitchWordFuncLocationTable.AddSubtract, AddSubtract},
                {SwitchWordFuncLocationTable.UpperLimit, UpperLimit},
                {SwitchWordFuncLocationTable.LowerLimit, LowerLimit},
                {SwitchWordFuncLocationTable.ConstantValue, ConstantValue},
            });
        }
    }
}
