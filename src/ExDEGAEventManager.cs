using System;

namespace ExcelAddIn1
{
    public static class ExDEGAEventManager
    {
        /// <summary>
        /// These are public fields, not events, so any caller may overwrite or invoke them;
        /// invoking one that is unassigned throws NullReferenceException.
        /// </summary>
        /// <remarks>
        /// AddGeneGroupEvent / DelGeneGroupEvent carry a group ticked / not ticked in the "Cat." pane and
        /// AllGeneEvent tells that all its ticks were cleared (GeneGroupViewModel.Filter, UnSelectAll).
        /// </remarks>
        public static Action<string> AddGeneGroupEvent;
        public static Action<string> DelGeneGroupEvent;
        /// <summary>
        /// Raised when a group is added, edited or deleted. It refreshes the "Cat." pane's lists of the
        /// active report; an open settings tool adds its own list while it is open.
        /// </summary>
        public static Action UpdateGeneGroupEvent = () => Globals.ExDEGAAddIn.CurrentReport?.UserInfo.GeneGroupViewModel?.Update();

        public static Action AllGeneEvent;
    }
}
