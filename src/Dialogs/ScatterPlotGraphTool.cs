/*
 * Windows Forms window whose hosted WPF ScatterPlot control fills the client area.
 */
using System.Windows.Forms;

namespace ExcelAddIn1.Dialogs
{
    public partial class ScatterPlotGraphTool : Form
    {
        public ScatterPlotGraphTool()
        {
            InitializeComponent();

        }
    }
}
