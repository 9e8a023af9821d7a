using System.Windows.Forms;

namespace ExcelAddIn1.Dialogs
{
    public partial class GeneGraphTool : Form
    {
        /// <summary>
        /// name ("Book1|GeneGraph") identifies this window to ClosedTool.
        /// </summary>
        public GeneGraphTool(string name)
        {
            InitializeComponent();
            this.Name = name;
        }

        /// <summary>
        /// Draws the genes of the model.
        /// </summary>
        public void SetModel(Code.BaseGeneGraphModel model)
        {
            geneGraph1.SetModel(model);
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            Globals.ExDEGAAddIn.ClosedTool(this.Name);
        }
    }
}
