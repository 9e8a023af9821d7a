/*
 * Keeps three checkable lists for the current report, taken from QuickGos, CellType and HVG, and
 * mirrors their check state into the report. Each ElementModel holds a back reference to this view
 * model and reruns Filter whenever IsSelected or IsUpDn is set. Filter pushes every item's state
 * to the report's matching add or remove method, raises the add or remove group event, picks the
 * filter type and asks the data filter view model to refilter. UnSelectAll resets items with the
 * back references detached, so clearing runs no Filter; the Select methods then check one item,
 * which runs it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Syncfusion.Windows.Shared;
namespace ExcelAddIn1.ViewModel
{
    public class GeneGroupViewModel : NotificationObject
    {
        private bool isEnabled = true;

        /// <summary>
        /// One row of a group list. Setting IsSelected or IsUpDn runs Filter on the owning model
        /// whenever model is set, even if the value is unchanged; setting Name does not.
        /// </summary>
        public class ElementModel : NotificationObject
        {
            private bool isSelected;

            /// <summary>
            /// Back reference used by the setters; UnSelectAll sets it to null while it resets an
            /// item and restores it afterwards.
            /// </summary>
            public GeneGroupViewModel model;
            private string isUpDn;

            private string name;
            public bool IsSelected
            {
                get
                {
                    return this.isSelected;
                }
                set
                {
                    this.isSelected = value;
                    this.RaisePropertyChanged("IsSelected");
                    model?.Filter();
                }
            }

            public string IsUpDn
            {
                get
                {
                    return this.isUpDn;
                }
                set
                {
                    this.isUpDn = value;
                    this.RaisePropertyChanged("IsUpDn");
                    model?.Filter();
                }
            }


            public string Name
            {
                get
                {
                    return this.name;
                }
                set
                {
                    this.name = value;
                    this.RaisePropertyChanged("Name");
                }
            }

        }


        private ObservableCollection<ElementModel> gridItems;

        private ObservableCollection<ElementModel> gridItems_CT;

        private ObservableCollection<ElementModel> gridItems_HVG;
        private bool isSelectAll = false;

        /// <summary>
        /// Reset to Both by UnSelectAll; Both is the only value this class writes here.
        /// </summary>
        private string isUpDnState = "Both";

        /// <summary>
        /// Filter type for each list, stored as int and cast to FilterType when passed to the
        /// report; all three start as AND.
        /// </summary>
        private int type = (int)FilterType.AND;

        private int type_HVG = (int)FilterType.AND;

        private int type_CT = (int)FilterType.AND;
        private List<string> groups;
        private List<string> groups_CT;
        private List<string> groups_HVG;

        /// <summary>
        /// Registers itself on the report's UserInfo before Update, so code reaching it through
        /// UserInfo.GeneGroupViewModel, such as the category chart handlers, finds this instance.
        /// With no current report, the exception is swallowed and the grid collections stay null.
        /// </summary>
        public GeneGroupViewModel()
        {
            try
            {
                Globals.ExDEGAAddIn.CurrentReport.UserInfo.GeneGroupViewModel = this;
                Update();
            }
            catch (Exception)
            { }
        }

        public ObservableCollection<ElementModel> GridItems
        {
            get
            {
                return this.gridItems;
            }
            set
            {
                this.gridItems = value;
                this.RaisePropertyChanged("GridItems");
            }
        }

        public ObservableCollection<ElementModel> GridItems_CT
        {
            get
            {
                return this.gridItems_CT;
            }
            set
            {
                this.gridItems_CT = value;
                this.RaisePropertyChanged("GridItems_CT");
            }
        }

        public ObservableCollection<ElementModel> GridItems_HVG
        {
            get
            {
                return this.gridItems_HVG;
            }
            set
            {
                this.gridItems_HVG = value;
                this.RaisePropertyChanged("GridItems_HVG");
            }
        }

        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
            set
            {
                this.isEnabled = value;
                this.RaisePropertyChanged("IsEnabled");
            }
        }

        public bool IsSelectAll
        {
            get
            {
                return this.isSelectAll;
            }
            set
            {
                this.isSelectAll = value;
                this.RaisePropertyChanged("IsSelectAll");
            }
        }

        public string IsUpDnState
        {
            get
            {
                return this.isUpDnState;
            }
            set
            {
                this.isUpDnState = value;
                this.RaisePropertyChanged("IsUpDnState");
            }
        }

        public int Type
        {
            get
            {
                return this.type;
            }

            // Setting any of the three types reruns Filter, which needs GridItems to be built
            // already.
            set
            {
                this.type = value;
                this.RaisePropertyChanged("Type");
                this.Filter();
            }
        }

        public int Type_HVG
        {
            get
            {
                return this.type_HVG;
            }

            set
            {
                this.type_HVG = value;
                this.RaisePropertyChanged("Type_HVG");
                this.Filter();
            }
        }

        public int Type_CT
        {
            get
            {
                return this.type_CT;
            }

            set
            {
                this.type_CT = value;
                this.RaisePropertyChanged("Type_CT");
                this.Filter();
            }
        }

        /// <summary>
        /// Rebuilds the three name lists from the report, dropping repeats while keeping first-seen
        /// order. It then recreates the grid items and runs Filter, so the report matches the new
        /// state in which nothing is checked.
        /// </summary>
        public void Update()
        {
            groups = new List<string>();
            groups_CT = new List<string>();
            groups_HVG = new List<string>();
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;

            foreach (string group in report.QuickGos)
            {
                if (!groups.Contains(group))
                {
                    groups.Add(group);
                }
            }


            foreach (string group in report.CellType)
            {
                if (!groups_CT.Contains(group))
                {
                    groups_CT.Add(group);
                }
            }
            foreach (string group in report.HVG)
            {
                if (!groups_HVG.Contains(group))
                {
                    groups_HVG.Add(group);
                }
            }


          


           

            PopulateGeneGroup();
           
            Filter();


        }

        /// <summary>
        /// Each initializer sets model before IsUpDn, so setting IsUpDn already runs Filter once
        /// for every item created, before that item is in its list. On the first call, GridItems_CT
        /// and GridItems_HVG are still null at that moment, which is why Filter checks them.
        /// </summary>
        private void PopulateGeneGroup()
        {
            GridItems = new ObservableCollection<ElementModel>();

            foreach (string group in groups)
            {
                GridItems.Add(new ElementModel { IsSelected = false, Name = group, model = this, IsUpDn = "Both" });
            }

            GridItems_CT = new ObservableCollection<ElementModel>();
            foreach (string group in groups_CT)
            {
                GridItems_CT.Add(new ElementModel { IsSelected = false, Name = group, model = this, IsUpDn = "Both" });
            }
            GridItems_HVG = new ObservableCollection<ElementModel>();
            foreach (string group in groups_HVG)
            {
                GridItems_HVG.Add(new ElementModel { IsSelected = false, Name = group, model = this, IsUpDn = "Both" });
            }
        }


        /// <summary>
        /// Calls the add or remove method for every item, not only for changed ones, so the
        /// report's selection is rebuilt from the lists on each call. All three lists raise the
        /// same two events, keyed only by name.
        /// </summary>
        public void Filter()
        {
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;

            int selectedCount = 0;
            // GridItems is not null-checked, so Filter must not run before PopulateGeneGroup has
            // assigned it.
            foreach (ElementModel info in GridItems)
            {
                if (info.IsSelected)
                {
                    report.AddSelectGeneGroup(info.Name);
                    ExDEGAEventManager.AddGeneGroupEvent?.Invoke(info.Name);
                    selectedCount += 1;
                }
                else
                {
                    report.DelSelectGeneGroup(info.Name);
                    ExDEGAEventManager.DelGeneGroupEvent?.Invoke(info.Name);
                }
            }

            int selectedCount_CT = 0;
            if (GridItems_CT != null)
            {
                foreach (ElementModel info in GridItems_CT)
                {
                    if (info.IsSelected)
                    {
                        report.AddSelectGeneGroup2(info.Name);
                        ExDEGAEventManager.AddGeneGroupEvent?.Invoke(info.Name);
                        selectedCount_CT += 1;
                    }
                    else
                    {
                        report.DelSelectGeneGroup2(info.Name);
                        ExDEGAEventManager.DelGeneGroupEvent?.Invoke(info.Name);
                    }
                }
            }

            int selectedCount_HVG = 0;
            if (GridItems_HVG != null)
            {
                foreach (ElementModel info in GridItems_HVG)
                {
                    if (info.IsSelected)
                    {
                        report.AddSelectGeneGroup3(info.Name);
                        ExDEGAEventManager.AddGeneGroupEvent?.Invoke(info.Name);
                        selectedCount_HVG += 1;
                    }
                    else
                    {
                        report.DelSelectGeneGroup3(info.Name);
                        ExDEGAEventManager.DelGeneGroupEvent?.Invoke(info.Name);
                    }
                }
            }


            // Priority is gene group, then HVG, then cell type. The chosen value goes to the
            // report only, so each list keeps its own type.
            int filterType;
            if (selectedCount > 0)
            {
                filterType = Type;
            }
            else if (selectedCount_HVG > 0)
            {
                filterType = Type_HVG;
            }
            else if (selectedCount_CT > 0)
                filterType = Type_CT;
            else
                filterType = Type;
            // When no list has a selection, filterType falls back to Type.
            report.GeneGroupFilterType = (FilterType)filterType;
           

            // The data filter view model reapplies the report's filters with the updated group
            // selection; nothing happens if it is not registered.
            report.UserInfo.DataFilterViewModel?.Filter();

        }

        /// <summary>
        /// Clears every report filter first, then the group selections here and in the data filter
        /// view model; UnSelectAll itself does not run Filter.
        /// </summary>
        public void AllDataView()
        {
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;

            report.FilterAllData(true);
            UnSelectAll();
            report.UserInfo.DataFilterViewModel?.UnSelectAll();

        }

        /// <summary>
        /// Requires all three lists to be built, because each is enumerated without a null check.
        /// With model detached, the setters run no Filter, so the report selection is removed
        /// directly, and AllGeneEvent is raised once instead of a remove event per group.
        /// </summary>
        public void UnSelectAll()
        {
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            this.IsSelectAll = false;
            this.IsUpDnState = "Both";
            ExDEGAEventManager.AllGeneEvent?.Invoke();

           
            foreach (ElementModel info in this.GridItems)
            {
                // Restored after the reset, so later clicks by the user run Filter again.
                info.model = null;
                if (info.IsSelected)
                {
                    report.DelSelectGeneGroup(info.Name);
                    info.IsSelected = false;
                }

                info.IsUpDn = "Both";
                info.model = this;
            }

            //cell type filter
            foreach (ElementModel info in this.GridItems_CT)
            {
                info.model = null;
                if (info.IsSelected)
                {
                    report.DelSelectGeneGroup2(info.Name);
                    info.IsSelected = false;
                }

                info.IsUpDn = "Both";
                info.model = this;
            }

            //hvg filter
            foreach (ElementModel info in this.GridItems_HVG)
            {
                info.model = null;
                if (info.IsSelected)
                {
                    report.DelSelectGeneGroup3(info.Name);
                    info.IsSelected = false;
                }

                info.IsUpDn = "Both";
                info.model = this;
            }
        }

        /// <summary>
        /// After the reset, checking a matching item runs Filter through its setter. Every item
        /// with that name is checked, each one running Filter, and when no name matches, no Filter
        /// runs.
        /// </summary>
        public void Select(string name)
        {
            this.UnSelectAll();

            foreach (var item in this.GridItems)
            {
                if (item.Name == name) item.IsSelected = true;
            }
        }

        /// <summary>
        /// Like Select, for the cell type list; the category chart handlers call it.
        /// </summary>
        public void Select2(string name)
        {
            this.UnSelectAll();

            foreach (var item in this.GridItems_CT)
            {
                if (item.Name == name) item.IsSelected = true;
            }
        }
        /// <summary>
        /// Like Select, for the HVG list.
        /// </summary>
        public void Select3(string name)
        {
            this.UnSelectAll();

            foreach (var item in this.GridItems_HVG)
            {
                if (item.Name == name) item.IsSelected = true;
            }
        }
    }
}
