/*
 * Builds plugin instances with MEF. GlobalSettings gathers directory and assembly catalogs into
 * one shared AggregateCatalog. A PluginLoader wraps a CompositionContainer over that catalog or
 * over one passed in, and LoadPlugins creates every export of a requested type. Each export is
 * created on its own, so a plugin that fails to build is reported in the exception list while the
 * rest are still returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;

namespace Common.Plugins
{
    public class PluginLoader
    {
        private CompositionContainer _container;

        /// <summary>
        /// A call with no argument picks this overload over the one with an optional parameter, so
        /// the container reads the shared GlobalSettings catalog.
        /// </summary>
        public PluginLoader()
        {
            _container = new CompositionContainer(GlobalSettings.Catalog);
            _container.ComposeParts(this);
        }

        /// <summary>
        /// Used when a catalog is passed in; passing null explicitly bypasses the shared catalog.
        /// </summary>
        public PluginLoader(ComposablePartCatalog catalog = null)
        {
            _container = new CompositionContainer(catalog);
            _container.ComposeParts(this);
        }

        public List<T> LoadPlugins<T>(out List<Exception> loadExceptions)
        {
            loadExceptions = new List<Exception>();

            List<T> instances = new List<T>();

            // GetExports returns lazy wrappers, and a plugin is only built when Value is read
            // inside the try. That is why creation errors surface there rather than from
            // GetExports.
            foreach (Lazy<T> lazyPlugin in _container.GetExports<T>())
            {
                try
                {
                    instances.Add(lazyPlugin.Value);
                }
                catch (CompositionException ce)
                {
                    // Reports the underlying errors when composition gives them, otherwise the
                    // composition exception itself. Mono's MEF has no RootCauses, so the errors'
                    // own exceptions are read.
                    var rootCauses = ce.Errors.Select(x => x.Exception).Where(x => x != null).ToList();
                    if (rootCauses.Count > 0)
                    {
                        loadExceptions.AddRange(rootCauses);
                    }
                    else
                    {
                        loadExceptions.Add(ce);
                    }
                }
                catch (Exception e)
                {
                    // Failures that are not composition errors are recorded unchanged, and the
                    // loop goes on to the next export.
                    loadExceptions.Add(e);
                }
            }

            return instances;
        }
    }

    public static class GlobalSettings
    {
        /// <summary>
        /// Shared by every PluginLoader built with the parameterless constructor; each added
        /// location becomes one child catalog.
        /// </summary>
        public static AggregateCatalog Catalog { get; } = new AggregateCatalog();

        public static void AddPluginLocation(string path)
        {
            // A path that does not exist is skipped silently, and adding the same path twice adds
            // a second directory catalog.
            if (System.IO.Directory.Exists(path))
            {
                Catalog.Catalogs.Add(new DirectoryCatalog(path));
            }
        }

        public static void AddPluginLocation(System.Reflection.Assembly assembly)
        {
            Catalog.Catalogs.Add(new AssemblyCatalog(assembly));
        }
    }
}
