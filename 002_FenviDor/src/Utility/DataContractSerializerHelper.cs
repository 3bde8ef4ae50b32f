/*
 * Reads and writes DataContract-serialized objects as XML, using files, streams, text readers, XML
 * writers or byte arrays. The file overloads wrap the stream overloads. On failure they log the
 * error, show a user message and rethrow, so callers still see the original exception. Saving over
 * an existing file first writes a sibling ".fstmp" file and then passes it to
 * Torvoto.FileHelper.SafeMoveFile, so this class never opens the target itself for writing.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using FenviDor.Services.Fs;
using ICSharpCode.Core;
using LoggingService = FenviDor.Services.Fs.LoggingService;
using MessageService = FenviDor.Services.Fs.MessageService;

namespace FenviDor.Utility
{
    public static class DataContractSerializerHelper
    {
        private static readonly bool _enableLog;

        /// <summary>
        /// This is the extension form on the path string. A missing file throws inside the try, so
        /// it also reaches the catch below. The user then sees both the not-found and the damage
        /// message, and the error is logged with the path in ex.Data before it is rethrown.
        /// </summary>
        public static TDto LoadDto<TDto>(this string fileName) where TDto : class
        {
            TDto dto = null;
            try
            {
                System.Diagnostics.Stopwatch sw = null;
                if (LoggingService.IsDebugEnabled)
                {
                    sw = System.Diagnostics.Stopwatch.StartNew();
                }
                if (System.IO.File.Exists(fileName))
                {
                    using (var f = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        dto = LoadDto<TDto>(f);
                        if (sw != null)
                        {
                            sw.Stop();
                        }
                    }
                }
                else
                {
                    MessageService.ShowMessage(string.Format("File not found! Path is at: {0}", fileName));
                    throw new FileNotFoundException("Could not find this file.", fileName);
                }
            }
            catch (System.Exception ex)
            {
                ex.Data.Add("FileName", fileName);
                LoggingService.Error(
                    "FenviDor.Utility.DataContractSerializerHelper.LoadDto() Failed", ex);
                MessageService.ShowMessage(string.Format("File damage, Please check! File path is at: {0}", fileName));
                throw;
            }

            // Reached only on success. dto is null when the deserialized object is not a TDto,
            // because the stream overload uses as.
            return dto;
        }

        public static TDto LoadDto<TDto>(Stream stream) where TDto : class
        {
            var serializer = new DataContractSerializer(typeof(TDto));
            // Max quotas lift the reader's limits on depth, string length and array length, so
            // large documents are not rejected.
            using (var reader = XmlDictionaryReader.CreateTextReader(stream, XmlDictionaryReaderQuotas.Max))
            {
                return serializer.ReadObject(reader) as TDto;
            }
        }

        public static TDto LoadDto<TDto>(TextReader textReader) where TDto : class
        {
            var serializer = new DataContractSerializer(typeof(TDto));
            // Unlike the stream and byte overloads, this one reads through a default XmlReader
            // with standard settings.
            return serializer.ReadObject(XmlReader.Create(textReader)) as TDto;
        }

        public static TDto LoadDto<TDto>(byte[] data) where TDto : class
        {
            var serializer = new DataContractSerializer(typeof(TDto));
            using (var reader = XmlDictionaryReader.CreateTextReader(data, XmlDictionaryReaderQuotas.Max))
            {
                return serializer.ReadObject(reader) as TDto;
            }
        }

        public static void SaveDto<TDto>(TDto dto, string fileName) where TDto : class
        {
            try
            {
                // A new file is written directly. An existing one goes through a temporary file,
                // so a failed save never truncates it.
                if (!System.IO.File.Exists(fileName.ToLower()))
                {
                    Torvoto.FileHelper.EnsureDir(fileName);
                    bool noneExist = false;
                    try
                    {
                        // WriteThrough sends writes past the OS cache, and FileShare.Read lets
                        // other readers open the file while it is being written.
                        using (
                            var f =
                                new System.IO.FileStream(fileName, System.IO.FileMode.Create,
                                                       System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read,
                                                       4096,
                                                       System.IO.FileOptions.WriteThrough))
                        {
                            // This flag is set only after the FileStream has opened. A failure to
                            // create the file therefore deletes nothing, while a failure during
                            // serialization removes the partial new file before rethrowing.
                            noneExist = true;
                            SaveDto(dto, f);
                        }
                    }
                    catch
                    {
                        if (noneExist)
                        {
                            System.IO.File.Delete(fileName);
                        }
                        throw;
                    }
                }
                else
                {
                    // A leftover .fstmp from an earlier attempt is overwritten by FileMode.Create.
                    var tmpFile = fileName + ".fstmp";
                    using (
                        var f = new System.IO.FileStream(tmpFile, System.IO.FileMode.Create,
                                                       System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read, 4096,
                                                       System.IO.FileOptions.WriteThrough))
                    {
                        SaveDto(dto, f);
                    }
                    Torvoto.FileHelper.SafeMoveFile(tmpFile, fileName);
                }
            }
            catch (System.Exception ex)
            {
                ex.Data.Add("FileName", fileName);
                LoggingService.Error(
                    "FenviDor.Utility.DataContractSerializerHelper.SaveDto() Failed", ex);
                MessageService.ShowMessage(string.Format("File save failed, Please check! File path is at: {0}", fileName));
                throw;
            }
        }

        public static void SaveDto<TDto>(TDto dto, Stream stream) where TDto : class
        {
            // Disposing the writer flushes the serialized XML into the stream before the method
            // returns.
            using (var writer = XmlDictionaryWriter.CreateTextWriter(stream))
            {
                var serializer = new DataContractSerializer(typeof(TDto));
                serializer.WriteObject(writer, dto);
            }
        }

        public static void SaveDto<TDto>(TDto dto, XmlWriter xmlWriter)
        {
            using (var writer = XmlDictionaryWriter.CreateDictionaryWriter(xmlWriter))
            {
                var serializer = new DataContractSerializer(typeof(TDto));
                serializer.WriteObject(writer, dto);
            }
        }

        /// <summary>
        /// Calls to this method are compiled only in DEBUG builds, and even then it logs only while
        /// _enableLog is true.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private static void WriteLog(object message)
        {
            if (!_enableLog)
                return;
            LoggingService.Debug(message);
        }
    }
}
