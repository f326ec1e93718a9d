using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Microsoft.VisualBasic.FileIO;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Windows.Threading;
using WpfAnimatedGif;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using AutoUpdater;
using DataTransfer;

namespace FileToOracle
{
    public partial class ColumnPreviewWindow : Window
    {
        AutoUpdater.AutoUpdater thisUpdater = null;

        /// <summary>
        /// Worker that reads the column names off the UI thread. The constructor starts it once.
        /// </summary>
        BackgroundWorker bgWorker;

        /// <summary>
        /// Source of the options and of CurrentSession. CurrentSession holds the Excel connection
        /// and text parsers that this window reads and then replaces.
        /// </summary>
        public MainWindow thisMainWindow = null;

        /// <summary>
        /// The window opens at once with a placeholder grid. The file is read on a background
        /// thread, so parsing does not hold up the window.
        /// </summary>
        public ColumnPreviewWindow(MainWindow thisMainWindow)
        {
            InitializeComponent();
            this.thisMainWindow = thisMainWindow;

            // Give the focus back to the owner window when this one closes.
            Closing += (object sender, CancelEventArgs args) =>
                {
                    // Owner must be set by the caller before this window closes. With no owner
                    // this line throws during Closing.
                    Owner.Activate();
                };

            // The placeholder's only column title serves as the loading message. It stays visible
            // if the worker ends without setting a new table.
            DataTable Data = new DataTable();
            Data.Columns.Add("Loading Information.....");
            this.FilePreviewColumns.ItemsSource = Data.DefaultView;

            bgWorker = new BackgroundWorker();
            bgWorker.DoWork += new DoWorkEventHandler(bgWorker_DoWork);

            // DoWork runs on a thread-pool thread, so every grid update inside it goes through the
            // dispatcher.
            bgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Builds an empty DataTable whose column names are the ones the transfer will use, and
        /// shows it in the grid. The header option and the prefix option each have their own block,
        /// and inside each block the branch is chosen by the session's file type. Only column names
        /// are produced, never rows. Each branch catches and reports its own errors.
        /// </summary>
        private void bgWorker_DoWork(object sender, DoWorkEventArgs eArgs)
        {
            // Errors outside the per-type try blocks, such as a null CurrentSession or a failure
            // reading an option, reach the outer catch and are not shown. The grid then keeps the
            // loading placeholder.
            try
            {
                // Column names are taken from the header row of the file.
                if (thisMainWindow.GetOptionForUseFileHeaderAsColumnNames)
                {
                    // Check whether there was no valid excel file or no excel file used as source
                    // If there was no valid or no excel file used as source, then skip
                    if (thisMainWindow.CurrentSession.FileType == MainWindow.TransferSession.FileConnectionType.Excel)
                    {
                        try
                        {
                            //This will hold the name of the first worksheet (usually sheet1, but not always the case)
                            string strSchemaWorkSheet = "";

                            //Get the name of the first worksheet before sending the query
                            DataTable dtTables = thisMainWindow.CurrentSession.FileConnectionExcel.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                            // Row 0 of the provider's table list is taken as the sheet to read.
                            // The order of that list is set by the provider.
                            if (dtTables != null && dtTables.Rows.Count > 0)
                            {
                                strSchemaWorkSheet = dtTables.Rows[0]["TABLE_NAME"].ToString();
                            }
                            else
                            {
                                // A null or empty schema table means there is no sheet to read.
                                // Throwing hands this to the catch below, which reports it.
                                throw new Exception("Error: Could not determine the name of the first sheet worksheet");
                            }

                            //Prepare to start fetching data. All records are located in first sheet.
                            DataSet Data = null;
                            // TABLE_NAME is wrapped in brackets so that a sheet name with spaces
                            // or a trailing '$' reads as one identifier. The adapter builds its
                            // own connection from the session's connection string; the session's
                            // connection object is used only for the schema lookup.
                            OleDbDataAdapter DataAdapter = new OleDbDataAdapter("Select * FROM [" + strSchemaWorkSheet + "]", thisMainWindow.CurrentSession.FileConnectionExcel.ConnectionString);
                            Data = new DataSet();
                            // Fill loads every row of the sheet into memory, although only the
                            // first row is read below.
                            DataAdapter.Fill(Data);
                            DataAdapter.Dispose();

                            // The Data object that will point to the preview grid
                            DataTable Data2Return = new DataTable();

                            // List used to detect duplicate column names so they can be numbered
                            List<MainWindow.ColumnName> columnNames = new List<MainWindow.ColumnName>();


                            // Only the first row (the header) is used for the column names
                            foreach (DataRow row in Data.Tables[0].Rows)
                            {
                                // Get the number of columns present for every row
                                string[] thisrowcolumns = new string[row.ItemArray.Length];

                                // Get the content of the cells of each row
                                for (int i = 0; i < row.ItemArray.Length; i++)
                                {
                                    // Gets the content of the cell of this row
                                    thisrowcolumns[i] = row.ItemArray[i].ToString().Trim();
                                    // Names are compared after trimming and removing
                                    // Environment.NewLine and spaces. So 'Order Date' and
                                    // 'OrderDate' count as the same name, and the second becomes
                                    // 'OrderDate1'.
                                    if (columnNames.FindAll(xls => xls.NameCol == row.ItemArray[i].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "")).Count > 0)
                                    {
                                        // These lines rename duplicate columns found on the header by appending a number,
                                        // since a datatable doesn't accept duplicate column names.
                                        int number2AddToRepeatedColumn = columnNames.FindAll(xls => xls.NameCol == row.ItemArray[i].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "")).Max(x => x.IdxCol);
                                        // The next suffix is one past the highest suffix recorded
                                        // for this base name. A first duplicate finds only the
                                        // (name, 0) entry, so it gets 1.
                                        number2AddToRepeatedColumn++;
                                        // Suffixes whose result is already taken by a real header
                                        // are skipped. Example: 'A, A1, A' gives A, A1, then A2,
                                        // because A1 already exists.
                                        while (columnNames.Exists(xls => xls.NameCol == row.ItemArray[i].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + number2AddToRepeatedColumn.ToString()))
                                        { number2AddToRepeatedColumn++; }
                                        // Recording the used suffix on the base name makes a later
                                        // duplicate continue from it. Example: 'A, A, A' gives A,
                                        // A1, A2.
                                        columnNames.Add(new MainWindow.ColumnName(row.ItemArray[i].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""), number2AddToRepeatedColumn));
                                        // The suffixed name is recorded too, so a later header
                                        // equal to it is also treated as a duplicate.
                                        columnNames.Add(new MainWindow.ColumnName(row.ItemArray[i].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + number2AddToRepeatedColumn.ToString(), 0));
                                        Data2Return.Columns.Add(row.ItemArray[i].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + number2AddToRepeatedColumn.ToString());
                                    }
                                    else
                                    {
                                        // The first occurrence of a name keeps it unchanged, with
                                        // suffix 0.
                                        columnNames.Add(new MainWindow.ColumnName(row.ItemArray[i].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""), 0));
                                        Data2Return.Columns.Add(row.ItemArray[i].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""));
                                    }
                                }

                                // The loop exits after one row. An empty sheet therefore yields a
                                // table with no columns.
                                break;
                            }

                            // Invoke blocks the worker until the grid holds the new table. The
                            // grid may only be touched from the UI thread.
                            FilePreviewColumns.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                            {
                                FilePreviewColumns.ItemsSource = Data2Return.DefaultView;
                            }));
                        }
                        catch (Exception ex)
                        {
                            // This catch runs on the worker thread, so the error is shown through
                            // the UI thread.
                            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                Error.showError(ex, this)
                            ));
                        }
                    }

                    // Check whether there was no valid text file or no text file used as source
                    // If there was no valid or no text file used as source, then skip
                    if (thisMainWindow.CurrentSession.FileType == MainWindow.TransferSession.FileConnectionType.Text)
                    {
                        try
                        {
                            // This is the same as the excel process above but adapted to TextFieldParser.
                            // Only the first line is processed.
                            using (TextFieldParser MyParser = thisMainWindow.CurrentSession.FileConnectionTxt)
                            {
                                // The using block disposes the session's parser, which is why a
                                // new one is assigned further down. If the session has no parser,
                                // this first property set throws and the catch reports it.
                                MyParser.TextFieldType = FieldType.Delimited;
                                // GetOptionForDelimiter is passed through params as a single
                                // delimiter.
                                MyParser.SetDelimiters(thisMainWindow.GetOptionForDelimiter);

                                DataTable Data2Return = new DataTable();

                                // With quoted fields allowed, a delimiter or line break inside
                                // quotes stays within one field. Line breaks are stripped from the
                                // name below.
                                MyParser.HasFieldsEnclosedInQuotes = thisMainWindow.GetOptionForHasFieldsEnclosedInQuotes;

                                List<MainWindow.ColumnName> columnNames = new List<MainWindow.ColumnName>();

                                // At most one line is read. ReadFields skips blank lines, so the
                                // first non-blank line is taken as the header. A file with no data
                                // lines leaves the table without columns.
                                while (!MyParser.EndOfData)
                                {
                                    string[] Cols = MyParser.ReadFields();

                                    foreach (string Col in Cols)
                                    {
                                        // Same normalisation as the Excel branch: trim, then drop
                                        // Environment.NewLine and spaces.
                                        string colName = Col.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "");
                                        List<MainWindow.ColumnName> repeated = columnNames.FindAll(xls => xls.NameCol == colName);
                                        if (repeated.Count > 0)
                                        {
                                            // Same numbering as the Excel branch. Example: 'Id,
                                            // Id, Id' gives Id, Id1, Id2.
                                            int number2AddToRepeatedColumn = repeated.Max(x => x.IdxCol);
                                            number2AddToRepeatedColumn++;
                                            while (columnNames.Exists(xls => xls.NameCol == colName + number2AddToRepeatedColumn.ToString()))
                                            { number2AddToRepeatedColumn++; }
                                            columnNames.Add(new MainWindow.ColumnName(colName, number2AddToRepeatedColumn));
                                            columnNames.Add(new MainWindow.ColumnName(colName + number2AddToRepeatedColumn.ToString(), 0));
                                            Data2Return.Columns.Add(colName + number2AddToRepeatedColumn.ToString());
                                        }
                                        else
                                        {
                                            columnNames.Add(new MainWindow.ColumnName(colName, 0));
                                            Data2Return.Columns.Add(colName);
                                        }
                                    }

                                    break;
                                }

                                FilePreviewColumns.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                {
                                    FilePreviewColumns.ItemsSource = Data2Return.DefaultView;
                                }));

                                // The using statement still holds the old parser, so this new one
                                // stays open. It starts at the top of strFileName for the next
                                // reader.
                                thisMainWindow.CurrentSession.FileConnectionTxt = new Microsoft.VisualBasic.FileIO.TextFieldParser(thisMainWindow.CurrentSession.strFileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            try
                            {
                                // The session's parser was consumed or disposed by the failed
                                // read. A fresh one is opened so later reads start from the
                                // beginning.
                                thisMainWindow.CurrentSession.FileConnectionTxt = new Microsoft.VisualBasic.FileIO.TextFieldParser(thisMainWindow.CurrentSession.strFileName);
                            }
                            catch (Exception ex2)
                            {
                                // If the file cannot be reopened, the session is left with no text
                                // parser, and later readers find null.
                                thisMainWindow.CurrentSession.FileConnectionTxt = null;
                            }
                            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                Error.showError(ex, this)
                            ));
                        }
                    }

                    // Check whether there was no valid csv file or no csv file used as source
                    // If there was no valid or no csv file used as source, then skip
                    if (thisMainWindow.CurrentSession.FileType == MainWindow.TransferSession.FileConnectionType.Csv)
                    {
                        try
                        {
                            // The same steps as the text branch, applied to FileConnectionCsv.
                            // This parser is disposed at the end of the block and replaced below.
                            using (TextFieldParser MyParser = thisMainWindow.CurrentSession.FileConnectionCsv)
                            {
                                MyParser.TextFieldType = FieldType.Delimited;
                                MyParser.SetDelimiters(thisMainWindow.GetOptionForDelimiter);

                                DataTable Data2Return = new DataTable();

                                MyParser.HasFieldsEnclosedInQuotes = thisMainWindow.GetOptionForHasFieldsEnclosedInQuotes;

                                List<MainWindow.ColumnName> columnNames = new List<MainWindow.ColumnName>();

                                while (!MyParser.EndOfData)
                                {
                                    string[] Cols = MyParser.ReadFields();

                                    foreach (string Col in Cols)
                                    {
                                        // Same normalisation and duplicate numbering as the text
                                        // branch.
                                        string colName = Col.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "");
                                        List<MainWindow.ColumnName> repeated = columnNames.FindAll(xls => xls.NameCol == colName);
                                        if (repeated.Count > 0)
                                        {
                                            int number2AddToRepeatedColumn = repeated.Max(x => x.IdxCol);
                                            number2AddToRepeatedColumn++;
                                            while (columnNames.Exists(xls => xls.NameCol == colName + number2AddToRepeatedColumn.ToString()))
                                            { number2AddToRepeatedColumn++; }
                                            columnNames.Add(new MainWindow.ColumnName(colName, number2AddToRepeatedColumn));
                                            columnNames.Add(new MainWindow.ColumnName(colName + number2AddToRepeatedColumn.ToString(), 0));
                                            Data2Return.Columns.Add(colName + number2AddToRepeatedColumn.ToString());
                                        }
                                        else
                                        {
                                            columnNames.Add(new MainWindow.ColumnName(colName, 0));
                                            Data2Return.Columns.Add(colName);
                                        }
                                    }

                                    break;
                                }

                                FilePreviewColumns.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                {
                                    FilePreviewColumns.ItemsSource = Data2Return.DefaultView;
                                }));

                                // A fresh CSV parser for the next reader. The disposed one is
                                // still the object held by the using statement.
                                thisMainWindow.CurrentSession.FileConnectionCsv = new Microsoft.VisualBasic.FileIO.TextFieldParser(thisMainWindow.CurrentSession.strFileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            try
                            {
                                // The failed read has consumed or disposed the parser, so the file
                                // is reopened from the start.
                                thisMainWindow.CurrentSession.FileConnectionCsv = new Microsoft.VisualBasic.FileIO.TextFieldParser(thisMainWindow.CurrentSession.strFileName);
                            }
                            catch (Exception ex2)
                            {
                                // If reopening fails, later readers find no CSV parser.
                                thisMainWindow.CurrentSession.FileConnectionCsv = null;
                            }
                            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                Error.showError(ex, this)
                            ));
                        }
                    }
                }

                // Column names are built from the prefix setting and a running number.
                if (thisMainWindow.GetOptionForUsePrefixAsColumnNames)
                {
                    // Names are Prefix plus a 1-based position. Example: prefix 'COL' and three
                    // fields give COL1, COL2, COL3. If both options are set, this block runs after
                    // the header block and its table replaces the one shown there; for text and
                    // CSV it reads from the parser reopened by that block.
                    string Prefix = thisMainWindow.GetOptionForColumnPrefix;

                    //Check whether there was no valid excel file or no excel file used as source
                    //If there was no valid or no excel file used as source, then skip
                    if (thisMainWindow.CurrentSession.FileType == MainWindow.TransferSession.FileConnectionType.Excel)
                    {
                        try
                        {
                            //This will hold the name of the first worksheet (usually sheet1, but not always the case)
                            string strSchemaWorkSheet = "";

                            //Get the name of the first worksheet before sending the query
                            DataTable dtTables = thisMainWindow.CurrentSession.FileConnectionExcel.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                            // Same sheet lookup as in the header block: the provider's first table
                            // entry, or an error when there is none.
                            if (dtTables != null && dtTables.Rows.Count > 0)
                            {
                                strSchemaWorkSheet = dtTables.Rows[0]["TABLE_NAME"].ToString();
                            }
                            else
                            {
                                throw new Exception("Error: Could not determine the name of the first sheet worksheet");
                            }

                            //Prepare to start fetching data. All records are located in first sheet.
                            DataSet Data = null;
                            // Same bracketed query as the header block. The whole sheet is loaded,
                            // but only the item count of its first row is used.
                            OleDbDataAdapter DataAdapter = new OleDbDataAdapter("Select * FROM [" + strSchemaWorkSheet + "]", thisMainWindow.CurrentSession.FileConnectionExcel.ConnectionString);
                            Data = new DataSet();
                            DataAdapter.Fill(Data);
                            DataAdapter.Dispose();

                            // This is the same as the above when getting values from the header, but the name of the columns
                            // is an iterator in this case.

                            DataTable Data2Return = new DataTable();

                            // Only the first row's item count matters; its values do not affect
                            // the names. All rows share that count because they come from one
                            // DataTable.
                            foreach (DataRow row in Data.Tables[0].Rows)
                            {
                                string[] thisrowcolumns = new string[row.ItemArray.Length];  // Get the number of columns present for every row

                                for (int i = 0; i < row.ItemArray.Length; i++)
                                {
                                    thisrowcolumns[i] = row.ItemArray[i].ToString().Trim();
                                    // Using i + 1 makes the names start at 1, not 0.
                                    Data2Return.Columns.Add(Prefix + (i + 1).ToString());
                                }

                                break; // Only the first row is needed to count the columns.

                            }

                            FilePreviewColumns.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                            {
                                FilePreviewColumns.ItemsSource = Data2Return.DefaultView;
                            }));
                        }
                        catch (Exception ex)
                        {
                            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                Error.showError(ex, this)
                            ));
                        }
                    }


                    // Check whether there was no valid text file or no text file used as source
                    // If there was no valid or no text file used as source, then skip
                    if (thisMainWindow.CurrentSession.FileType == MainWindow.TransferSession.FileConnectionType.Text)
                    {
                        // This is the same as the above but for textfiles instead of excel and 1 row only, not all rows.
                        // The headers are also an iterator instead of the values in the file.

                        try
                        {
                            using (TextFieldParser MyParser = thisMainWindow.CurrentSession.FileConnectionTxt)
                            {
                                // Same parser handling as the header block. The session's parser
                                // is disposed at the end and replaced below.
                                MyParser.TextFieldType = FieldType.Delimited;
                                MyParser.SetDelimiters(thisMainWindow.GetOptionForDelimiter); // Set it to the standard set at the MainWindow
                                DataTable Data2Return = new DataTable();


                                MyParser.HasFieldsEnclosedInQuotes = thisMainWindow.GetOptionForHasFieldsEnclosedInQuotes;

                                while (!MyParser.EndOfData)
                                {
                                    string[] Cols = MyParser.ReadFields();

                                    // Numbering restarts for the single line read, so the names
                                    // run Prefix1 to PrefixN, where N is that line's field count.
                                    int ColumnCounter = 1;
                                    foreach (string Col in Cols)
                                    {
                                        Data2Return.Columns.Add(Prefix+ ColumnCounter.ToString());
                                        ColumnCounter++;
                                    }
                                    // Later lines are never counted, so a longer later line adds
                                    // no columns.
                                    break;
                                }

                                FilePreviewColumns.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                {
                                    FilePreviewColumns.ItemsSource = Data2Return.DefaultView;
                                }));

                                // A fresh parser at the start of the file for the next reader.
                                thisMainWindow.CurrentSession.FileConnectionTxt = new Microsoft.VisualBasic.FileIO.TextFieldParser(thisMainWindow.CurrentSession.strFileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            try
                            {
                                // The failed read has consumed or disposed the parser, so the file
                                // is reopened from the start.
                                thisMainWindow.CurrentSession.FileConnectionTxt = new Microsoft.VisualBasic.FileIO.TextFieldParser(thisMainWindow.CurrentSession.strFileName);
                            }
                            catch (Exception ex2)
                            {
                                // If reopening fails, later readers find no text parser.
                                thisMainWindow.CurrentSession.FileConnectionTxt = null;
                            }
                            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                Error.showError(ex, this)
                            ));
                        }
                    }


                    // Check whether there was no valid csv file or no csv file used as source
                    // If there was no valid or no csv file used as source, then skip
                    if (thisMainWindow.CurrentSession.FileType == MainWindow.TransferSession.FileConnectionType.Csv)
                    {
                        try
                        {
                            using (TextFieldParser MyParser = thisMainWindow.CurrentSession.FileConnectionCsv)
                            {
                                // Same steps as the text prefix branch, applied to
                                // FileConnectionCsv.
                                MyParser.TextFieldType = FieldType.Delimited;
                                MyParser.SetDelimiters(thisMainWindow.GetOptionForDelimiter);
                                DataTable Data2Return = new DataTable();

                                MyParser.HasFieldsEnclosedInQuotes = thisMainWindow.GetOptionForHasFieldsEnclosedInQuotes;

                                while (!MyParser.EndOfData)
                                {
                                    string[] Cols = MyParser.ReadFields();

                                    int ColumnCounter = 1;
                                    foreach (string Col in Cols)
                                    {
                                        // Names are Prefix1 to PrefixN, with N taken from the
                                        // first non-blank line only.
                                        Data2Return.Columns.Add(Prefix + ColumnCounter.ToString());
                                        ColumnCounter++;
                                    }
                                    break;
                                }

                                FilePreviewColumns.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                {
                                    FilePreviewColumns.ItemsSource = Data2Return.DefaultView;
                                }));

                                // A fresh CSV parser at the start of the file for the next reader.
                                thisMainWindow.CurrentSession.FileConnectionCsv = new Microsoft.VisualBasic.FileIO.TextFieldParser(thisMainWindow.CurrentSession.strFileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            try
                            {
                                // The failed read has consumed or disposed the parser, so the file
                                // is reopened from the start.
                                thisMainWindow.CurrentSession.FileConnectionCsv = new Microsoft.VisualBasic.FileIO.TextFieldParser(thisMainWindow.CurrentSession.strFileName);
                            }
                            catch (Exception ex2)
                            {
                                // If reopening fails, later readers find no CSV parser.
                                thisMainWindow.CurrentSession.FileConnectionCsv = null;
                            }
                            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                Error.showError(ex, this)
                            ));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // If some error occurred, don't do anything
            }
        }

        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        private void opt_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
