/*
 * Holds the id and name of one text library entry for display. It raises property-change
 * notifications through PropertyChangedBase whenever either value changes. Both values are set
 * only in the constructor, which rejects a null name and runs the id through the text library id
 * check before storing it.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Model;

namespace FenviDor.Hmi.TextLibrary
{
    /// <summary>
    /// 文字库展示元素
    /// </summary>
    public class TextLibDisplayItem : PropertyChangedBase
    {
        /// <summary>
        /// Nullable, but the constructor assigns a non-null Guid, so after construction it holds a
        /// value.
        /// </summary>
        private Guid? _id;

        private string _name;

        /// <summary>
        /// 构造
        /// </summary>
        public TextLibDisplayItem(Guid id, [NotNull] string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            // The id is checked after the name, so a null name is reported first when both
            // arguments are bad.
            IdentifierConstraint.TextLibrary.CheckIdArgument(id, "id");
            Id = id;
            Name = name;
        }

        public Guid? Id
        {
            get
            {
                return _id;
            }

            private set
            {
                // Equal values return early so no change notification is raised for an assignment
                // that changes nothing.
                if (value == _id)
                {
                    return;
                }

                _id = value;
                this.NotifyOfPropertyChange(() => this.Id);
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }

            private set
            {
                if (value == _name)
                {
                    return;
                }

                _name = value;
                this.NotifyOfPropertyChange(() => this.Name);
            }
        }

    }
}
