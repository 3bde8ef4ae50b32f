/*
 * Holds the options for importing a label library: the file to read, plus two flags whose
 * summaries describe removing unused tags and renaming labels to new names. It is a CSLA child
 * object made through CreateAsChild. Child_Create sets the starting values with property checks
 * bypassed, then hands off to the base.
 */
using Csla;
using FenviDor.Model;

namespace FenviDor.Models
{
	public class AddressLabelLibImportInfo : XmlModelBase<AddressLabelLibImportInfo>
	{
        /// <summary>
        /// 未使用のタグを削除する
        /// </summary>
        public static readonly PropertyInfo<bool> IsRemoveoIdtagsProperty 
			= RegisterProperty<bool>(c => c.IsRemoveoIdtags);

        public bool IsRemoveoIdtags
        {
            get { return GetProperty(IsRemoveoIdtagsProperty); }
            set { SetProperty(IsRemoveoIdtagsProperty, value); }
        }


        /// <summary>
        /// ラベルを新しい名称に変更する
        /// </summary>
        public static readonly PropertyInfo<bool> IsLabelsNewOnesProperty
			= RegisterProperty<bool>(c => c.IsLabelsNewOnes);

        public bool IsLabelsNewOnes
        {
            get { return GetProperty(IsLabelsNewOnesProperty); }
            set { SetProperty(IsLabelsNewOnesProperty, value); }
        }

        public static readonly PropertyInfo<string> FileNameProperty
            = RegisterProperty<string>(c => c.FileName);

        public string FileName
        {
            get { return GetProperty(FileNameProperty); }
            set { SetProperty(FileNameProperty, value); }
        }

        public static AddressLabelLibImportInfo CreateAsChild()
        {
            return DataPortal.CreateChild<AddressLabelLibImportInfo>();
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // IsLabelsNewOnes is not set here, so it starts at the bool default of false.
                IsRemoveoIdtags = false;
                FileName = "";
            }
            base.Child_Create();
        }
    }
}
