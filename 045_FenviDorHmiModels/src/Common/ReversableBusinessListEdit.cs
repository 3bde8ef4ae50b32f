using System;
using Csla;
using Csla.Core;
using Reversible;
using Reversible.Extensions;

namespace FenviDor.Hmi.Models.Common
{
    /// <summary>
    /// Edit for <see cref="ReversableBusinessListBase{T,TC}"/> being edited.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="TC"></typeparam>
    /// <remarks>
    /// 各种BusinessListBase也可以使用Reversible提供的ListEdit<T>，但是list<T>是非业务对象的List，中间会通过list.SetItem等重写进行Reversible状态保存，子组件会重复Reversible。另外，业务List的收集功能也无法起效
    /// </remarks>
    internal class ReversableBusinessListEdit<T, TC> : Edit where T : ReversableBusinessListBase<T, TC> where TC : IEditableBusinessObject
    {
        private ListEditAction _action;
        private readonly ReversableBusinessListBase<T, TC> _list;
        private TC _item;
        private readonly int _index;
        private readonly int _oldIndex;

        /// <summary>
        /// Creates a new instance of the <see cref="ReversableBusinessListEdit{T, TC}"/> class.
        /// </summary>
        /// <param name="action"> Action performed on the list. </param>
        /// <param name="list"> List being edited. </param>
        /// <param name="item"> Item being edited. </param>
        /// <param name="index"> Item's index. </param>
        /// <param name="oldIndex"> Item's old index. </param>
        public ReversableBusinessListEdit(ListEditAction action, ReversableBusinessListBase<T, TC> list, TC item, int index, int oldIndex = -1)
        {
            _action = action;
            _list = list;
            _item = item;
            _index = index;
            _oldIndex = oldIndex;
        }

        /// <summary>
        /// Reverses the edit operation and returns an edit that represents the opposite operation.
        /// </summary>
        /// <returns> The edit representing the opposite operation. </returns>
        public override Edit Reverse()
        {
            switch (_action)
            {
                // Swaps the stored item with the current one, so repeated reversals toggle back
                // and forth between the two.
                case ListEditAction.Update:
                    var item = _list[_index];
                    _list.SetBaseItem(_index, _item);
                    _item = item;
                    break;
                // Insert and Remove turn into each other, so the same edit instance serves for
                // both undo and redo. Both rely on _index still being valid at that time.
                case ListEditAction.Insert:
                    _list.RemoveBaseItem(_index);
                    _action = ListEditAction.Remove;
                    break;
                case ListEditAction.Remove:
                    _list.InsertBaseItem(_index, _item);
                    _action = ListEditAction.Insert;
                    break;
            }

            return this;
        }

        public override string ToString()
        {
            return $"ModelListEdit{{Action:{_action};OldIndex:{_oldIndex};Index:{_index}}}";
        }
    }
}
