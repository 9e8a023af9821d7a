/*
 * Edits one family of the report's gene groups, chosen by GroupType, through three popups bound to
 * this control: a new-group form, a group editor and a QuickGO import panel. GroupNames, IsGroup,
 * GetGroup, AddGroup and DelGeneGroup route each operation to the matching report dictionary, so
 * the handlers built on them serve all three types. Ticked group names are collected in
 * selectedItems, which delete and edit act on. QuickGO files and pathway selections are imported
 * on BackgroundWorker threads. The QuickGO worker waits for the LoadQuickGO flag, set by a button,
 * before adding each file's group, and changes raise UpdateGeneGroupEvent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ExcelAddIn1.Dialogs;
using ExcelAddIn1.Control;


namespace ExcelAddIn1.Controls
{
    public partial class GeneFilterSettings : UserControl, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged interface

        public new event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        public BaseReport Report { get; set; }

        /// <summary>
        /// The groups this control edits: 1 gene categories (geneGroupDict), 2 cell types (geneGroupDict2),
        /// 3 HVG (geneGroupDict3). Set by the settings tool that hosts it.
        /// </summary>
        public int GroupType { get; set; } = 1;

        private List<string> GroupNames()
        {
            // Any GroupType other than 2 or 3 falls back to the gene-category dictionary, so for
            // example a value of 5 lists the geneGroupDict keys.
            return (GroupType == 2 ? Report.geneGroupDict2.Keys : GroupType == 3 ? Report.geneGroupDict3.Keys : (IEnumerable<string>)Report.geneGroupDict.Keys).ToList();
        }

        private bool IsGroup(string name)
        {
            // Routed by the same rule as GroupNames, so a name counts as existing only within the
            // current type's dictionary.
            return GroupType == 2 ? Report.IsGeneGroup2(name) : GroupType == 3 ? Report.IsGeneGroup3(name) : Report.IsGeneGroup(name);
        }

        /// <summary>
        /// A cell-type or HVG group is handed out as a GeneGroupInfo copy with its name and IDs.
        /// </summary>
        private GeneGroupInfo GetGroup(string name)
        {
            // Because types 2 and 3 return a new object, the IsSelected marks set by
            // UpdateGeneGroupList touch only that displayed copy.
            switch (GroupType)
            {
                case 2: var group2 = Report.GetGeneGroup2(name); return new GeneGroupInfo { GroupName = group2.GroupName, GroupIDs = group2.GroupIDs2 };
                case 3: var group3 = Report.GetGeneGroup3(name); return new GeneGroupInfo { GroupName = group3.GroupName, GroupIDs = group3.GroupIDs3 };
                default: return Report.GetGeneGroup(name);
            }
        }

        private bool AddGroup(string name, List<string> symbols, Color color)
        {
            switch (GroupType)
            {
                // The symbols are turned into IDs with the lookup of the same type before the
                // group is built, and the report's result is passed back unchanged.
                case 2: return Report.AddGeneGroup2(name, new GeneGroupInfo2(name, Report.GetIDListWithGeneSymbol2(symbols), color));
                case 3: return Report.AddGeneGroup3(name, new GeneGroupInfo3(name, Report.GetIDListWithGeneSymbol3(symbols), color));
                default: return Report.AddGeneGroup(name, new GeneGroupInfo(name, Report.GetIDListWithGeneSymbol(symbols), color));
            }
        }

        public bool IsSaveRequire
        {
            get { return m_isSaveRequire; }
            set
            {
                m_isSaveRequire = value;
            }
        }
        private string currentSelectGeneGroup;
        private string goName;
        private string goFilename;
        /// <summary>
        /// Group names in the order they were ticked; OnEditGroup edits the last one, and
        /// DelGeneGroup removes names from it.
        /// </summary>
        private List<string> selectedItems = new List<string>();

        public Action AddClickEvent;

        private bool m_isSaveRequire = false;

        /// <summary>
        /// Each Open* setter copies its value here, so the popup most recently shown or hidden
        /// decides whether the dimmed background shows.
        /// </summary>
        private Visibility popupBackground = Visibility.Hidden;
        public Visibility PopupBackground
        {
            get { return popupBackground; }
            set
            {
                popupBackground = value;
                NotifyPropertyChanged("PopupBackground");
            }
        }

        private Visibility openAddQuickGO = Visibility.Hidden;
        public Visibility OpenAddQuickGO
        {
            get { return openAddQuickGO; }
            set
            {
                openAddQuickGO = value;
                PopupBackground = value;
                NotifyPropertyChanged("OpenAddQuickGO");
            }
        }

        private Visibility openNewGroup = Visibility.Hidden;
        public Visibility OpenNewGroup
        {
            get { return openNewGroup; }
            set
            {
                openNewGroup = value;
                PopupBackground = value;
                NotifyPropertyChanged("OpenNewGroup");
            }
        }

        private Visibility openGroupEditor = Visibility.Hidden;
        public Visibility OpenGroupEditor
        {
            get { return openGroupEditor; }
            set
            {
                openGroupEditor = value;
                PopupBackground = value;
                NotifyPropertyChanged("OpenGroupEditor");
            }
        }

        string[] openQuickGOFiles;
        string[] openQuickGOPaths;

        public string GOName
        {
            get { return goName; }
            set
            {
                goName = value;
                NotifyPropertyChanged("GOName");
            }
        }

        public string Filename
        {
            get { return goFilename; }
            set
            {
                // Stored with a prefix for display: "C:\d\x.goa" becomes "Filename:C:\d\x.goa",
                // and the getter returns the prefixed text.
                goFilename = "Filename:" + value;
                NotifyPropertyChanged("Filename");
            }
        }

        /// <summary>
        /// pathwayEntries holds "name+category" entries for DoWork2. sentPathways receives whatever the pathway
        /// window last sent.
        /// </summary>
        public List<string> pathwayEntries = null;
        public List<string> sentPathways = null;



        public GeneFilterSettings()
        {
            InitializeComponent();

            // The XAML bindings resolve against this control's own properties, such as GOName,
            // AddGroupName and the Open* values.
            this.DataContext = this;
        }

        #region Gene Group

        public void UpdateGeneGroupList()
        {
            // A missing report or an empty dictionary clears the list instead of showing stale
            // groups.
            if (Report != null && GroupNames().Count > 0)
            {
                // Every tick is rebuilt from selectedItems, so names ticked before a reload stay
                // ticked afterwards.
                List<GeneGroupInfo> geneGroupInfos = GroupNames().ConvertAll(GetGroup);
                foreach (var i in geneGroupInfos)
                {
                    i.IsSelected = false;
                    if (this.selectedItems.Contains(i.GroupName))
                    {
                        i.IsSelected = true;
                    }
                }
                // The source is cleared before the new list is assigned, and a new list is built
                // on every call.
                geneGroupList.ItemsSource = null;
                geneGroupList.ItemsSource = geneGroupInfos;
            }
            else
            {
                geneGroupList.ItemsSource = null;
            }
        }

        private void OnAddGroup(object sender, RoutedEventArgs e)
        {
            // The new-group form opens blank every time.
            AddGroupName = string.Empty;
            AddGeneSymbols = string.Empty;
            OpenNewGroup = Visibility.Visible;
        }

        private void OnDelGroup(object sender, RoutedEventArgs e)
        {
            // The empty-selection message is shown even when Report is null, since that check
            // comes second.
            if (selectedItems.Count == 0)
            {
                MessageBox.Show("Please select a gene category to delete.", "ExSCEA", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            if (Report == null) return;

            // DelGeneGroup removes each name from selectedItems, so the loop runs over a copy; a
            // foreach over the list itself would throw once the list changes.
            string[] items = selectedItems.ToArray();
            foreach (var i in items)
            {
                DelGeneGroup(i);
            }

            ExDEGAEventManager.UpdateGeneGroupEvent?.Invoke();
            IsSaveRequire = true;
        }

        private void OnEditGroup(object sender, RoutedEventArgs e)
        {
            if (selectedItems.Count == 0)
            {
                MessageBox.Show("Please select a gene category to edit.", "ExSCEA", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // With A ticked and then B, B is edited.
            currentSelectGeneGroup = selectedItems.Last();

            GeneGroupInfo geneGroup = GetGroup(currentSelectGeneGroup);
            AddGroupName = geneGroup.GroupName;
            if (geneGroup.GroupIDs.Count > 0)
            {
                // IDs are shown one symbol per line; only GroupType 2 has its own ID-to-symbol
                // lookup, and types 1 and 3 use the same one.
                AddGeneSymbols = string.Join("\r\n", GroupType == 2 ? Report.GetGeneSymbolListWithID2(geneGroup.GroupIDs) : Report.GetGeneSymbolListWithID(geneGroup.GroupIDs));
            }
            else
            {
                AddGeneSymbols = string.Empty;
            }
            OpenGroupEditor = Visibility.Visible;
        }

        private void OnEditGroup_Add(string groupName)
        {
            // Opens the editor on a named group whether it is ticked or not; the imports call it
            // when adding under an existing name fails.
            currentSelectGeneGroup = groupName;
            GeneGroupInfo geneGroup = GetGroup(currentSelectGeneGroup);
            AddGroupName = geneGroup.GroupName;
            if (geneGroup.GroupIDs.Count > 0)
            {
                AddGeneSymbols = string.Join("\r\n", GroupType == 2 ? Report.GetGeneSymbolListWithID2(geneGroup.GroupIDs) : Report.GetGeneSymbolListWithID(geneGroup.GroupIDs));
            }
            else
            {
                AddGeneSymbols = string.Empty;
            }
            OpenGroupEditor = Visibility.Visible;
        }

        private void OnGeneGroup_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if ((bool)checkBox.IsChecked)
            {
                // The checkbox content is the group's name, which is what selectedItems stores.
                selectedItems.Add(checkBox.Content.ToString());
            }
            else
            {
                selectedItems.Remove(checkBox.Content.ToString());
            }
        }

        public void Closed()
        {
        }

        private bool AddGeneGroup(string addGroupName, string addGeneSymbol, Color color)
        {
            if (string.IsNullOrEmpty(addGroupName))
            {
                MessageBox.Show("Please specify category name.", "ExSCEA", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            if (IsGroup(addGroupName))
            {
                MessageBox.Show("The same category name exists.", "ExSCEA", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            // Line breaks, commas and bars all separate symbols: "TP53,,BRCA1|" splits into
            // "TP53", "", "BRCA1", "".
            List<string> symbolList = addGeneSymbol.Replace("\r\n", "\n").Replace(",", "\n").Replace("|", "\n").Split('\n').ToList();
            // Empty and whitespace-only entries are dropped, so the example above keeps two
            // symbols.
            symbolList?.RemoveAll(IsNullOrEmpty);
            if (symbolList?.Count == 0)
            {
                MessageBox.Show("Please add on gene symbol.", "ExSCEA", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            // UpdateGeneGroupEvent is raised only when the report accepted the new group.
            if (AddGroup(AddGroupName, symbolList, color))
            {
                ExDEGAEventManager.UpdateGeneGroupEvent?.Invoke();
                return true;
            }
            return false;
        }

        /// <summary>
        /// A name is removed from the report, from the report's selection and from the ticked
        /// names, ticked or not: the editor opened on a name clash edits an unticked group.
        /// </summary>
        private void DelGeneGroup(string delGroupName)
        {
            selectedItems.Remove(delGroupName);
            switch (GroupType)
            {
                case 2: Report.DelGeneGroup2(delGroupName); Report.DelSelectGeneGroup2(delGroupName); break;
                case 3: Report.DelGeneGroup3(delGroupName); Report.DelSelectGeneGroup3(delGroupName); break;
                default: Report.DelGeneGroup(delGroupName); Report.DelSelectGeneGroup(delGroupName); break;
            }
        }
        

        /// <summary>
        /// QuickGO
        /// </summary>
        private void OnImportQuickGO_Click(object sender, RoutedEventArgs e)
        {

            var fileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Multiselect = true,
                Filter = "QuickGO Files (*.goa; *.gaf)|*.goa;*.gaf"
            };
            System.Windows.Forms.DialogResult dialogResult = fileDialog.ShowDialog();

            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // SafeFileNames holds names without folders and FileNames full paths, in the same
                // order, so one index pairs them in DoWork.
                openQuickGOFiles = fileDialog.SafeFileNames;
                openQuickGOPaths = fileDialog.FileNames;
                    BackgroundWorker Worker = new BackgroundWorker();
                    Worker.DoWork += DoWork;
                    Worker.RunWorkerCompleted += WorkerCompleted;
                Worker.RunWorkerAsync();
            }
        }

        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If DoWork throws, its closing hide is never reached, so here the panel is hidden and
            // the flag reset; the event is raised in both cases.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "ExSCEA", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                LoadQuickGO = false;
                OpenAddQuickGO = Visibility.Hidden;
            }
            ExDEGAEventManager.UpdateGeneGroupEvent?.Invoke();
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // The import panel stays visible for the whole batch of selected files.
            OpenAddQuickGO = Visibility.Visible;
            for (int index = 0; index < openQuickGOFiles.Length; index++)
            {
                // Each file's proposed name is its text before the first dot: "go.terms.goa" gives
                // "go".
                GOName = openQuickGOFiles[index].Split('.')[0];
                Filename = openQuickGOPaths[index];


                // Polls every millisecond until Button_Click sets LoadQuickGO; the group is added
                // under whatever GOName holds at that point.
                while (true)
                {
                    int type = 0;
                    System.Threading.Thread.Sleep(1);
                    if (this.LoadQuickGO == true)
                    {
                        if (string.IsNullOrEmpty(GOName))
                        {
                            // An empty name clears the flag and the loop waits again on the same
                            // file.
                            MessageBox.Show("Please specify category name.", "ExSCEA", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            LoadQuickGO = false;
                        }
                        else
                        {
                            if (IsGroup(GOName))
                            {
                                // No skips this file; Yes sends it down the edit path below.
                                if (MessageBox.Show("The same category name exists. Do you want to change the name?", "ExSCEA", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                                {
                                    type = 1;
                                }
                                else
                                {
                                    LoadQuickGO = false;
                                    break;
                                }
                            }
                            List<string> symbolList = QuickGoManager.GetSymbolFromQuickGoFile(openQuickGOPaths[index]);

                            // On the edit path a failed add opens the editor on the existing
                            // group, and the loop then waits for another press instead of moving
                            // to the next file.
                            if (type == 1) // Edit
                            {
                                if (!AddGroup(GOName, symbolList, Colors.Green))
                                {
                                    MessageBox.Show("The same category name exists.");
                                    OnEditGroup_Add(GOName);
                                }

                                LoadQuickGO = false;

                            }
                            else // Add
                            {
                                // The result of AddGroup is not checked here; the loop moves on to
                                // the next file either way.
                                AddGroup(GOName, symbolList, Colors.Green);
                                LoadQuickGO = false;
                                break;
                            }
                        }
                    }
                }
            }
            OpenAddQuickGO = Visibility.Hidden;
        }
        /// <summary>
        /// The only handshake between the UI thread and DoWork: Button_Click sets it and DoWork
        /// clears it after each attempt.
        /// </summary>
        private bool LoadQuickGO = false;

        private void EditGroupName(string str)
        {
            currentSelectGeneGroup = str;

            GeneGroupInfo geneGroup = GetGroup(currentSelectGeneGroup);
            AddGroupName = geneGroup.GroupName;
            if (geneGroup.GroupIDs.Count > 0)
            {
                AddGeneSymbols = string.Join("\r\n", GroupType == 2 ? Report.GetGeneSymbolListWithID2(geneGroup.GroupIDs) : Report.GetGeneSymbolListWithID(geneGroup.GroupIDs));
            }
            else
            {
                AddGeneSymbols = string.Empty;
            }
            OpenGroupEditor = Visibility.Visible;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Releases the DoWork loop waiting on the current file.
            this.LoadQuickGO = true;
        }

        private void OnOpenWebPageWithQuickGO(object sender, RoutedEventArgs e)
        {
            // miRNA-seq reports open a miRNA target site; every other report type opens QuickGO.
            switch (Report.Info.ReportType)
            {
               case ReportType.NGS_miRNASeq:
                    System.Diagnostics.Process.Start("http://zmf.umm.uni-heidelberg.de/apps/zmf/mirwalk2/holistic.html");
                    break;
                default:
                    System.Diagnostics.Process.Start("https://www.ebi.ac.uk/QuickGO/");
                    break;
            }
        }

        private void OnOpenHelpWithQuickGO(object sender, RoutedEventArgs e)
        {

            HelpTool myHelpTool = new HelpTool();
            // A PDF manual chosen by report type is opened with the system's default handler.
            switch (Report.Info.ReportType)
            {
                case ReportType.NGS_miRNASeq:
                    System.Diagnostics.Process.Start("http://manuals.example/dodo13/img/exdega_setting_manual.pdf");
                    break;
                default:
                    System.Diagnostics.Process.Start("http://manuals.example/dodo13/img/Gene_Category_By_QuickGO.pdf");
                    break;
            }
        }
        #endregion


        private void OnImportDAVID_Click(object sender, RoutedEventArgs e)
        {
            var fileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Filter = "DAVID Files (*.txt)|*.txt"
            };
            System.Windows.Forms.DialogResult dialogResult = fileDialog.ShowDialog();

            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
            }
        }

        #region Group Edit

        private string addGroupName;
        public string AddGroupName
        {
            get { return addGroupName; }
            set
            {
                addGroupName = value;
                NotifyPropertyChanged("AddGroupName");
            }
        }

        private string addGeneSymbols;
        public string AddGeneSymbols
        {
            get { return addGeneSymbols; }
            set
            {
                addGeneSymbols = value;
                NotifyPropertyChanged("AddGeneSymbols");
            }
        }

        private void OnAddGroupOK(object sender, RoutedEventArgs e)
        {
            // Groups added by hand are red; QuickGO and pathway imports are green.
            if (AddGeneGroup(AddGroupName, AddGeneSymbols, Colors.Red))
            {
                // On failure the form stays open, so the user can correct the name or symbols.
                AddGroupClosed();
            }
        }

        private void OnAddGroupCancel(object sender, RoutedEventArgs e)
        {
            AddGroupClosed();
        }

        private void AddGroupClosed()
        {
            OpenNewGroup = Visibility.Hidden;
        }

        /// <summary>
        /// The empty-name and clash checks run only when the name was changed; an empty symbol list
        /// is refused before anything changes. The old group is deleted before the new one is
        /// added, so an unchanged name never collides with itself.
        /// </summary>
        private void OnGroupEditOK(object sender, RoutedEventArgs e)
        {
            if (currentSelectGeneGroup != AddGroupName)
            {
                if (string.IsNullOrEmpty(addGroupName))
                {
                    MessageBox.Show("Please specify category name.", "ExSCEA", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                if (IsGroup(addGroupName))
                {
                    MessageBox.Show("The same category name exists.", "ExSCEA", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }

            // The symbols are split on CRLF, ',' and '|' as AddGeneGroup does; with none left the
            // old group is kept and the editor stays open.
            if (IsNullOrEmpty(AddGeneSymbols.Replace(",", "").Replace("|", "")))
            {
                MessageBox.Show("Please add on gene symbol.", "ExSCEA", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            DelGeneGroup(currentSelectGeneGroup);
            AddGeneGroup(AddGroupName, AddGeneSymbols, Colors.Red);
            GroupEditClosed();
        }

        private void OnGroupEditCancel(object sender, RoutedEventArgs e)
        {
            GroupEditClosed();
        }
        private void GroupEditClosed()
        {
            OpenGroupEditor = Visibility.Hidden;
        }
        #endregion

        private static bool IsNullOrEmpty(string s)
        {
            // Whitespace-only strings count as empty as well, so " \r\n" gives true.
            return string.IsNullOrEmpty(s) || string.IsNullOrWhiteSpace(s);
        }

        // 여기서 부터 H:qiagen pathway control 용 code //
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.qiagen.com/us/");
        }

        private void HumanProto(List<string> data)
        {
            // The list is kept by reference for DoWork2 to read and change.
            pathwayEntries = data;


            BackgroundWorker Worker = new BackgroundWorker();
            // DoWork2 runs on a worker thread; WorkerCompleted2 shows any exception it throws and
            // then raises UpdateGeneGroupEvent.
            Worker.DoWork += DoWork2;
            Worker.RunWorkerCompleted += WorkerCompleted2;
            Worker.RunWorkerAsync();

        }

        private void WorkerCompleted2(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "ExSCEA", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            ExDEGAEventManager.UpdateGeneGroupEvent?.Invoke();
        }

        private void DoWork2(object sender, DoWorkEventArgs e)
        {
            // This replaces '&' with '_' in place. pathwayEntries is the list the caller passed in, so
            // the caller's list changes as well.
            for (int i = 0; i < pathwayEntries.Count; i++)
            {
                pathwayEntries[i] = pathwayEntries[i].Replace("&", "_");
            }

            for (int index = 0; index < pathwayEntries.Count; index++)
            {

                // GOName is first set to the part before '+', then replaced by the part after it:
                // "Apoptosis+Cell Death" ends as "Cell Death". An entry without '+' makes [1]
                // throw, ending the worker with an error.
                GOName = pathwayEntries[index].Split('+')[0];


                string categoryName = pathwayEntries[index].Split('+')[1];
                GOName = categoryName;


                // The whole entry, not only the category, is passed to the symbol lookup.
                List<string> symbolList = QuickGoManager.PCR_GetSymbolFromQuickGoFile(pathwayEntries[index]);
                // A name that already exists opens the editor on that group, and the loop
                // continues with the next entry.
                if (!AddGroup(GOName, symbolList, Colors.Green))
                {
                    MessageBox.Show("The same category name exists.");
                    OnEditGroup_Add(GOName);
                }
            }
        }

        /// <summary>
        /// The pathway window is modal. Its FormSendEvent stores the selection in sentPathways, and
        /// HumanProto runs on that value once the window closes; a window closed without sending
        /// imports nothing.
        /// </summary>
        public void Button_Click_2(object sender, RoutedEventArgs e)
        {

            Pathway_proto pathwayPicker = new Pathway_proto();

            pathwayPicker.FormSendEvent += delegate (List<string> item)
            {
                DataAction(item);
            };


            Window myWindow = new Window
            {
                Height = 520,
                Width = 800
            };
            myWindow.Content = pathwayPicker;

            // Cleared first so an earlier selection is not imported again when the window closes
            // without sending.
            sentPathways = null;
            myWindow.ShowDialog();
            if (sentPathways != null)
            {
                HumanProto(sentPathways);
            }
        }
        private void DataAction(List<string> item)
        {
            // Runs when the pathway window raises FormSendEvent; the import itself waits until the
            // window is closed.
            this.sentPathways = item;
        }
        // 여기까지 H:qiagen pathway control 용 code //
    }
}
