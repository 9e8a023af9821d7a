/*
 * Windows Forms dialog that hosts a ReportUpdatePage. On load it gives the page the add-in's
 * current report and initializes it, and on close it calls the Closed callback.
 */
using System;
using System.Windows.Forms;

namespace ExcelAddIn1.Dialogs
{
    public partial class ReportUpdateTool : Form
    {
        public BaseReport Report
        {
            set { this.reportUpdatePage1.Report = value; }
        }

        public Action Closed;

        public ReportUpdateTool()
        {
            InitializeComponent();
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // This replaces any report assigned through Report before the form loaded, and it is
            // set before InitPage runs.
            this.reportUpdatePage1.Report = Globals.ExDEGAAddIn.CurrentReport;
            this.reportUpdatePage1.InitPage();
        }

        private void OnClosed(object sender, FormClosedEventArgs e)
        {
            this.Closed?.Invoke();
        }
    }
}
