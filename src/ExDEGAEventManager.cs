using System;

namespace ExcelAddIn1
{
    public static class ExDEGAEventManager
    {
        /// <summary>
        /// These are public fields, not events, so any caller may overwrite or invoke them;
        /// invoking one that is unassigned throws NullReferenceException.
        /// </summary>
        public static Action<string> AddGeneGroupEvent;
        public static Action<string> DelGeneGroupEvent;
        public static Action UpdateGeneGroupEvent;

        public static Action AllGeneEvent;
    }
}
