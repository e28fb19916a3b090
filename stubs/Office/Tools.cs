// Stand-in for the VSTO runtime (Microsoft.Office.Tools, Microsoft.Office.Tools.Word,
// Microsoft.VisualStudio.Tools.Applications.Runtime) and the ribbon interfaces of Microsoft.Office.Core.
// Not VSTO: AddInBase runs the lifecycle the host calls through IEntryPoint and raises Startup/Shutdown;
// task panes are kept in a list the stand-in's Word window shows beside the document they were added to.
using System;
using System.Collections.Generic;
using WordInterop = Microsoft.Office.Interop.Word;

namespace Microsoft.Office.Core
{
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
        string Tag { get; }
    }
}

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index) { }
    }

    /// <summary>What the host (Word) calls on the add-in, in this order; OnShutdown when it closes.</summary>
    public interface IEntryPoint
    {
        void Initialize();
        void InitializeDataBindings();
        void FinishInitialization();
        void OnShutdown();
        Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject();
    }
}

namespace Microsoft.Office.Tools
{
    public interface ICachedDataProvider
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object hostItem);
        void StartCaching(object hostItem, string memberName);
        void StopCaching(object hostItem, string memberName);
        bool IsCached(object hostItem, string memberName);
        bool NeedsFill(object hostItem, string memberName);
    }

    public interface IHostItemProvider
    {
    }

    public class Factory
    {
        public CustomTaskPaneCollection CreateCustomTaskPaneCollection(IServiceProvider serviceProvider, IHostItemProvider hostItemProvider, string primaryCookie, string identifier, object containerComponent)
        {
            return new CustomTaskPaneCollection(((AddInBase)containerComponent).HostApplication);
        }

        public SmartTagCollection CreateSmartTagCollection(IServiceProvider serviceProvider, IHostItemProvider hostItemProvider, string primaryCookie, string identifier, object containerComponent)
        {
            return new SmartTagCollection();
        }
    }

    public abstract class AddInBase : Microsoft.VisualStudio.Tools.Applications.Runtime.IEntryPoint
    {
        private readonly IServiceProvider serviceProvider;

        protected AddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            this.serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        /// <summary>
        /// Always null in this stub; in VSTO this gives the add-in's cached-data provider.
        /// </summary>
        public ICachedDataProvider DataHost { get { return null; } }

        internal WordInterop.Application HostApplication
        {
            get { return (WordInterop.Application)serviceProvider.GetService(typeof(WordInterop.Application)); }
        }

        protected T GetHostItem<T>(Type type, string primaryCookie) where T : class
        {
            return (T)serviceProvider.GetService(type);
        }

        public void BeginInit() { }
        public void EndInit() { }

        protected virtual void Initialize() { }
        protected virtual void InitializeDataBindings() { }
        protected virtual void FinishInitialization() { OnStartup(); }

        protected virtual void OnStartup()
        {
            if (Startup != null) Startup(this, EventArgs.Empty);
        }

        protected virtual void OnShutdown()
        {
            if (Shutdown != null) Shutdown(this, EventArgs.Empty);
        }

        protected virtual Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return null;
        }

        void Microsoft.VisualStudio.Tools.Applications.Runtime.IEntryPoint.Initialize() { Initialize(); }
        void Microsoft.VisualStudio.Tools.Applications.Runtime.IEntryPoint.InitializeDataBindings() { InitializeDataBindings(); }
        void Microsoft.VisualStudio.Tools.Applications.Runtime.IEntryPoint.FinishInitialization() { FinishInitialization(); }
        void Microsoft.VisualStudio.Tools.Applications.Runtime.IEntryPoint.OnShutdown() { OnShutdown(); }
        Microsoft.Office.Core.IRibbonExtensibility Microsoft.VisualStudio.Tools.Applications.Runtime.IEntryPoint.CreateRibbonExtensibilityObject() { return CreateRibbonExtensibilityObject(); }
    }

    public class CustomTaskPane
    {
        private readonly WordInterop.Application app;
        private bool visible;

        internal CustomTaskPane(WordInterop.Application app, System.Windows.Forms.UserControl control, string title)
        {
            this.app = app;
            Control = control;
            Title = title;
            Document = app.ActiveDocument;
        }

        public string Title { get; private set; }
        public System.Windows.Forms.UserControl Control { get; private set; }
        /// <summary>The document whose window the pane was added to.</summary>
        public WordInterop.Document Document { get; private set; }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; app.OnChanged(); }
        }
    }

    public class CustomTaskPaneCollection : IDisposable
    {
        private readonly WordInterop.Application app;
        internal CustomTaskPaneCollection(WordInterop.Application app) { this.app = app; }

        public int Count { get { return app.TaskPanes.Count; } }
        public CustomTaskPane this[int index] { get { return app.TaskPanes[index]; } }

        public CustomTaskPane Add(System.Windows.Forms.UserControl control, string title)
        {
            CustomTaskPane pane = new CustomTaskPane(app, control, title);
            app.TaskPanes.Add(pane);
            app.OnChanged();
            return pane;
        }

        public void RemoveAt(int index)
        {
            app.TaskPanes.RemoveAt(index);
            app.OnChanged();
        }

        public void BeginInit() { }
        public void EndInit() { }
        public void Dispose() { }
    }

    public class SmartTagCollection : IDisposable
    {
        public void BeginInit() { }
        public void EndInit() { }
        public void Dispose() { }
    }
}

namespace Microsoft.Office.Tools.Word
{
    public class ApplicationFactory : Microsoft.Office.Tools.Factory
    {
    }
}
