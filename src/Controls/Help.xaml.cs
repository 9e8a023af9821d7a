using System.Windows;
using System.Windows.Controls;

namespace ExcelAddIn1.Controls
{
    /// <summary>
    /// Help.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Help : UserControl
    {
        /// <summary>
        /// Only loads the XAML; the panel has no content or logic of its own.
        /// </summary>
        public Help()
        {
            InitializeComponent();
        }
    }
}
