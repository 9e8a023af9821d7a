using System.Windows.Controls;

namespace ExcelAddIn1.Control
{
    /// <summary>
    /// Interaction logic for UserControl2.xaml
    /// </summary>
    public partial class UserControl2 : UserControl
    {
        public UserControl2()
        {
            // Loads the XAML, which holds only an empty Grid.
            InitializeComponent();
        }
    }
}
