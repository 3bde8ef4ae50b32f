/*
 * Backs the multi-copy dialog by building its model from the selected graphics and sizes and
 * showing MultiCopyView. It exposes the model's grouped address and text shifts as flat lists,
 * plus two select-all switches that write into every descriptor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace FenviDor.GraphicsDesigner.MultiCopy {
	public class MultiCopyViewModel : FenviDor.View.DialogScreenBase<MultiCopyInfo> {

        /// <summary>
        /// The dialog over the copy settings of the selected graphics; Model is null where CreateAsChild gives none.
        /// </summary>
        public MultiCopyViewModel(IEnumerable<FenviDor.GraphicsDesign.IGraphic> selectedGraphics, Size canvasSize, Size workspaceSize, Rect graphicsBounds)
            : base(MultiCopyInfo.CreateAsChild(selectedGraphics, canvasSize, workspaceSize, graphicsBounds)) {
        }


        protected override object CreateView() {
            return new MultiCopyView();
        }


        public IList<AddressShiftDescriptor> AddressShiftsPlain {
            // Flattens the per-group lists into one array, built anew on each read.
            get { return Model.AddressShifts.SelectMany(x => x).ToArray(); }
        }

        public IList<TextShiftDescriptor> TextShiftsPlain {
            get { return Model.TextShifts.SelectMany(x => x).ToArray(); }
        }

        public bool TextGroupIsEnabled {
            // True only when at least one text shift exists in any group.
            get { return TextShiftsPlain.Count() > 0; }
        }

        private bool _isAllRowsSelected = default(bool);
        /// <summary>
        /// The getter returns the last value set, not a state read back from the descriptors, so
        /// toggling one row leaves it unchanged.
        /// </summary>
        public bool IsAllRowsSelected {
            get { return _isAllRowsSelected; }
            set {
                _isAllRowsSelected = value;
                foreach (var addressShifts in Model.AddressShifts) {
                    foreach (var descriptor in addressShifts) {
                        descriptor.IsEnabled = value;
                    }
                }
            }
        }

        private bool _isAllTextRowsSelected = default(bool);
        /// <summary>
        /// Sets IsChecked on every text descriptor, while the address switch sets IsEnabled.
        /// </summary>
        public bool IsAllTextRowsSelected {
            get { return _isAllTextRowsSelected; }
            set {
                _isAllTextRowsSelected = value;
                foreach (var textShifts in Model.TextShifts) {
                    foreach (var descriptor in textShifts) {
                        descriptor.IsChecked = value;
                    }
                }
            }
        }
    }
}
