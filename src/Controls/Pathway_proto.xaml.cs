using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ExcelAddIn1.Controls
{
    /// <summary>
    /// Pathway picker behind GeneFilterSettings' "Pathway" button: lists the pathways shipped in
    /// Controls/Pathways.txt with their genes.
    /// </summary>
    public partial class Pathway_proto : UserControl
    {
        /// <summary>
        /// Raised by "Add" with the picked entries ("ID+Name+,GENE1,GENE2"), each of which becomes a gene category.
        /// </summary>
        public event DataGetEventHandlder2 FormSendEvent;

        public Pathway_proto()
        {
            InitializeComponent();
            // CodeBase, not Location: Office may run the add-in from a shadow copy without its data files.
            string folder = Path.GetDirectoryName(new Uri(GetType().Assembly.CodeBase).LocalPath);
            pathwayList.ItemsSource = QuickGoManager.GetPathwayEntries(Path.Combine(folder, "Controls", "Pathways.txt"));
        }

        private void OnAdd_Click(object sender, RoutedEventArgs e)
        {
            FormSendEvent?.Invoke(pathwayList.SelectedItems.Cast<string>().ToList());
            Window.GetWindow(this)?.Close();
        }
    }
}
