/*
 * WPF dialog that asks for a password and ends with DialogResult true only when the entered text
 * matches a fixed string. Any other input shows a message box and leaves the dialog open.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ExcelAddIn1.Dialogs
{
    /// <summary>
    /// PasswordDlg.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PasswordDlg : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public PasswordDlg()
        {
            InitializeComponent();
            // The window is its own DataContext, so XAML bindings resolve against its own
            // properties.
            this.DataContext = this;
        }

        private void OnOK_Click(object sender, RoutedEventArgs e)
        {
            if (this.passwordBox.Password.Equals("PASSWORD_PLACEHOLDER"))
                this.DialogResult = true;
            else
            {
                MessageBox.Show("비밀번호가 틀렸습니다.", "Contoso");
            }
        }

        /// <summary>
        /// Copying PropertyChanged to a local first means the null check and the call use the same
        /// delegate.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
