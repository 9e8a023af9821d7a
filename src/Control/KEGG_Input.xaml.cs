/*
 * WPF code-behind whose export handler asks the HeatmapViewModel in the DataContext to run
 * ExportData3; any other DataContext leaves the click without effect.
 */
using Syncfusion.UI.Xaml.Grid;
using System.Windows;
using System.Windows.Controls;
using ExcelAddIn1.ViewModel;

namespace ExcelAddIn1.Control
{
    public partial class KEGG_Input : UserControl
    {
        public KEGG_Input()
        {
            InitializeComponent();
        }

        private void OnDataExport(object sender, RoutedEventArgs e)
        {
            HeatmapViewModel viewModel = this.DataContext as HeatmapViewModel;
            viewModel?.ExportData3();
        }
    }
}
