/*
 * WPF user control that builds its layout from XAML in the constructor and holds a set of handlers
 * for routed click events.
 */
using System.Windows;
using System.Windows.Controls;

namespace ExcelAddIn1
{
    /// <summary>
    /// Interaction logic for UTTools.xaml
    /// </summary>
    public partial class UTTools : UserControl
    {
        public UTTools()
        {
            // Builds the XAML-defined element tree. It has to run before any named element from
            // the markup is used.
            this.InitializeComponent();
        }

#region UT handlers
        /// <summary>
        /// The handlers in this region have empty bodies, so running one changes nothing.
        /// </summary>
        private void OnUT1_Click(object sender, RoutedEventArgs e)
        {
        }

        private void OnUT2_Click(object sender, RoutedEventArgs e)
        {
        }

        private void OnUT3_Click(object sender, RoutedEventArgs e)
        {
        }

        private void OnUT4_Click(object sender, RoutedEventArgs e)
        {

        }

        private void OnUT5_Click(object sender, RoutedEventArgs e)
        {

        }
        private void OnGOGraph_Click(object sender, RoutedEventArgs e)
        {

        }

        private void OnGeneGraph_Click(object sender, RoutedEventArgs e)
        {
        }

        private void OnSendPackTest1_Click(object sender, RoutedEventArgs e)
        {
        }

        private void OnSendPackTest2_Click(object sender, RoutedEventArgs e)
        {
        }
#endregion
    }
}
