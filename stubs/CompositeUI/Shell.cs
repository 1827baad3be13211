// Stand-in for the Composite UI Application Block: the module loader and the shell application.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Practices.CompositeUI.Services;

namespace Microsoft.Practices.CompositeUI.Services
{
    /// <summary>Loads the modules that a catalog lists, in order.</summary>
    public class ModuleLoaderService
    {
        /// <summary>Builds each listed assembly's ModuleInit in the work item and loads it.</summary>
        public void Load(WorkItem workItem, string catalogFile)
        {
            foreach (XElement module in XDocument.Load(catalogFile).Descendants("ModuleInfo"))
            {
                string file = Path.Combine(Path.GetDirectoryName(catalogFile), (string)module.Attribute("AssemblyFile"));
                Assembly assembly = Assembly.Load(AssemblyName.GetAssemblyName(file));
                foreach (Type type in assembly.GetTypes().Where(t => typeof(ModuleInit).IsAssignableFrom(t) && !t.IsAbstract))
                    ((ModuleInit)workItem.Build(type)).Load();
            }
        }
    }
}

namespace Microsoft.Practices.CompositeUI.WinForms
{
    /// <summary>
    /// A Windows Forms program: the root work item, the shell form and the modules of ProfileCatalog.xml.
    /// </summary>
    public abstract class FormShellApplication<TWorkItem, TShell> where TWorkItem : WorkItem, new() where TShell : Form
    {
        /// <summary>The root work item.</summary>
        public TWorkItem RootWorkItem { get; private set; }

        /// <summary>The main window.</summary>
        public TShell Shell { get; private set; }

        /// <summary>Starts the program and runs it until the shell closes.</summary>
        public void Run()
        {
            Start();
            Application.Run(Shell);
        }

        /// <summary>Creates the root work item and the shell, then loads the modules.</summary>
        public void Start()
        {
            RootWorkItem = new TWorkItem();
            Shell = RootWorkItem.Items.AddNew<TShell>();
            AfterShellCreated();
            new ModuleLoaderService().Load(RootWorkItem, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProfileCatalog.xml"));
        }

        /// <summary>Called once the shell exists, before the modules load.</summary>
        protected virtual void AfterShellCreated()
        {
        }
    }
}
