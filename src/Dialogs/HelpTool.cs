/*
 * Windows Forms window whose hosted WPF Help control fills the client area.
 */
using ExcelAddIn1.Reports;
using System.Windows.Forms;

namespace ExcelAddIn1.Dialogs
{
    public partial class HelpTool : Form
    {
        public HelpTool()
        {
            InitializeComponent();
        }
    }
}
