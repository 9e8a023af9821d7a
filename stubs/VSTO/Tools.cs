// Stand-in for the VSTO runtime (Microsoft.Office.Tools, .Excel, Microsoft.VisualStudio.Tools.Applications.Runtime):
// the add-in base class with its lifecycle, the factory, task panes and smart tags, as plain in-memory objects.
// Not Microsoft's code; written from the add-in's calls. AddInRuntime is the host's part (what Office and VSTO do).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace Microsoft.Office.Tools
{
    public class AddInBase : Component
    {
        internal readonly Factory factory;
        private readonly IServiceProvider serviceProvider;
        internal IRibbonExtension[] ribbons = new IRibbonExtension[0];

        public AddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            this.factory = factory;
            this.serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        // No cached data in this stand-in.
        protected ICachedDataProvider DataHost => null;

        protected virtual void Initialize() { }
        protected virtual void InitializeDataBindings() { }
        protected virtual void FinishInitialization() => OnStartup();
        protected virtual void OnStartup() => Startup?.Invoke(this, EventArgs.Empty);
        protected virtual void OnShutdown() => Shutdown?.Invoke(this, EventArgs.Empty);
        protected virtual IRibbonExtension[] CreateRibbonObjects() => new IRibbonExtension[0];

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// The cookie is ignored here, whereas VSTO uses it to find the host item. The item is
        /// whatever the service provider gives for the type: under AddInRuntime.Load, that is the
        /// application object when it is an instance of the type, else null.
        /// </summary>
        protected T GetHostItem<T>(Type type, string cookie) => (T)serviceProvider.GetService(type);

        // Host's part: the order in which the VSTO runtime drives an add-in.
        internal void RunStartup()
        {
            Initialize();
            ribbons = CreateRibbonObjects() ?? new IRibbonExtension[0];
            InitializeDataBindings();
            FinishInitialization();
        }

        internal void RunShutdown()
        {
            OnShutdown();
            foreach (IDisposable ribbon in ribbons.OfType<IDisposable>())
                ribbon.Dispose();
            Dispose();
        }
    }

    // Host's part: what Office and the VSTO runtime do to load, show and unload an add-in.
    public static class AddInRuntime
    {
        public static T Load<T>(object application) where T : AddInBase
        {
            ConstructorInfo ctor = typeof(T).GetConstructor(new[] { typeof(ApplicationFactory), typeof(IServiceProvider) })
                ?? throw new MissingMethodException(typeof(T).FullName, ".ctor(ApplicationFactory, IServiceProvider)");
            T addIn;
            try
            {
                addIn = (T)ctor.Invoke(new object[] { new ExcelApplicationFactory(), new HostServices(application) });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            addIn.RunStartup();
            return addIn;
        }

        public static void Unload(AddInBase addIn) => addIn.RunShutdown();

        // The ribbons the add-in created (what Office would draw).
        public static IReadOnlyList<IRibbonExtension> Ribbons(AddInBase addIn) => addIn.ribbons;

        // Every task pane the add-in has added (what Office would dock).
        public static IReadOnlyList<CustomTaskPane> TaskPanes(AddInBase addIn) =>
            addIn.factory is ExcelApplicationFactory f ? f.TaskPanes.SelectMany(c => c).ToList() : new List<CustomTaskPane>();

        private sealed class HostServices : IServiceProvider
        {
            private readonly object application;
            public HostServices(object application) { this.application = application; }
            public object GetService(Type type) => type != null && type.IsInstanceOfType(application) ? application : null;
        }
    }

    public interface Factory
    {
        CustomTaskPaneCollection CreateCustomTaskPaneCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent);
        SmartTagCollection CreateSmartTagCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent);
        RibbonFactory GetRibbonFactory();
    }

    public sealed class CustomTaskPane : IDisposable
    {
        internal CustomTaskPane(UserControl control)
        {
            Control = control;
        }

        public UserControl Control { get; }
        public MsoCTPDockPosition DockPosition { get; set; } = MsoCTPDockPosition.msoCTPDockPositionRight;
        /// <summary>
        /// Visible and Width are plain stored values here; in Office they show, hide and size the
        /// docked pane.
        /// </summary>
        public bool Visible { get; set; }
        public int Width { get; set; }

        public void Dispose()
        {
            Visible = false;
            Control?.Dispose();
        }
    }

    public sealed class CustomTaskPaneCollection : IDisposable, ISupportInitialize, IEnumerable<CustomTaskPane>
    {
        private readonly List<CustomTaskPane> panes = new List<CustomTaskPane>();

        /// <summary>
        /// The title and window are ignored here, while Office shows the title on the pane and ties
        /// the pane to the given document window. The pane starts hidden and docked right.
        /// </summary>
        public CustomTaskPane Add(UserControl control, string title, object window)
        {
            var pane = new CustomTaskPane(control);
            panes.Add(pane);
            return pane;
        }

        // Takes the pane out of the collection and disposes it.
        public bool Remove(CustomTaskPane customTaskPane)
        {
            customTaskPane.Dispose();
            return panes.Remove(customTaskPane);
        }

        public void BeginInit() { }
        public void EndInit() { }

        public void Dispose()
        {
            foreach (CustomTaskPane pane in panes)
                pane.Dispose();
            panes.Clear();
        }

        public IEnumerator<CustomTaskPane> GetEnumerator() => panes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class SmartTagCollection : IDisposable, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public void Dispose() { }
    }
}

namespace Microsoft.Office.Tools.Excel
{
    public interface ApplicationFactory : Factory { }

    internal sealed class ExcelApplicationFactory : ApplicationFactory
    {
        private readonly RibbonFactory ribbonFactory = new RibbonFactory();
        internal readonly List<CustomTaskPaneCollection> TaskPanes = new List<CustomTaskPaneCollection>();

        public CustomTaskPaneCollection CreateCustomTaskPaneCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent)
        {
            var panes = new CustomTaskPaneCollection();
            TaskPanes.Add(panes);
            return panes;
        }

        public SmartTagCollection CreateSmartTagCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent)
            => new SmartTagCollection();

        public RibbonFactory GetRibbonFactory() => ribbonFactory;
    }
}

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    public interface ICachedDataProvider
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object hostItem);
        bool IsCached(object hostItem, string memberName);
        bool NeedsFill(object hostItem, string memberName);
        void StartCaching(object hostItem, string memberName);
        void StopCaching(object hostItem, string memberName);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index) { }
    }
}
