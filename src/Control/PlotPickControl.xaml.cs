/*
 * Code-behind that only builds the XAML-defined content; there are no handlers here.
 */
using System.Windows;
using System.Windows.Controls;

namespace ExcelAddIn1.Control
{
    /// <summary>
    /// PlotPickControl.xaml の相互作用ロジック
    /// </summary>
    public partial class PlotPickControl : UserControl
    {
        public PlotPickControl()
        {
            InitializeComponent();
        }
    }
}
