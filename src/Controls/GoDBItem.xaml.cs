/*
 * One row in the QuickGO group list, showing a name and a tick box bound to its own properties.
 * Ticks and delete clicks are passed to the owner through the OnSelect and OnDelete callbacks.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ExcelAddIn1.Controls
{
    /// <summary>
    /// Interaction logic for GoDBItem.xaml
    /// </summary>
    public partial class GoDBItem : UserControl, INotifyPropertyChanged
    {
        private bool isSelected;
        private string _name;

        public event PropertyChangedEventHandler PropertyChanged;

        public Action<GoDBItem> OnDelete;
        public Action<GoDBItem> OnSelect;

        public GoDBItem()
        {
            InitializeComponent();

            this.DataContext = this;
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                OnPropertyChanged("IsSelected");

                // OnSelect runs on every assignment, even when the value is unchanged, and only
                // after bindings have been notified.
                if (OnSelect != null)
                {
                    OnSelect(this);
                }
            }
        }

        public string GoName
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("GoName");
            }
        }

        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local so a subscriber leaving between the check and the
            // call cannot leave it null.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private void OnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (OnDelete != null)
            {
                OnDelete(this);
            }
        }

        /// <summary>
        /// No change notification is raised, so only a value set before the binding reads it is
        /// shown.
        /// </summary>
        public Visibility HideDelete{ get; set; }
    }
}
