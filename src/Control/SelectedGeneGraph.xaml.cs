/*
 * Code-behind that forwards a click to OpenGeneGraph on the DataContext when that context is a
 * SelectedGeneGraphViewModel.
 */
using ExcelAddIn1.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace ExcelAddIn1.Control
{
    /// <summary>
    /// Interaction logic for SelectedGeneGraph.xaml
    /// </summary>
    public partial class SelectedGeneGraph : UserControl
    {
        public SelectedGeneGraph()
        {
            InitializeComponent();
        }

        private void OnGeneGraph_Click(object sender, RoutedEventArgs e)
        {
            // A null DataContext or any other type makes the click do nothing.
            if (DataContext is SelectedGeneGraphViewModel viewModel) 
            { 
                viewModel.OpenGeneGraph();
            }
        }
    }
}
