using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;

namespace ExcelAddIn1.Code
{
    public class WorkbookClosedEventArgs : EventArgs
    {
        public WorkbookClosedEventArgs(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// Excel tells when a workbook is about to close, and the close can still be cancelled. The
    /// monitor remembers that workbook and reports it closed once it has left Application.Workbooks,
    /// which it checks when a workbook is deactivated or activated.
    /// </summary>
    public class WorkbookClosedMonitor
    {
        private readonly Application application;
        private readonly List<string> closing = new List<string>();

        public event EventHandler<WorkbookClosedEventArgs> WorkbookClosed;

        public WorkbookClosedMonitor(Application application)
        {
            this.application = application;
            application.WorkbookBeforeClose += (Workbook Wb, ref bool Cancel) => closing.Add(Wb.Name);
            application.WorkbookDeactivate += Wb => Check();
            application.WorkbookActivate += Wb => Check();
        }

        private void Check()
        {
            var open = application.Workbooks.Cast<Workbook>().Select(wb => wb.Name).ToList();
            foreach (string name in closing.Where(name => !open.Contains(name)).ToList())
            {
                closing.Remove(name);
                WorkbookClosed?.Invoke(this, new WorkbookClosedEventArgs(name));
            }
        }
    }
}
