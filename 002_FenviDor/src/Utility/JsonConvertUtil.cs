/*
 * Reads and writes whole objects as JSON files with Newtonsoft.Json.
 */
using System.Text;
using System.IO;
using Newtonsoft.Json;

namespace FenviDor.Utility
{
    public class JsonConvertUtil
    {
        #region 把JSON文件转化成对象
        /// <summary>
        /// 把JSON文件转化成对象
        /// </summary>
        /// <typeparam name="T">任意类型</typeparam>
        /// <param name="fileName">文件全名</param>
        /// <returns>反序列化得到的对象</returns>
        public static T Deserialize<T>(string fileName)
        {
            // UTF-8 is the fallback, and the true flag lets a byte-order mark select another
            // encoding. The whole file is read into memory before it is parsed.
            using (StreamReader sr = new StreamReader(fileName, Encoding.UTF8, true))
            {
                return JsonConvert.DeserializeObject<T>(sr.ReadToEnd());
            }
        }
        #endregion
        #region 把任意类型转化成JSON格式的字符串
        /// <summary>
        /// 把任意类型转化成JSON格式的字符串
        /// </summary>
        /// <typeparam name="T">任意类型</typeparam>
        /// <param name="fileName">欲保存到的文件名</param>
        /// <param name="obj">待转化对象</param>
        public static void Serialize<T>(string fileName, T obj)
        {
            // This constructor overwrites an existing file and writes UTF-8 without a byte-order
            // mark. The JSON is indented.
            using (StreamWriter sw = new StreamWriter(fileName))
            {
                string val = JsonConvert.SerializeObject(obj, Formatting.Indented);
                sw.Write(val);
            }
        }
        #endregion
    }
}
