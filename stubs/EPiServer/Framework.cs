// Stand-in for EPiServer CMS: initialization modules and the engine that runs those in bin/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Compilation;

namespace EPiServer.Framework
{
    [AttributeUsage(AttributeTargets.Class)]
    public class InitializableModuleAttribute : Attribute
    {
    }
}

namespace EPiServer.Framework.Initialization
{
    public interface IInitializableModule
    {
        void Initialize(InitializationEngine context);
        void Uninitialize(InitializationEngine context);
    }

    public class InitializationEngine
    {
        private List<IInitializableModule> modules;

        /// <summary>
        /// Initializes every [InitializableModule] of the site's assemblies.
        /// </summary>
        public void Initialize()
        {
            // Modules run in whatever order reflection returns the types, with no dependency
            // ordering, unlike EPiServer, which orders initialization by the modules'
            // ModuleDependency attributes.
            modules = BuildManager.GetReferencedAssemblies().Cast<Assembly>()
                .SelectMany(assembly => assembly.GetTypes())
                .Where(type => type.IsDefined(typeof(InitializableModuleAttribute), false) && typeof(IInitializableModule).IsAssignableFrom(type))
                .Select(type => (IInitializableModule)Activator.CreateInstance(type)).ToList();
            foreach (IInitializableModule module in modules)
            {
                module.Initialize(this);
            }
        }

        public void Uninitialize()
        {
            foreach (IInitializableModule module in modules)
            {
                module.Uninitialize(this);
            }
        }
    }
}
