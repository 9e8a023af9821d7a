using System.Windows.Controls;

namespace ExcelAddIn1.Control
{
    /// <summary>
    /// GenePatternPage2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class GenePatternPage2 : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the XAML tree; dataGrid is null until it runs.
        /// </summary>
        public GenePatternPage2()
        {
            InitializeComponent();
        }
    }
}
