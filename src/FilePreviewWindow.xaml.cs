/*
 * Parses the file chosen in the main window on a background worker and shows at most 141 of its
 * rows in a grid, which shows a loading placeholder until then. The constructor starts the worker.
 * The worker reads the session's Excel connection or its text or CSV parser and builds a
 * DataTable. Column names come either from the file's first row, made unique, or from a prefix
 * plus a column number. The finished table is handed to the grid on the UI thread. For text and
 * CSV the consumed parser is disposed and a fresh parser for the same file is put back into the
 * session, and errors go to Error.showError on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;
using System.IO.Packaging;
using System.Data.OleDb;
using Microsoft.VisualBasic.FileIO;
using System.Data;
using AutoUpdater;
using System.ComponentModel;
using FileToOracle;
using DataTransfer;

namespace FileToOracle
{
    /// <summary>
    /// Interaction logic for FilePreviewWindow.xaml
    /// </summary>
    public partial class FilePreviewWindow : Window
    {
        private AutoUpdater.AutoUpdater thisUpdater = null;
        private BackgroundWorker bgWorker = null;
        /// <summary>
        /// Supplies every option the worker reads (header or prefix naming, delimiter, quoting,
        /// target name) and the CurrentSession whose Excel connection or text/CSV parser is read
        /// here and, for text and CSV, replaced.
        /// </summary>
        public MainWindow thisMainWindow = null;


        /// <summary>
        /// Expects the main window's CurrentSession to already hold the connection or parser for
        /// its FileType, because the worker starts reading it as soon as this constructor ends.
        /// </summary>
        public FilePreviewWindow(MainWindow thisMainWindow)
        {
            // InitializeComponent must come first, because FilePreview and FileInfo are created by
            // it and are used below.
            InitializeComponent();

            this.thisMainWindow = thisMainWindow;

            // When this window closes, its owner is activated so focus goes back to it; Owner must
            // be set by the caller before the window is closed.
            Closing += (object sender, System.ComponentModel.CancelEventArgs args) => Owner.Activate();
            
            //Set up the preview form to support instant feedback while the program is parsing the file
            DataTable dt = new DataTable();
            // A one-column table whose only header is the loading text gives the grid something to
            // show until the worker swaps in the parsed table.
            dt.Columns.Add("Loading Information.....");
            this.FilePreview.ItemsSource = dt.DefaultView;

            // The label is filled once from the main window's option at construction; later
            // changes to that option do not update it.
            this.FileInfo.Content = "Schema.Table: " + this.thisMainWindow.GetOptionForSchemaTableName;

            // DoWork runs on a thread-pool thread, which is why every grid update inside it goes
            // through a Dispatcher.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(bgWorker_DoWork);
            // RunWorkerAsync returns at once, so the constructor finishes and the window can
            // display the placeholder while parsing continues.
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Header mode and prefix mode are tested independently. If both options are true, both
        /// blocks run and the second table replaces the first in the grid. For text or CSV, the
        /// second block then reads the fresh parser the first block left in the session.
        /// </summary>
        private void bgWorker_DoWork(object sender, DoWorkEventArgs eArgs)
        {
            try
            {
                // Header mode: the first file row supplies the column names and is not itself
                // shown as a data row.
                if (thisMainWindow.GetOptionForUseFileHeaderAsColumnNames == true)
                {
                    //For MS EXCEL
                    if (thisMainWindow.CurrentSession.FileType == MainWindow.TransferSession.FileConnectionType.Excel)
                    {
                        // Excel path: reads the whole first-listed sheet into a DataSet, then
                        // copies the header names and at most 140 following rows into the preview
                        // table.
                        try
                        {
                            String strFIRSTSHEETNAME = "";
                            // The Tables schema lists the workbook's sheets; a null or empty
                            // result means there is nothing to read and is reported through the
                            // catch below.
                            DataTable dtSchema = thisMainWindow.CurrentSession.FileConnectionExcel.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                            if ((dtSchema == null) || (dtSchema.Rows.Count < 1))
                            {
                                throw new Exception("Error: Could not determine the name of the first sheet worksheet");
                            }
                            // The sheet name is taken from the first row of the schema table, so
                            // "first" means first in the order the provider lists them.
                            strFIRSTSHEETNAME = dtSchema.Rows[0]["TABLE_NAME"].ToString();
                            System.Data.DataSet ds = null;
                            // Square brackets quote the sheet name in the SQL text so names with
                            // spaces still form a valid query.
                            OleDbDataAdapter cmd = new OleDbDataAdapter("Select * FROM [" + strFIRSTSHEETNAME + "]", thisMainWindow.CurrentSession.FileConnectionExcel.ConnectionString);
                            ds = new System.Data.DataSet();
                            // An adapter built from a connection string makes its own connection,
                            // which Fill opens and closes; the adapter is disposed once the
                            // DataSet holds the rows.
                            cmd.Fill(ds);
                            cmd.Dispose();
                            List<string[]> lValues = new List<string[]>();
                            var data = new DataTable();
                            // Records each normalised header name with the highest suffix used for
                            // it so far (IdxCol). It also keeps an IdxCol 0 entry for every
                            // generated suffixed name, so a later header equal to a generated name
                            // is made unique too.
                            List<MainWindow.ColumnName> lFileFields = new List<MainWindow.ColumnName>();
                            // i counts rows from 1: row 1 is the header and rows 2 to 141 become
                            // data, giving at most 140 preview rows.
                            int i = 1;
                            foreach (DataRow row in ds.Tables[0].Rows)
                            {
                                String[] localResults = new String[row.ItemArray.Length];
                                DataRow dr = data.NewRow();
                                for (int j = 0; j < row.ItemArray.Length; j++)
                                {
                                    // Values are trimmed; a DBNull cell becomes an empty string
                                    // through ToString.
                                    localResults[j] = row.ItemArray[j].ToString().Trim();
                                    if (i == 1)
                                    {
                                        // Names are normalised by trimming and removing line
                                        // breaks and spaces, so "First Name" and " FirstName "
                                        // both become "FirstName" and count as duplicates.
                                        var lastCol = lFileFields
                                                .FindAll(xls => xls.NameCol == row.ItemArray[j].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "")).
                                                ToList();
                                        if (lastCol.Count > 0)
                                        {
                                            // Example: headers Name, Name, Name. The second finds
                                            // (Name,0), so idx = 0 + 1 = 1 and it becomes Name1.
                                            // The third finds (Name,0) and (Name,1), so idx = 2
                                            // and it becomes Name2.
                                            int idx = lastCol.Max(x => x.IdxCol);
                                            idx++;
                                            // Skips suffixes already taken. For headers Name,
                                            // Name1, Name, the third starts at 1, finds Name1
                                            // recorded and becomes Name2.
                                            while (lFileFields.Exists(xls => xls.NameCol == row.ItemArray[j].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + idx.ToString()))
                                            { idx++; }
                                            // The first entry raises the base name's highest
                                            // suffix. The second registers the generated name with
                                            // 0, so headers Name, Name, Name1 give columns Name,
                                            // Name1 and Name11 instead of a duplicate column name.
                                            lFileFields.Add(new MainWindow.ColumnName(row.ItemArray[j].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""), idx));
                                            lFileFields.Add(new MainWindow.ColumnName(row.ItemArray[j].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + idx.ToString(), 0));
                                            data.Columns.Add(row.ItemArray[j].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + idx.ToString());
                                        }
                                        else
                                        {
                                            // A first occurrence keeps its normalised name and
                                            // starts its suffix count at 0.
                                            lFileFields.Add(new MainWindow.ColumnName(row.ItemArray[j].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""), 0));
                                            data.Columns.Add(row.ItemArray[j].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""));
                                        }
                                    }
                                    else
                                    {
                                        // Row 1 has already created one column per sheet column,
                                        // so index j lines up with the sheet's column order.
                                        dr[j] = localResults[j].ToString();
                                    }
                                }
                                // Row 1 only defines columns, so its empty row object is not
                                // added.
                                if (i > 1)
                                {
                                    data.Rows.Add(dr);
                                }
                                // The break comes after the row with i = 141 is added, which caps
                                // the preview at 140 data rows.
                                if (i > 140)
                                { break; }
                                i++;
                            }
                            // WPF controls may only be changed on their own thread, so the table
                            // is handed to the grid through the Dispatcher; Invoke blocks the
                            // worker until the UI thread has set it.
                            this.FilePreview.Dispatcher.Invoke(
                             System.Windows.Threading.DispatcherPriority.Normal,
                             new Action(
                                 delegate()
                                 {
                                     this.FilePreview.ItemsSource = data.DefaultView;
                                 }
                             ));
                        }
                        catch (Exception ex)
                        {
                            // Excel errors, including the missing-sheet case, are shown on the UI
                            // thread with this window as the owner of the message.
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                                Error.showError(ex, this)
                            ));
                        }
                    }
                    //FILE IS a TXT FILE:
                    if (thisMainWindow.CurrentSession.FileType == MainWindow.TransferSession.FileConnectionType.Text)
                    {
                        try
                        {
                            // The using disposes the session's parser when the block ends, even on
                            // an exception, so the session is given a new parser afterwards, here
                            // or in the catch.
                            using (TextFieldParser csvReader = thisMainWindow.CurrentSession.FileConnectionTxt)
                            {
                                // Field type, delimiter and quoting must all be set before the
                                // first ReadFields call; the delimiter and quoting come from the
                                // main window's options.
                                csvReader.TextFieldType = FieldType.Delimited;
                                csvReader.SetDelimiters(new string[] { thisMainWindow.GetOptionForDelimiter });
                                var data = new DataTable();

                                csvReader.HasFieldsEnclosedInQuotes = thisMainWindow.GetOptionForHasFieldsEnclosedInQuotes;
                                List<MainWindow.ColumnName> lFileFields = new List<MainWindow.ColumnName>();
                                //Loop through all of the fields in the file.
                                int i = 1;
                                //The .net version from microsofta APPEARS to only count a line as a row, if a column is filled in:
                                //So, if the a line in a CSV file is only: ,,,,,,,,,,,,,, then we will not see it from this API
                                while (!csvReader.EndOfData)
                                {
                                    // ReadFields returns one parsed record; with quoted fields
                                    // enabled, a quoted value may contain the delimiter.
                                    string[] fieldData = csvReader.ReadFields();
                                    DataRow dr = data.NewRow();
                                    // j is the next data column to fill and only advances on data
                                    // lines.
                                    int j = 0;
                                    //Loop through the fields in the line:
                                    foreach (string field in fieldData)
                                    {
                                        if (i == 1)
                                        {
                                            // Uses the same unique-name scheme as the Excel path:
                                            // header a,b,a yields columns a, b and a1.
                                            var lastCol = lFileFields
                                                    .FindAll(xls => xls.NameCol == field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "")).
                                                    ToList();
                                            if (lastCol.Count > 0)
                                            {
                                                int idx = lastCol.Max(x => x.IdxCol);
                                                idx++;
                                                while (lFileFields.Exists(xls => xls.NameCol == field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + idx.ToString()))
                                                { idx++; }
                                                lFileFields.Add(new MainWindow.ColumnName(field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""), idx));
                                                lFileFields.Add(new MainWindow.ColumnName(field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + idx.ToString(), 0));
                                                data.Columns.Add(field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + idx.ToString());
                                            }
                                            else
                                            {
                                                lFileFields.Add(new MainWindow.ColumnName(field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""), 0));
                                                data.Columns.Add(field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""));
                                            }
                                        }
                                        else if (j < data.Columns.Count)
                                        {
                                            // Fields beyond the header's column count are dropped
                                            // by the guard, and a shorter line leaves its
                                            // remaining cells DBNull. With a three-name header,
                                            // x,y,z,w keeps x,y,z and x keeps only x.
                                            dr[j] = field.ToString();
                                            j++;
                                        }
                                    }
                                    if (i > 1)
                                    {
                                        data.Rows.Add(dr);
                                    }
                                    // Same cap as the Excel path: at most 140 data lines after the
                                    // header line.
                                    if (i > 140)
                                    { break; }
                                    i++;
                                }
                                // The table is handed to the grid on the UI thread, as in the
                                // Excel path.
                                this.FilePreview.Dispatcher.Invoke(
                                 System.Windows.Threading.DispatcherPriority.Normal,
                                 new Action(
                                     delegate()
                                     {
                                         this.FilePreview.ItemsSource = data.DefaultView;
                                     }
                                 ));
                                // Puts a new parser for the same file name into the session, so
                                // the next reader starts at the file's first line. The consumed
                                // parser, still held by csvReader, is disposed when the using
                                // ends.
                                thisMainWindow.CurrentSession.FileConnectionTxt = new TextFieldParser(thisMainWindow.CurrentSession.strFileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            //IF THERE WAS AN ERROR CREATING THE PARSER, GIVE IT ANOTHER CHANCE TO DO THAT FIRST:
                            try
                            {
                                // After a failure, the using has already disposed the session's
                                // parser, so a fresh one is opened for the same file.
                                thisMainWindow.CurrentSession.FileConnectionTxt = new TextFieldParser(thisMainWindow.CurrentSession.strFileName);
                            }
                            catch (Exception ex2)
                            {
                                // If the file cannot be reopened, the session keeps null rather
                                // than the disposed parser.
                                thisMainWindow.CurrentSession.FileConnectionTxt = null;
                            }
                            // The original read error is shown, not the reopen error.
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                                Error.showError(ex, this)
                            ));
                        }
                    }
                    //Data is a CSV FILE
                    if (thisMainWindow.CurrentSession.FileType == MainWindow.TransferSession.FileConnectionType.Csv)
                    {
                        // CSV path: the same steps as the text path, but on the session's
                        // FileConnectionCsv parser.
                        try
                        {
                            using (TextFieldParser csvReader = thisMainWindow.CurrentSession.FileConnectionCsv)
                            {
                                csvReader.TextFieldType = FieldType.Delimited;
                                csvReader.SetDelimiters(new string[] { thisMainWindow.GetOptionForDelimiter });
                                var data = new DataTable();

                                csvReader.HasFieldsEnclosedInQuotes = thisMainWindow.GetOptionForHasFieldsEnclosedInQuotes;
                                List<MainWindow.ColumnName> lFileFields = new List<MainWindow.ColumnName>();
                                //Loop through all of the fields in the file.
                                int i = 1;
                                //The .net version from microsofta APPEARS to only count a line as a row, if a column is filled in:
                                //So, if the a line in a CSV file is only: ,,,,,,,,,,,,,, then we will not see it from this API
                                while (!csvReader.EndOfData)
                                {
                                    // Each call reads the next record using the delimiter and
                                    // quoting set above.
                                    string[] fieldData = csvReader.ReadFields();
                                    DataRow dr = data.NewRow();
                                    int j = 0;
                                    //Loop through the fields in the line:
                                    foreach (string field in fieldData)
                                    {
                                        if (i == 1)
                                        {
                                            // Header fields are normalised and made unique exactly
                                            // as in the text and Excel paths.
                                            var lastCol = lFileFields
                                                    .FindAll(xls => xls.NameCol == field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "")).
                                                    ToList();
                                            if (lastCol.Count > 0)
                                            {
                                                int idx = lastCol.Max(x => x.IdxCol);
                                                idx++;
                                                while (lFileFields.Exists(xls => xls.NameCol == field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + idx.ToString()))
                                                { idx++; }
                                                lFileFields.Add(new MainWindow.ColumnName(field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""), idx));
                                                lFileFields.Add(new MainWindow.ColumnName(field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + idx.ToString(), 0));
                                                data.Columns.Add(field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + idx.ToString());
                                            }
                                            else
                                            {
                                                lFileFields.Add(new MainWindow.ColumnName(field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""), 0));
                                                data.Columns.Add(field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""));
                                            }
                                        }
                                        else if (j < data.Columns.Count)
                                        {
                                            // Extra fields past the header count are skipped, and
                                            // missing ones stay DBNull.
                                            dr[j] = field.ToString();
                                            j++;
                                        }
                                    }
                                    if (i > 1)
                                    {
                                        data.Rows.Add(dr);
                                    }
                                    // Stops after the 140th data line.
                                    if (i > 140)
                                    { break; }
                                    i++;
                                }
                                this.FilePreview.Dispatcher.Invoke(
                                 System.Windows.Threading.DispatcherPriority.Normal,
                                 new Action(
                                     delegate()
                                     {
                                         this.FilePreview.ItemsSource = data.DefaultView;
                                     }
                                 ));
                                // The session gets a new CSV parser for the same file name so
                                // later reading starts from the first line again.
                                thisMainWindow.CurrentSession.FileConnectionCsv = new TextFieldParser(thisMainWindow.CurrentSession.strFileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            //IF THERE WAS AN ERROR CREATING THE PARSER, GIVE IT ANOTHER CHANCE TO DO THAT FIRST:
                            try
                            {
                                // The using has disposed the old parser, so a new one is opened;
                                // if that fails too, the session keeps null.
                                thisMainWindow.CurrentSession.FileConnectionCsv = new TextFieldParser(thisMainWindow.CurrentSession.strFileName);
                            }
                            catch (Exception ex2)
                            {
                                thisMainWindow.CurrentSession.FileConnectionCsv = null;
                            }
                            // Shows the original parsing error on the UI thread.
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                                Error.showError(ex, this)
                            ));
                        }
                    }

                }
                // Prefix mode: columns are named from the prefix plus a 1-based position, and the
                // first file row is shown as data instead of supplying names.
                if (thisMainWindow.GetOptionForUsePrefixAsColumnNames == true)
                {
                    // With prefix "COL", the columns become COL1, COL2, COL3 and so on.
                    string strColumnPrefix = thisMainWindow.GetOptionForColumnPrefix;
                    //For MS EXCEL
                    if (thisMainWindow.CurrentSession.FileType == MainWindow.TransferSession.FileConnectionType.Excel)
                    {
                        try
                        {
                            String strFIRSTSHEETNAME = "";
                            // Same sheet lookup as header mode: the first row of the Tables schema
                            // supplies the sheet name.
                            DataTable dtSchema = thisMainWindow.CurrentSession.FileConnectionExcel.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                            if ((dtSchema == null) || (dtSchema.Rows.Count < 1))
                            {
                                throw new Exception("Error: Could not determine the name of the first sheet worksheet");
                            }
                            strFIRSTSHEETNAME = dtSchema.Rows[0]["TABLE_NAME"].ToString();
                            System.Data.DataSet ds = null;
                            OleDbDataAdapter cmd = new OleDbDataAdapter("Select * FROM [" + strFIRSTSHEETNAME + "]", thisMainWindow.CurrentSession.FileConnectionExcel.ConnectionString);
                            ds = new System.Data.DataSet();
                            cmd.Fill(ds);
                            cmd.Dispose();
                            List<string[]> lValues = new List<string[]>();
                            var data = new DataTable();

                            int i = 1;
                            // Every row, including the first, becomes a preview row: row 1 plus
                            // rows 2 to 141, so at most 141 rows.
                            foreach (DataRow row in ds.Tables[0].Rows)
                            {
                                String[] localResults = new String[row.ItemArray.Length];
                                DataRow dr = data.NewRow();
                                // j runs from 0 to ItemArray.Length - 1; the break below ends the
                                // loop at the row's width.
                                for (int j = 0; j < Int32.MaxValue; j++)
                                {
                                    if (j > row.ItemArray.Length - 1)
                                    { break; }
                                    if (i == 1)
                                    {
                                        // Row 1 creates one column per value and keeps its trimmed
                                        // values for the first data row.
                                        localResults[j] = row.ItemArray[j].ToString().Trim();
                                        data.Columns.Add(strColumnPrefix + (j + 1).ToString());
                                    }
                                    else
                                    {
                                        // Rows after the first store their ToString values without
                                        // trimming, unlike the first row.
                                        dr[j] = row.ItemArray[j].ToString();
                                    }
                                }
                                if (i > 1)
                                {
                                    data.Rows.Add(dr);
                                }
                                else
                                {
                                    // The first row's trimmed values are added as the first
                                    // preview row, since this mode consumes no header.
                                    data.Rows.Add(localResults);
                                }
                                // Stops once the row with i = 141 has been added.
                                if (i > 140)
                                { break; }
                                i++;
                            }
                            // The table is handed to the grid on the UI thread.
                            this.FilePreview.Dispatcher.Invoke(
                             System.Windows.Threading.DispatcherPriority.Normal,
                             new Action(
                                 delegate()
                                 {
                                     this.FilePreview.ItemsSource = data.DefaultView;
                                 }
                             ));
                        }
                        catch (Exception ex)
                        {
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                                Error.showError(ex, this)
                            ));
                        }
                    }
                    //FILE IS a TXT FILE:
                    if (thisMainWindow.CurrentSession.FileType == MainWindow.TransferSession.FileConnectionType.Text)
                    {
                        try
                        {
                            // The session's text parser is disposed when this block ends and is
                            // replaced below.
                            using (TextFieldParser csvReader = thisMainWindow.CurrentSession.FileConnectionTxt)
                            {
                                csvReader.TextFieldType = FieldType.Delimited;
                                csvReader.SetDelimiters(new string[] { thisMainWindow.GetOptionForDelimiter });
                                var data = new DataTable();

                                // Quoting must be set before the first ReadFields call, like the
                                // delimiter.
                                csvReader.HasFieldsEnclosedInQuotes = thisMainWindow.GetOptionForHasFieldsEnclosedInQuotes;
                                //Loop through all of the fields in the file.
                                int i = 1;
                                //The .net version from microsofta APPEARS to only count a line as a row, if a column is filled in:
                                //So, if the a line in a CSV file is only: ,,,,,,,,,,,,,, then we will not see it from this API
                                while (!csvReader.EndOfData)
                                {
                                    string[] fieldData = csvReader.ReadFields();
                                    // k numbers the columns from 1 and is only used while building
                                    // them from the first line.
                                    int k = 1;
                                    DataRow dr = data.NewRow();
                                    int j = 0;
                                    //Loop through the fields in the line:
                                    foreach (string field in fieldData)
                                    {
                                        if (i == 1)
                                        {
                                            // The column count comes from the first line: four
                                            // fields give COL1 to COL4 for prefix "COL", and later
                                            // lines with more fields lose the extra ones.
                                            data.Columns.Add(strColumnPrefix + k.ToString());
                                            k++;
                                        }
                                        else if (j < data.Columns.Count)
                                        {
                                            // Cells are filled in field order until the column
                                            // count is reached; shorter lines leave their
                                            // remaining cells DBNull.
                                            dr[j] = field.ToString();
                                            j++;
                                        }
                                    }
                                    if (i > 1)
                                    {
                                        data.Rows.Add(dr);
                                    }
                                    else
                                    {
                                        // The first line's fields are added as a row in column
                                        // order; their count equals the number of columns just
                                        // created.
                                        data.Rows.Add(fieldData);
                                    }
                                    if (i > 140)
                                    { break; }
                                    // At most 141 lines are shown: the first line plus 140 more.
                                    i++;
                                }
                                this.FilePreview.Dispatcher.Invoke(
                                 System.Windows.Threading.DispatcherPriority.Normal,
                                 new Action(
                                     delegate()
                                     {
                                         this.FilePreview.ItemsSource = data.DefaultView;
                                     }
                                 ));
                                // A fresh parser lets the next reader start at the file's first
                                // line.
                                thisMainWindow.CurrentSession.FileConnectionTxt = new TextFieldParser(thisMainWindow.CurrentSession.strFileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            //IF THERE WAS AN ERROR CREATING THE PARSER, GIVE IT ANOTHER CHANCE TO DO THAT FIRST:
                            try
                            {
                                // The using has already disposed the parser, so a new one is
                                // opened; if that fails the session keeps null.
                                thisMainWindow.CurrentSession.FileConnectionTxt = new TextFieldParser(thisMainWindow.CurrentSession.strFileName);
                            }
                            catch (Exception ex2)
                            {
                                thisMainWindow.CurrentSession.FileConnectionTxt = null;
                            }
                            // The original error is reported on the UI thread.
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                                Error.showError(ex, this)
                            ));
                        }
                    }
                    //Data is a CSV FILE
                    if (thisMainWindow.CurrentSession.FileType == MainWindow.TransferSession.FileConnectionType.Csv)
                    {
                        // CSV prefix path: the same steps as the text prefix path, on the
                        // session's FileConnectionCsv parser.
                        try
                        {
                            using (TextFieldParser csvReader = thisMainWindow.CurrentSession.FileConnectionCsv)
                            {
                                csvReader.TextFieldType = FieldType.Delimited;
                                csvReader.SetDelimiters(new string[] { thisMainWindow.GetOptionForDelimiter });
                                var data = new DataTable();

                                csvReader.HasFieldsEnclosedInQuotes = thisMainWindow.GetOptionForHasFieldsEnclosedInQuotes;
                                //Loop through all of the fields in the file.
                                int i = 1;
                                //The .net version from microsofta APPEARS to only count a line as a row, if a column is filled in:
                                //So, if the a line in a CSV file is only: ,,,,,,,,,,,,,, then we will not see it from this API
                                while (!csvReader.EndOfData)
                                {
                                    string[] fieldData = csvReader.ReadFields();
                                    int k = 1;
                                    DataRow dr = data.NewRow();
                                    int j = 0;
                                    //Loop through the fields in the line:
                                    foreach (string field in fieldData)
                                    {
                                        if (i == 1)
                                        {
                                            // Columns are created from the first line only, named
                                            // with the prefix and a 1-based position.
                                            data.Columns.Add(strColumnPrefix + k.ToString());
                                            k++;
                                        }
                                        else if (j < data.Columns.Count)
                                        {
                                            // Fields past the first line's width are skipped.
                                            dr[j] = field.ToString();
                                            j++;
                                        }
                                    }
                                    if (i > 1)
                                    {
                                        data.Rows.Add(dr);
                                    }
                                    else
                                    {
                                        // The first line itself becomes the first preview row.
                                        data.Rows.Add(fieldData);
                                    }
                                    if (i > 140)
                                    { break; }
                                    i++;
                                }
                                this.FilePreview.Dispatcher.Invoke(
                                 System.Windows.Threading.DispatcherPriority.Normal,
                                 new Action(
                                     delegate()
                                     {
                                         this.FilePreview.ItemsSource = data.DefaultView;
                                     }
                                 ));
                                // The consumed CSV parser is replaced with a new one for the same
                                // file.
                                thisMainWindow.CurrentSession.FileConnectionCsv = new TextFieldParser(thisMainWindow.CurrentSession.strFileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            //IF THERE WAS AN ERROR CREATING THE PARSER, GIVE IT ANOTHER CHANCE TO DO THAT FIRST:
                            try
                            {
                                // Reopens the file after a failure; the session holds null if that
                                // fails too.
                                thisMainWindow.CurrentSession.FileConnectionCsv = new TextFieldParser(thisMainWindow.CurrentSession.strFileName);
                            }
                            catch (Exception ex2)
                            {
                                thisMainWindow.CurrentSession.FileConnectionCsv = null;
                            }
                            // Reports the original error on the UI thread.
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                                Error.showError(ex, this)
                            ));
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                //ANY ERROR NOT EXPECTED
            }
        }

        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Close raises Closing, whose handler activates the owner window.
        /// </summary>
        private void opt_close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
