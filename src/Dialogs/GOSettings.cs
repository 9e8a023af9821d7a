/*
 * Windows Forms dialog that hosts a WPF GOSettingsPage filling its client area, and hands that
 * page to callers through Page.
 */
using System.Windows.Forms;

namespace ExcelAddIn1.Dialogs
{
    public partial class GOSettings : Form
    {
        public Controls.GOSettingsPage Page
        {
            get
            {
                return this.goSettingsPage1;
            }
        }
        public GOSettings()
        {
            InitializeComponent();
        }
    }
}
