/*
 * Windows Forms dialog that hosts a WPF PlotPickControl and keeps its PlotPickViewModel in that
 * control's DataContext. Model and SetViewModel both read or write that DataContext.
 */
using ExcelAddIn1.ViewModel;
using System.Windows.Forms;

namespace ExcelAddIn1.Dialogs
{
    public partial class PlotPickEditor : Form
    {
        public PlotPickViewModel Model
        {
            get
            {
                // The getter returns null when DataContext holds something other than a
                // PlotPickViewModel.
                var plotPickControl = this.elementHost1.Child as Control.PlotPickControl;
                return plotPickControl.DataContext as PlotPickViewModel;
            }
            set
            {
                var plotPickControl = this.elementHost1.Child as Control.PlotPickControl;
                plotPickControl.DataContext = value;
            }
        }

        /// <summary>
        /// Has the same effect as assigning Model.
        /// </summary>
        public void SetViewModel(PlotPickViewModel model)
        {
            var plotPickControl = this.elementHost1.Child as Control.PlotPickControl;
            plotPickControl.DataContext = model;

        }

        public PlotPickEditor()
        {
            InitializeComponent();
        }
    }
}
