/*
 * A model holding one external change record: an integer id, a language serial number, window and
 * component identifiers, description text and a nested dictionary. Each property is registered
 * with CSLA through RegisterProperty and read and written through GetProperty and SetProperty, so
 * the values live in CSLA's field manager rather than in backing fields.
 */
using System.Collections.Generic;
using Csla;
using FenviDor.Model;

namespace FenviDor.Models.HMI
{
    public class ExternalChangeOperation : XmlFileModelBase<ExternalChangeOperation>
    {
        /// <summary>
        /// The lambda names the registered property after Id, so the property is registered as Id
        /// even though this field is spelled in lower case.
        /// </summary>
        public static readonly PropertyInfo<int> idProperty = RegisterProperty<int>(d => d.Id);
        public int Id
        {
            get { return GetProperty(idProperty); }
            set { SetProperty(idProperty, value); }
        }

        public static readonly PropertyInfo<int> LanguageSNProperty = RegisterProperty<int>(c => c.LanguageSN);
        public int LanguageSN
        {
            get { return GetProperty(LanguageSNProperty); }
            set { SetProperty(LanguageSNProperty, value); }
        }

        public static readonly PropertyInfo<string> WindowIdProperty = RegisterProperty<string>(d => d.WindowId);
        public string WindowId
        {
            get { return GetProperty(WindowIdProperty); }
            set { SetProperty(WindowIdProperty, value); }
        }

        public static readonly PropertyInfo<string> ComponentIdProperty = RegisterProperty<string>(d => d.ComponentId);
        public string ComponentId
        {
            get { return GetProperty(ComponentIdProperty); }
            set { SetProperty(ComponentIdProperty, value); }
        }
        public static readonly PropertyInfo<string> DescriptionTextProperty = RegisterProperty<string>(c => c.DescriptionText);
        public string DescriptionText
        {
            get { return GetProperty(DescriptionTextProperty); }
            set { SetProperty(DescriptionTextProperty, value); }
        }

        /// <summary>
        /// The outer key is an int and each value is a string-to-string map. SetProperty runs only
        /// when the whole dictionary is assigned; edits made inside the dictionary through the
        /// getter never pass through it.
        /// </summary>
        public static readonly PropertyInfo<Dictionary<int, Dictionary<string,string>>> CompCollectionDicProperty = RegisterProperty<Dictionary<int, Dictionary<string, string>>>(c => c.CompCollectionDic);
        public Dictionary<int, Dictionary<string, string>> CompCollectionDic
        {
            get { return GetProperty(CompCollectionDicProperty); }
            set { SetProperty(CompCollectionDicProperty, value); }
        }

        protected override void Save(string fileName)
        {
        }
    }


}
