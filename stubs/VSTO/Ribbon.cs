// Stand-in for the VSTO runtime's ribbon (Microsoft.Office.Tools.Ribbon): plain classes where VSTO has interfaces,
// with the names and members the add-in's ribbon designer code uses. Not Microsoft's code; written from the add-in's calls.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools.Ribbon
{
    public interface IRibbonExtension { }

    public class RibbonBase : Component, IRibbonExtension
    {
        public RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            factory.Ribbons.Add(this);
        }

        public RibbonFactory Factory { get; }
        public string Name { get; set; }
        public string RibbonType { get; set; }
        public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        /// <summary>
        /// The layout calls are empty here, whereas VSTO's hold back and then redo the ribbon's
        /// layout; this stub lays nothing out.
        /// </summary>
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
    }

    public class RibbonCollectionBase
    {
        private readonly RibbonFactory factory;
        public RibbonCollectionBase(RibbonFactory factory) { this.factory = factory; }
        public T GetRibbon<T>() => factory.Ribbons.OfType<T>().FirstOrDefault();
    }

    public class RibbonFactory
    {
        internal readonly List<RibbonBase> Ribbons = new List<RibbonBase>();

        public RibbonTab CreateRibbonTab() => new RibbonTab();
        public RibbonGroup CreateRibbonGroup() => new RibbonGroup();
        public RibbonToggleButton CreateRibbonToggleButton() => new RibbonToggleButton();
        public RibbonSeparator CreateRibbonSeparator() => new RibbonSeparator();
    }

    public class RibbonComponent
    {
        public string Name { get; set; }
    }

    public class RibbonControl : RibbonComponent { }

    public class RibbonTab : RibbonComponent
    {
        public string Label { get; set; }
        public bool Visible { get; set; } = true;
        public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
    }

    public class RibbonGroup : RibbonComponent
    {
        public string Label { get; set; }
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
    }

    public class RibbonSeparator : RibbonControl { }

    public class RibbonToggleButton : RibbonControl
    {
        public string Label { get; set; }
        public bool Checked { get; set; }
        public RibbonControlSize ControlSize { get; set; }
        public bool ShowImage { get; set; }
        public event RibbonControlEventHandler Click;

        // Host's part: the user clicks the button; Checked already holds the new state when Click is raised.
        public void PerformClick()
        {
            Checked = !Checked;
            Click?.Invoke(this, new RibbonControlEventArgs());
        }
    }

    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public class RibbonControlEventArgs { }
}
