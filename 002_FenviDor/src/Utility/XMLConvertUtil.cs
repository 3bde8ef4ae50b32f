/*
 * Converts objects to and from XML text with XmlSerializer, and writes an object's XML to a file
 * by way of an XmlDocument.
 */
using System;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
namespace FenviDor.Utility
{
    public class XMLConvertUtil
    {
        public static string Serialize<T>(T t)
        {
            using (StringWriter textWriter = new StringWriter())
            {
                // Uses the runtime type, so a derived object serializes with its own members; a
                // null t throws NullReferenceException here.
                XmlSerializer xmlSerializer = new XmlSerializer(t.GetType());
                xmlSerializer.Serialize(textWriter, t);
                return textWriter.ToString();
            }
        }

        public static object Deserialize(Type t, string s)
        {
            using (StringReader sr = new StringReader(s))
            {
                XmlSerializer xmldes = new XmlSerializer(t);
                // Returns object, so the caller must cast to t; malformed XML makes the serializer
                // throw InvalidOperationException.
                return xmldes.Deserialize(sr);
            }
        }
        /// <summary>  
        /// 序列化 xml文件读取中文会乱码  
        /// </summary>  
        public static void SerializeToFile<T>(T obj, string filePath)
        {

            using (MemoryStream stream = new MemoryStream())
            {
                XmlSerializer serializer = new XmlSerializer(obj.GetType());
                serializer.Serialize(stream, obj);
                // Rewinds after writing; without this, ReadToEnd would start at the end and return
                // an empty string, and LoadXml would throw.
                stream.Position = 0;
                using (var reader = new StreamReader(stream))
                {
                    string Xmlstr = reader.ReadToEnd();
                    XmlDocument document = new XmlDocument();
                    document.LoadXml(Xmlstr);
                    // Save creates the file at filePath, or overwrites it if it already exists.
                    document.Save(filePath);
                }
            }
        }
    }
}
