/*
 * Code-behind for a Venn diagram user control; its constructor only loads the XAML-defined layout
 * through InitializeComponent.
 */
#pragma warning disable 1591

namespace ExcelAddIn1.Controls {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    
    
    /// <summary>
    /// VennGraph
    /// </summary>
    public partial class VennGraph : System.Windows.Controls.UserControl {
        
        public VennGraph() {
            this.InitializeComponent();
        }
    }
}
