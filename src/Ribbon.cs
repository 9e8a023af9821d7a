/*
 * Adds an Excel workbook ribbon tab with one "Tools" group that holds two large toggle buttons
 * split by a separator. Each button's Click handler reads the toggle's new state and asks the
 * add-in, through Globals.ExDEGAAddIn, to open or close the matching task pane.
 */
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;

namespace ExcelAddIn1
{
    public partial class Ribbon : RibbonBase
    {
        private RibbonTab Tab1;
        internal RibbonGroup group3;
        internal RibbonSeparator separator1;
        internal RibbonToggleButton GOTool;
        internal RibbonToggleButton DEGTool;

        private void OnGOTool_Click(object sender, RibbonControlEventArgs e)
        {
            // The pattern match skips any sender that is not a toggle button. Checked already
            // holds the state after the click, so a checked button opens the pane and an unchecked
            // one closes it.
            if(sender is RibbonToggleButton b)
            {
                if (b.Checked)
                {
                    Globals.ExDEGAAddIn.OpenGoToolPane();
                }
                else
                {
                    Globals.ExDEGAAddIn.CloseGoToolPane();
                }
            }
        }

        private void OnDEGTool_Click(object sender, RibbonControlEventArgs e)
        {
            if (sender is RibbonToggleButton b)
            {
                if (b.Checked)
                {
                    // The open call and the close call here have different names.
                    Globals.ExDEGAAddIn.OpenGoAnalysisToolPane();
                }
                else {
                    Globals.ExDEGAAddIn.CloseAnalysisToolPane();
                }
            }
        }

        private System.ComponentModel.IContainer components = null;

        public Ribbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tab1 is created with Visible set to false.
        /// </summary>
        private void InitializeComponent()
        {
            this.Tab1 = this.Factory.CreateRibbonTab();
            this.group3 = this.Factory.CreateRibbonGroup();
            this.GOTool = this.Factory.CreateRibbonToggleButton();
            this.separator1 = this.Factory.CreateRibbonSeparator();
            this.DEGTool = this.Factory.CreateRibbonToggleButton();
            this.Tab1.SuspendLayout();
            this.group3.SuspendLayout();
            this.SuspendLayout();
            // 
            // Tab1
            // 
            this.Tab1.Groups.Add(this.group3);
            this.Tab1.Label = "ExSCEA";
            this.Tab1.Name = "Tab1";
            this.Tab1.Visible = false;
            // 
            // group3
            // 
            this.group3.Items.Add(this.GOTool);
            this.group3.Items.Add(this.separator1);
            this.group3.Items.Add(this.DEGTool);
            this.group3.Label = "Tools";
            this.group3.Name = "group3";
            // 
            // GOTool
            // 
            this.GOTool.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.GOTool.Label = "Cat.";
            this.GOTool.Name = "GOTool";
            this.GOTool.ShowImage = true;
            this.GOTool.Click += new RibbonControlEventHandler(this.OnGOTool_Click);
            // 
            // separator1
            // 
            this.separator1.Name = "separator1";
            // 
            // DEGTool
            // 
            this.DEGTool.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.DEGTool.Label = "DE";
            this.DEGTool.Name = "DEGTool";
            this.DEGTool.ShowImage = true;
            this.DEGTool.Click += new RibbonControlEventHandler(this.OnDEGTool_Click);
            // 
            // Ribbon
            // 
            this.Name = "Ribbon";
            this.RibbonType = "Microsoft.Excel.Workbook";
            this.Tabs.Add(this.Tab1);
            this.Tab1.ResumeLayout(false);
            this.Tab1.PerformLayout();
            this.group3.ResumeLayout(false);
            this.group3.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
