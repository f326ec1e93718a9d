/*
 * Drives the database tab of the main window and the display of a chosen file. Two button handlers
 * each start a background worker. The worker copies the server name, user name and password from
 * the UI thread into CurrentSession, builds a connection string and calls DbTools.Connect, then
 * sends every UI change back through the dispatcher to show a check mark or error cross, a result
 * label and a message box. The test path uses a throwaway DbTools, while the connect path keeps
 * its DbTools in CurrentSession. A utility probes whether the ACE OLE DB provider can open a file,
 * and addFile builds the grid that shows the selected file's name, type and a remove button.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.ComponentModel;
using System.Data.OleDb;
using System.Net.Cache;
using DataTransfer;

namespace FileToOracle
{
    public partial class MainWindow : Window
    {
        #region Controls
        #region Connect Controls
        /// <summary>
        /// Clearing the Windows-authentication box re-enables the credential fields. The flag it
        /// sets decides, in both worker methods, whether the user name and password go into the
        /// connection string. The null checks let this run while the text box fields in
        /// CurrentSession are not yet assigned.
        /// </summary>
        private void ChkUseWindowsAuthentication_Unchecked(object sender, RoutedEventArgs e)
        {
            CurrentSession.UseWindowsAuthentication = false;
            if (CurrentSession.txtUsername != null)
            {
                CurrentSession.txtUsername.IsEnabled = true;
            }
            if (CurrentSession.txtPassword != null)
            {
                CurrentSession.txtPassword.IsEnabled = true;
            }
        }

        /// <summary>
        /// Checking the box disables the credential fields because the integrated-security string
        /// built later leaves out User Id and Password. Whatever is typed in the boxes stays there
        /// but is not used.
        /// </summary>
        private void ChkUseWindowsAuthentication_Checked(object sender, RoutedEventArgs e)
        {
            CurrentSession.UseWindowsAuthentication = true;
            if (CurrentSession.txtUsername != null)
            {
                CurrentSession.txtUsername.IsEnabled = false;
            }
            if (CurrentSession.txtPassword != null)
            {
                CurrentSession.txtPassword.IsEnabled = false;
            }
        }

        #region Database Tab

        /// <summary>
        /// Runs on the UI thread: it shows "Please Wait" and an animated ring image, then hands the
        /// actual test to ConnectionTestWorker_DoWork on a background thread so the window stays
        /// responsive while Connect runs. A new BackgroundWorker is made on each click and only
        /// DoWork is subscribed, so all result reporting happens inside DoWork itself.
        /// </summary>
        public void TestConnection_Click(object sender, RoutedEventArgs e)
        {
            CurrentSession.lblDataBaseCurrentAction.Content = "Please Wait";
            CurrentSession.imgDataBaseCurrentAction.Width = 23;
            CurrentSession.imgDataBaseCurrentAction.Height = 23;
            var animation3 = new BitmapImage();
            animation3.BeginInit();
            // The pack URI loads the GIF from the application's resources; WpfAnimatedGif is used
            // because a plain Image shows only the first frame of a GIF.
            animation3.UriSource = new Uri("pack://application:,,,/Resources/image-ring_8.gif");
            animation3.EndInit();
            WpfAnimatedGif.ImageBehavior.SetAnimatedSource(CurrentSession.imgDataBaseCurrentAction, animation3);
            CurrentSession.ConnectionTestWorker = new BackgroundWorker();
            CurrentSession.ConnectionTestWorker.DoWork += new DoWorkEventHandler(ConnectionTestWorker_DoWork);
            CurrentSession.ConnectionTestWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a worker thread, so every read or write of a WPF control goes through that
        /// control's Dispatcher.Invoke. The DbTools made here is local and is dropped when the
        /// method ends, so a successful test leaves no connection in CurrentSession.
        /// </summary>
        private void ConnectionTestWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            DbTools thisDBTools = new DbTools();

            // Dispatcher.Invoke is synchronous: the delegate has finished on the UI thread before
            // the next line runs, so strServerName, strUsername and strPassword hold the current
            // box contents when the connection string is built.
            CurrentSession.txtServerName.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                delegate()
                {
                    CurrentSession.strServerName = CurrentSession.txtServerName.Text;
                })
            );

            CurrentSession.txtUsername.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                delegate()
                {
                    CurrentSession.strUsername = CurrentSession.txtUsername.Text;
                })
            );

            CurrentSession.txtPassword.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                delegate()
                {
                    // A PasswordBox exposes its text only through Password, read here on the UI
                    // thread like the other two fields.
                    CurrentSession.strPassword = CurrentSession.txtPassword.Password;
                })
            );


            string DataSourceOracle = CurrentSession.strServerName;
            string OracleUsername = CurrentSession.strUsername;
            string OraclePassword = CurrentSession.strPassword;
            // Both limits are fixed strings placed straight into the connection string: a pool of
            // at most 600 connections and a timeout value of 5.
            string MaximumPoolSize = "600";
            string ConnectionTimeout = "5";

            // With server "DB1", user "user1" and password "pw1" this yields "Data Source=DB1;User
            // Id=user1;Password=pw1;Max Pool Size=600;Connection Timeout=5". An empty box gives an
            // empty value, such as "User Id=;".
            string OracleConnectionString = "Data Source=" + DataSourceOracle + ";" +
                                "User Id=" + OracleUsername + ";" +
                                "Password=" + OraclePassword + ";" +
                                "Max Pool Size=" + MaximumPoolSize + ";" +
                                "Connection Timeout=" + ConnectionTimeout;

            // Windows authentication replaces the whole string rather than editing it. For server
            // "DB1" the result is "Integrated Security=SSPI;Data Source=DB1;Max Pool
            // Size=600;Connection Timeout=5", with no user or password.
            if (CurrentSession.UseWindowsAuthentication)
            {
                OracleConnectionString = "Integrated Security=SSPI;" +
                                    "Data Source=" + DataSourceOracle + ";" +
                                    "Max Pool Size=" + MaximumPoolSize + ";" +
                                    "Connection Timeout=" + ConnectionTimeout;
            }

            // Connect is called synchronously on this worker thread. IsConnected and
            // ConnectionLastError, read below, are the only results this method takes from
            // DbTools.
            thisDBTools.ConnectionStr = OracleConnectionString;
            thisDBTools.Connect();

            if (thisDBTools.IsConnected)
            {
                // The check mark is built only when none is showing, so repeated successful tests
                // do not stack icons. It goes in row 1, column 2 of the status grid, the test row;
                // Connect_Click uses row 0 of the same grid. Any error cross from an earlier
                // failed test is removed first.
                CurrentSession.ConnectionStatusGrid.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        if (CurrentSession.ConnectionTestCheckMark == null)
                        {
                            CurrentSession.ConnectionStatusGrid.Children.Remove(CurrentSession.ConnectionTestErrorCross);
                            // CheckMarkTab is a resource dictionary of this window, and the
                            // "CheckMarkButton" entry gives the button its look. The as cast
                            // yields null rather than throwing if the entry is not a Style.
                            Style st = CheckMarkTab["CheckMarkButton"] as Style;
                            CurrentSession.ConnectionTestCheckMark = new CheckMarkButton();
                            CurrentSession.ConnectionTestCheckMark.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            CurrentSession.ConnectionTestCheckMark.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            CurrentSession.ConnectionTestCheckMark.Style = st;
                            CurrentSession.ConnectionTestCheckMark.Width = 15;
                            CurrentSession.ConnectionTestCheckMark.Height = 15;
                            CurrentSession.ConnectionTestCheckMark.IsEnabled = true;
                            CurrentSession.ConnectionTestCheckMark.Name = "checkMbCon";
                            Grid.SetRow(CurrentSession.ConnectionTestCheckMark, 1);
                            Grid.SetColumn(CurrentSession.ConnectionTestCheckMark, 2);
                            CurrentSession.ConnectionStatusGrid.Children.Add(CurrentSession.ConnectionTestCheckMark);
                        }
                        // The image carrying the spinner is taken out of the grid and replaced by
                        // a new empty Image at row 2, column 1, and CurrentSession is pointed at
                        // the new one. The Dispatcher.Invoke calls below therefore act on the new
                        // image.
                        CurrentSession.ConnectionStatusGrid.Children.Remove(CurrentSession.imgDataBaseCurrentAction);
                        CurrentSession.imgDataBaseCurrentAction = new Image();
                        CurrentSession.imgDataBaseCurrentAction.Width = 23;
                        CurrentSession.imgDataBaseCurrentAction.Height = 23;
                        CurrentSession.imgDataBaseCurrentAction.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        CurrentSession.ConnectionStatusGrid.Children.Add(CurrentSession.imgDataBaseCurrentAction);
                        Grid.SetRow(CurrentSession.imgDataBaseCurrentAction, 2);
                        Grid.SetColumn(CurrentSession.imgDataBaseCurrentAction, 1);
                        CurrentSession.lblDataBaseCurrentAction.Content = "";
                    })
                );
                CurrentSession.lblConnectionTestResult.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                       delegate()
                       {
                           CurrentSession.lblConnectionTestResult.Content = "Success";
                       }));
                CurrentSession.imgDataBaseCurrentAction.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        // Clearing the animated source on the freshly created image leaves it
                        // blank; the old animated image was already removed from the grid above.
                        WpfAnimatedGif.ImageBehavior.SetAnimatedSource
                                                    (CurrentSession.imgDataBaseCurrentAction, null);
                    }));
                CurrentSession.lblDataBaseCurrentAction.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                       delegate()
                       {
                           CurrentSession.lblDataBaseCurrentAction.Content = "";
                       }));
                // The message box is shown through the window's dispatcher with the window as
                // owner, so it is modal to the main window. Invoke blocks this worker until the
                // user closes it.
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        MessageBoxResult result = MessageBox.Show(this, "Connection Test Successful!", "Connection Test Result", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }));
            }
            else
            {
                // On failure the check mark is swapped for an error cross only when a check mark
                // is currently shown. The check mark field is then set to null so a later success
                // rebuilds it. When no check mark is showing, the status icons stay as they are.
                if (CurrentSession.ConnectionTestCheckMark != null)
                {
                    CurrentSession.ConnectionStatusGrid.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                        delegate()
                        {
                            CurrentSession.ConnectionStatusGrid.Children.Remove(CurrentSession.ConnectionTestCheckMark);
                            Style st = ErrorCrossTab["ErrorCrossButton"] as Style;
                            CurrentSession.ConnectionTestErrorCross = new ErrorCrossButton();
                            CurrentSession.ConnectionTestErrorCross.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            CurrentSession.ConnectionTestErrorCross.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            CurrentSession.ConnectionTestErrorCross.Style = st;
                            CurrentSession.ConnectionTestErrorCross.Width = 15;
                            CurrentSession.ConnectionTestErrorCross.Height = 15;
                            CurrentSession.ConnectionTestErrorCross.IsEnabled = true;
                            CurrentSession.ConnectionTestErrorCross.Name = "checkMbRes";
                            Grid.SetRow(CurrentSession.ConnectionTestErrorCross, 1);
                            Grid.SetColumn(CurrentSession.ConnectionTestErrorCross, 2);
                            CurrentSession.ConnectionStatusGrid.Children.Add(CurrentSession.ConnectionTestErrorCross);
                            CurrentSession.ConnectionTestCheckMark = null;
                        })
                    );
                }
                // Unlike the success path, the spinner image is not replaced here; its animated
                // source is cleared in place.
                CurrentSession.imgDataBaseCurrentAction.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        WpfAnimatedGif.ImageBehavior.SetAnimatedSource
                                                    (CurrentSession.imgDataBaseCurrentAction, null);
                    }));
                CurrentSession.lblDataBaseCurrentAction.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                   delegate()
                   {
                       CurrentSession.lblDataBaseCurrentAction.Content = "";
                   }));
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        // The text of ConnectionLastError from DbTools becomes the message, shown
                        // with the error icon.
                        MessageBoxResult result = MessageBox.Show(this, thisDBTools.ConnectionLastError, "Connection Test Result", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }));
                CurrentSession.lblConnectionTestResult.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                   delegate()
                   {
                       CurrentSession.lblConnectionTestResult.Content = "Failure";
                   }));
            }

        }

        /// <summary>
        /// Same UI setup as TestConnection_Click, but the work goes to ConnectionWorker_DoWork,
        /// which keeps the connection. Each click makes a new worker and stores it in
        /// CurrentSession.ConnectionWorker, replacing the previous reference.
        /// </summary>
        public void Connect_Click(object sender, RoutedEventArgs e)
        {
            CurrentSession.lblDataBaseCurrentAction.Content = "Please Wait";
            CurrentSession.imgDataBaseCurrentAction.Width = 23;
            CurrentSession.imgDataBaseCurrentAction.Height = 23;
            var animation3 = new BitmapImage();
            animation3.BeginInit();
            animation3.UriSource = new Uri("pack://application:,,,/Resources/image-ring_8.gif");
            animation3.EndInit();
            WpfAnimatedGif.ImageBehavior.SetAnimatedSource(CurrentSession.imgDataBaseCurrentAction, animation3);
            CurrentSession.ConnectionWorker = new BackgroundWorker();
            CurrentSession.ConnectionWorker.DoWork += new DoWorkEventHandler(ConnectionWorker_DoWork);
            CurrentSession.ConnectionWorker.RunWorkerAsync();
        }
   
        private void ConnectionWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Stored in CurrentSession rather than in a local, so the DbTools outlives this method
            // and code reading CurrentSession.thisDBTools sees it. Each Connect click replaces it,
            // even when the new attempt fails.
            CurrentSession.thisDBTools = new DbTools();

            // The same synchronous copy of the three fields from the UI thread as in the test
            // worker, done again so the connection uses what the boxes hold at this click.
            CurrentSession.txtServerName.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                delegate()
                {
                    CurrentSession.strServerName = CurrentSession.txtServerName.Text;
                })
            );

            CurrentSession.txtUsername.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                delegate()
                {
                    CurrentSession.strUsername = CurrentSession.txtUsername.Text;
                })
            );

            CurrentSession.txtPassword.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                delegate()
                {
                    CurrentSession.strPassword = CurrentSession.txtPassword.Password;
                })
            );


        string DataSourceOracle = CurrentSession.strServerName;
        string OracleUsername = CurrentSession.strUsername;
        string OraclePassword = CurrentSession.strPassword;
        string MaximumPoolSize = "600";
        string ConnectionTimeout = "5";

        // Built exactly as in ConnectionTestWorker_DoWork: the same 600 pool limit and timeout of
        // 5, and the same full replacement when Windows authentication is checked.
        string OracleConnectionString = "Data Source=" + DataSourceOracle + ";" +
                            "User Id=" + OracleUsername + ";" +
                            "Password=" + OraclePassword + ";" +
                            "Max Pool Size=" + MaximumPoolSize + ";" +
                            "Connection Timeout=" + ConnectionTimeout;

        if (CurrentSession.UseWindowsAuthentication)
        {
            OracleConnectionString = "Integrated Security=SSPI;" +
                                "Data Source=" + DataSourceOracle + ";" +
                                "Max Pool Size=" + MaximumPoolSize + ";" +
                                "Connection Timeout=" + ConnectionTimeout;
        }

        CurrentSession.thisDBTools.ConnectionStr = OracleConnectionString;
        CurrentSession.thisDBTools.Connect();

            if (CurrentSession.thisDBTools.IsConnected)
            {
                // The connected state uses its own pair of icons, ConnectionStatusCheckMark and
                // ConnectionStatusErrorCross, placed in row 0, column 2. This lets the test result
                // in row 1 and the connection status differ. The status label is set to
                // "Connected" inside the same UI-thread call.
                CurrentSession.ConnectionStatusGrid.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        if (CurrentSession.ConnectionStatusCheckMark == null)
                        {
                            CurrentSession.ConnectionStatusGrid.Children.Remove(CurrentSession.ConnectionStatusErrorCross);
                            Style st = CheckMarkTab["CheckMarkButton"] as Style;
                            CurrentSession.ConnectionStatusCheckMark = new CheckMarkButton();
                            CurrentSession.ConnectionStatusCheckMark.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            CurrentSession.ConnectionStatusCheckMark.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            CurrentSession.ConnectionStatusCheckMark.Style = st;
                            CurrentSession.ConnectionStatusCheckMark.Width = 15;
                            CurrentSession.ConnectionStatusCheckMark.Height = 15;
                            CurrentSession.ConnectionStatusCheckMark.IsEnabled = true;
                            CurrentSession.ConnectionStatusCheckMark.Name = "checkMbCon";
                            Grid.SetRow(CurrentSession.ConnectionStatusCheckMark, 0);
                            Grid.SetColumn(CurrentSession.ConnectionStatusCheckMark, 2);
                            CurrentSession.ConnectionStatusGrid.Children.Add(CurrentSession.ConnectionStatusCheckMark);
                        }
                        CurrentSession.lblConnectionStatusResult.Content = "Connected";
                    })
                );
                // On success there is no message box; the check mark and "Connected" label are the
                // feedback, and the spinner and "Please Wait" text are cleared.
                CurrentSession.imgDataBaseCurrentAction.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        WpfAnimatedGif.ImageBehavior.SetAnimatedSource
                                                    (CurrentSession.imgDataBaseCurrentAction, null);
                    }));
                CurrentSession.lblDataBaseCurrentAction.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                   delegate()
                   {
                       CurrentSession.lblDataBaseCurrentAction.Content = "";
                   }));
            }
            else
            {
                // As in the test worker, the error cross replaces the check mark only when one is
                // showing. The field is reset to null so the next success adds a check mark again.
                if (CurrentSession.ConnectionStatusCheckMark != null)
                {
                    CurrentSession.ConnectionStatusGrid.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                        delegate()
                        {
                            CurrentSession.ConnectionStatusGrid.Children.Remove(CurrentSession.ConnectionStatusCheckMark);
                            Style st = ErrorCrossTab["ErrorCrossButton"] as Style;
                            CurrentSession.ConnectionStatusErrorCross = new ErrorCrossButton();
                            CurrentSession.ConnectionStatusErrorCross.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            CurrentSession.ConnectionStatusErrorCross.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            CurrentSession.ConnectionStatusErrorCross.Style = st;
                            CurrentSession.ConnectionStatusErrorCross.Width = 15;
                            CurrentSession.ConnectionStatusErrorCross.Height = 15;
                            CurrentSession.ConnectionStatusErrorCross.IsEnabled = true;
                            CurrentSession.ConnectionStatusErrorCross.Name = "checkMbRes";
                            Grid.SetRow(CurrentSession.ConnectionStatusErrorCross, 0);
                            Grid.SetColumn(CurrentSession.ConnectionStatusErrorCross, 2);
                            CurrentSession.ConnectionStatusGrid.Children.Add(CurrentSession.ConnectionStatusErrorCross);
                            CurrentSession.ConnectionStatusCheckMark = null;
                        })
                    );
                }
                CurrentSession.imgDataBaseCurrentAction.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        WpfAnimatedGif.ImageBehavior.SetAnimatedSource
                                                    (CurrentSession.imgDataBaseCurrentAction, null);
                    }));
                CurrentSession.lblDataBaseCurrentAction.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                   delegate()
                   {
                       CurrentSession.lblDataBaseCurrentAction.Content = "";
                   }));
                // The failure dialog uses the same caption as the test dialog and shows the error
                // text held by the DbTools in CurrentSession.
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        MessageBoxResult result = MessageBox.Show(this, CurrentSession.thisDBTools.ConnectionLastError, "Connection Test Result", MessageBoxButton.OK, MessageBoxImage.Hand);
                    })); 
                CurrentSession.lblConnectionStatusResult.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                   delegate()
                   {
                       CurrentSession.lblConnectionStatusResult.Content = "Not Connected";
                   }));
            }
            
        }
        #endregion

        #endregion
        #endregion

        #region Utilities

        /// <summary>
        /// Never returns false. A ".txt" path returns true at once without any probe. Any other
        /// path returns true only if an OLE DB connection to it opens, and every failure is
        /// rethrown as a new Exception. Callers therefore act on the exception, not on the return
        /// value.
        /// </summary>
        public bool IsMicrosoftAccessInstalled(string filePath)
        {
            // Path.GetExtension keeps the dot, so "data.TXT" gives ".TXT", which matches ".txt"
            // once both sides are trimmed and upper-cased. A path with no extension gives "" and
            // goes on to the probe.
            string ext = Path.GetExtension(filePath);
            string[] txtExts = { ".txt" };
            foreach (string extension in txtExts)
            {
                if (ext.Trim().ToUpper() == extension.Trim().ToUpper())
                {
                    return true;
                }
            }

            // Opens the file through the ACE 12.0 provider as an Excel 12.0 workbook. HDR=No
            // treats the first row as data, and IMEX=1 reads mixed-type columns as text. The file
            // path is inserted between "Data Source=" and " ;".
            string cs2007 = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0} ; Extended Properties=\"Excel 12.0;HDR=No;IMEX=1;ImportedMixedTypes=Text;\"",
                                filePath);

            try
            {
                // The using block disposes the connection even if Open throws. The connection is
                // only opened and closed, to show the provider can read this file.
                using (OleDbConnection tmpconn = new OleDbConnection(cs2007))
                {
                    tmpconn.Open();
                    tmpconn.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                // A message containing "not registered" gets the runtime download hint appended;
                // any other message is rethrown with the same text. Both paths throw a plain
                // Exception built from the message, so the original exception type is not passed
                // on.
                if (ex.Message.IndexOf("not registered") > -1)
                {

                    throw new Exception(ex.Message + "\nPlease download Microsoft Access 2013 Runtime and try again.");
                }
                else
                {
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// Shows the exception's message under a fixed heading, owned by this window and with the
        /// error icon. It neither logs nor rethrows.
        /// </summary>
        public void DBConnectionFailureAnnouncement(Exception databaseConnectionException)
        {
            MessageBox.Show(this, "The selected database cannot be used:\n" + databaseConnectionException.Message, "Database Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        #endregion

        #region File Details Controls

        /// <summary>
        /// Builds the file panel inside DragDropGrid for one file path and marks the session as
        /// holding an open file. AllowDrop is switched off first, so no further file can be dropped
        /// onto the grid while this panel is shown.
        /// </summary>
        private void addFile(string thisFile)
        {
            CurrentSession.DragDropGrid.Background = null;
            CurrentSession.DragDropGrid.AllowDrop = false;
            CurrentSession.txtFilePath.Text = thisFile;
            //File Grid
            CurrentSession.thisFileGrid = new Grid();
            // The outer grid has one implicit row and three columns. The first is 55 pixels for
            // the 50-pixel icon, the second is a star column that takes the remaining width for
            // the details, and the third is 20 pixels for the 15-pixel remove button.
            CurrentSession.thisFileGrid.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            CurrentSession.thisFileGrid.VerticalAlignment = System.Windows.VerticalAlignment.Center;

            //File Grid Columns
            ColumnDefinition col11 = new ColumnDefinition();
            ColumnDefinition col12 = new ColumnDefinition();
            ColumnDefinition col13 = new ColumnDefinition();

            col11.Width = new GridLength(55, GridUnitType.Pixel);
            col12.Width = new GridLength(1, GridUnitType.Star);
            col13.Width = new GridLength(20, GridUnitType.Pixel);

            CurrentSession.thisFileGrid.ColumnDefinitions.Add(col11);
            CurrentSession.thisFileGrid.ColumnDefinitions.Add(col12);
            CurrentSession.thisFileGrid.ColumnDefinitions.Add(col13);

            //Image
            Image thisImg = new Image();
            // The icon is a static resource image; unlike the status spinner it is not animated.
            thisImg.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/file.gif"));
            thisImg.Width = 50;
            thisImg.Height = 50;
            CurrentSession.thisFileGrid.Children.Add(thisImg);
            Grid.SetRow(thisImg, 0);
            Grid.SetColumn(thisImg, 0);

            //File Details Grid
            CurrentSession.thisFileDetailsGrid = new Grid();
            // The details grid has an 80-pixel label column beside a star value column, and two
            // 25-pixel rows for name and type. It sits in column 1 of the outer grid.
            CurrentSession.thisFileDetailsGrid.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            CurrentSession.thisFileDetailsGrid.VerticalAlignment = System.Windows.VerticalAlignment.Center;

            //File Details Grid Columns
            ColumnDefinition col21 = new ColumnDefinition();
            col21.Width = new GridLength(80, GridUnitType.Pixel);
            ColumnDefinition col22 = new ColumnDefinition();
            col22.Width = new GridLength(1, GridUnitType.Star);
            CurrentSession.thisFileDetailsGrid.ColumnDefinitions.Add(col21);
            CurrentSession.thisFileDetailsGrid.ColumnDefinitions.Add(col22);

            //File Details Grid Rows
            RowDefinition row21 = new RowDefinition();
            row21.Height = new GridLength(25, GridUnitType.Pixel);
            RowDefinition row22 = new RowDefinition();
            row22.Height = new GridLength(25, GridUnitType.Pixel);
            CurrentSession.thisFileDetailsGrid.RowDefinitions.Add(row21);
            CurrentSession.thisFileDetailsGrid.RowDefinitions.Add(row22);

            //Row1
            Label lblFileName = new Label();
            lblFileName.Content = "File Name:";
            lblFileName.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            Grid.SetRow(lblFileName, 0);
            Grid.SetColumn(lblFileName, 0);

            CurrentSession.thisFileDetailsGrid.Children.Add(lblFileName);

            // The name box is read-only but keeps a visible caret. It shows only the file name, so
            // "C:\in\report.xlsx" gives "report.xlsx".
            CurrentSession.txtFileNameValue = new TextBox();
            CurrentSession.txtFileNameValue.Text = Path.GetFileName(thisFile);
            CurrentSession.txtFileNameValue.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            CurrentSession.txtFileNameValue.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            CurrentSession.txtFileNameValue.IsReadOnly = true;
            CurrentSession.txtFileNameValue.MinWidth = 150;
            CurrentSession.txtFileNameValue.IsReadOnlyCaretVisible = true;
            CurrentSession.txtFileNameValue.Height = 22;
            CurrentSession.txtFileNameValue.Margin = new Thickness(0, 0, 10, 0);
            // The mouse enter and leave handlers are attached to this box. The popup built next
            // holds the same file name, is anchored above the file icon and starts closed.
            CurrentSession.txtFileNameValue.MouseEnter += new MouseEventHandler(txtFileNameValue_MouseEnter);
            CurrentSession.txtFileNameValue.MouseLeave += new MouseEventHandler(txtFileNameValue_MouseLeave);
            CurrentSession.thisPopUp = new System.Windows.Controls.Primitives.Popup();
            var converter = new System.Windows.Media.BrushConverter();
            // The hex colour is converted once and frozen, which makes the brush read-only and
            // usable from any thread.
            var brush = (Brush)converter.ConvertFromString("#fcfdff");
            brush.Freeze();
            CurrentSession.thisPopUp.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
            CurrentSession.thisPopUp.PlacementTarget = thisImg;
            CurrentSession.thisPopUp.IsOpen = false;
            CurrentSession.thisTxtBlockFileName = new TextBlock();
            CurrentSession.thisTxtBlockFileName.Text = Path.GetFileName(thisFile);
            CurrentSession.thisTxtBlockFileName.Background = brush;
            CurrentSession.thisPopUp.Child = CurrentSession.thisTxtBlockFileName;

            Grid.SetRow(CurrentSession.txtFileNameValue, 0);
            Grid.SetColumn(CurrentSession.txtFileNameValue, 1);
            CurrentSession.thisFileDetailsGrid.Children.Add(CurrentSession.txtFileNameValue);

            //Row2
            Label lblFileType = new Label();
            lblFileType.Content = "File Type:";
            lblFileType.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            Grid.SetRow(lblFileType, 1);
            Grid.SetColumn(lblFileType, 0);

            CurrentSession.thisFileDetailsGrid.Children.Add(lblFileType);

            CurrentSession.lblFileTypeValue = new Label();
            // Path.GetExtension includes the dot, so "report.xlsx" shows ".xlsx"; a file without
            // an extension shows an empty label.
            CurrentSession.lblFileTypeValue.Content = Path.GetExtension(thisFile);
            CurrentSession.lblFileTypeValue.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            Grid.SetRow(CurrentSession.lblFileTypeValue, 1);
            Grid.SetColumn(CurrentSession.lblFileTypeValue, 1);

            CurrentSession.thisFileDetailsGrid.Children.Add(CurrentSession.lblFileTypeValue);

            Grid.SetColumn(CurrentSession.thisFileDetailsGrid, 1);
            CurrentSession.thisFileGrid.Children.Add(CurrentSession.thisFileDetailsGrid);

            //Cross button
            Style st = CloseTabGrey["CrossButtonGrey"] as Style;
            // The grey cross takes its style from the CloseTabGrey resources and sits in column 2.
            // Its click goes to RemoveFile_Click.
            CrossButtonGrey thisCCB = new CrossButtonGrey();
            thisCCB.Style = st;
            thisCCB.Width = 15;
            thisCCB.Height = 15;
            thisCCB.IsEnabled = true;
            thisCCB.Name = "crossCntrl";
            thisCCB.Click += new RoutedEventHandler(RemoveFile_Click);
            CurrentSession.thisFileGrid.Children.Add(thisCCB);
            Grid.SetRow(thisCCB, 0);
            Grid.SetColumn(thisCCB, 2);

            // The finished panel is added to DragDropGrid last, after all its children are in
            // place, and IsFileOpen is set only after that.
            CurrentSession.DragDropGrid.Children.Add(CurrentSession.thisFileGrid);

            CurrentSession.IsFileOpen = true;
        }
        #endregion
    }
}
