/*
 * Declares the data shapes used when importing and exporting PLC variables. These are small
 * classes mirroring XML symbol and data type entries, serializable transfer objects for custom
 * types and variables, and a dictionary that can pass through XmlSerializer. A CSLA business
 * object describes one row of a variable list. The transfer objects hold their Properties as lists
 * of SerializableDictionary, so key/value maps survive XML serialization, which a plain Dictionary
 * does not. DataVariableHeaderTypeInfo carries the editable row values as CSLA managed properties
 * and keeps the generated variables and the source symbol type beside them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.VisualBasic;
using System.ComponentModel;
using System.Linq.Expressions;
using Csla.Rules;
using System.Windows;
using System.Collections;
using Csla;
using System.Xml;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.Hmi.Device;

namespace FenviDor.HMIWizard.VariableTag.Privalix.PrivalixModel
{
    #region XML结构

    /// <summary>
    /// Keeps both the Decoration attribute and the inner text of an element, so &lt;Type
    /// Decoration="X"&gt;INT&lt;/Type&gt; gives Decoration X and Value INT.
    /// </summary>
    public class BeckoffItemInfo
    {
        [XmlAttribute("Decoration")]
        public string Decoration { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    public class PrivalixDataTypeEnumInfo
    {
        public string Text { get; set; }

        public int Enum { get; set; }
    }

    public class PrivalixDataTypeArrayInfo
    {
        public int LBound { get; set; }

        public int Elements { get; set; }
    }

    public class PrivalixDataTypeSubItem
    {
        public string Name { get; set; }

        public BeckoffItemInfo Type { get; set; }

        public string Comment { get; set; }
    }

    public class PrivalixDataTypeProperty
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// Same shape as the data type sub item, but its type is a BeckoffSymbolType, which also
    /// records the Pointer flag.
    /// </summary>
    public class BeckoffSymbolInfo
    {
        public string Name { get; set; }

        public BeckoffSymbolType Type { get; set; }

        public string Comment { get; set; }
    }

    public class BeckoffSymbolType
    {
        [XmlAttribute("Decoration")]
        public string Decoration { get; set; }

        /// <summary>
        /// XmlSerializer reads this as xs:boolean, so "true", "false", "1" and "0" are accepted,
        /// and any other text makes the whole deserialization throw.
        /// </summary>
        [XmlAttribute("Pointer")]
        public bool Pointer { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
    #endregion

    #region For Export
    [Serializable]
    public class CustomTypeDTO
    {
        /// <summary>
        /// Id.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// DisplayName.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// CreatedTime.
        /// </summary>
        public DateTime? CreatedTime { get; set; }

        /// <summary>
        /// LastUpdatedTime.
        /// </summary>
        public DateTime? LastUpdatedTime { get; set; }

        /// <summary>
        /// Properties.
        /// </summary>
        public List<SerializableDictionary<string, string>> Properties { get; set; }

        /// <summary>
        /// Gets or Sets CustomTypeCategory.
        /// </summary>
        public CustomTypeCategory CustomTypeCategory { get; set; }

        /// <summary>
        /// CustomTypeItems.
        /// </summary>
        public List<CustomTypeItemDTO> CustomTypeItems { get; set; }
        /// <summary>
        /// GroupId;
        /// </summary>
        public Guid? GroupId { get; set; }

        /// <summary>
        /// Sequence;
        /// </summary>
        public int? Sequence { get; set; }

        /// <summary>
        /// for delete.
        /// </summary>
        public List<Guid> DeletedCustomTypeItemIds { get; set; }

        public string Comment { get; set; }

        public bool IsImport { get; set; }
    }

    /// <summary>
    /// When written with XmlSerializer, an item whose CustomType or ItemCustomType leads back to an
    /// object already being written makes serialization fail with a circular reference, so such
    /// links must be cut before export.
    /// </summary>
    [Serializable]
    public class CustomTypeItemDTO
    {
        /// <summary>
        /// Id.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// DisplayName.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Type.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// ItemCustomTypeId.
        /// </summary>
        public Guid? ItemCustomTypeId { get; set; }

        /// <summary>
        /// Gets or Sets ItemCustomType.
        /// </summary>
        public CustomTypeDTO ItemCustomType { get; set; }

        /// <summary>
        /// InitialValue.
        /// </summary>
        public string InitialValue { get; set; }

        /// <summary>
        /// Sequence.
        /// </summary>
        public int? Sequence { get; set; }

        /// <summary>
        /// CreatedTime.
        /// </summary>
        public DateTime? CreatedTime { get; set; }

        /// <summary>
        /// LastUpdatedTime.
        /// </summary>
        public DateTime? LastUpdatedTime { get; set; }

        /// <summary>
        /// CustomTypeId.
        /// </summary>
        public Guid CustomTypeId { get; set; }

        /// <summary>
        /// Gets or Sets CustomType.
        /// </summary>
        public CustomTypeDTO CustomType { get; set; }
        /// <summary>
        /// Properties.
        /// </summary>
        public List<SerializableDictionary<string, string>> Properties { get; set; }
        public string Comment { get; set; }
        public int? ArrayIndex { get; set; }
        public List<ArrayDimInfo> ArrayInfo { get; set; }
    }

    /// <summary>
    /// One variable row in exported form. Its Guid fields tie it to a variable group, an
    /// application, a custom type and item, another custom type variable and, through
    /// ArrayIndexVariableId, one more variable.
    /// </summary>
    [Serializable]
    public class DataVariableDTO
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public Guid ID { get; set; }

        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the DisplayName.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// DataType
        /// </summary>
        public PLCBasicDataType DataType { get; set; }


        /// <summary>
        /// PLCDataType
        /// </summary>
        public string PLCDataType { get; set; }

        public string DefaultValue { get; set; }
        /// <summary>
        /// Gets or sets the Category.
        /// </summary>
        public DataVariableCategory Category { get; set; }

        public bool IsEnableHistory { get; set; }

        public string Description { get; set; }


        public string EngineeringUnits { get; set; }


        public double? EngineeringLowLimit { get; set; }


        public double? EngineeringHighLimit { get; set; }


        public double? ValuePrecision { get; set; }


        public string TrueState { get; set; }


        public string FalseState { get; set; }


        public int? StringLength { get; set; }
        public Guid VariableGroupId { get; set; }
        public Guid ApplicationId { get; set; }

        public Guid? CustomTypeId { get; set; }
        public string CustomTypeName { get; set; }

        public Guid? CustomTypeItemId { get; set; }

        /// <summary>
        /// 从哪个自定义变量创建出来的
        /// </summary>
        public Guid? CustomTypeVariableId { get; set; }

        /// <summary>
        /// 数组时是一个元素数量
        /// 一维数组则是总数量
        /// </summary>
        public int? ArrayLength { get; set; }

        public Guid? ArrayIndexVariableId { get; set; }

        public int? ArrayIndex { get; set; }

        public List<ArrayDimInfo> ArrayInfo { get; set; }

        public int? Sequence { get; set; }
        public double OrderNum { get; set; }
        public DateTime? CreatedTime { get; set; }
        public DateTime? LastUpdatedTime { get; set; }
    }

    #endregion

    #region 数据结构
    /// <summary>
    /// XmlSerializer cannot handle IDictionary types, so this subclass writes its own XML through
    /// IXmlSerializable. The Serializable attribute and the protected constructor keep binary
    /// serialization working as well.
    /// </summary>
    [Serializable]
    [XmlRoot("SerializableDictionary")]
    public class SerializableDictionary<TKey, TValue>
        : Dictionary<TKey, TValue>, IXmlSerializable
    {

        public SerializableDictionary()
        { }

        public SerializableDictionary(IDictionary<TKey, TValue> dictionary)
            : base(dictionary)
        { }

        public SerializableDictionary(IEqualityComparer<TKey> comparer)
            : base(comparer)
        { }

        public SerializableDictionary(int capacity)
            : base(capacity)
        { }

        public SerializableDictionary(int capacity, IEqualityComparer<TKey> comparer)
            : base(capacity, comparer)
        { }

        /// <summary>
        /// Dictionary implements ISerializable, so binary deserialization of this subclass needs
        /// this constructor to pass the stored entries to the base.
        /// </summary>
        protected SerializableDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        #region IXmlSerializable Members

        /// <summary>
        /// 获取一个用于描述由 System.Xml.Serialization.XmlSerializer 类生成的 XML 的架构。
        /// </summary>
        /// <returns>一个用于描述 XML 表示形式（已被 XmlSerializer 对象产生）的架构；或者，若对象中并不含有任何显式架构，则为默认 XML 架构。</returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return (null);
        }

        /// <summary>
        /// 从对象的 XML 表示形式生成该对象。
        /// </summary>
        /// <param name="reader">System.Xml.XmlReader 流，传入对象的 XML 表示形式被反序列化。</param>
        public void ReadXml(XmlReader reader)
        {
            // Keys and values are each read by their own XmlSerializer, so both TKey and TValue
            // must be types XmlSerializer can handle.
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            // An empty wrapper such as <Properties/> has no end tag. After Read moves past it,
            // returning here keeps the loop and the final ReadEndElement from consuming the
            // parent's nodes.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            // Each pass consumes one item/key/value triple until the wrapper's end tag is reached;
            // the wrapper's own name is never checked.
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");

                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();

                // Add throws ArgumentException on a repeated key, so duplicate items in the XML
                // fail the read.
                this.Add(key, value);

                reader.ReadEndElement();
                // Skips whitespace between items, so the loop test sees either the next item or
                // the end tag.
                reader.MoveToContent();
            }
            // Consumes the wrapper's end tag, leaving the reader on the node after the dictionary
            // as XmlSerializer requires of ReadXml.
            reader.ReadEndElement();
        }

        /// <summary>
        /// 将对象转换为其 XML 表示形式，该形式将存储于由 XmlSerializer 序列化的 XmlWriter 类中。
        /// </summary>
        /// <param name="writer">System.Xml.XmlWriter 流，对象被序列化到该流中。</param>
        public void WriteXml(XmlWriter writer)
        {
            // The caller writes the wrapper element, so only items go out here. With string types,
            // {"Unit":"mm"} becomes
            // <item><key><string>Unit</string></key><value><string>mm</string></value></item>, the
            // same form ReadXml expects.
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            foreach (TKey key in this.Keys)
            {
                writer.WriteStartElement("item");

             
                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();

                writer.WriteStartElement("value");
                TValue value = this[key];
                valueSerializer.Serialize(writer, value);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }
        #endregion
    }

    

    #endregion

    /// <summary>
    /// CSLA DataVariableHeaderTypeInfo类。
    /// </summary>
    public class DataVariableHeaderTypeInfo : BusinessBase<DataVariableHeaderTypeInfo>
    {
        /// <summary>
        /// CSLA managed property: the lambda supplies the name, and values pass through GetProperty
        /// and SetProperty, where CSLA's change tracking and PropertyChanged notification apply.
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        /// <summary>
        /// ShowType, ArraySize and StringLength are all held as text, so any numeric conversion has
        /// to happen where they are read.
        /// </summary>
        public static readonly PropertyInfo<string> ShowTypeProperty = RegisterProperty<string>(c => c.ShowType);
        public string ShowType
        {
            get { return GetProperty(ShowTypeProperty); }
            set { SetProperty(ShowTypeProperty, value); }
        }

        public static readonly PropertyInfo<string> ArraySizeProperty = RegisterProperty<string>(c => c.ArraySize);
        public string ArraySize
        {
            get { return GetProperty(ArraySizeProperty); }
            set { SetProperty(ArraySizeProperty, value); }
        }

        public static readonly PropertyInfo<string> StringLengthProperty = RegisterProperty<string>(c => c.StringLength);
        public string StringLength
        {
            get { return GetProperty(StringLengthProperty); }
            set { SetProperty(StringLengthProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsSelectedProperty = RegisterProperty<bool>(c => c.IsSelected);
        public bool IsSelected
        {
            get { return GetProperty(IsSelectedProperty); }
            set { SetProperty(IsSelectedProperty, value); }
        }

        /// <summary>
        /// DataVariables and Type are plain properties outside CSLA's field manager, so replacing
        /// them neither raises PropertyChanged nor marks the object dirty.
        /// </summary>
        public List<DataVariableDTO> DataVariables { get; set; }

        public BeckoffSymbolType Type { get; set; }

        /// <summary>
        /// Starts both plain properties non-null, so callers can add variables or set the type's
        /// fields right after construction.
        /// </summary>
        public DataVariableHeaderTypeInfo()
        {
            DataVariables = new List<DataVariableDTO>();
            Type = new BeckoffSymbolType();
        }
    }
}
