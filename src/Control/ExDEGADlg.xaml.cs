/*
 * Start dialog for the add-in that either launches report processing or downloads and installs a
 * newer build. Start runs the add-in's start routine on a BackgroundWorker, sends status text and
 * the close back through the dispatcher, and restores the buttons only if that work throws. Update
 * downloads a version file and a zip into a folder under roaming AppData, extracts it and runs the
 * bundled setup.exe hidden. It waits for setup and the VSTO installer, then cleans up. Holding the
 * right mouse button for five seconds opens a password prompt that leads to the same update path
 * for a test build.
 */
using ExcelAddIn1.Dialogs;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Principal;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using Button = System.Windows.Controls.Button;
using Timer = System.Timers.Timer;

namespace ExcelAddIn1.Control
{
    public partial class ExDEGADlg : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the delegate to a local first, so a handler removed on another thread between the
        /// null check and the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// One-shot five-second timer, armed by a right-button press and disarmed on release, so it
        /// fires only if the button is held the whole time.
        /// </summary>
        Timer hiddenTimer;
        /// <summary>
        /// Shared with the update worker: each entry point sets it before starting OnExDEGAUpdate,
        /// which reads it to pick the package name and the failure message.
        /// </summary>
        bool testVersionUpdate = false;

        public ExDEGADlg()
        {
            InitializeComponent();
            // The XAML binds to this window's own properties, which is why their setters raise
            // PropertyChanged.
            this.DataContext = this;
            try
            {
                this.Version = "Version " + Globals.ExDEGAAddIn.Version;
                this.Info = "This Excel file is the Lordalor's report.";
                
                this.IsStartEnabled = true;
                this.IsUpdateEnabled = ExDEGAUpdater.UpdateCheck(Globals.ExDEGAAddIn.Version);

                hiddenTimer = new Timer();
                hiddenTimer.Interval = 5000;
                hiddenTimer.Enabled = false;
                hiddenTimer.Elapsed += new ElapsedEventHandler(loopTimerEvent);
                hiddenTimer.AutoReset = false;
            }
            catch (Exception e)
            {
                // A failure here is shown and swallowed, so the window still opens.
                MessageBox.Show(e.ToString(), "ExSCEA");
            }
        }

        private void loopTimerEvent(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread-pool thread, so the password dialog and message box
            // are created through the dispatcher.
            this.Dispatcher.Invoke(() =>
            {
                try
                {
                    var pass_dlg = new PasswordDlg();
                    pass_dlg.Owner = this;
                    if (pass_dlg.ShowDialog() == true)
                    {
                        MessageBoxResult result = MessageBox.Show(this, "테스트 버전(" + ExDEGAUpdater.New + "-T)을 설치를 진행합니다.", "ExSCEA", MessageBoxButton.YesNo);

                        if (result == MessageBoxResult.Yes)
                        {
                            testVersionUpdate = true;
                            BackgroundWorker bgWorker = new BackgroundWorker();

                            bgWorker.DoWork += new DoWorkEventHandler(OnExDEGAUpdate);

                            bgWorker.RunWorkerAsync();

                        }
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.ToString());
                }
            });
        }

        bool isStartEnabled;
        bool isUpdateEnabled;

        public bool IsStartEnabled
        {
            get { return isStartEnabled; }
            set
            {
                isStartEnabled = value;
                this.OnPropertyChanged("IsStartEnabled");
            }
        }

        public bool IsUpdateEnabled
        {
            get { return isUpdateEnabled; }
            set
            {
                isUpdateEnabled = value;
                this.OnPropertyChanged("IsUpdateEnabled");
            }
        }

        string version;

        public string Version
        {
            get { return version; }
            set 
            { 
                version = value;
                this.OnPropertyChanged("Version");
            }
        }

        public string Info { get; set; }

        string desc;
        public string Description
        {
            get { return desc; }
            set
            {
                desc = value;
                this.OnPropertyChanged("Description");
            }
        }

