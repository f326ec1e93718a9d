/*
 * Manages the main window's data-transfer panel: picking a target schema, checking it, and
 * starting or stopping a transfer. The schema combo box refills itself from the server's user list
 * when it is clicked or typed into. When it loses focus, a background worker checks the chosen
 * name and shows the result as a check mark or error cross plus a "Connected" or "Failure" label.
 * The play handler later requires that label to read "Connected", so a check must pass before a
 * run can start. Setup state lives on CurrentSession, which is assigned to ExecutingSession when a
 * run begins; the stop button sets an abort flag only on ExecutingSession.
 */
using System.Windows;

namespace FileToOracle {
    
    
    public partial class MainWindow : System.Windows.Window {
        
        /// <summary>
        /// Runs before the combo box handles each key press, so the user query is sent to the
        /// server on every keystroke. The checks go in order: a null tool object, then a dropped
        /// connection, and only then the query. This avoids calling RunQuery on a missing or dead
        /// connection.
        /// </summary>
        private void CmbDataBasesAvail_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if ((this.CurrentSession.thisDBTools == null)) {
                // The handler already runs on the UI thread, so Invoke runs the message box at
                // once. The window is the owner, which makes the box modal to it.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            MessageBox.Show(this, "No connection to Database Engine has been established", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        })));
            }
            else {
                if ((this.CurrentSession.thisDBTools.CheckIsConnected() != true)) {
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                                MessageBox.Show(this, "The connection to the Database Engine is broken\nPlease Reconnect and try again", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                            })));
                }
                else {
                    // Lists every account name in SYS.ALL_USERS except the fixed names in the NOT
                    // IN list. Each returned name becomes a candidate target schema. The results
                    // are then read back from m_objResultSet.
                    this.CurrentSession.thisDBTools.RunQuery("select USERNAME from SYS.ALL_USERS where USERNAME not in (\'SYS\', \'AUDSYS\', \'SYSTEM" +
                            "\', \'SYSBACKUP\', \'SYSDG\', \'SYSKM\', \'SYSRAC\', \'OUTLN\', \'XS$NULL\', \'GSMADMIN_INTERNAL\', \'" +
                            "GSMUSER\', \'DIP\', \'REMOTE_SCHEDULER_AGENT\', \'DBSFWUSER\', \'ORACLE_OCM\', \'SYS$UMF\', \'DBSNM" +
                            "P\', \'APPQOSSYS\', \'GSMCATUSER\', \'GGSYS\', \'XDB\', \'ANONYMOUS\', \'WMSYS\', \'DVF\', \'OJVMSYS\', " +
                            "\'CTXSYS\', \'ORDSYS\', \'ORDDATA\', \'ORDPLUGINS\', \'SI_INFORMTN_SCHEMA\', \'MDSYS\', \'OLAPSYS\', \'MDD" +
                            "ATA\', \'LBACSYS\', \'DVSYS\', \'PDBADMIN\', \'HR\')", 4000);
                    // Rebuilds the list only when it is empty or the server's row count has
                    // changed. For example, if 5 names were cached and the query now returns 6,
                    // the list is rebuilt and DBCount becomes 6. If one name is swapped for
                    // another and the count stays at 5, the old items remain.
                    if (((this.CurrentSession.CmbDataBasesAvail.Items.Count == 0) 
                                || (this.CurrentSession.DBCount != this.CurrentSession.thisDBTools.m_objResultSet.Tables[0].Rows.Count))) {
                        this.CurrentSession.DBCount = this.CurrentSession.thisDBTools.m_objResultSet.Tables[0].Rows.Count;
                        // Clearing first keeps names from being added twice when the list is
                        // rebuilt.
                        this.CurrentSession.CmbDataBasesAvail.Items.Clear();
                        // Adds every column of every row of every table as an item. This query
                        // returns one column, so the result is one item per user, with the name
                        // used as both the shown text and the value.
                        foreach (System.Data.DataTable dataTable in this.CurrentSession.thisDBTools.m_objResultSet.Tables) {
                            foreach (System.Data.DataRow row in dataTable.Rows) {
                                foreach (object item in row.ItemArray) {
                                    this.CurrentSession.CmbDataBasesAvail.Items.Add(new ComboboxItem(item.ToString(), item.ToString()));
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Checks the chosen schema name when focus leaves the combo box. It shows a spinner here
        /// and does the server lookup on a background worker, so the UI thread stays responsive.
        /// </summary>
        private void CmbDataBasesAvail_PreviewLostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e) {
            if ((this.CurrentSession.thisDBTools == null)) {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            MessageBox.Show(this, "No connection to Database Engine has been established", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        })));
            }
            else {
                if ((this.CurrentSession.thisDBTools.CheckIsConnected() != true)) {
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                                MessageBox.Show(this, "The connection to the Database Engine is broken\nPlease Reconnect and try again", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                            })));
                }
                else {
                    // Skips the check when the text matches the last name already checked, whether
                    // that check passed or failed. For example, leaving the box twice on "SALES"
                    // queries only once. An empty text is always rechecked, because an empty
                    // DBPrevName never matches this test.
                    if (((this.CurrentSession.DBPrevName == this.CurrentSession.CmbDataBasesAvail.Text) 
                                && (string.IsNullOrEmpty(this.CurrentSession.DBPrevName) != true))) {
                        return;
                    }
                    // Shows the "Checking DB.." text and the animated ring in
                    // imgDataTransferAction. The worker later clears both or replaces them.
                    this.CurrentSession.lblDataTransferCheck.Content = "Checking DB..";
                    this.CurrentSession.imgDataTransferAction.Width = 23;
                    this.CurrentSession.imgDataTransferAction.Height = 23;
                    System.Windows.Media.Imaging.BitmapImage animation = new System.Windows.Media.Imaging.BitmapImage();
                    animation.BeginInit();
                    animation.UriSource = new System.Uri("pack://application:,,,/Resources/image-ring_8.gif");
                    animation.EndInit();
                    WpfAnimatedGif.ImageBehavior.SetAnimatedSource(this.CurrentSession.imgDataTransferAction, animation);
                    // A new worker is created on each check, and only DoWork is wired up. All
                    // result display therefore happens inside DataTransferDBWorker_DoWork through
                    // Dispatcher calls.
                    this.CurrentSession.DataTransferDBWorker = new System.ComponentModel.BackgroundWorker();
                    this.CurrentSession.DataTransferDBWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DataTransferDBWorker_DoWork);
                    this.CurrentSession.DataTransferDBWorker.RunWorkerAsync();
                }
            }
        }
        
        /// <summary>
        /// Does the same refresh as the key-down handler when the user clicks to open the list. The
        /// null and connection checks must pass before the query runs.
        /// </summary>
        private void CmbDataBasesAvail_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            if ((this.CurrentSession.thisDBTools == null)) {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            MessageBox.Show(this, "No connection to DB has been established", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        })));
            }
            else {
                if ((this.CurrentSession.thisDBTools.CheckIsConnected() != true)) {
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                                MessageBox.Show(this, "The connection to the DB is broken\nPlease Reconnect and try again", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                            })));
                }
                else {
                    this.CurrentSession.thisDBTools.RunQuery("select USERNAME from SYS.ALL_USERS where USERNAME not in (\'SYS\', \'AUDSYS\', \'SYSTEM" +
                            "\', \'SYSBACKUP\', \'SYSDG\', \'SYSKM\', \'SYSRAC\', \'OUTLN\', \'XS$NULL\', \'GSMADMIN_INTERNAL\', \'" +
                            "GSMUSER\', \'DIP\', \'REMOTE_SCHEDULER_AGENT\', \'DBSFWUSER\', \'ORACLE_OCM\', \'SYS$UMF\', \'DBSNM" +
                            "P\', \'APPQOSSYS\', \'GSMCATUSER\', \'GGSYS\', \'XDB\', \'ANONYMOUS\', \'WMSYS\', \'DVF\', \'OJVMSYS\', " +
                            "\'CTXSYS\', \'ORDSYS\', \'ORDDATA\', \'ORDPLUGINS\', \'SI_INFORMTN_SCHEMA\', \'MDSYS\', \'OLAPSYS\', \'MDD" +
                            "ATA\', \'LBACSYS\', \'DVSYS\', \'PDBADMIN\', \'HR\')", 4000);
                    if (((this.CurrentSession.CmbDataBasesAvail.Items.Count == 0) 
                                || (this.CurrentSession.DBCount != this.CurrentSession.thisDBTools.m_objResultSet.Tables[0].Rows.Count))) {
                        this.CurrentSession.DBCount = this.CurrentSession.thisDBTools.m_objResultSet.Tables[0].Rows.Count;
                        this.CurrentSession.CmbDataBasesAvail.Items.Clear();
                        foreach (System.Data.DataTable dataTable in this.CurrentSession.thisDBTools.m_objResultSet.Tables) {
                            foreach (System.Data.DataRow row in dataTable.Rows) {
                                foreach (object item in row.ItemArray) {
                                    this.CurrentSession.CmbDataBasesAvail.Items.Add(new ComboboxItem(item.ToString(), item.ToString()));
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Runs on a worker thread. Every read or write of a WPF control goes through that
        /// control's Dispatcher.Invoke, which blocks the worker until the UI thread has run the
        /// action. Any exception, including an unknown name, is handled by the catch block, which
        /// marks the result as a failure.
        /// </summary>
        private void DataTransferDBWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) {
            // Reads the combo text on the UI thread because the worker thread cannot touch the
            // control directly. Because Invoke is synchronous, DBName is set before the query line
            // runs.
            this.CurrentSession.CmbDataBasesAvail.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                        this.CurrentSession.DBName = this.CurrentSession.CmbDataBasesAvail.Text;
                    })));
            try {
                // Doubles any single quote so the name stays inside the SQL string literal. For
                // example, O'NEIL becomes 'O''NEIL'. The lookup is an exact match on USERNAME.
                this.CurrentSession.thisDBTools.RunQuery("select USERNAME from SYS.ALL_USERS where USERNAME = \'" + this.CurrentSession.DBName.Replace("\'", "\'\'") + "\'", 4000);
                // An empty result means no such user exists, so the code throws. This sends
                // unknown names down the same catch path as query errors, giving the "Failure"
                // label and an announcement.
                if ((this.CurrentSession.thisDBTools.m_objResultSet.Tables[0].Rows.Count == 0)) {
                    throw new System.Exception(("No database exists with the name of [" 
                                    + (this.CurrentSession.DBName + ("] on server [" 
                                    + (this.CurrentSession.strServerName + "]")))));
                }
                this.CurrentSession.DataTransferStatusGrid.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            // Adds a check mark only if none is shown. Repeated successful checks
                            // therefore don't stack marks in row 0, column 2. The error cross is
                            // removed first so the two indicators never appear together.
                            if ((this.CurrentSession.DatabaseStatusCheckMark == null)) {
                                this.CurrentSession.DataTransferStatusGrid.Children.Remove(this.CurrentSession.DatabaseStatusErrorCross);
                                System.Windows.Style checkMarkStyle = CheckMarkTab["CheckMarkButton"] as System.Windows.Style;
                                CheckMarkButton checkMark = new CheckMarkButton();
                                checkMark.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                checkMark.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                checkMark.Style = checkMarkStyle;
                                checkMark.Width = 15;
                                checkMark.Height = 15;
                                checkMark.IsEnabled = true;
                                checkMark.Name = "checkMbCon";
                                System.Windows.Controls.Grid.SetRow(checkMark, 0);
                                System.Windows.Controls.Grid.SetColumn(checkMark, 2);
                                this.CurrentSession.DataTransferStatusGrid.Children.Add(checkMark);
                                this.CurrentSession.DatabaseStatusCheckMark = checkMark;
                            }
                            // Replaces the spinner element with a new blank Image at row 2, column
                            // 1. imgDataTransferAction then points to the new image, and later
                            // spinner code uses that.
                            this.CurrentSession.DataTransferStatusGrid.Children.Remove(this.CurrentSession.imgDataTransferAction);
                            System.Windows.Controls.Image actionImage = new System.Windows.Controls.Image();
                            actionImage.Width = 23;
                            actionImage.Height = 23;
                            actionImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            this.CurrentSession.DataTransferStatusGrid.Children.Add(actionImage);
                            System.Windows.Controls.Grid.SetRow(actionImage, 2);
                            System.Windows.Controls.Grid.SetColumn(actionImage, 1);
                            this.CurrentSession.imgDataTransferAction = actionImage;
                            this.CurrentSession.lblDataTransferCheck.Content = "";
                        })));
                // The play handler compares this exact text with "Connected", so changing the
                // wording would stop transfers from starting.
                this.CurrentSession.lblDatabaseConnectionResult.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            this.CurrentSession.lblDatabaseConnectionResult.Content = "Connected";
                        })));
                // Clears any animated source from the image now stored in imgDataTransferAction,
                // which is the blank image just created.
                this.CurrentSession.imgDataTransferAction.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            WpfAnimatedGif.ImageBehavior.SetAnimatedSource(this.CurrentSession.imgDataTransferAction, null);
                        })));
                this.CurrentSession.lblDataTransferCheck.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            this.CurrentSession.lblDataTransferCheck.Content = "";
                        })));
                // Records the checked name so the focus-loss handler skips an unchanged name next
                // time.
                this.CurrentSession.DBPrevName = this.CurrentSession.DBName;
            }
            catch (System.Exception databaseConnectionException) {
                // Swaps a shown check mark for an error cross and sets DatabaseStatusCheckMark to
                // null. If no check mark is shown, no cross is added, and only the spinner and
                // label below change.
                if ((this.CurrentSession.DatabaseStatusCheckMark != null)) {
                    this.CurrentSession.DataTransferStatusGrid.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                                this.CurrentSession.DataTransferStatusGrid.Children.Remove(this.CurrentSession.DatabaseStatusCheckMark);
                                System.Windows.Style errorCrossStyle = ErrorCrossTab["ErrorCrossButton"] as System.Windows.Style;
                                ErrorCrossButton errorCross = new ErrorCrossButton();
                                errorCross.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                errorCross.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                errorCross.Style = errorCrossStyle;
                                errorCross.Width = 15;
                                errorCross.Height = 15;
                                errorCross.IsEnabled = true;
                                errorCross.Name = "checkMbRes";
                                System.Windows.Controls.Grid.SetRow(errorCross, 0);
                                System.Windows.Controls.Grid.SetColumn(errorCross, 2);
                                this.CurrentSession.DataTransferStatusGrid.Children.Add(errorCross);
                                this.CurrentSession.DatabaseStatusErrorCross = errorCross;
                                this.CurrentSession.DatabaseStatusCheckMark = null;
                            })));
                }
                this.CurrentSession.imgDataTransferAction.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            WpfAnimatedGif.ImageBehavior.SetAnimatedSource(this.CurrentSession.imgDataTransferAction, null);
                        })));
                this.CurrentSession.lblDataTransferCheck.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            this.CurrentSession.lblDataTransferCheck.Content = "";
                        })));
                this.CurrentSession.lblDatabaseConnectionResult.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            this.CurrentSession.lblDatabaseConnectionResult.Content = "Failure";
                        })));
                // The failed name is recorded as well. Leaving focus again with the same bad text
                // then shows no repeated error until the text changes.
                this.CurrentSession.DBPrevName = this.CurrentSession.DBName;
                // An empty or whitespace-only name still sets "Failure", but it returns quietly
                // without showing the error announcement.
                if ((this.CurrentSession.DBName.Trim() == "")) {
                    return;
                }
                // The failure announcement runs on the window's UI thread and receives the caught
                // exception.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            DBConnectionFailureAnnouncement(databaseConnectionException);
                        })));
                return;
            }
        }
        
        /// <summary>
        /// Shared click handler for the two column-naming check boxes, told apart by the sender's
        /// Name. Whichever box was clicked always ends up checked and the other unchecked, so
        /// exactly one option stays selected; clicking the checked box again leaves it checked.
        /// </summary>
        private void MutuallyExclusiveHeaderOption_Click(object sender, System.Windows.RoutedEventArgs e) {
            System.Windows.Controls.CheckBox thisCheckBox = ((System.Windows.Controls.CheckBox)(sender));
            if ((thisCheckBox.Name == "ChkUseFileHeaderAsColumnNames")) {
                if (this.CurrentSession.ChkUseFileHeaderAsColumnNames.IsChecked.GetValueOrDefault(false)) {
                    this.CurrentSession.ChkUsePrefixAsColumnNames.IsChecked = false;
                    this.CurrentSession.ChkUseFileHeaderAsColumnNames.IsChecked = true;
                }
                else {
                    this.CurrentSession.ChkUsePrefixAsColumnNames.IsChecked = false;
                    this.CurrentSession.ChkUseFileHeaderAsColumnNames.IsChecked = true;
                }
            }
            if ((thisCheckBox.Name == "ChkUsePrefixAsColumnNames")) {
                if (this.CurrentSession.ChkUsePrefixAsColumnNames.IsChecked.GetValueOrDefault(false)) {
                    this.CurrentSession.ChkUseFileHeaderAsColumnNames.IsChecked = false;
                    this.CurrentSession.ChkUsePrefixAsColumnNames.IsChecked = true;
                }
                else {
                    this.CurrentSession.ChkUseFileHeaderAsColumnNames.IsChecked = false;
                    this.CurrentSession.ChkUsePrefixAsColumnNames.IsChecked = true;
                }
            }
        }
        
        /// <summary>
        /// Opens a modeless column preview window that gets this window in its constructor. Setting
        /// Owner keeps the preview above the main window and closes it along with the main window.
        /// </summary>
        private void btnPreviewColumn_Click(object sender, System.Windows.RoutedEventArgs e) {
            ColumnPreviewWindow columnPreviewWin = new ColumnPreviewWindow(this);
            columnPreviewWin.Owner = this;
            columnPreviewWin.Show();
        }
        
        /// <summary>
        /// Opens a modeless file preview window the same way, passing this window and making it the
        /// owner.
        /// </summary>
        private void PreFileBtn_Click(object sender, System.Windows.RoutedEventArgs e) {
            FilePreviewWindow filewin = new FilePreviewWindow(this);
            filewin.Owner = this;
            filewin.Show();
        }
        
        /// <summary>
        /// Sets the abort flag on the running session, not on CurrentSession. The flag therefore
        /// reaches the transfer even if the user has since switched sessions.
        /// </summary>
        private void thisStopBtn_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.ExecutingSession.m_abort = true;
        }
        
        /// <summary>
        /// Starts a transfer for the current session after checking, in order: the server
        /// connection, the file path, the file connection for the file type, the schema check
        /// result, and the table name. The first failing check shows its message, and no worker is
        /// started.
        /// </summary>
        private void thisPlayBtn_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.IsExecuting) {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            MessageBox.Show(this, "Cannot change session while transferring data.\n Please wait until session is done ex" +
                                    "ecuting.", "Session Execution in Progress", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        })));
            }
            else {
                // ExecutingSession is assigned before validation, so it points to this session
                // even when a later check fails. The session's eventHandler is reset before any
                // check runs.
                this.ExecutingSession = this.CurrentSession;
                this.ExecutingSession.eventHandler.Reset();
                // Uses the IsConnected property here, while the combo handlers call
                // CheckIsConnected(). A null tool object ends the check at once without reading
                // IsConnected.
                if (((this.ExecutingSession.thisDBTools == null) 
                            || (this.ExecutingSession.thisDBTools.IsConnected != true))) {
                    MessageBox.Show(this, "The connection to the Database Engine Server has not been set or it appears to be brok" +
                            "en", "Database Engine Server Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else {
                    if (string.IsNullOrEmpty(this.ExecutingSession.strFileName)) {
                        MessageBox.Show(this, "No valid path to the file has been specified", "File Path Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    else {
                        // Any FileType other than Text or Csv is checked against
                        // FileConnectionExcel.
                        if ((this.ExecutingSession.FileType == TransferSession.FileConnectionType.Text)) {
                            if ((this.ExecutingSession.FileConnectionTxt == null)) {
                                MessageBox.Show(this, "The connection to the file [" 
                                                + (this.ExecutingSession.strFileName + "] has not been properly set"), "File Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                                return;
                            }
                        }
                        else {
                            if ((this.ExecutingSession.FileType == TransferSession.FileConnectionType.Csv)) {
                                if ((this.ExecutingSession.FileConnectionCsv == null)) {
                                    MessageBox.Show(this, "The connection to the file [" 
                                                    + (this.ExecutingSession.strFileName + "] has not been properly set"), "File Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                                    return;
                                }
                            }
                            else {
                                if ((this.ExecutingSession.FileConnectionExcel == null)) {
                                    MessageBox.Show(this, "The connection to the file [" 
                                                    + (this.ExecutingSession.strFileName + "] has not been properly set"), "File Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                                    return;
                                }
                            }
                        }
                        // Requires both a schema name and the exact label text "Connected", which
                        // only the worker's success path sets in this file.
                        if ((string.IsNullOrEmpty(this.ExecutingSession.DBName) 
                                    || ((string)(this.ExecutingSession.lblDatabaseConnectionResult.Content) != "Connected"))) {
                            MessageBox.Show(this, "The connection to the database has not been set or it appears to be broken", "Database Connection Server Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        else {
                            // Only checks that the field is not blank after trimming. The
                            // [Schema].[TableName] format in the message is not checked here.
                            if (string.IsNullOrEmpty(this.ExecutingSession.txtSchemaTableName.Text.Trim())) {
                                MessageBox.Show(this, "Schema.TableName appear to be incorrect. Please specify it as follows [Schema].[Table" +
                                        "Name]", "Table Name Parameter Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                            else {
                                // Shows an indeterminate progress bar while data is pre-fetched.
                                // Minimum, Maximum and Value are set to 0, and the bar stays in
                                // indeterminate mode.
                                this.ExecutingSession.lblDataTransferStatus.Visibility = System.Windows.Visibility.Visible;
                                this.ExecutingSession.lblDataTransferStatus.Content = "Pre-Fetching Data";
                                this.ExecutingSession.thisProgBar.IsIndeterminate = true;
                                this.ExecutingSession.thisProgBar.Visibility = System.Windows.Visibility.Visible;
                                this.ExecutingSession.thisProgBar.Minimum = 0;
                                this.ExecutingSession.thisProgBar.Maximum = 0;
                                this.ExecutingSession.thisProgBar.Value = 0;
                                // Removes the play button and puts a 45x45 stop button in the same
                                // cell, row 0, column 1, wired to thisStopBtn_Click. Its reference
                                // is stored in thisStopBtn.
                                this.ExecutingSession.TransferButtonsGrid.Children.Remove(this.ExecutingSession.thisPlayBtn);
                                System.Windows.Style stopStyle = StopTab["StopButton"] as System.Windows.Style;
                                StopButton stopButton = new StopButton();
                                stopButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                                stopButton.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                stopButton.Style = stopStyle;
                                stopButton.Width = 45;
                                stopButton.Height = 45;
                                stopButton.IsEnabled = true;
                                stopButton.Click += new System.Windows.RoutedEventHandler(this.thisStopBtn_Click);
                                System.Windows.Controls.Grid.SetRow(stopButton, 0);
                                System.Windows.Controls.Grid.SetColumn(stopButton, 1);
                                this.ExecutingSession.TransferButtonsGrid.Children.Add(stopButton);
                                this.ExecutingSession.thisStopBtn = stopButton;
                                // Creates a new worker for each run and starts
                                // DataTransferWorker_DoWork on a background thread, so the UI
                                // stays responsive during the transfer.
                                this.ExecutingSession.DataTransferWorker = new System.ComponentModel.BackgroundWorker();
                                this.ExecutingSession.DataTransferWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DataTransferWorker_DoWork);
                                this.ExecutingSession.DataTransferWorker.RunWorkerAsync();
                            }
                        }
                    }
                }
            }
        }
    }
}
