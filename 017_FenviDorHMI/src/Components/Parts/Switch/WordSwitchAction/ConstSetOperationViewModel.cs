/*
 * View-model conductor for the set-constant action that keeps two children active at once: a
 * VariableViewModel bound to the model's ConstSet and an EncodingViewModel bound to its Encoding.
 * For the ASCII function type it keeps the occupied-word count of the parent word-switch action's
 * address in step with the constant. The count is written once at initialization and again
 * whenever the constant text, the variable's word count or the Unicode flag changes. Locate
 * forwards a ConstSet frame to the variable child and passes a ConstString frame on to the
 * attached view.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Csla.Core;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.View;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.Encoding;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    public class ConstSetOperationViewModel : ConductorWithModel<object, ConstSetOperationInfo>.Collection.AllActive, ILocator
    {
        private readonly IDependencyResolver _resolver;
        private VariableViewModel _contentAddressView;
        private EncodingViewModel _encodingView;

        public VariableViewModel ContentAddressView
        {
            get => _contentAddressView;
            set
            {
                if (Equals(value, _contentAddressView))
                {
                    return;
                }

                _contentAddressView = value;
                NotifyOfPropertyChange(() => ContentAddressView);
            }
        }

        public EncodingViewModel EncodingView
        {
            get { return _encodingView; }
            set
            {
                if (Equals(value, _encodingView))
                {
                    return;
                }

                _encodingView = value;
                NotifyOfPropertyChange(() => EncodingView);
            }
        }

        #region word switch action type

        private SwitchWordFuncType _funcType;

        /// <summary>
        /// The setter does not recount words, so FuncType needs to be ASCII before OnInitialize for
        /// the first count to be written.
        /// </summary>
        public SwitchWordFuncType FuncType
        {
            get { return _funcType; }
            set
            {
                if (value == _funcType) return;
                _funcType = value;
                NotifyOfPropertyChange(() => FuncType);
            }
        }

        #endregion

        public ConstSetOperationViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            ContentAddressView = _resolver.Resolve<VariableViewModel>();
            ContentAddressView.Model = Model.ConstSet;
            ActivateItem(ContentAddressView);
            EncodingView = _resolver.Resolve<EncodingViewModel>();
            EncodingView.IsShowAscii = false;
            // Model.Encoding is null unless the model was loaded as ASCII.
            EncodingView.Model = Model.Encoding;
            ActivateItem(EncodingView);
            // Runs after both children are bound, so the first count reflects the loaded constant
            // and encoding.
            SetWordCount();
        }

        protected override void ModelOnChildChanged(object sender, ChildChangedEventArgs e)
        {
            base.ModelOnChildChanged(sender, e);

            // Fires when the constant text of ConstSet changes.
            if (e.ChildObject== Model.ConstSet&& e.PropertyChangedArgs.PropertyName==VariableInfo.ConstantProperty.Name)
            {
                SetWordCount();
            }

            // Fires when the address variable's word count changes; that count is the one used
            // when ConstSet holds a variable instead of a constant.
            if (e.ChildObject == Model.ConstSet.Variable && e.PropertyChangedArgs.PropertyName == NewAddressInfo.OccupiedWordProperty.Name)
            {
                SetWordCount();
            }

            // Fires when counting switches between Unicode and the two-per-word packing.
            if (e.ChildObject == Model.Encoding && e.PropertyChangedArgs.PropertyName == EncodingInfo.IsUnicodeProperty.Name)
            {
                SetWordCount();
            }
        }

        /// <summary>
        /// Only ASCII changes anything. It writes the occupied-word count into the address
        /// of the grandparent WordSwitchActionInfo.
        /// </summary>
        public void SetWordCount()
        {
            if (FuncType == SwitchWordFuncType.ASCII)
            {
                if (Model.ConstSet == null)
                    return;
                // ConstSetOperationInfo sits two levels below WordSwitchActionInfo, and the count
                // is written into that ancestor's Address.
                var word = Model.Parent.Parent as WordSwitchActionInfo;
                if (Model.ConstSet.VariableType == VariableType.Constant)
                {
                    // An empty or missing constant still occupies one word.
                    if (string.IsNullOrEmpty(Model.ConstSet.Constant?.ToString()))
                    {
                        word.Address.OccupiedWord = 1;
                        return;
                    }
                    int i = 0;
                    // With Unicode, each character takes one word, so "AB" gives 2. Model.Encoding
                    // must be present here, and Load creates it only for the ASCII type.
                    if (Model.Encoding.IsUnicode)
                    {
                         i = Convert.ToInt32(Model.ConstSet.Constant.ToString().Length);
                    }
                    else
                    {
                        // j counts the characters that don't match the pattern, and k counts those
                        // that do.
                        int j = 0;
                        int k = 0;
                        string s = Model.ConstSet.Constant.ToString();
                        for (int charIndex = 0; charIndex < s.Length; charIndex++)
                        {
                            var regex=new Regex("^[\u4e00-\u9fa5]$");
                            // Each matching character takes a whole word, while the others are
                            // packed two per word.
                            if (regex.IsMatch(s.Substring(charIndex, 1)))
                            {
                                k++;
                            }
                            else
                            {
                                j++;
                            }
                        }
                        // Example: "ABC" plus two matching characters gives j = 3, rounded up from
                        // 3 / 2.0 = 1.5 to 2, and k = 2, so i = 4; "ABCDE" alone gives 3.
                        j=Convert.ToInt32(Math.Ceiling(j / 2.0));
                        i = j + k;
                    }
                    word.Address.OccupiedWord = i;
                }
                else
                {
                    // A variable source copies the variable address's own word count.
                    word.Address.OccupiedWord = Model.ConstSet.Variable.OccupiedWord;
                }
            }
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException("word switch action usages should have frames.");
            }

            // Peek is used instead of Dequeue, so the frame is consumed only in the branch that
            // forwards it to a child.
            var frame = locatingContext.Peek<IdentityLocationFrame>();
            if (frame == WordSwitchActionLocationTable.ConstSet)
            {
                locatingContext.Dequeue();
                return ContentAddressView.Locate(locatingContext, token, errorCallback);
            }
            else if (frame == WordSwitchActionLocationTable.ConstString)
            {
                // The ConstString frame stays queued for the view, and ConstSetOperationView maps
                // it to its ContentAddressView element.
                return locatingContext.LocateOnViewAttached(token, errorCallback, this);
            }
            else
            {
                throw new NotRecognizedLocationFrameException(frame);
            }
        }
    }
}
