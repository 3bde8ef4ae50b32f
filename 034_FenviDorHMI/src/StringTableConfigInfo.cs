/*
 * Models a string table as a named StringTableConfigInfo holding a list of StringTableInfo
 * entries. Each entry has an integer StringID and a collection of per-language texts. Both the
 * container and the entries are built through the CSLA data portal, and creation gives each of
 * them an empty nested collection. Two equality comparers work over entries: one treats entries
 * with the same ID as equal, the other reports whether two entries with the same ID differ in
 * their texts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Csla;

using FenviDor.Locating;
using FenviDor.Model;
using ICSharpCode.Core;

using JetBrains.Annotations;

namespace FenviDor.HMI
{
    [Serializable]
    public class StringTableConfigInfo : XmlModelBase<StringTableConfigInfo>, ILocationDescriptor, INotifyPropertyChanged
    {
        public static readonly PropertyInfo<String> TableNameProperty = RegisterProperty<String>(c => c.TableName);
        public String TableName
        {
            get { return GetProperty(TableNameProperty); }
            set { SetProperty(TableNameProperty, value); }
        }


        public static readonly PropertyInfo<StringTableInfoCollection> StringTableInfosProperty = RegisterProperty<StringTableInfoCollection>(c => c.StringTableInfos);
        public StringTableInfoCollection StringTableInfos
        {
            get { return GetProperty(StringTableInfosProperty); }
            set { SetProperty(StringTableInfosProperty, value); }
        }


        string ILocationDescriptor.Location
        {
            // The location text is resolved through StringParser from a resource key rather than
            // fixed in code.
            get { return StringParser.Parse("${res:FenviDor.Project.StringTableNodeName}"); }
        }


        public static StringTableConfigInfo CreateAsChild()
        {
            return DataPortal.CreateChild<StringTableConfigInfo>();
        }


        public static StringTableConfigInfo FetchAsChild(string tableName, StringTableInfoCollection stringTableInfos)
        {
            // The data portal passes both arguments on to the protected Child_Fetch.
            return DataPortal.FetchChild<StringTableConfigInfo>(tableName, stringTableInfos);
        }


        protected override void Child_Create()
        {
            base.Child_Create();

            using(BypassPropertyChecks)
            {
                StringTableInfos = StringTableInfoCollection.CreateAsChild();
            }
        }


        [UsedImplicitly]
        protected void Child_Fetch(string tableName, StringTableInfoCollection stringTableInfos)
        {
            using(BypassPropertyChecks)
            {
                TableName = tableName;

                // The given collection instance is assigned as it is. A null collection is
                // replaced with an empty one, so StringTableInfos is non-null after a fetch as
                // well.
                StringTableInfos = stringTableInfos ?? StringTableInfoCollection.CreateAsChild();
            }
        }
    }


    [Serializable]
    public class StringTableInfo : XmlModelBase<StringTableInfo>, ILocationDescriptor, INotifyPropertyChanged
    {
        public static readonly PropertyInfo<Int32> StringIDProperty = RegisterProperty<Int32>(c => c.StringID);
        public Int32 StringID
        {
            get { return GetProperty(StringIDProperty); }
            set { SetProperty(StringIDProperty, value); }
        }


        public static readonly PropertyInfo<LanguageTextInfoCollection> LanguageTextInfosProperty = RegisterProperty<LanguageTextInfoCollection>(c => c.LanguageTextInfos);
        
        public LanguageTextInfoCollection LanguageTextInfos
        {
            get { return GetProperty(LanguageTextInfosProperty); }
            set { SetProperty(LanguageTextInfosProperty, value); }
        }


        string ILocationDescriptor.Location
        {
            get { return StringParser.Parse("字符串表条目"); }
        }


        public static StringTableInfo CreateAsChild(Int32 stringId)
        {
            return DataPortal.CreateChild<StringTableInfo>(stringId);
        }


        /// <summary>
        /// CreateAsChild reaches this through the data portal. The entry starts with the given ID
        /// and an empty language text list.
        /// </summary>
        protected void Child_Create(Int32 stringId)
        {
            base.Child_Create();

            using(BypassPropertyChecks)
            {
                StringID = stringId;

                LanguageTextInfos = LanguageTextInfoCollection.CreateAsChild();
            }
        }
    }


    /// <summary>
    /// 字符串表条目之间的相等比较比较器（比较字符串ID是否相等）
    /// </summary>
    public class StringTableInfoStringIDComparer : IEqualityComparer<StringTableInfo>
    {
        public bool Equals(StringTableInfo x, StringTableInfo y)
        {
            // The same reference, including two nulls, is equal, and exactly one null is unequal.
            // Otherwise only StringID decides, so two entries with ID 5 but different texts
            // compare equal.
            if(System.Object.ReferenceEquals(x, y))
            {
                return true;
            }
            else if(x == null || y == null)
            {
                return false;
            }

            return x.StringID == y.StringID;
        }

        public int GetHashCode(StringTableInfo obj)
        {
            // A null entry hashes to 0, and any other entry hashes by StringID. This matches
            // Equals, so hash-based sets and Distinct group entries by ID.
            if(obj == null)
            {
                return 0;
            }

            return obj.StringID.GetHashCode();
        }
    }


    /// <summary>
    /// 字符串表条目之间的相等比较比较器（比较字符串ID、多语言字符串值是否相等）
    /// </summary>
    public class StringTableInfoUpdatedComparer : IEqualityComparer<StringTableInfo>
    {
        /// <summary>
        /// Here a true result means the two entries differ. The same reference gives false, and
        /// exactly one null gives true. Two entries are compared text by text only when their
        /// StringIDs match; different IDs give false.
        /// </summary>
        public bool Equals(StringTableInfo x, StringTableInfo y)
        {
            if(ReferenceEquals(x, y))
            {
                return false;
            }
            else if(x == null || y == null)
            {
                return true;
            }

            var result = false;

            if(x.StringID == y.StringID)
            {
                // A shared collection, or two null collections, counts as unchanged.
                if(ReferenceEquals(x.LanguageTextInfos, y.LanguageTextInfos))
                {
                    result = false;
                }
                else if(x.LanguageTextInfos == null || y.LanguageTextInfos == null)
                {
                    result = true;
                }
                else if(x.LanguageTextInfos.Count != y.LanguageTextInfos.Count)
                {
                    result = true;
                }
                else
                {
                    // Every text in x must have a text in y with the same LanguageSN and
                    // LanguageText, and the first miss gives true. For example, x {1:"OK"} against
                    // y {1:"Okay"} gives true.
                    foreach(var xLanguageTexeInfoItem in x.LanguageTextInfos)
                    {
                        if(!y.LanguageTextInfos.Any(yLanguageTexeInfoItem => xLanguageTexeInfoItem.LanguageSN == yLanguageTexeInfoItem.LanguageSN &&
                                                                             xLanguageTexeInfoItem.LanguageText == yLanguageTexeInfoItem.LanguageText))
                        {
                            result = true;

                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Hashes by StringID only, so entries with the same ID land in the same bucket whatever
        /// their texts are.
        /// </summary>
        public int GetHashCode(StringTableInfo obj)
        {
            if(obj == null)
            {
                return 0;
            }

            return obj.StringID.GetHashCode();
        }
    }


    [Serializable]
    public class StringTableInfoCollection : XmlModelList<StringTableInfoCollection, StringTableInfo>
    {
        public static StringTableInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<StringTableInfoCollection>();
        }
    }
}
