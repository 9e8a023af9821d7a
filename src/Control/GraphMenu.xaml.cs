/*
 * Code-behind for a menu of three graph buttons. Scatter and volcano each create a new tool dialog
 * shown over the active Excel window, while the Venn diagram button hands off to the add-in's
 * OpenVennDiagram method.
 */
using ExcelAddIn1.Dialogs;
using System.Windows;
using System.Windows.Controls;

using Application = Microsoft.Office.Interop.Excel.Application;

namespace ExcelAddIn1.Control
{
    /// <summary>
    /// GraphMenu.xaml の相互作用ロジック
    /// </summary>
    public partial class GraphMenu : UserControl
    {
        public GraphMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// スキャターボタンイベンドハーンドラー
        /// </summary>
        /// <param name="sender">ボタン</param>
        /// <param name="e">イベント</param>
        private void OnScatterPlot_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new ScatterPlotGraphTool();
            // The cast uses as, so the owner argument is null whenever the active window object is
            // not an IWin32Window.
            dialog.Show(Globals.ExDEGAAddIn.Application.ActiveWindow as System.Windows.Forms.IWin32Window);
        }

        /// <summary>
        /// ボルケーノボタンイベンドハーンドラー
        /// </summary>
        /// <param name="sender">ボタン</param>
        /// <param name="e">イベント</param>
        private void OnVolcanoPlot_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new VolcanoPlotGraphTool();
            // Every click builds a fresh VolcanoPlotGraphTool rather than reusing an earlier one.
            dialog.Show(Globals.ExDEGAAddIn.Application.ActiveWindow as System.Windows.Forms.IWin32Window);
        }

        /// <summary>
        /// ベン図ボタンイベンドハーンドラー
        /// </summary>
        /// <param name="sender">ボタン</param>
        /// <param name="e">イベント</param>
        private void OnVennDiagram_Click(object sender, RoutedEventArgs e)
        {
            Globals.ExDEGAAddIn.OpenVennDiagram();
        }
    }
}
