/*
 * Shows the installed version and, on a background worker, looks for a remote update description
 * for this application. If one exists and is newer, it fills in the version and description and
 * enables the update controls. The window also serves as the IAutoUpdater host, supplying the
 * name, ID, assembly, icon and update location that the updater reads. Every failed check ends in
 * the same "no update information" display.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using AutoUpdater;

namespace FileToOracle
{
    /// <summary>
    /// ABOUT CLASS
    /// </summary>
    public partial class AboutWindow : Window, IAutoUpdater
    {
        #region PRIVATE VARIABLES
        private AutoUpdater.AutoUpdater thisUpdater = null;
        private BackgroundWorker bgWorker;
        #endregion

        #region CONSTRUCTOR
        public AboutWindow()
        {
            InitializeComponent();

            lbl_appVersion.Content = "Installed Version: " + ApplicationAssembly.GetName().Version;

            #region update
            // Both update controls stay disabled until the background check finds a newer version,
            // so DoUpdate cannot be reached while thisUpdater is still null.
            btn_update.IsEnabled = false;
            opt_update.IsEnabled = false;

            // Assumes the window was shown with an Owner set.
            Closing += (object sender, CancelEventArgs args) =>
            {
                Owner.Activate();
            };

            try
            {
                bgWorker = new BackgroundWorker();
                bgWorker.DoWork += bgWorker_DoWork;
                bgWorker.RunWorkerCompleted += bgWorker_RunWorkerCompleted;

                if (!bgWorker.IsBusy)
                    bgWorker.RunWorkerAsync();
            }
            catch (Exception)
            {
                // Catches failures to create or start the worker; a failure inside the check
                // itself is handled in bgWorker_DoWork.
                ConfigureToNoUpdateInformationIsAvailable();
            }
            #endregion
        }

        /// <summary>
        /// Runs on a worker thread, so every control change is marshalled through
        /// Dispatcher.Invoke.
        /// </summary>
        void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.thisUpdater = new AutoUpdater.AutoUpdater(this);

                AutoUpdaterXml res = null;

                if (AutoUpdaterXml.ExistsOnServer(this.UpdateXmlLocation))
                {
                    // ApplicationID is passed so the parser can pick this application's entry.
                    res = AutoUpdaterXml.Parse(this.UpdateXmlLocation, this.ApplicationID);
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        lbl_appUpdateVersion.Content = "Update Available Version: " + res.Version;
                        txt_description.AppendText(res.Description);
                        // Only a strictly newer remote version enables updating. An equal or older
                        // one still shows its version and description.
                        if (res.IsNewerThan(ApplicationAssembly.GetName().Version))
                        {
                            btn_update.IsEnabled = true;
                            opt_update.IsEnabled = true;
                        }
                    }));
                }
                else
                {
                    ConfigureToNoUpdateInformationIsAvailable();
                }

            }
            catch (Exception)
            {
                // Any exception during creation, lookup or parsing falls back to the placeholder
                // text.
                ConfigureToNoUpdateInformationIsAvailable();
            }
        }

        void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after DoWork in every case, so the loading indicator hides whether the check
            // succeeded or failed.
            mdn_loading.Visibility = Visibility.Hidden;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Depends on thisUpdater having been created by bgWorker_DoWork.
            this.thisUpdater.DoUpdate(this);
        }

        /// <summary>
        /// Uses Dispatcher.Invoke so it can be called from both the worker thread and the UI
        /// thread.
        /// </summary>
        public void ConfigureToNoUpdateInformationIsAvailable()
        {
            this.Dispatcher.Invoke(new Action(delegate
            {
                // Selecting everything first means the next assignment replaces the whole
                // description rather than appending to it.
                txt_description.SelectAll();
                lbl_appUpdateVersion.Content = "Update Available Version: --";
                txt_description.Selection.Text = "No description available.";
            }));
        }

        public string ApplicationName
        {
            get { return "File to Oracle"; }
        }

        /// <summary>
        /// Identifies the entry read from the update XML. It matches ApplicationName here.
        /// </summary>
        public string ApplicationID
        {
            get { return "File to Oracle"; }
        }

        public Assembly ApplicationAssembly
        {
            get { return Assembly.GetExecutingAssembly(); }
        }

        public ImageSource ApplicationIcon
        {
            get { return Icon; }
        }

        public Uri UpdateXmlLocation
        {
            get { return new Uri("http://apps.example/file_to_oracle/update.xml"); }
        }

        public System.Windows.Window Context
        {
            get { return this; }
        }
        #endregion

        #region Events
        private void opt_close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
            
        /// <summary>
        /// Same action as Button_Click. It relies on the same condition that thisUpdater exists.
        /// </summary>
        private void opt_update_Click(object sender, RoutedEventArgs e)
        {
            this.thisUpdater.DoUpdate(this);
        }
        #endregion
    }
}
