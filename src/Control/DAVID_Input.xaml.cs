/*
 * Code-behind for a user control whose two button handlers pass export requests on to the
 * HeatmapViewModel set as its DataContext.
 */
using ExcelAddIn1.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace ExcelAddIn1.Control
{
    /// <summary>
    /// DAVID_Input.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DAVID_Input : UserControl
    {
        public DAVID_Input()
        {
            InitializeComponent();
        }
        private void OnDataExport2(object sender, RoutedEventArgs e)
        {
            // A missing or other-typed DataContext casts to null, so the click does nothing.
            var viewModel = this.DataContext as HeatmapViewModel;
            viewModel?.ExportData_Graphic();

        }
        private void OnDataExport(object sender, RoutedEventArgs e)
        {
            // This handler calls ExportData2.
            var viewModel = this.DataContext as HeatmapViewModel;
            viewModel?.ExportData2();

        }
    }
}
