/*
 * Code-behind for a page with a button that asks the report to update itself. Report must be
 * assigned to an object implementing IReportUpdater before the button's handler runs.
 */
using ExcelAddIn1.Control;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ExcelAddIn1.Control
{
    /// <summary>
    /// ReportUpdatePage.xaml の相互作用ロジック
    /// </summary>
    public partial class ReportUpdatePage : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public BaseReport Report { get; set; }
        public ReportUpdatePage()
        {
            InitializeComponent();
        }
        private void OnReportUpdate(object sender, RoutedEventArgs e)
        {
            ReportUpdate();
        }
        /// <summary>
        /// Restores the idle look: the button is shown and the progress bar is hidden while still
        /// keeping its layout space.
        /// </summary>
        public void InitPage()
        {
            mButton.Visibility = Visibility.Visible;
            mProgressBar.Visibility = Visibility.Hidden;
        }
        public void ReportUpdate()
        {
            IReportUpdater updater = Report as IReportUpdater;
            updater.UpdateReport();
        }
    }
}
