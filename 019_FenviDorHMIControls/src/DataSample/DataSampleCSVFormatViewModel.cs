/*
 * Dialog view model for editing the custom CSV column headers of a CustomizeHeaderInfo. The
 * constructor numbers the columns from 1, gives each column a list of all columns for name-clash
 * checks, and hooks model, child and collection events. These events and handled
 * CSVHeaderMessageMid messages all re-raise IsOkEnabled, whose value EnabledCheck recomputes on
 * each read. OK and Cancel close the dialog with true or false.
 */
using System.Collections.Specialized;
using ICSharpCode.Core;
using FenviDor.Models;
using Csla.Core;
using FenviDor.Components;
using Caliburn.Micro;
using FenviDor.View;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace FenviDor.HMI.Controls.DataSample
{
    public class DataSampleCSVFormatViewModel : DialogScreenBase<CustomizeHeaderInfo>,
        IHandle<CSVHeaderMessageMid>
    {
        DataSampleCSVFormatView _view;

        /// <summary>
        /// Created empty and passed to the model's Save at the end of the constructor.
        /// </summary>
        public CustomizeHeaderInfoDto CustomizeHeaderInfoDto { get; set; }

        public DataSampleCSVFormatViewModel(CustomizeHeaderInfo customizeHeader)
        {
            if (customizeHeader == null)
            {
                // A null argument gets a new child CustomizeHeaderInfo, so Model is never null
                // after construction.
                customizeHeader = CustomizeHeaderInfo.CreateAsChild();
            }
            Model = customizeHeader;

            for (int i = 0; i < Model.CSVHeaderFormatInfos.Count; i++)
            {
                var local = i;

                Model.CSVHeaderFormatInfos[i].ColumnNumber = local + 1;

                // Each item gets its own ToList copy; columns added to the collection later are
                // not in these lists, yet duplicate checks read names from them.
                Model.CSVHeaderFormatInfos[i].AllCSVHeaderFormatInfo =
                    Model.CSVHeaderFormatInfos.ToList();
            }

            NotifyOfPropertyChange(() => IsOkEnabled);

            // Removing before adding keeps each handler attached only once.
            Model.ChildChanged -= Model_ChildChanged;
            Model.ChildChanged += Model_ChildChanged;

            Model.PropertyChanged -= Model_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;

            Model.CSVHeaderFormatInfos.CollectionChanged -= CSVHeaderFormatInfos_CollectionChanged;
            Model.CSVHeaderFormatInfos.CollectionChanged += CSVHeaderFormatInfos_CollectionChanged;

            DisplayName =
                StringParser.Parse(
                    "${res:FenviDor.Customize.CSV.format.setting.window}");

            CustomizeHeaderInfoDto = new CustomizeHeaderInfoDto();

            // customizeHeader is the same object as Model at this point, including when it was
            // created above.
            customizeHeader.Save(CustomizeHeaderInfoDto);
        }

        void CSVHeaderFormatInfos_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        public bool IsOkEnabled
        {
            get { return EnabledCheck(); }
        }

        void Model_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        /// <summary>
        /// Returns true when custom headers are off or there are no columns; otherwise each name
        /// must be non-blank, at most 32 characters, free of commas and not equal, after trimming,
        /// to another column's name. Example: names "Temp" and " Temp " fail, because " Temp "
        /// trimmed is "Temp", which matches the other item's name.
        /// </summary>
        private bool EnabledCheck()
        {
            if (Model != null && Model.UseCsvCustomizeHeader)
            {
                if (Model.CSVHeaderFormatInfos.Count > 0)
                {
                    foreach (var item in Model.CSVHeaderFormatInfos)
                    {
                        if (string.IsNullOrWhiteSpace(item.ColumnName)) return false;

                        // The length check uses the untrimmed name, so surrounding spaces count.
                        if (item.ColumnName.Length > 32) return false;

                        if (item.AllCSVHeaderFormatInfo != null &&
                            item.AllCSVHeaderFormatInfo.FirstOrDefault(
                                x => x.Id != item.Id && x.ColumnName == item.ColumnName.Trim()) != null)
                            return false;
                        //列名称不能包含逗号
                        if (item.ColumnName.Contains(",")) return false;
                    }
                }
            }
            return true;
        }

        protected override object CreateView()
        {
            // The view is created on first request and the same instance is returned afterwards.
            return _view ?? (_view = new DataSampleCSVFormatView());
        }

        public void BtnOK()
        {
            // Closes with a true dialog result; Cancel closes with false.
            TryClose(true);
        }

        public void BtnCancel()
        {
            TryClose(false);
        }

        public void Handle(CSVHeaderMessageMid message)
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
        }
    }
}
