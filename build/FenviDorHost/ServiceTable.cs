// The host's part for AppService: AppService reads its table of services (key → type and method) from ASC.dll beside
// the program, and the add-in declares each service by a [Service(key)] on its method. The host writes the table from
// those declarations before the add-in starts.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Torvoto.Core;

namespace FenviDorHost
{
    public static class ServiceTable
    {
        /// <summary>
        /// Writes ASC.dll into the folder: one entry a key. Where methods of several names carry one key, the one
        /// named as the key's last part is the service (007's CreateProject beside two others marked the same).
        /// </summary>
        public static void Write(Assembly assembly, string folder)
        {
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            var configs = new Collection<ServiceConfig>();
            foreach (var service in types.SelectMany(t => MethodsOf(t, flags))
                         .Select(m => new { Method = m, Attribute = ServiceOf(m) })
                         .Where(x => x.Attribute != null)
                         .GroupBy(x => x.Attribute.ServiceName))
            {
                var method = (service.FirstOrDefault(x => service.Key.EndsWith("." + x.Method.Name)) ?? service.First()).Method;
                configs.Add(new ServiceConfig
                {
                    ServiceName = service.Key,
                    ServiceTypeName = method.DeclaringType.FullName + ", " + method.DeclaringType.Assembly.GetName().Name,
                    MethodName = method.Name
                });
            }
            Save(configs, folder);
        }

        /// <summary>Writes the table as AppService reads it: ASC.dll in the folder, an archive of the entries.</summary>
        public static void Save(Collection<ServiceConfig> configs, string folder)
        {
            using (var stream = File.Create(Path.Combine(folder, "ASC.dll")))
            {
                var archive = Archive.NewForWrite(stream);
                configs.Serialize<ServiceConfig>(archive);
                archive.Writer.Flush();
            }
        }

        /// <summary>A type or method that names a library this machine lacks (WPF under Mono) holds no service here.</summary>
        static MethodInfo[] MethodsOf(Type type, BindingFlags flags)
        {
            try { return type.GetMethods(flags); }
            catch (FileNotFoundException) { return new MethodInfo[0]; }
            catch (TypeLoadException) { return new MethodInfo[0]; }
        }

        static ServiceAttribute ServiceOf(MethodInfo method)
        {
            try { return method.GetCustomAttribute<ServiceAttribute>(); }
            catch (FileNotFoundException) { return null; }
            catch (TypeLoadException) { return null; }
        }
    }
}
