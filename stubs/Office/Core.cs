// Stand-in for Office's Microsoft.Office.Core (office.dll): the command bars, controls and enums the add-in
// uses, as plain in-memory objects. Not Office's code; written from the add-in's calls.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// Keeps named command bars and their controls as in-memory lists.
    /// </summary>
    public enum MsoControlType { msoControlButton = 1, msoControlPopup = 10 }
    public enum MsoButtonStyle { msoButtonCaption = 2 }
    public enum MsoCTPDockPosition { msoCTPDockPositionLeft = 0, msoCTPDockPositionRight = 2 }
    public enum RibbonControlSize { RibbonControlSizeLarge = 1 }

    public class CommandBarControl
    {
        public string Caption { get; set; }
        public string Tag { get; set; }
    }

    public class CommandBarButton : CommandBarControl
    {
        public MsoButtonStyle Style { get; set; }
    }

    public class CommandBarPopup : CommandBarControl { }

    public class CommandBarControls : List<CommandBarControl>
    {
        public CommandBarControl Add(object Type = null, object Id = null, object Parameter = null, object Before = null, object Temporary = null)
        {
            CommandBarControl control = Type is MsoControlType t && t == MsoControlType.msoControlPopup
                ? new CommandBarPopup() : (CommandBarControl)new CommandBarButton();
            Add(control);
            return control;
        }
    }

    public class CommandBar
    {
        public CommandBarControls Controls { get; } = new CommandBarControls();
    }

    public class CommandBars
    {
        private readonly Dictionary<string, CommandBar> bars = new Dictionary<string, CommandBar>();

        /// <summary>
        /// An unknown name creates an empty bar in this stub, unlike Office, which raises an error.
        /// </summary>
        public CommandBar this[object Index]
        {
            get
            {
                string name = Index.ToString();
                if (!bars.TryGetValue(name, out CommandBar bar))
                    bars[name] = bar = new CommandBar();
                return bar;
            }
        }
    }
}
