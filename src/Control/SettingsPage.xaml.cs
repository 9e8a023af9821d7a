/*
 * Code-behind for the settings page; its report property reads the add-in's current report afresh
 * on every access instead of storing it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ExcelAddIn1.Control
{
    /// <summary>
    /// SettingsPage.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingsPage : UserControl
    {
        private BaseReport report => Globals.ExDEGAAddIn.CurrentReport;

        public SettingsPage()
        {
            InitializeComponent();
        }
        private void OnRInstall_Click(object sender, RoutedEventArgs e)
        {
        }
        private void OnRTest_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
