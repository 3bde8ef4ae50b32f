/*
 * Saves object graphs as XAML and loads them back, always through one lazily created
 * DefaultXamlSchemaContext. The Save overloads wrap their target in a XamlXmlWriter. The Load
 * overloads and Parse turn their input into an XmlReader and then a XamlXmlReader, ending in the
 * private Load, whose object writer uses the context's settings so that load notifications run.
 * Saving to a path writes a new file directly and replaces an existing file through a temporary
 * file.
 */
using System;
using System.IO;
using System.Xaml;
using System.Xml;
using FileHelper = Torvoto.FileHelper;


namespace FenviDor.Xaml
{
    public static class XamlService
    {
        /// <summary>
        /// Lazy builds the context on first use, and its default mode lets only one thread run the
        /// factory, so all callers share one instance.
        /// </summary>
        private static readonly Lazy<DefaultXamlSchemaContext> XamlSchemaContext = new Lazy<DefaultXamlSchemaContext>(() => new DefaultXamlSchemaContext());


        #region Public Methods

        #region Save

        public static void Save(string fileName, object instance)
        {
            if (!global::System.IO.File.Exists(fileName))
            {
                FileHelper.EnsureDir(fileName);
                bool deleteFile = false;
                try
                {
                    using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    {
                        // Is set only after the stream opens, so a failed open deletes nothing.
                        // The using block closes the stream before the catch deletes the partial
                        // file and rethrows.
                        deleteFile = true;
                        Save(stream, instance);
                    }
                }
                catch
                {
                    if (deleteFile)
                    {
                        File.Delete(fileName);
                    }
                    throw;
                }
            }
            else
            {
                // Leaves the existing file untouched while writing: the XAML goes to the name plus
                // .fstmp (for example a.xaml.fstmp), which FileHelper.SafeMoveFile then moves onto
                // the original.
                string tmpFilename = fileName + ".fstmp";
                using (var stream = new FileStream(tmpFilename, FileMode.Create, FileAccess.Write))
                {
                    Save(stream, instance);
                }
                FileHelper.SafeMoveFile(tmpFilename, fileName);
            }
        }

        public static void Save(Stream stream, object instance)
        {
            // Disposes the writer before returning, so the XAML is complete in the stream when
            // Save returns.
            using (var xamlXmlWriter = new XamlXmlWriter(stream, XamlService.SchemaContext))
            {
                XamlServices.Save(xamlXmlWriter, instance);
            }
        }

        public static void Save(TextWriter textWriter, object instance)
        {
            using (var xamlXmlWriter = new XamlXmlWriter(textWriter, XamlService.SchemaContext))
            {
                XamlServices.Save(xamlXmlWriter, instance);
            }
        }

        public static void Save(XmlWriter xmlWriter, object instance)
        {
            using (var xamlXmlWriter = new XamlXmlWriter(xmlWriter, XamlService.SchemaContext))
            {
                XamlServices.Save(xamlXmlWriter, instance);
            }
        }
        #endregion

        #region Load

        public static object Load(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            using (var xmlReader = XmlReader.Create(fileName))
            {
                return Load(xmlReader);
            }
        }

        public static object Load(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            using (var xmlReader = XmlReader.Create(stream))
            {
                return Load(xmlReader);
            }
        }

        public static object Load(TextReader textReader)
        {
            if (textReader == null)
            {
                throw new ArgumentNullException("textReader");
            }

            using (var xmlReader = XmlReader.Create(textReader))
            {
                return Load(xmlReader);
            }
        }

        public static object Load(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            // Reads with the shared context, so serializable types resolve to DefaultXamlType and
            // its registered properties.
            using (var reader = new XamlXmlReader(xmlReader, SchemaContext))
            {
                return Load(reader);
            }
        }

        #endregion

        #region Parse

        public static object Parse(string xaml)
        {
            if (xaml == null)
            {
                throw new ArgumentNullException("xaml");
            }

            using (var textReader = new StringReader(xaml))
            {
                return Load(textReader);
            }
        }

        #endregion

        #endregion

        #region Internal Members

        /// <summary>
        /// Both properties return the same lazily built context: the base-typed one for System.Xaml
        /// APIs, and the derived one for the writer settings.
        /// </summary>
        internal static XamlSchemaContext SchemaContext { get { return DefaultXamlSchemaContext; } }

        internal static DefaultXamlSchemaContext DefaultXamlSchemaContext { get { return XamlSchemaContext.Value; } }

        #endregion

        private static object Load(XamlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // The settings hook in the before- and after-properties handlers that run the
            // IXamlSerializationNotification callbacks. Transform then pushes the reader's nodes
            // into the writer, and Result is the root object built.
            var objectWriter = new XamlObjectWriter(SchemaContext, DefaultXamlSchemaContext.XamlObjectWriterSettings);
            XamlServices.Transform(reader, objectWriter);
            return objectWriter.Result;
        }
    }
}
