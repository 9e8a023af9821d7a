using ExcelAddIn1.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace ExcelAddIn1.Control
{
    /// <summary>
    /// Plots each gene's control against sample log2 normalized read count for the chosen compare.
    /// </summary>
    public partial class ScatterPlot : UserControl
    {
        public ScatterPlot()
        {
            InitializeComponent();
        }

        private void OnUpdate_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as RScatterPlotViewModel;
            viewModel?.Update();
        }
    }
}
