/*
 * Lists the current report's QuickGO gene groups as selectable GoDBItem rows, and lets the user
 * add a group from a .goa file or delete the selected ones. The report is read once, in the
 * constructor. The add and delete handlers both check it for null before changing anything. Each
 * row's OnSelect callback keeps selectItems in step with its tick box, and the delete handler
 * works from that list. After a change, the handlers raise UpdateGeneGroupEvent, apply the changed
 * report data and offer to save the workbook at once.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


namespace ExcelAddIn1.Controls
{
    /// <summary>
    /// Interaction logic for GOSettingsPage.xaml
    /// </summary>
    public partial class GOSettingsPage : UserControl
    {
        /// <summary>
        /// Taken from the add-in's current report in the constructor; it stays null if that lookup
        /// throws.
        /// </summary>
        BaseReport report;
        /// <summary>
        /// Rows whose tick box is set, kept up to date by OnSelectItem through each row's OnSelect
        /// callback; OnSelectDelete empties it after deleting.
        /// </summary>
        List<GoDBItem> selectItems = new List<GoDBItem>();

        public GOSettingsPage()
        {
            InitializeComponent();
            // Any exception here leaves the page without rows and report possibly null, which the
            // add and delete handlers then treat as nothing to do.
            try
            {
                report = Globals.ExDEGAAddIn.CurrentReport;
                Initialize();
            }
            catch (Exception) { }
        }

        private void Initialize()
        {
            // One row per name in report.QuickGos, in the order the report gives them.
            foreach (var i in report.QuickGos)
            {
                AddGOItem(i);
            }
        }

        private void AddGOItem(string name)
        {
            GoDBItem item = new GoDBItem();
            item.GoName = name;
            // IsSelected is set before OnSelect is hooked up, so this initial false does not reach
            // OnSelectItem.
            item.IsSelected = false;
            item.OnSelect += new Action<GoDBItem>(OnSelectItem);
            // HideDelete raises no change notification, so it is set before the row joins the
            // stack.
            item.HideDelete = Visibility.Hidden;

            mGoDBStack.Children.Add(item);
        }
        
        private void AddGOItem_CT(string name)
        {
            GoDBItem item = new GoDBItem();
            item.GoName = name;
            item.IsSelected = false;
            item.OnSelect += new Action<GoDBItem>(OnSelectItem);
            item.HideDelete = Visibility.Hidden;

            mGoDBStack.Children.Add(item);
        }
        private void DelGOItem(UserControl control)
        {
            if (control == null) return;
            mGoDBStack.Children.Remove(control);
        }

        private void OnSelectItem(GoDBItem item)
        {
            // Runs on every IsSelected assignment of a row, including those made by Select All and
            // Select None.
            if (item.IsSelected)
            {
                selectItems.Add(item);
            }
            else
            {
                selectItems.Remove(item);
            }
        }


        private void OnAddButton(object sender, RoutedEventArgs e)
        {
            // A report, a chosen file and a name are required; otherwise nothing happens.
            if (report == null || string.IsNullOrEmpty(_dataPath.Content.ToString()) || string.IsNullOrEmpty(_Name.Text)) return;

            // A false result is reported to the user as the name being already registered; on
            // success the row, the event, the cleared name box and the report update follow in
            // this order.
            if (report.AddGeneGroupWithQuickGo(_Name.Text, _dataPath.Content.ToString()))
            {
                AddGOItem(_Name.Text);
                ExDEGAEventManager.UpdateGeneGroupEvent?.Invoke();
                // The name is copied before the box is cleared so the confirmation can still show
                // it; the prompt says the data was registered and asks whether to save the
                // workbook now.
                string addedName = _Name.Text;
                _Name.Text = "";
                report.ApplyChangedReportData();
                System.Windows.Forms.DialogResult rtn = System.Windows.Forms.MessageBox.Show(addedName + " 데이타가 등록 되었습니다. 엑셀 파일을 즉시 저장 하시겠습니까?", "GeneLab", System.Windows.Forms.MessageBoxButtons.YesNo);
                if (rtn == System.Windows.Forms.DialogResult.Yes)
                {
                    report.Save();
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(_Name.Text + " 이름의 샘플은 이미 등록되어 있습니다.");
            }
        }

        private void OnSelectButton(object sender, System.Windows.RoutedEventArgs e)
        {
            var fileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Filter = "GO Data (*.goa)|*.goa"
            };
            System.Windows.Forms.DialogResult dialogResult = fileDialog.ShowDialog();

            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // Only an empty name box is filled in, with the file name up to its first dot:
                // "mouse.v2.goa" gives "mouse".
                if (string.IsNullOrEmpty(_Name.Text))
                {
                    _Name.Text = fileDialog.SafeFileName.Split('.')[0];
                }
                // The full path goes into the label that OnAddButton later reads as the data file.
                _dataPath.Content = fileDialog.FileName;
            }
        }

        #region GO Database Item

        private void OnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            GoDBItem item = null;
            // Each assignment reaches OnSelectItem through the row's callback, so selectItems
            // follows the ticks; children that are not GoDBItem are skipped.
            foreach (var i in mGoDBStack.Children)
            {
                item = i as GoDBItem;
                if (item != null)
                {
                    item.IsSelected = true;
                }
            }
        }

        private void OnSelectNone_Click(object sender, RoutedEventArgs e)
        {
            GoDBItem item = null;
            foreach (var i in mGoDBStack.Children)
            {
                item = i as GoDBItem;
                if (item != null)
                {
                    item.IsSelected = false;
                }
            }
        }

        private void OnSelectDelete_Click(object sender, RoutedEventArgs e)
        {
            if (report == null) return;

            // DelGOItem changes only the stack, not selectItems, so this loop is not disturbed;
            // UpdateGeneGroupEvent is raised once per removed group.
            foreach (var i in selectItems)
            {
                report.DelGeneGroupWithQuickGo(i.GoName);
                DelGOItem(i);
                report.DelSelectGeneGroup(i.GoName);
                ExDEGAEventManager.UpdateGeneGroupEvent?.Invoke();
            }
            selectItems.Clear();

            // After all removals the report is updated for FoldType.Both, its data applied, and
            // the user offered an immediate save.
            IReportController reportController = (IReportController)report;
            reportController.Update(FoldType.Both);

            report.ApplyChangedReportData();
            System.Windows.Forms.DialogResult rtn = System.Windows.Forms.MessageBox.Show(_Name.Text + " 데이타가 삭제 되었습니다. 엑셀 파일을 즉시 저장 하시겠습니까?", "GeneLab", System.Windows.Forms.MessageBoxButtons.YesNo);
            if (rtn == System.Windows.Forms.DialogResult.Yes)
            {
                report.Save();
            }
        }
        #endregion

        private void OnWeb_Click(object sender, RoutedEventArgs e)
        {

            // Opens the QuickGO site in the default browser.
            System.Diagnostics.Process.Start("http://www.ebi.ac.uk/QuickGO/");
        }

        private void OnHelp_Click(object sender, RoutedEventArgs e)
        {

            ExcelAddIn1.Dialogs.HelpTool myHelpTool = new ExcelAddIn1.Dialogs.HelpTool();
            // With "as", an active window that is not an IWin32Window gives null, and the help
            // tool is then shown without an owner.
            myHelpTool.Show(Globals.ExDEGAAddIn.Application.ActiveWindow as System.Windows.Forms.IWin32Window);
        }
    }
}
