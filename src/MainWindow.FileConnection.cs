/*
 * Handles choosing one source file (by drag-and-drop or an open dialog), testing whether it can be
 * opened, opening it for later reading, and releasing it again, all through the shared
 * CurrentSession object. Both the drop route and the dialog route end in addFile, and the
 * session's IsFileOpen flag blocks a second file until RemoveFile_Click clears it. The test and
 * connect clicks start a spinner GIF and then do the work on a BackgroundWorker. That worker reads
 * the path from txtFilePath, maps the extension to a FileConnectionType, and opens either a
 * TextFieldParser or an ACE OLE DB connection. The test path closes what it opens at once, while
 * the connect path keeps it in FileConnectionTxt, FileConnectionCsv or FileConnectionExcel; the
 * worker makes every UI change through a blocking Dispatcher.Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Data;
using DataTransfer;
using WpfAnimatedGif;

namespace FileToOracle
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Drop handler for the drop area. It refuses the drop while a file is open. Otherwise it
        /// takes only the first dropped path, checks its extension case-insensitively against four
        /// allowed extensions, and passes it to addFile. When several files are dropped, files[0]
        /// is used and the rest are ignored.
        /// </summary>
        private void DragDropGrid_Drop(object sender, DragEventArgs e)
        {
          

            // The guard runs before the dropped data is read, so a second file cannot replace one
            // whose handle may still be held in the session. Only RemoveFile_Click clears this
            // flag.
            if (CurrentSession.IsFileOpen)
            {
                MessageBoxResult result = System.Windows.MessageBox.Show(this, "A file has already been selected.\nRemove the current file selected and try again.", "File Connection Error", MessageBoxButton.OK, MessageBoxImage.Information);

                return;
            }
            // A drop that carries no file list, such as dragged text, falls through all the checks
            // and does nothing.
            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (files != null)
                {
                    if (files.Length > 0)
                    {
                        // GetExtension keeps the leading dot. For example, "C:\data\Orders.XLSX"
                        // gives ".XLSX", which matches ".xlsx" once both sides are upper-cased. A
                        // path with no extension gives an empty string and fails the check.
                        string fileExtension = System.IO.Path.GetExtension(files[0]);
                        string[] validExtensions = new[] { ".txt", ".xls", ".xlsx", ".csv" };
                        bool isValid = false;
                        // The loop keeps scanning after a match, and isValid only ever moves from
                        // false to true, so the order of the list does not matter.
                        foreach (string Valid in validExtensions)
                            if (fileExtension.Trim().ToUpper() == Valid.Trim().ToUpper()) { isValid = true; }

                        if (!(isValid))
                        {
                            // The message shows the rejected extension exactly as it appears in
                            // the path. An extensionless file shows as "()".
                            MessageBoxResult result = System.Windows.MessageBox.Show(this, "The file extension (" + fileExtension + ") is not currently supported", "File Connection Error", MessageBoxButton.OK, MessageBoxImage.Error);

                            return;
                        }
                        addFile(files[0]);
                    }
                }
            }
        }

        /// <summary>
        /// This handler and the one below show the file-name popup only while the pointer is over
        /// the file name text.
        /// </summary>
        private void txtFileNameValue_MouseLeave(object sender, MouseEventArgs e)
        {
            CurrentSession.thisPopUp.IsOpen = false;
        }
        private void txtFileNameValue_MouseEnter(object sender, MouseEventArgs e)
        {
            CurrentSession.thisPopUp.IsOpen = true;
        }

        /// <summary>
        /// Button route to the same addFile as a drop, with the same one-file-at-a-time guard. The
        /// dialog offers the same four extensions that the drop handler accepts.
        /// </summary>
        private void selectFile_Click(object sender, RoutedEventArgs e)
        {

            if (CurrentSession.IsFileOpen)
            {
                System.Windows.MessageBox.Show(this, "A file has already been selected.\nRemove the current file selected and try again.", "Connection Test Result", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            // The Filter string is a series of label|patterns pairs. The first pair combines all
            // four extensions and is the one shown when the dialog opens.
            openFileDialog.Filter = "Files|*.txt;*.csv;*.xls;*.xlsx|TEXT Files (*.txt)|*.txt|CSV Files (*.csv)|*.csv|XLS Files (*.xls)|*.xls|XLSX Files (*.xlsx)|*.xlsx";

            // ShowDialog returns a nullable bool, and only true means a file was picked. A
            // cancelled dialog leaves the session unchanged.
            bool? result = openFileDialog.ShowDialog();

            if (result == true)
            {
                string fileName = openFileDialog.FileName;
                addFile(fileName);
            }
        }

        /// <summary>
        /// Undoes addFile and any earlier connect. It clears the path text, removes the file tile
        /// from the drop area, restores the drag-drop background and AllowDrop, and clears
        /// IsFileOpen. It also closes whichever file handles the session holds and resets the
        /// connect status to "Not Connected". This runs on the UI thread, so each Dispatcher.Invoke
        /// here finishes before the next statement.
        /// </summary>
        private void RemoveFile_Click(object sender, RoutedEventArgs e)
        {
            #region RESET FILE TEST CONNECTION BUTTONS
            CurrentSession.txtFilePath.Text = "";
            CurrentSession.DragDropGrid.Children.Remove(CurrentSession.thisFileGrid);

            BitmapImage logo = new BitmapImage();
            logo.BeginInit();
            // The pack URI loads the GIF from resources built into the application. Stretch.Fill
            // then scales it to the grid whatever its aspect ratio.
            logo.UriSource = new Uri("pack://application:,,,/Resources/dragdrop.gif");
            logo.EndInit();
            ImageBrush bkimg = new ImageBrush(logo);
            bkimg.Stretch = Stretch.Fill;
            CurrentSession.DragDropGrid.Background = bkimg;
            // Re-enabling AllowDrop and clearing IsFileOpen together let both the drop handler and
            // selectFile_Click accept a new file.
            CurrentSession.DragDropGrid.AllowDrop = true;
            CurrentSession.IsFileOpen = false;
            #endregion

            #region CLOSING CONNECTIONS 
            // Each handle is closed only if it was opened. The text and CSV parsers are also set
            // to null, so later null checks see no open parser.
            if (CurrentSession.FileConnectionExcel != null)
            {
                CurrentSession.FileConnectionExcel.Close();
            }
            if (CurrentSession.FileConnectionTxt != null)
            {
                CurrentSession.FileConnectionTxt.Close();
                CurrentSession.FileConnectionTxt = null;
            }
            if (CurrentSession.FileConnectionCsv != null)
            {
                CurrentSession.FileConnectionCsv.Close();
                CurrentSession.FileConnectionCsv = null;
            }


            #endregion

            #region RESETING CONNECTION TEST STATUS
            // Only when a connect left a check mark in the status grid is it swapped for an error
            // cross. If no check mark is present, the grid is left as it is.
            if (CurrentSession.FileConnectionStatusCheckMark != null)
                CurrentSession.FileConnectionStatusGrid.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    CurrentSession.FileConnectionStatusGrid.Children.Remove(CurrentSession.FileConnectionStatusCheckMark);

                    // ======= ErrorCrossButton =======
                    Style ErrorCrossStyle = ErrorCrossTab["ErrorCrossButton"] as Style;
                    CurrentSession.FileConnectionStatusErrorCross = new ErrorCrossButton();
                    CurrentSession.FileConnectionStatusErrorCross.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    CurrentSession.FileConnectionStatusErrorCross.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    CurrentSession.FileConnectionStatusErrorCross.Style = ErrorCrossStyle;
                    CurrentSession.FileConnectionStatusErrorCross.Width = 15;
                    CurrentSession.FileConnectionStatusErrorCross.Height = 15;
                    CurrentSession.FileConnectionStatusErrorCross.IsEnabled = true;
                    CurrentSession.FileConnectionStatusErrorCross.Name = "checkMbRes";

                    // Row 0, column 2 is the connect-status slot. The test result uses row 1 of
                    // the same column.
                    Grid.SetRow(CurrentSession.FileConnectionStatusErrorCross, 0);
                    Grid.SetColumn(CurrentSession.FileConnectionStatusErrorCross, 2);
                    CurrentSession.FileConnectionStatusGrid.Children.Add(CurrentSession.FileConnectionStatusErrorCross);
                    // Setting the reference to null lets the next successful connect find no check
                    // mark and build a fresh one.
                    CurrentSession.FileConnectionStatusCheckMark = null;
                }));


            CurrentSession.imgFileCurrentAction.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                // Passing null to SetAnimatedSource stops any spinner left over from a test or
                // connect.
                ImageBehavior.SetAnimatedSource(CurrentSession.imgFileCurrentAction, null);
            }));
            CurrentSession.lblFileCurrentAction.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                CurrentSession.lblFileCurrentAction.Content = "";
            }));
            CurrentSession.lblFileConnectionResult.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                // Only the connect label is reset; lblFileConnectionTestResult keeps its last test
                // result.
                CurrentSession.lblFileConnectionResult.Content = "Not Connected";
            }));
            #endregion
        }

        /// <summary>
        /// Starts a background test of the selected file. When a file name is already set and the
        /// path box differs from the displayed name, it first resyncs strFileName and the name and
        /// type displays from the path box. It then shows the spinner, starts a new worker and
        /// returns at once. The result is reported later by ConnectionFileTestWorker_DoWork.
        /// </summary>
        public void TestFileConnection_Click(object sender, RoutedEventArgs e)
        {
            CurrentSession.lblFileCurrentAction.Content = "Please Wait";
            if (!(String.IsNullOrEmpty(CurrentSession.strFileName)))
            {
                if ((CurrentSession.txtFileNameValue != null) || (CurrentSession.thisTxtBlockFileName != null) || (CurrentSession.lblFileTypeValue != null))
                {

                    // The comparison ignores case and surrounding spaces. This block sets
                    // txtFileNameValue to the file name only, so a box holding "C:\in\a.csv"
                    // differs from "a.csv" and gives name "a.csv" and type ".csv".
                    if (CurrentSession.txtFilePath.Text.Trim().ToUpper() != CurrentSession.txtFileNameValue.Text.Trim().ToUpper())
                    {
                        CurrentSession.strFileName = CurrentSession.txtFilePath.Text.Trim();
                        CurrentSession.txtFileNameValue.Text = System.IO.Path.GetFileName(CurrentSession.strFileName);
                        CurrentSession.thisTxtBlockFileName.Text = System.IO.Path.GetFileName(CurrentSession.strFileName);
                        CurrentSession.lblFileTypeValue.Content = System.IO.Path.GetExtension(CurrentSession.strFileName);
                    }
                }
            }




            #region CURRENT FADER GIF
            // The spinner is sized to 23 by 23 before the animation starts.
            CurrentSession.imgFileCurrentAction.Width = 23;
            CurrentSession.imgFileCurrentAction.Height = 23;
            // Imaging
            BitmapImage logo = new BitmapImage();
            logo.BeginInit();
            logo.UriSource = new Uri("pack://application:,,,/Resources/image-ring_8.gif");
            logo.EndInit();

            // WpfAnimatedGif's SetAnimatedSource plays the GIF frames. A plain Image.Source would
            // show only the first frame.
            ImageBehavior.SetAnimatedSource(CurrentSession.imgFileCurrentAction, logo);
            #endregion

            // A new worker is made for each click, and only DoWork is wired, so all result
            // reporting happens inside DoWork through the dispatcher. A second click during a test
            // starts another worker and replaces this session reference.
            CurrentSession.ConnectionFileTestWorker = new BackgroundWorker();
            CurrentSession.ConnectionFileTestWorker.DoWork += new DoWorkEventHandler(ConnectionFileTestWorker_DoWork);
            CurrentSession.ConnectionFileTestWorker.RunWorkerAsync();

        }

        #region TESTING FILE CONNECTION
        /// <summary>
        /// Runs on a worker thread. It opens the file by its type and closes it straight away,
        /// which proves the file is reachable without holding a handle. On success it puts a check
        /// mark in row 1, rebuilds the spinner image, sets "Success" and shows a message box. Any
        /// exception, including the two thrown here, goes to the catch block. There it shows an
        /// error cross, calls Error.showError and sets "Failure".
        /// </summary>
        private void ConnectionFileTestWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The TextBox can only be read on the UI thread. Invoke waits until strFileName is
            // copied, so the lines below see the new value. This read takes the raw text, without
            // the Trim used in the click handler.
            CurrentSession.txtFilePath.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                CurrentSession.strFileName = CurrentSession.txtFilePath.Text;
            }));
            try
            {
                // An empty path gives an empty extension. That reaches the default case below and
                // then the "No file has been selected" exception.
                string strExtension = System.IO.Path.GetExtension(CurrentSession.strFileName);
                // .TXT maps to Text, .CSV to Csv, and both .XLS and .XLSX to Excel. Any other
                // extension sets FileType to null, which leads to the final else branch.
                switch (strExtension.ToUpper())
                {
                    case ".TXT":
                        CurrentSession.FileType = TransferSession.FileConnectionType.Text;
                        break;
                    case ".CSV":
                        CurrentSession.FileType = TransferSession.FileConnectionType.Csv;
                        break;
                    case ".XLS":
                        CurrentSession.FileType = TransferSession.FileConnectionType.Excel;
                        break;
                    case ".XLSX":
                        CurrentSession.FileType = TransferSession.FileConnectionType.Excel;
                        break;
                    default:
                        CurrentSession.FileType = null;
                        break;

                }
                if (CurrentSession.FileType == TransferSession.FileConnectionType.Text)
                {
                    // Creating a TextFieldParser on a path opens the file for reading. A missing
                    // or unreadable file therefore throws here and goes to the catch block.
                    Microsoft.VisualBasic.FileIO.TextFieldParser FileConnectionTxt = new Microsoft.VisualBasic.FileIO.TextFieldParser(CurrentSession.strFileName);
                    FileConnectionTxt.Close();
                }
                else if (CurrentSession.FileType == TransferSession.FileConnectionType.Csv)
                {
                    Microsoft.VisualBasic.FileIO.TextFieldParser FileConnectionCsv = new Microsoft.VisualBasic.FileIO.TextFieldParser(CurrentSession.strFileName);
                    FileConnectionCsv.Close();

                }
                else if (CurrentSession.FileType == TransferSession.FileConnectionType.Excel)
                {
                    // The provider check comes before the connection is built. Without it, a
                    // missing engine would show a provider error instead of this message.
                    if (!IsMicrosoftAccessInstalled(CurrentSession.strFileName))
                    {
                        throw new Exception("Microsoft Access Engine is not Installed.");
                    }

                    // Excel Connection..
                    string ExcelConnection = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0} ; Extended Properties=\"Excel 12.0;HDR=No;IMEX=1;ImportedMixedTypes=Text;\"", CurrentSession.strFileName);
                    // The connection string above uses ACE OLE DB 12.0 with HDR=No, so the first
                    // row is read as data, not headers. It also sets IMEX=1, so mixed-type columns
                    // are read as text.
                    System.Data.OleDb.OleDbConnection FileConnectionExcel = new System.Data.OleDb.OleDbConnection(ExcelConnection);
                    // Opening the connection is the test itself. It is closed at once because the
                    // test keeps nothing open.
                    FileConnectionExcel.Open();
                    FileConnectionExcel.Close();
                }
                else
                {
                    // Reached when FileType is null, meaning the extension matched none of the
                    // four cases.
                    throw new Exception("No file has been selected to process.");
                }

                                #region CHANING THE BUTTONS ON SUCCESS
                this.CurrentSession.FileConnectionStatusGrid.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        // A check mark is built only when none is shown, so repeated successful
                        // tests do not stack several of them. The error cross is removed before
                        // the check mark is added.
                        if (CurrentSession.FileConnectionTestCheckMark == null)
                        {

                            CurrentSession.FileConnectionStatusGrid.Children.Remove(CurrentSession.FileConnectionTestErrorCross);


                            // ======= CheckMarkButton =======
                            Style CheckMarkStyle = CheckMarkTab["CheckMarkButton"] as Style;
                            CurrentSession.FileConnectionTestCheckMark = new CheckMarkButton();
                            CurrentSession.FileConnectionTestCheckMark.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            CurrentSession.FileConnectionTestCheckMark.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            CurrentSession.FileConnectionTestCheckMark.Style = CheckMarkStyle;
                            CurrentSession.FileConnectionTestCheckMark.Width = 15;
                            CurrentSession.FileConnectionTestCheckMark.Height = 15;
                            CurrentSession.FileConnectionTestCheckMark.IsEnabled = true;
                            CurrentSession.FileConnectionTestCheckMark.Name = "checkMbCon";

                            // Row 1, column 2 is the test-status slot. The connect status uses row
                            // 0.
                            Grid.SetRow(CurrentSession.FileConnectionTestCheckMark, 1);
                            Grid.SetColumn(CurrentSession.FileConnectionTestCheckMark, 2);
                            CurrentSession.FileConnectionStatusGrid.Children.Add(CurrentSession.FileConnectionTestCheckMark);

                        }
                        // The spinner is replaced with a new empty Image in row 2, column 1,
                        // rather than just cleared. From here on the session field points to the
                        // new control, and the later Invoke calls act on it.
                        CurrentSession.FileConnectionStatusGrid.Children.Remove(CurrentSession.imgFileCurrentAction);


                        CurrentSession.imgFileCurrentAction = new System.Windows.Controls.Image();
                        CurrentSession.imgFileCurrentAction.Width = 23;
                        CurrentSession.imgFileCurrentAction.Height = 23;
                        CurrentSession.imgFileCurrentAction.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        CurrentSession.FileConnectionStatusGrid.Children.Add(CurrentSession.imgFileCurrentAction);
                        Grid.SetRow(CurrentSession.imgFileCurrentAction, 2);
                        Grid.SetColumn(CurrentSession.imgFileCurrentAction, 1);
                        CurrentSession.lblFileCurrentAction.Content = "";
                    }));

                // Each update after the batch above is its own blocking Invoke call. They run in
                // the order written.
                CurrentSession.lblFileConnectionTestResult.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            CurrentSession.lblFileConnectionTestResult.Content = "Success";
                        }));

                // At this point imgFileCurrentAction is the freshly created image, so this call
                // only makes sure it has no animated source.
                CurrentSession.imgFileCurrentAction.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            ImageBehavior.SetAnimatedSource(CurrentSession.imgFileCurrentAction, null);
                        }));

                CurrentSession.lblFileCurrentAction.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            CurrentSession.lblFileCurrentAction.Content = "";
                        }));
                #endregion

                // The message box is shown on the UI thread with this window as its owner. The
                // worker stays blocked in Invoke until the user closes it.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        MessageBoxResult result = System.Windows.MessageBox.Show(this, "File Connection Test Successful!", "Connection Test Result", MessageBoxButton.OK, MessageBoxImage.Information);
                    }));
            }
            catch (Exception ex)
            {
                #region CHANING THE BUTTONS ON ERROR
                // Only a check mark left by an earlier test is swapped for an error cross in row
                // 1. If no check mark is shown, no cross is added here, and the "Failure" label
                // below carries the result.
                if (CurrentSession.FileConnectionTestCheckMark != null)
                    CurrentSession.FileConnectionStatusGrid.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                                    {
                                        CurrentSession.FileConnectionStatusGrid.Children.Remove(CurrentSession.FileConnectionTestCheckMark);

                                        // ======= ErrorCrossButton =======
                                        Style ErrorCrossStyle = ErrorCrossTab["ErrorCrossButton"] as Style;
                                        CurrentSession.FileConnectionTestErrorCross = new ErrorCrossButton();
                                        CurrentSession.FileConnectionTestErrorCross.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                        CurrentSession.FileConnectionTestErrorCross.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                        CurrentSession.FileConnectionTestErrorCross.Style = ErrorCrossStyle;
                                        CurrentSession.FileConnectionTestErrorCross.Width = 15;
                                        CurrentSession.FileConnectionTestErrorCross.Height = 15;
                                        CurrentSession.FileConnectionTestErrorCross.IsEnabled = true;
                                        CurrentSession.FileConnectionTestErrorCross.Name = "checkMbRes";

                                        Grid.SetRow(CurrentSession.FileConnectionTestErrorCross, 1);
                                        Grid.SetColumn(CurrentSession.FileConnectionTestErrorCross, 2);
                                        CurrentSession.FileConnectionStatusGrid.Children.Add(CurrentSession.FileConnectionTestErrorCross);
                                        // Clearing the reference lets the next successful test see
                                        // no check mark and draw one again.
                                        CurrentSession.FileConnectionTestCheckMark = null;
                                    }));


                // On failure the spinner control is kept in place and only its animation is
                // cleared.
                CurrentSession.imgFileCurrentAction.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    ImageBehavior.SetAnimatedSource(CurrentSession.imgFileCurrentAction, null);
                }));
                CurrentSession.lblFileCurrentAction.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    CurrentSession.lblFileCurrentAction.Content = "";
                }));

                // Error.showError receives the exception and this window and runs on the UI
                // thread.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    Error.showError(ex, this)
                ));

                // The "Failure" label is set last, after the error display call returns.
                CurrentSession.lblFileConnectionTestResult.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    CurrentSession.lblFileConnectionTestResult.Content = "Failure";
                }));
                #endregion
            }

        }

        #endregion

        #region Connect FILE
        /// <summary>
        /// Prepares and starts a real connection, in the same way as TestFileConnection_Click. It
        /// resyncs the name from the path box, starts the spinner and runs a new worker. The
        /// difference is that ConnectionFileWorker_DoWork keeps the opened handle in the session.
        /// </summary>
        public void FileConnect_Click(object sender, RoutedEventArgs e)
        {
            CurrentSession.lblFileCurrentAction.Content = "Please Wait";
            if (!(String.IsNullOrEmpty(CurrentSession.strFileName)))
            {
                if ((CurrentSession.txtFileNameValue != null) || (CurrentSession.thisTxtBlockFileName != null) || (CurrentSession.lblFileTypeValue != null))
                {

                    // Same resync as in the test click: a path box that differs from the displayed
                    // file name overwrites strFileName and the three displays.
                    if (CurrentSession.txtFilePath.Text.Trim().ToUpper() != CurrentSession.txtFileNameValue.Text.Trim().ToUpper())
                    {
                        CurrentSession.strFileName = CurrentSession.txtFilePath.Text.Trim();
                        CurrentSession.txtFileNameValue.Text = System.IO.Path.GetFileName(CurrentSession.strFileName);
                        CurrentSession.thisTxtBlockFileName.Text = System.IO.Path.GetFileName(CurrentSession.strFileName);
                        CurrentSession.lblFileTypeValue.Content = System.IO.Path.GetExtension(CurrentSession.strFileName);
                    }
                }
            }




            #region CURRENT FADER GIF
            CurrentSession.imgFileCurrentAction.Width = 23;
            CurrentSession.imgFileCurrentAction.Height = 23;
            // Imaging
            BitmapImage logo = new BitmapImage();
            logo.BeginInit();
            logo.UriSource = new Uri("pack://application:,,,/Resources/image-ring_8.gif");
            logo.EndInit();

            // The spinner keeps animating until the worker clears it on success or on failure.
            ImageBehavior.SetAnimatedSource(CurrentSession.imgFileCurrentAction, logo);
            #endregion

            // The connect worker has its own session field, separate from
            // ConnectionFileTestWorker, so a test and a connect can each hold their own reference.
            CurrentSession.ConnectionFileWorker = new BackgroundWorker();
            CurrentSession.ConnectionFileWorker.DoWork += new DoWorkEventHandler(ConnectionFileWorker_DoWork);
            CurrentSession.ConnectionFileWorker.RunWorkerAsync();

        }

        #region CONNECTING TO FILE
        /// <summary>
        /// Runs on a worker thread and mirrors the test worker. Here the opened parser or
        /// connection is kept in the session for later reading, and results go to row 0 and
        /// lblFileConnectionResult. No message box appears on success. On failure it first closes
        /// every handle the session holds, including any from an earlier connect, then updates the
        /// UI and shows the error.
        /// </summary>
        private void ConnectionFileWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Copies the path box into strFileName on the UI thread. Invoke waits for the copy, so
            // the extension below is taken from the current text.
            CurrentSession.txtFilePath.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                CurrentSession.strFileName = CurrentSession.txtFilePath.Text;
            }));
            try
            {
                string strExtension = System.IO.Path.GetExtension(CurrentSession.strFileName);
                // Same mapping as the test worker: .TXT to Text, .CSV to Csv, .XLS and .XLSX to
                // Excel, and anything else to null.
                switch (strExtension.ToUpper())
                {
                    case ".TXT":
                        CurrentSession.FileType = TransferSession.FileConnectionType.Text;
                        break;
                    case ".CSV":
                        CurrentSession.FileType = TransferSession.FileConnectionType.Csv;
                        break;
                    case ".XLS":
                        CurrentSession.FileType = TransferSession.FileConnectionType.Excel;
                        break;
                    case ".XLSX":
                        CurrentSession.FileType = TransferSession.FileConnectionType.Excel;
                        break;
                    default:
                        CurrentSession.FileType = null;
                        break;

                }
                if (CurrentSession.FileType == TransferSession.FileConnectionType.Text)
                {

                    // The parser stays open in the session after this method returns.
                    // RemoveFile_Click or the catch block below closes it.
                    CurrentSession.FileConnectionTxt = new Microsoft.VisualBasic.FileIO.TextFieldParser(CurrentSession.strFileName);
                }
                else if (CurrentSession.FileType == TransferSession.FileConnectionType.Csv)
                {

                    CurrentSession.FileConnectionCsv = new Microsoft.VisualBasic.FileIO.TextFieldParser(CurrentSession.strFileName);

                }
                else if (CurrentSession.FileType == TransferSession.FileConnectionType.Excel)
                {
                    // Same provider check as the test worker, done before any connection object is
                    // created.
                    if (!IsMicrosoftAccessInstalled(CurrentSession.strFileName))
                    {
                        throw new Exception("Microsoft Access Engine is not Installed.");
                    }

                    // Excel Connection..
                    string ExcelConnection = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0} ; Extended Properties=\"Excel 12.0;HDR=No;IMEX=1;ImportedMixedTypes=Text;\"", CurrentSession.strFileName);
                    // The open connection is stored in the session for later reading.
                    // RemoveFile_Click and the catch block below both close it.
                    CurrentSession.FileConnectionExcel = new System.Data.OleDb.OleDbConnection(ExcelConnection);
                    CurrentSession.FileConnectionExcel.Open();
                }
                else
                {
                    throw new Exception("No file has been selected to process.");
                }


                #region CHANING THE BUTTONS ON SUCCESS
                this.CurrentSession.FileConnectionStatusGrid.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        // Row 0 gets a check mark only if none is shown. The error cross left by
                        // RemoveFile_Click or an earlier failure is removed first.
                        if (CurrentSession.FileConnectionStatusCheckMark == null)
                        {
                            CurrentSession.FileConnectionStatusGrid.Children.Remove(CurrentSession.FileConnectionStatusErrorCross);
                            // ======= CheckMarkButton =======
                            Style CheckMarkStyle = CheckMarkTab["CheckMarkButton"] as Style;
                            CurrentSession.FileConnectionStatusCheckMark = new CheckMarkButton();
                            CurrentSession.FileConnectionStatusCheckMark.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            CurrentSession.FileConnectionStatusCheckMark.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            CurrentSession.FileConnectionStatusCheckMark.Style = CheckMarkStyle;
                            CurrentSession.FileConnectionStatusCheckMark.Width = 15;
                            CurrentSession.FileConnectionStatusCheckMark.Height = 15;
                            CurrentSession.FileConnectionStatusCheckMark.IsEnabled = true;
                            CurrentSession.FileConnectionStatusCheckMark.Name = "checkMbCon";

                            Grid.SetRow(CurrentSession.FileConnectionStatusCheckMark, 0);
                            Grid.SetColumn(CurrentSession.FileConnectionStatusCheckMark, 2);
                            CurrentSession.FileConnectionStatusGrid.Children.Add(CurrentSession.FileConnectionStatusCheckMark);

                        }
                        // Same spinner replacement as in the test worker. The session field now
                        // refers to the new empty Image in row 2, column 1.
                        CurrentSession.FileConnectionStatusGrid.Children.Remove(CurrentSession.imgFileCurrentAction);

                        CurrentSession.imgFileCurrentAction = new System.Windows.Controls.Image();
                        CurrentSession.imgFileCurrentAction.Width = 23;
                        CurrentSession.imgFileCurrentAction.Height = 23;
                        CurrentSession.imgFileCurrentAction.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        CurrentSession.FileConnectionStatusGrid.Children.Add(CurrentSession.imgFileCurrentAction);
                        Grid.SetRow(CurrentSession.imgFileCurrentAction, 2);
                        Grid.SetColumn(CurrentSession.imgFileCurrentAction, 1);
                        CurrentSession.lblFileCurrentAction.Content = "";
                    }));

                // "Connected" is written only after the file or connection opened and the status
                // grid was updated without an exception.
                CurrentSession.lblFileConnectionResult.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    CurrentSession.lblFileConnectionResult.Content = "Connected";
                }));
                CurrentSession.imgFileCurrentAction.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            ImageBehavior.SetAnimatedSource(CurrentSession.imgFileCurrentAction, null);
                        }));

                CurrentSession.lblFileCurrentAction.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            CurrentSession.lblFileCurrentAction.Content = "";
                        }));
                #endregion

            }
            catch (Exception ex)
            {
               
               
                #region CHANING THE BUTTONS ON ERROR
                // Closes whatever handles the session holds, so a failed connect leaves nothing
                // open. The text and CSV parsers are also set to null.
                if (CurrentSession.FileConnectionExcel != null)
                {
                    CurrentSession.FileConnectionExcel.Close();
                }
                if (CurrentSession.FileConnectionTxt != null)
                {
                    CurrentSession.FileConnectionTxt.Close();
                    CurrentSession.FileConnectionTxt = null;
                }
                if (CurrentSession.FileConnectionCsv != null)
                {
                    CurrentSession.FileConnectionCsv.Close();
                    CurrentSession.FileConnectionCsv = null;
                }

                // Mirrors the reset in RemoveFile_Click. A check mark in row 0 is replaced by an
                // error cross, and the reference is cleared so the next success can draw a new
                // one.
                if (CurrentSession.FileConnectionStatusCheckMark != null)
                    CurrentSession.FileConnectionStatusGrid.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                            {
                                CurrentSession.FileConnectionStatusGrid.Children.Remove(CurrentSession.FileConnectionStatusCheckMark);

                                Style ErrorCrossStyle = ErrorCrossTab["ErrorCrossButton"] as Style;
                                CurrentSession.FileConnectionStatusErrorCross = new ErrorCrossButton();
                                CurrentSession.FileConnectionStatusErrorCross.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                CurrentSession.FileConnectionStatusErrorCross.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                CurrentSession.FileConnectionStatusErrorCross.Style = ErrorCrossStyle;
                                CurrentSession.FileConnectionStatusErrorCross.Width = 15;
                                CurrentSession.FileConnectionStatusErrorCross.Height = 15;
                                CurrentSession.FileConnectionStatusErrorCross.IsEnabled = true;
                                CurrentSession.FileConnectionStatusErrorCross.Name = "checkMbRes";

                                Grid.SetRow(CurrentSession.FileConnectionStatusErrorCross, 0);
                                Grid.SetColumn(CurrentSession.FileConnectionStatusErrorCross, 2);
                                CurrentSession.FileConnectionStatusGrid.Children.Add(CurrentSession.FileConnectionStatusErrorCross);
                                CurrentSession.FileConnectionStatusCheckMark = null;
                            }));


                // On failure the spinner is cleared in place and not replaced.
                CurrentSession.imgFileCurrentAction.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    ImageBehavior.SetAnimatedSource(CurrentSession.imgFileCurrentAction, null);
                }));
                CurrentSession.lblFileCurrentAction.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    CurrentSession.lblFileCurrentAction.Content = "";
                }));

                // The error is shown on the UI thread before the status label changes to "Not
                // Connected".
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        Error.showError(ex, this)
                ));

                CurrentSession.lblFileConnectionResult.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    CurrentSession.lblFileConnectionResult.Content = "Not Connected";
                }));
                #endregion
            }

        }

        #endregion



        #endregion


    }

}
