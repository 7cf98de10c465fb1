using System;
using System.Linq;
using System.Reflection;

namespace Ri.Plugins
{
    public static class PluginLoader
    {
        /// <summary>Loads the assembly at <paramref name="path"/> and creates its one public class that implements <typeparamref name="T"/>.</summary>
        public static T Load<T>(string path)
        {
            // LoadFrom loads the file into the process, and on .NET Framework it stays loaded.
            var assembly = Assembly.LoadFrom(path);
            // Only the first matching exported type is used; any others are ignored.
            var type = assembly.GetExportedTypes().FirstOrDefault(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
                       ?? throw new InvalidOperationException($"{path} has no {typeof(T).Name}");
            // The type needs a public parameterless constructor, or Activator throws.
            return (T)Activator.CreateInstance(type);
        }
    }
}
