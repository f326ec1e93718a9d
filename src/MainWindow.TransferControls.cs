#pragma warning disable 1591

using System.Windows;

namespace FileToOracle {
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// CmbDataBasesAvail_PreviewKeyDown
        /// </summary>
        private void CmbDataBasesAvail_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            string text;
            
            if ((this.CurrentSession.thisDBTools == null)) {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            System.Windows.MessageBoxResult noDBEngineConnectionEstablishedResult2 = MessageBox.Show(this, "No connection to Database Engine has been established", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        })));
            }
            else {
                if ((this.CurrentSession.thisDBTools.CheckIsConnected() != true)) {
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                                System.Windows.MessageBoxResult connectionToDBEngineServerIsFailedResult = MessageBox.Show(this, "The connection to the Database Engine is broken\nPlease Reconnect and try again", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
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
                    else {
                        text = this.CurrentSession.CmbDataBasesAvail.Text;
                    }
                }
            }
        }
        
        /// <summary>
        /// CmbDataBasesAvail_PreviewLostKeyboardFocus
        /// </summary>
        private void CmbDataBasesAvail_PreviewLostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e) {
            if ((this.CurrentSession.thisDBTools == null)) {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            System.Windows.MessageBoxResult noDBEngineConnectionEstablishedResult = MessageBox.Show(this, "No connection to Database Engine has been established", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        })));
            }
            else {
                if ((this.CurrentSession.thisDBTools.CheckIsConnected() != true)) {
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                                System.Windows.MessageBoxResult connectionToDBEngineServerIsFailedResult = MessageBox.Show(this, "The connection to the Database Engine is broken\nPlease Reconnect and try again", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                            })));
                }
                else {
                    if (((this.CurrentSession.DBPrevName == this.CurrentSession.CmbDataBasesAvail.Text) 
                                && (string.IsNullOrEmpty(this.CurrentSession.DBPrevName) != true))) {
                        return;
                    }
                    this.CurrentSession.lblDataTransferCheck.Content = "Checking DB..";
                    this.CurrentSession.imgDataTransferAction.Width = 23;
                    this.CurrentSession.imgDataTransferAction.Height = 23;
                    System.Windows.Media.Imaging.BitmapImage bitmapImage2 = new System.Windows.Media.Imaging.BitmapImage();
                    bitmapImage2.BeginInit();
                    bitmapImage2.UriSource = new System.Uri("pack://application:,,,/Resources/image-ring_8.gif");
                    bitmapImage2.EndInit();
                    WpfAnimatedGif.ImageBehavior.SetAnimatedSource(this.CurrentSession.imgDataTransferAction, bitmapImage2);
                    this.CurrentSession.DataTransferDBWorker = new System.ComponentModel.BackgroundWorker();
                    this.CurrentSession.DataTransferDBWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DataTransferDBWorker_DoWork);
                    this.CurrentSession.DataTransferDBWorker.RunWorkerAsync();
                }
            }
        }
        
        /// <summary>
        /// CmbDataBasesAvail_PreviewMouseLeftButtonDown
        /// </summary>
        private void CmbDataBasesAvail_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            string text;
            
            if ((this.CurrentSession.thisDBTools == null)) {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            System.Windows.MessageBoxResult noDBEngineConnectionEstablishedResult2 = MessageBox.Show(this, "No connection to DB has been established", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        })));
            }
            else {
                if ((this.CurrentSession.thisDBTools.CheckIsConnected() != true)) {
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                                System.Windows.MessageBoxResult connectionToDBEngineServerIsFailedResult = MessageBox.Show(this, "The connection to the DB is broken\nPlease Reconnect and try again", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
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
                    else {
                        text = this.CurrentSession.CmbDataBasesAvail.Text;
                    }
                }
            }
        }
        
        /// <summary>
        /// DataTransferDBWorker_DoWork
        /// </summary>
        private void DataTransferDBWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) {
            this.CurrentSession.CmbDataBasesAvail.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                        this.CurrentSession.DBName = this.CurrentSession.CmbDataBasesAvail.Text;
                    })));
            try {
                this.CurrentSession.thisDBTools.RunQuery("select USERNAME from SYS.ALL_USERS where USERNAME = \'" + this.CurrentSession.DBName.Replace("\'", "\'\'") + "\'", 4000);
                if ((this.CurrentSession.thisDBTools.m_objResultSet.Tables[0].Rows.Count == 0)) {
                    throw new System.Exception(("No database exists with the name of [" 
                                    + (this.CurrentSession.DBName + ("] on server [" 
                                    + (this.CurrentSession.strServerName + "]")))));
                }
                this.CurrentSession.DataTransferStatusGrid.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            if ((this.CurrentSession.DatabaseStatusCheckMark == null)) {
                                this.CurrentSession.DataTransferStatusGrid.Children.Remove(this.CurrentSession.DatabaseStatusErrorCross);
                                System.Windows.Style checkMarkCheckMarkButtonTabColored = CheckMarkTab["CheckMarkButton"] as System.Windows.Style;
                                CheckMarkButton resultAndErrorCheckMark2 = new CheckMarkButton();
                                resultAndErrorCheckMark2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                resultAndErrorCheckMark2.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                resultAndErrorCheckMark2.Style = checkMarkCheckMarkButtonTabColored;
                                resultAndErrorCheckMark2.Width = 15;
                                resultAndErrorCheckMark2.Height = 15;
                                resultAndErrorCheckMark2.IsEnabled = true;
                                resultAndErrorCheckMark2.Name = "checkMbCon";
                                System.Windows.Controls.Grid.SetRow(resultAndErrorCheckMark2, 0);
                                System.Windows.Controls.Grid.SetColumn(resultAndErrorCheckMark2, 2);
                                this.CurrentSession.DataTransferStatusGrid.Children.Add(resultAndErrorCheckMark2);
                                this.CurrentSession.DatabaseStatusCheckMark = resultAndErrorCheckMark2;
                            }
                            this.CurrentSession.DataTransferStatusGrid.Children.Remove(this.CurrentSession.imgDataTransferAction);
                            System.Windows.Controls.Image progressGif3 = new System.Windows.Controls.Image();
                            progressGif3.Width = 23;
                            progressGif3.Height = 23;
                            progressGif3.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            this.CurrentSession.DataTransferStatusGrid.Children.Add(progressGif3);
                            System.Windows.Controls.Grid.SetRow(progressGif3, 2);
                            System.Windows.Controls.Grid.SetColumn(progressGif3, 1);
                            this.CurrentSession.imgDataTransferAction = progressGif3;
                            this.CurrentSession.lblDataTransferCheck.Content = "";
                        })));
                this.CurrentSession.lblDatabaseConnectionResult.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            this.CurrentSession.lblDatabaseConnectionResult.Content = "Connected";
                        })));
                this.CurrentSession.imgDataTransferAction.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            WpfAnimatedGif.ImageBehavior.SetAnimatedSource(this.CurrentSession.imgDataTransferAction, null);
                        })));
                this.CurrentSession.lblDataTransferCheck.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            this.CurrentSession.lblDataTransferCheck.Content = "";
                        })));
                this.CurrentSession.DBPrevName = this.CurrentSession.DBName;
            }
            catch (System.Exception databaseConnectionException) {
                if ((this.CurrentSession.DatabaseStatusCheckMark != null)) {
                    this.CurrentSession.DataTransferStatusGrid.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                                this.CurrentSession.DataTransferStatusGrid.Children.Remove(this.CurrentSession.DatabaseStatusCheckMark);
                                System.Windows.Style errorCrossErrorButtonCrossTabColored = ErrorCrossTab["ErrorCrossButton"] as System.Windows.Style;
                                ErrorCrossButton resultAndErrorMark2 = new ErrorCrossButton();
                                resultAndErrorMark2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                resultAndErrorMark2.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                resultAndErrorMark2.Style = errorCrossErrorButtonCrossTabColored;
                                resultAndErrorMark2.Width = 15;
                                resultAndErrorMark2.Height = 15;
                                resultAndErrorMark2.IsEnabled = true;
                                resultAndErrorMark2.Name = "checkMbRes";
                                System.Windows.Controls.Grid.SetRow(resultAndErrorMark2, 0);
                                System.Windows.Controls.Grid.SetColumn(resultAndErrorMark2, 2);
                                this.CurrentSession.DataTransferStatusGrid.Children.Add(resultAndErrorMark2);
                                this.CurrentSession.DatabaseStatusErrorCross = resultAndErrorMark2;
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
                this.CurrentSession.DBPrevName = this.CurrentSession.DBName;
                if ((this.CurrentSession.DBName.Trim() == "")) {
                    return;
                }
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            DBConnectionFailureAnnouncement(databaseConnectionException);
                        })));
                return;
            }
        }
        
        /// <summary>
        /// MutuallyExclusiveHeaderOption_Click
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
        /// btnPreviewColumn_Click
        /// </summary>
        private void btnPreviewColumn_Click(object sender, System.Windows.RoutedEventArgs e) {
            ColumnPreviewWindow columnPreviewWin = new ColumnPreviewWindow(this);
            columnPreviewWin.Owner = this;
            columnPreviewWin.Show();
        }
        
        /// <summary>
        /// PreFileBtn_Click
        /// </summary>
        private void PreFileBtn_Click(object sender, System.Windows.RoutedEventArgs e) {
            FilePreviewWindow filewin = new FilePreviewWindow(this);
            filewin.Owner = this;
            filewin.Show();
        }
        
        /// <summary>
        /// thisStopBtn_Click
        /// </summary>
        private void thisStopBtn_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.ExecutingSession.m_abort = true;
        }
        
        /// <summary>
        /// thisPlayBtn_Click
        /// </summary>
        private void thisPlayBtn_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.IsExecuting) {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(() => {
                            System.Windows.MessageBoxResult connectionToDBEngineServerIsFailedResult2 = MessageBox.Show(this, "Cannot change session while transferring data.\n Please wait until session is done ex" +
                                    "ecuting.", "Session Execution in Progress", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        })));
            }
            else {
                this.ExecutingSession = this.CurrentSession;
                this.ExecutingSession.eventHandler.Reset();
                if (((this.ExecutingSession.thisDBTools == null) 
                            || (this.ExecutingSession.thisDBTools.IsConnected != true))) {
                    System.Windows.MessageBoxResult connectionToDBEngineServerIsFailedResult = MessageBox.Show(this, "The connection to the Database Engine Server has not been set or it appears to be brok" +
                            "en", "Database Engine Server Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else {
                    if (string.IsNullOrEmpty(this.ExecutingSession.strFileName)) {
                        System.Windows.MessageBoxResult fileNameIsIncorrectResult = MessageBox.Show(this, "No valid path to the file has been specified", "File Path Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    else {
                        if ((this.ExecutingSession.FileType == TransferSession.FileConnectionType.Text)) {
                            if ((this.ExecutingSession.FileConnectionTxt == null)) {
                                System.Windows.MessageBoxResult txtFileConenctionSetResult = MessageBox.Show(this, "The connection to the file [" 
                                                + (this.ExecutingSession.strFileName + "] has not been properly set"), "File Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                                return;
                            }
                        }
                        else {
                            if ((this.ExecutingSession.FileType == TransferSession.FileConnectionType.Csv)) {
                                if ((this.ExecutingSession.FileConnectionCsv == null)) {
                                    System.Windows.MessageBoxResult csvFileConenctionSetResult = MessageBox.Show(this, "The connection to the file [" 
                                                    + (this.ExecutingSession.strFileName + "] has not been properly set"), "File Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                                    return;
                                }
                            }
                            else {
                                if ((this.ExecutingSession.FileConnectionExcel == null)) {
                                    System.Windows.MessageBoxResult excelFileConenctionSetResult = MessageBox.Show(this, "The connection to the file [" 
                                                    + (this.ExecutingSession.strFileName + "] has not been properly set"), "File Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                                    return;
                                }
                            }
                        }
                        if ((string.IsNullOrEmpty(this.ExecutingSession.DBName) 
                                    || ((string)(this.ExecutingSession.lblDatabaseConnectionResult.Content) != "Connected"))) {
                            System.Windows.MessageBoxResult dbNameIsIncorrectResult = MessageBox.Show(this, "The connection to the database has not been set or it appears to be broken", "Database Connection Server Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        else {
                            if (string.IsNullOrEmpty(this.ExecutingSession.txtSchemaTableName.Text.Trim())) {
                                System.Windows.MessageBoxResult schemaTableNameIsIncorrectResult = MessageBox.Show(this, "Schema.TableName appear to be incorrect. Please specify it as follows [Schema].[Table" +
                                        "Name]", "Table Name Parameter Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                            else {
                                this.ExecutingSession.lblDataTransferStatus.Visibility = System.Windows.Visibility.Visible;
                                this.ExecutingSession.lblDataTransferStatus.Content = "Pre-Fetching Data";
                                this.ExecutingSession.thisProgBar.IsIndeterminate = true;
                                this.ExecutingSession.thisProgBar.Visibility = System.Windows.Visibility.Visible;
                                this.ExecutingSession.thisProgBar.Minimum = 0;
                                this.ExecutingSession.thisProgBar.Maximum = 0;
                                this.ExecutingSession.thisProgBar.Value = 0;
                                this.ExecutingSession.TransferButtonsGrid.Children.Remove(this.ExecutingSession.thisPlayBtn);
                                System.Windows.Style stopStopButtonStopTabColored = StopTab["StopButton"] as System.Windows.Style;
                                StopButton resultAndErrorPlayButton = new StopButton();
                                resultAndErrorPlayButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                                resultAndErrorPlayButton.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                resultAndErrorPlayButton.Style = stopStopButtonStopTabColored;
                                resultAndErrorPlayButton.Width = 45;
                                resultAndErrorPlayButton.Height = 45;
                                resultAndErrorPlayButton.IsEnabled = true;
                                resultAndErrorPlayButton.Click += new System.Windows.RoutedEventHandler(this.thisStopBtn_Click);
                                System.Windows.Controls.Grid.SetRow(resultAndErrorPlayButton, 0);
                                System.Windows.Controls.Grid.SetColumn(resultAndErrorPlayButton, 1);
                                this.ExecutingSession.TransferButtonsGrid.Children.Add(resultAndErrorPlayButton);
                                this.ExecutingSession.thisStopBtn = resultAndErrorPlayButton;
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
