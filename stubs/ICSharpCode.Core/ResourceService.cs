// Stand-in for the IDE host's ICSharpCode.Core.ResourceService: the string and image tables that the
// host and its add-ins register, looked up by key in the current UI language.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace ICSharpCode.Core
{
    public static class ResourceService
    {
        static readonly List<ResourceManager> strings = new List<ResourceManager>();
        static readonly List<ResourceManager> images = new List<ResourceManager>();
        static string language;

        /// <summary>The UI language, e.g. "en-US"; the current UI culture's unless the host sets it.</summary>
        public static string Language
        {
            get { return language ?? CultureInfo.CurrentUICulture.Name; }
            set
            {
                if (value == Language)
                    return;
                language = value;
                LanguageChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        /// <summary>Raised after the host's UI language is set to another one.</summary>
        public static event EventHandler LanguageChanged;

        /// <summary>Registers an add-in's string table; later tables come first.</summary>
        public static void RegisterNeutralStrings(ResourceManager stringManager)
        {
            lock (strings) strings.Insert(0, stringManager);
        }

        public static void RegisterNeutralImages(ResourceManager imageManager)
        {
            lock (images) images.Insert(0, imageManager);
        }

        /// <summary>Returns the string of the key, or throws when no table has it.</summary>
        public static string GetString(string name)
        {
            string value = TryGetString(name);
            if (value == null)
                throw new ResourceNotFoundException("string >" + name + "< not found");
            return value;
        }

        internal static string TryGetString(string name)
        {
            CultureInfo culture = GetCulture();
            lock (strings)
            {
                foreach (ResourceManager manager in strings)
                {
                    string value;
                    try { value = manager.GetString(name, culture); }
                    catch (MissingManifestResourceException) { continue; }
                    if (value != null)
                        return value;
                }
            }
            return null;
        }

        public static object GetImageResource(string name)
        {
            CultureInfo culture = GetCulture();
            lock (images)
            {
                foreach (ResourceManager manager in images)
                {
                    object value;
                    try { value = manager.GetObject(name, culture); }
                    catch (MissingManifestResourceException) { continue; }
                    if (value != null)
                        return value;
                }
            }
            return null;
        }

        static CultureInfo GetCulture()
        {
            try { return CultureInfo.GetCultureInfo(Language); }
            catch (CultureNotFoundException) { return CultureInfo.InvariantCulture; }
        }
    }

    public class ResourceNotFoundException : Exception
    {
        public ResourceNotFoundException(string message) : base(message) { }
    }
}
