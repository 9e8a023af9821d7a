/*
 * Windows Forms window whose hosted WPF VolcanoPlot control fills the client area.
 */
using System.Windows.Forms;

namespace ExcelAddIn1.Dialogs
{
    public partial class VolcanoPlotGraphTool : Form
    {
        public VolcanoPlotGraphTool()
        {
            InitializeComponent();

        }
    }
}