        private void OnStart_Click(object sender, RoutedEventArgs e)
        {
            // Both buttons stay disabled while the worker runs, so neither path can start twice;
            // only a failed start re-enables them.
            IsStartEnabled = false;
            IsUpdateEnabled = false;

            BackgroundWorker bgWorker = new BackgroundWorker();

            bgWorker.DoWork += new DoWorkEventHandler(OnExDEGAStart);
            bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnExDEGAStartCompleted);

            bgWorker.RunWorkerAsync();

        }

        private void OnExDEGAStartCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker raises this on the thread that started it, here the UI thread. On
            // success nothing is done because the worker has already closed the dialog; on failure
            // the status is cleared and both buttons are restored as in the constructor.
            if (e.Error != null)
            {
                MessageBox.Show(this, e.Error.ToString(), "ExSCEA");
                this.Description = null;
                IsStartEnabled = true;
                IsUpdateEnabled = ExDEGAUpdater.UpdateCheck(Globals.ExDEGAAddIn.Version);
            }
        }

        private void OnExDEGAStart(object sender, DoWorkEventArgs e)
        {
            // This runs on the worker thread, so the status text is set through the dispatcher;
            // IsLUVCheck only picks between the two messages.
            this.Dispatcher.Invoke(() =>
            {
                if(Globals.ExDEGAAddIn.OpenReportInfo.IsLUVCheck())
                {
                    this.Description = "Reading...";
                }
                else
                {
                    this.Description = "Updating...";
                }
            });

            // The long-running call stays off the UI thread. If it throws, the close below is
            // skipped and the exception reaches OnExDEGAStartCompleted as e.Error.
            Globals.ExDEGAAddIn.OnExDEGAStart();

            this.Dispatcher.Invoke(() =>
            {
                this.DialogResult = true;
                this.Close();
            });
            
        }

        private void OnUpdateCheck_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show(this, "There is a new version (" + ExDEGAUpdater.New+"). Please update.", "ExSCEA", MessageBoxButton.YesNo);


            if (result == MessageBoxResult.Yes)
            {
                testVersionUpdate = false;
                BackgroundWorker bgWorker = new BackgroundWorker();

                bgWorker.DoWork += new DoWorkEventHandler(OnExDEGAUpdate);

                bgWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Set at the start of OnExDEGAUpdate and used as the prefix by each Remove and Run helper.
        /// It ends in a backslash, so file names are appended directly.
        /// </summary>
        string directoryPath = null;

        private void OnExDEGAUpdate(object sender, DoWorkEventArgs e)
        {
            try
            {
                directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\lordalor\\ExSCEA\\";
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                // Leftovers from an earlier run are deleted before extraction because
                // ZipFile.ExtractToDirectory throws when a target file already exists.
                RemoveApplicationFiles();

                RemoveSetupFile();

                // Creates this key chain under the current user's hive if it is absent, and sets
                // the http value for the www host of the download domain to 2 before any download.
                using (RegistryKey domains = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\Domains"))
                using (RegistryKey domain = domains.CreateSubKey("genereport.example"))
                using (RegistryKey regKey = domain.CreateSubKey("www"))
                {
                    regKey.SetValue("http", 2);
                }

                SetupFileDownload(directoryPath, this.testVersionUpdate);

                string zipPath = "data.zip";
                // Extracts next to the downloads, where RunSetupFile looks for setup.exe.
                ZipFile.ExtractToDirectory(directoryPath + zipPath, directoryPath);

                RemoveDownloadFile();

                RunSetupFile(this.testVersionUpdate);

            }
            catch (WebException ex)
            {
                // WebClient download errors land here. For a test build the message says no test
                // version exists; otherwise it reports a general update failure.
                this.Dispatcher.Invoke(() =>
                {
                    if (testVersionUpdate)
                    {
                        MessageBox.Show(this, "테스트 버전이 없습니다.", "Lordalor");
                    }
                    else
                    {
                        MessageBox.Show(this, "Update failed. Please contact Lordalor.", "Lordalor");
                    }
                });
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(() =>
                {
                    MessageBox.Show(this, ex.ToString());
                });
            }
        }

        private void SetupFileDownload(string path, bool test_version)
        {
            using (WebClient wc = new WebClient())
            {
                // The version file is fetched first because its text, used verbatim, forms the
                // package file name, with -T appended for a test build.
                wc.DownloadFile("http://www.genereport.example/files/img/ExSCEA/version.info", path + "version.info");
                
                string ver = File.ReadAllText(path + "version.info");

                if(test_version)
                    wc.DownloadFile("http://www.genereport.example/files/img/ExSCEA/ExSCEA%20"+ver + "-T.zip", path + "data.zip");
                else
                    wc.DownloadFile("http://www.genereport.example/files/img/ExSCEA/ExSCEA%20"+ver+ ".zip", path + "data.zip");
            }
        }

        private void RunSetupFile(bool test_vertion)
        {
            // This is called from the update worker, so waiting on setup below does not block the
            // UI thread.
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = directoryPath + "setup.exe";
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            psi.CreateNoWindow = true;

            using (Process proc = Process.Start(psi))
            {
                proc.WaitForExit();

                // VSTO installer는 별도의 프로세스로 돌아가기 때문에 아래의 코드가 필요하다.
                Process[] p = Process.GetProcessesByName("VSTOInstaller");
                // Only the first process with that name is waited on, and the wait is skipped if
                // none is running.
                if (p.Length > 0)
                {
                    p[0].WaitForExit();
                }

                this.Dispatcher.Invoke(() =>
                {
                    string current_version = Globals.ExDEGAAddIn.Version;

                    // A test install is always reported as complete. Otherwise completion means
                    // the add-in's Version now equals the advertised new version, and any mismatch
                    // is reported as cancelled.
                    if (test_vertion || ExDEGAUpdater.New.Equals(current_version))
                    {
                        IsUpdateEnabled = false;
                        MessageBoxResult result = MessageBox.Show("Update complete. Please restart excel.", "Lordalor", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (result == MessageBoxResult.Yes)
                        {
                            this.Close();
                            Globals.ExDEGAAddIn.Application.Quit();
                        }
                    }
                    else
                    {
                        MessageBox.Show("Update was cancelled.", "Lordalor", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                });

                // Dispatcher.Invoke is synchronous, so the installer files are deleted only after
                // the user has answered the message box.
                RemoveApplicationFiles();

                RemoveSetupFile();

                int ExitCode = proc.ExitCode;
            }

        }

        /// <summary>
        /// File.Delete does not throw for a missing file, so these delete helpers also work on a
        /// first run with nothing left behind.
        /// </summary>
        private void RemoveDownloadFile()
        {
            File.Delete(directoryPath + "version.info");
            File.Delete(directoryPath + "data.zip");
        }

        private void RemoveSetupFile()
        {
            File.Delete(directoryPath + "setup.exe");
            File.Delete(directoryPath + "ExSCEA.vsto");
        }

        private void RemoveApplicationFiles()
        {
            DirectoryInfo DI = new DirectoryInfo(directoryPath + "Application Files");

            // Nothing is done when the folder is absent. Otherwise files go first, then each
            // subdirectory recursively, so the final non-recursive delete finds the folder empty.
            if (!DI.Exists) return;

            foreach (FileInfo File in DI.GetFiles())
            {
                File.Delete();
            }

            foreach (DirectoryInfo di in DI.GetDirectories())
            {
                di.Delete(true);
            }

            Directory.Delete(directoryPath + "Application Files");
        }

        private void OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Press arms the timer and release disarms it, so only a hold of at least five seconds
            // reaches loopTimerEvent.
            hiddenTimer.Enabled = true;
        }

        private void OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            hiddenTimer.Enabled = false;
        }
    }
}
