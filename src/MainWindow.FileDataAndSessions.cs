/*
 * Turns the executing session's source file into column names plus rows of string cells, and lets
 * the user close session tabs and save or reopen session settings as .fts XML files.
 * DataTransferWorker_GetFileData reads ExecutingSession: Excel goes through its OleDb connection,
 * and Text and Csv go through the session's TextFieldParser. It consumes that parser and then
 * replaces it with a new one on the same file, so a later read starts again from the top. The tab
 * handlers keep theseTabs and the TabSession control in step by index, and SaveTab_Click makes the
 * clicked tab's TransferSession the CurrentSession that executeSave and executeSaveAs serialize.
 * The element and attribute names written by the two save methods are the names
 * handle_open_session_click looks up before handing the nodes to AddSession.
 */
namespace FileToOracle
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Effects;
    using DataTransfer;
    using System.IO;
    using Microsoft.Win32;
    using System.Xml;
    using System.IO.IsolatedStorage;
    using System.Windows.Threading;
    
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns a tuple whose first item is the column names and whose second is the data rows,
        /// each row an array with one string per column. Two options on the executing session
        /// choose the naming. With the header option, the first row of the file supplies the names
        /// and is left out of the rows. With the prefix option, names are the prefix plus a 1-based
        /// position and the first row is kept as data. If neither option is set, or the file has no
        /// rows, the names stay null and the row list is empty.
        /// </summary>
        public Tuple<string[], List<string[]>> DataTransferWorker_GetFileData()
        {
            // Stays null until a first row is read, so callers get a null header array when
            // nothing was read.
            string[] headerNames = null;
            List<string[]> filevalues = new List<string[]>();

            // Header mode: the first row is read as column names, which are normalized and made
            // unique, and only later rows go into filevalues.
            if (this.GetOptionForUseFileHeaderAsColumnNamesFromExecutingSession)
            {
                #region ...Is Excel File
                // Only one of the three FileType branches below can match, and each sets
                // headerNames from the first row it reads.
                if (this.ExecutingSession.FileType == TransferSession.FileConnectionType.Excel)
                {
                    try
                    {
                        string SheetName = "";
                        // The sheet to read is the first entry in the provider's table schema; a
                        // missing or empty schema table becomes an exception before any query
                        // runs.
                        DataTable dtSheets = this.ExecutingSession.FileConnectionExcel.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, null);
                        if (dtSheets == null || dtSheets.Rows.Count < 1)
                        {
                            throw new Exception("Error: Could not determine the name of the first sheet worksheet");
                        }

                        SheetName = dtSheets.Rows[0]["TABLE_NAME"].ToString();
                        DataSet _Dataset = null;
                        // The schema's sheet name is wrapped in square brackets to form the table
                        // part of the query; the adapter works from the session's connection
                        // string, fills the DataSet and is disposed right after.
                        System.Data.OleDb.OleDbDataAdapter adap = new System.Data.OleDb.OleDbDataAdapter("Select * FROM [" + SheetName + "]", this.ExecutingSession.FileConnectionExcel.ConnectionString);
                        _Dataset = new DataSet();
                        adap.Fill(_Dataset);
                        adap.Dispose();
                        DataTable excelData = new DataTable();


                        // Tracks every header name already issued, each with a repeat counter, so
                        // that later duplicates get a numeric suffix that does not clash with any
                        // earlier name.
                        List<ColumnName> uniqueList = new List<ColumnName>();
                        int i = 0;

                        foreach (DataRow row in _Dataset.Tables[0].Rows)
                        {
                            string[] values = null;
                            // Row 0 sizes the header array from its cell count; every later row
                            // gets an array of that same width, so all rows line up with
                            // headerNames.
                            if (i == 0)
                            {
                                headerNames = new string[row.ItemArray.Length];
                            }
                            else
                            {
                                values = new string[headerNames.Length];
                            }
                            for (int j = 0; j < headerNames.Length; j++)
                            {
                                if (i == 0)
                                {
                                    // Names are normalized by trimming, removing
                                    // Environment.NewLine sequences and removing every space, so
                                    // "First Name " becomes "FirstName"; two headers that differ
                                    // only in spacing are then treated as duplicates.
                                    List<ColumnName> repeated = uniqueList.FindAll(delegate (ColumnName x) { return x.NameCol == row.ItemArray[j].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""); });
                                    if (repeated.Count > 0)
                                    {
                                        // Worked example for headers Name, Name, Name: the first
                                        // is stored as ("Name",0) and kept as Name; the second
                                        // finds max counter 0, tries 1, stores ("Name",1) and
                                        // ("Name1",0) and becomes Name1; the third finds max 1,
                                        // tries 2 and becomes Name2.
                                        int repeatNumber = repeated.Max(x => x.IdxCol);
                                        repeatNumber++;
                                        // Skips counters whose suffixed name already exists: for
                                        // headers Name1, Name, Name the third header starts at 1,
                                        // finds Name1 taken and becomes Name2.
                                        while (uniqueList.Exists(x => x.NameCol == row.ItemArray[j].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + repeatNumber.ToString()))
                                        { repeatNumber++; }
                                        // Two entries are recorded: the base name with the counter
                                        // used, so the next duplicate starts above it, and the
                                        // suffixed name itself with counter 0, so a later header
                                        // that literally equals it is also caught as a duplicate.
                                        uniqueList.Add(new ColumnName(row.ItemArray[j].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""), repeatNumber));
                                        uniqueList.Add(new ColumnName(row.ItemArray[j].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + repeatNumber.ToString(), 0));
                                        headerNames[j] = row.ItemArray[j].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + repeatNumber.ToString();
                                    }
                                    else
                                    {
                                        // A first occurrence keeps its normalized name and starts
                                        // with counter 0.
                                        uniqueList.Add(new ColumnName(row.ItemArray[j].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""), 0));
                                        headerNames[j] = row.ItemArray[j].ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "");

                                    }


                                }
                                else
                                {
                                    // Data cells are copied as their ToString text without the
                                    // normalization applied to headers; DBNull cells become empty
                                    // strings.
                                    values[j] = row.ItemArray[j].ToString();
                                }
                            }
                            // The header row itself is never added to filevalues in this branch.
                            if (i > 0)
                            {
                                filevalues.Add(values);
                            }

                            i = i + 1;
                        }

                    }
                    catch (Exception ex)
                    {
                        throw;
                    }
                }
                #endregion

                #region ...Is Text File or Csv
                // The Text and Csv branches run the same steps and differ only in which session
                // parser they read and replace.
                if (this.ExecutingSession.FileType == TransferSession.FileConnectionType.Text)
                {
                    try
                    {
                        // The using disposes the parser object taken from the session; the session
                        // field is pointed at a new parser before the block ends, so only the
                        // consumed one is disposed.
                        using (Microsoft.VisualBasic.FileIO.TextFieldParser parser = this.ExecutingSession.FileConnectionTxt)
                        {
                            parser.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                            // The parser is configured on every call, because the replacement
                            // parser created after each read is built from the file name alone,
                            // without these settings.
                            parser.SetDelimiters(new string[] { this.GetOptionForDelimiterFromExecutingSession });

                            DataTable tableData = new DataTable();
                            parser.HasFieldsEnclosedInQuotes = this.GetOptionForHasFieldsEnclosedInQuotesFromExecutingSession;

                            List<ColumnName> uniqueList = new List<ColumnName>();
                            int i = 0;
                            // An empty file ends the loop at once, leaving headerNames null and
                            // filevalues empty.
                            while (!parser.EndOfData)
                            {
                                // ReadFields returns one array per record; with quotes enabled, a
                                // quoted field may contain the delimiter.
                                string[] headerColumns = parser.ReadFields();
                                string[] values = null;
                                if (i == 0)
                                {
                                    // The header line decides the column count; later rows are
                                    // fitted to it.
                                    headerNames = new string[headerColumns.Length];
                                }
                                else
                                {
                                    values = new string[headerNames.Length];
                                }
                                // idxInner is the position within the current row, used both for
                                // header names and for data cells.
                                int idxInner = 0;


                                foreach (string field in headerColumns)
                                {
                                    if (i == 0)
                                    {
                                        // Same normalization and duplicate suffixing as the Excel
                                        // branch: trim, drop Environment.NewLine and spaces, then
                                        // append the lowest free counter above the highest one
                                        // already used for that base name.
                                        List<ColumnName> repeated = uniqueList.FindAll(delegate (ColumnName x) { return x.NameCol == field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""); });
                                        if (repeated.Count > 0)
                                        {
                                            int repeatNumber = repeated.Max(x => x.IdxCol);
                                            repeatNumber++;
                                            while (uniqueList.Exists(x => x.NameCol == field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + repeatNumber.ToString()))
                                            { repeatNumber++; }
                                            uniqueList.Add(new ColumnName(field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""), repeatNumber));
                                            uniqueList.Add(new ColumnName(field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + repeatNumber.ToString(), 0));
                                            headerNames[idxInner] = field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + repeatNumber.ToString();
                                            idxInner++;
                                        }
                                        else
                                        {
                                            uniqueList.Add(new ColumnName(field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""), 0));
                                            headerNames[idxInner] = field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "");
                                            idxInner++;
                                        }


                                    }
                                    else
                                    {
                                        // Rows longer than the header drop their extra fields, and
                                        // shorter rows leave the remaining slots null. For a
                                        // three-column header, a row a,b,c,d yields a,b,c and a
                                        // row a yields a,null,null.
                                        if (idxInner < headerNames.Length)
                                        {
                                            values[idxInner] = field.ToString();
                                            idxInner++;
                                        }
                                    }
                                }
                                // Header rows are kept out of filevalues, so its first entry is
                                // the file's second record.
                                if (i > 0)
                                {
                                    filevalues.Add(values);
                                }
                                i = i + 1;
                            }
                            // Replaces the consumed parser with a new one opened on strFileName,
                            // so the next read of this session starts again at the first line.
                            this.ExecutingSession.FileConnectionTxt = new Microsoft.VisualBasic.FileIO.TextFieldParser(this.ExecutingSession.strFileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        // On failure the parser is still replaced so the session can be read
                        // again; if reopening the file also fails, the field is set to null.
                        try
                        {
                            this.ExecutingSession.FileConnectionTxt = new Microsoft.VisualBasic.FileIO.TextFieldParser(this.ExecutingSession.strFileName);
                        }
                        catch (Exception ex2)
                        {
                            this.ExecutingSession.FileConnectionTxt = null;
                        }
                        // Rethrows the original exception, with its stack, after the parser field
                        // has been reset.
                        throw;

                    }
                }
                // Mirrors the Text branch step for step, using FileConnectionCsv instead of
                // FileConnectionTxt.
                if (this.ExecutingSession.FileType == TransferSession.FileConnectionType.Csv)
                {
                    try
                    {
                        // As in the Text branch, only the old Csv parser is disposed by this
                        // using.
                        using (Microsoft.VisualBasic.FileIO.TextFieldParser parser = this.ExecutingSession.FileConnectionCsv)
                        {
                            parser.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                            parser.SetDelimiters(new string[] { this.GetOptionForDelimiterFromExecutingSession });

                            DataTable tableData = new DataTable();
                            parser.HasFieldsEnclosedInQuotes = this.GetOptionForHasFieldsEnclosedInQuotesFromExecutingSession;

                            List<ColumnName> uniqueList = new List<ColumnName>();
                            int i = 0;
                            while (!parser.EndOfData)
                            {
                                string[] headerColumns = parser.ReadFields();
                                string[] values = null;
                                if (i == 0)
                                {
                                    headerNames = new string[headerColumns.Length];
                                }
                                else
                                {
                                    values = new string[headerNames.Length];
                                }
                                int idxInner = 0;


                                foreach (string field in headerColumns)
                                {
                                    if (i == 0)
                                    {
                                        List<ColumnName> repeated = uniqueList.FindAll(delegate (ColumnName x) { return x.NameCol == field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""); });
                                        if (repeated.Count > 0)
                                        {
                                            int repeatNumber = repeated.Max(x => x.IdxCol);
                                            repeatNumber++;
                                            while (uniqueList.Exists(x => x.NameCol == field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + repeatNumber.ToString()))
                                            { repeatNumber++; }
                                            uniqueList.Add(new ColumnName(field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""), repeatNumber));
                                            uniqueList.Add(new ColumnName(field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + repeatNumber.ToString(), 0));
                                            headerNames[idxInner] = field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "") + repeatNumber.ToString();
                                            idxInner++;
                                        }
                                        else
                                        {
                                            uniqueList.Add(new ColumnName(field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", ""), 0));
                                            headerNames[idxInner] = field.ToString().Trim().Replace(Environment.NewLine, "").Replace(" ", "");
                                            idxInner++;
                                        }

                                    }
                                    else
                                    {
                                        if (idxInner < headerNames.Length)
                                        {
                                            values[idxInner] = field.ToString();
                                            idxInner++;
                                        }
                                    }
                                }
                                if (i > 0)
                                {
                                    filevalues.Add(values);
                                }
                                i = i + 1;
                            }
                            // Same reset as the Text branch, applied to the Csv parser field.
                            this.ExecutingSession.FileConnectionCsv = new Microsoft.VisualBasic.FileIO.TextFieldParser(this.ExecutingSession.strFileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            // Same recovery as the Text branch: reopen the file, or set the field
                            // to null if that fails, then rethrow.
                            this.ExecutingSession.FileConnectionCsv = new Microsoft.VisualBasic.FileIO.TextFieldParser(this.ExecutingSession.strFileName);
                        }
                        catch (Exception ex2)
                        {
                            this.ExecutingSession.FileConnectionCsv = null;
                        }
                        throw;
                    }
                }
                #endregion
            }
            #region ...Use Prefix as Header Names
            // Prefix mode: names are the prefix followed by the column position starting at 1, and
            // the first row of the file is treated as ordinary data.
            if (this.GetOptionForUsePrefixAsColumnNamesFromExecutingSession)
            {

                // The prefix is used as given, with no trimming or space removal; with prefix COL
                // and three columns the names are COL1, COL2, COL3.
                string columnPrefix = this.GetOptionForColumnPrefixFromExecutingSession;
                #region Is Excel
                // The sheet lookup and query are the same as in header mode.
                if (this.ExecutingSession.FileType == TransferSession.FileConnectionType.Excel)
                {
                    try
                    {
                        string SheetName = "";
                        DataTable dtSheets = this.ExecutingSession.FileConnectionExcel.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, null);
                        if (dtSheets == null || dtSheets.Rows.Count < 1)
                        {
                            throw new Exception("Error: Could not determine the name of the first sheet worksheet");
                        }

                        SheetName = dtSheets.Rows[0]["TABLE_NAME"].ToString();
                        DataSet _Dataset = null;
                        System.Data.OleDb.OleDbDataAdapter adap = new System.Data.OleDb.OleDbDataAdapter("Select * FROM [" + SheetName + "]", this.ExecutingSession.FileConnectionExcel.ConnectionString);
                        _Dataset = new DataSet();
                        adap.Fill(_Dataset);
                        adap.Dispose();
                        List<string[]> mydata = new List<string[]>();
                        DataTable excelData = new DataTable();
                        int i = 0;

                        foreach (DataRow row in _Dataset.Tables[0].Rows)
                        {
                            string[] values = null;
                            if (i == 0)
                            {
                                headerNames = new string[row.ItemArray.Length];
                                // The first row is added to filevalues as text, so no data row is
                                // lost when names come from the prefix.
                                filevalues.Add(Array.ConvertAll(row.ItemArray, cell => cell.ToString()));
                            }
                            else
                            {
                                values = new string[headerNames.Length];
                            }
                            // For row 0 this fills the generated names; for later rows it copies
                            // each cell by position.
                            for (int j = 0; j < headerNames.Length; j++)
                            {
                                if (i == 0)
                                {
                                    // Generated names depend only on position, so they cannot
                                    // repeat even when the file's first row has repeated values.
                                    headerNames[j] = columnPrefix + (j + 1).ToString();
                                }
                                else
                                {
                                    values[j] = row.ItemArray[j].ToString();
                                }
                            }
                            if (i > 0)
                            {
                                filevalues.Add(values);
                            }

                            i = i + 1;
                        }

                    }
                    catch (Exception ex)
                    {
                        throw;
                    }
                }
                #endregion

                #region Is Text File or Csv
                // The Text and Csv branches again differ only in which parser field they use and
                // reset.
                if (this.ExecutingSession.FileType == TransferSession.FileConnectionType.Text)
                {
                    try
                    {
                        using (Microsoft.VisualBasic.FileIO.TextFieldParser parser = this.ExecutingSession.FileConnectionTxt)
                        {
                            parser.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                            parser.SetDelimiters(new string[] { this.GetOptionForDelimiterFromExecutingSession });

                            DataTable tableData = new DataTable();
                            parser.HasFieldsEnclosedInQuotes = this.GetOptionForHasFieldsEnclosedInQuotesFromExecutingSession;

                            int i = 0;
                            while (!parser.EndOfData)
                            {
                                string[] fieldValues = parser.ReadFields();
                                string[] values = null;
                                if (i == 0)
                                {
                                    headerNames = new string[fieldValues.Length];
                                    // The raw field array of the first record is stored as the
                                    // first data row; its length equals the header width by
                                    // construction.
                                    filevalues.Add(fieldValues);
                                }
                                else
                                {
                                    values = new string[headerNames.Length];
                                }
                                int idxInner = 0;
                                // idxCol runs one ahead of idxInner and gives the 1-based number
                                // appended to the prefix.
                                int idxCol = 1;
                                foreach (string field in fieldValues)
                                {
                                    if (i == 0)
                                    {
                                        headerNames[idxInner] = columnPrefix + idxCol.ToString();
                                        idxInner++;
                                        idxCol++;
                                    }
                                    else
                                    {
                                        // As in header mode, fields beyond the first record's
                                        // width are dropped and missing ones stay null.
                                        if (idxInner < headerNames.Length)
                                        {
                                            values[idxInner] = field.ToString();
                                            idxInner++;
                                        }
                                    }
                                }
                                if (i > 0)
                                {
                                    filevalues.Add(values);
                                }
                                i = i + 1;
                            }
                            // Resets the Text parser for the next read, as in header mode.
                            this.ExecutingSession.FileConnectionTxt = new Microsoft.VisualBasic.FileIO.TextFieldParser(this.ExecutingSession.strFileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        // On failure the Text parser is reopened, or set to null if that fails,
                        // before the error is rethrown.
                        try
                        {
                            this.ExecutingSession.FileConnectionTxt = new Microsoft.VisualBasic.FileIO.TextFieldParser(this.ExecutingSession.strFileName);
                        }
                        catch (Exception ex2)
                        {
                            this.ExecutingSession.FileConnectionTxt = null;
                        }
                        throw;

                    }
                }
                // Csv counterpart of the Text branch above, using FileConnectionCsv.
                if (this.ExecutingSession.FileType == TransferSession.FileConnectionType.Csv)
                {
                    try
                    {
                        using (Microsoft.VisualBasic.FileIO.TextFieldParser parser = this.ExecutingSession.FileConnectionCsv)
                        {
                            parser.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                            parser.SetDelimiters(new string[] { this.GetOptionForDelimiterFromExecutingSession });

                            DataTable tableData = new DataTable();
                            parser.HasFieldsEnclosedInQuotes = this.GetOptionForHasFieldsEnclosedInQuotesFromExecutingSession;

                            int i = 0;
                            while (!parser.EndOfData)
                            {
                                string[] fieldValues = parser.ReadFields();
                                string[] values = null;
                                if (i == 0)
                                {
                                    headerNames = new string[fieldValues.Length];
                                    filevalues.Add(fieldValues);
                                }
                                else
                                {
                                    values = new string[headerNames.Length];
                                }
                                int idxInner = 0;
                                int idxCol = 1;
                                foreach (string field in fieldValues)
                                {
                                    if (i == 0)
                                    {
                                        headerNames[idxInner] = columnPrefix + idxCol.ToString();
                                        idxInner++;
                                        idxCol++;
                                    }
                                    else
                                    {
                                        if (idxInner < headerNames.Length)
                                        {
                                            values[idxInner] = field.ToString();
                                            idxInner++;
                                        }
                                    }
                                }
                                if (i > 0)
                                {
                                    filevalues.Add(values);
                                }
                                i = i + 1;
                            }
                            // Resets the Csv parser for the next read.
                            this.ExecutingSession.FileConnectionCsv = new Microsoft.VisualBasic.FileIO.TextFieldParser(this.ExecutingSession.strFileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            this.ExecutingSession.FileConnectionCsv = new Microsoft.VisualBasic.FileIO.TextFieldParser(this.ExecutingSession.strFileName);
                        }
                        catch (Exception ex2)
                        {
                            this.ExecutingSession.FileConnectionCsv = null;
                        }
                        throw;
                    }
                }
                #endregion
            }
            #endregion
            // When no option or file type matched, the tuple holds null names and an empty list.
            Tuple<string[], List<string[]>> tupFileData = new Tuple<string[], List<string[]>>( headerNames, filevalues);
            return tupFileData;
        }


        
        /// <summary>
        /// Closes the session tab whose index matches the clicked button's Tag, then rebuilds the
        /// tab strip so the remaining tabs are numbered from 0 without gaps.
        /// </summary>
        private void CloseTab_Click(object sender, RoutedEventArgs e)
        {
            // The close button's Tag identifies the tab by its Index as text.
            string strtag = ((CrossButton)sender).Tag.ToString();

            // Removes every tab item except the last one, working from the end down so each
            // removal leaves the indexes still to be visited unchanged.
            for (int i = this.TabSession.Items.Count - 2; i > -1; i--)
            {
                this.TabSession.Items.RemoveAt(i);
            }
            // The match compares Index as a string with the Tag text. If no tab matches, Find
            // returns null, Remove does nothing, and the remaining tabs are still rebuilt.
            TabItemSession tabSelected = theseTabs.Find(delegate (TabItemSession x) { return x.Index.ToString() == strtag; });
            theseTabs.Remove(tabSelected);
            int zindex = 0;

            // Renumbering example: with tabs 0, 1, 2 and tag "1" closed, the tabs formerly at 0
            // and 2 become 0 and 1.
            foreach (TabItemSession TabItem in theseTabs)
            {

                // Index is reassigned before the insert, so each tab goes in at its new position,
                // ahead of the last item that was kept.
                TabItem.Index = zindex;
                TabItem.ReconfigureButtons();
                TabSession.Items.Insert(TabItem.Index, TabItem.Tab);
                
                zindex++;
            }

        }
        
        /// <summary>
        /// Asks for a target .fts file. If the user confirms, it records the file as the current
        /// session's save path and writes the session's settings from its controls as XML.
        /// </summary>
        private void executeSaveAs()
        {
            SaveFileDialog saveDirectory = new SaveFileDialog();
            // The dialog starts with this file name and the .fts extension, and the filter shows
            // only .fts files.
            saveDirectory.FileName = "MyFileToSQLSession";
            saveDirectory.DefaultExt = ".fts";
            saveDirectory.Filter = "FTS (*.fts)|*.fts";
            // ShowDialog returns a nullable bool, and only an explicit true writes anything;
            // cancelling or closing the dialog leaves the session and the disk unchanged.
            bool? result = saveDirectory.ShowDialog();
            if (result == true)
            {
                string filename = saveDirectory.FileName;
                // Setting SaveFilePath here lets a later SaveTab_Click offer to overwrite this
                // file instead of asking for a new location.
                this.CurrentSession.SaveFilePath = filename;
                // The StreamWriter creates the file or overwrites an existing one.
                StreamWriter writefile = new StreamWriter(filename);
                XmlDocument doc = new XmlDocument();
                // The root element name and every child and attribute name below are what
                // handle_open_session_click looks up, so a rename here must be matched there and
                // in executeSave.
                XmlNode node = doc.CreateElement("FileToOracle");
                doc.AppendChild(node);

                XmlAttribute attributeName = doc.CreateAttribute("sessionName");
                // sessionName holds only the file name part of the chosen path, extension
                // included.
                attributeName.Value = System.IO.Path.GetFileName(saveDirectory.FileName);
                node.Attributes.Append(attributeName);

                XmlNode nodeconn = doc.CreateElement("dataBaseConnection");

                XmlAttribute attrServer = doc.CreateAttribute("ServerName");
                attrServer.Value = this.CurrentSession.txtServerName.Text;
                nodeconn.Attributes.Append(attrServer);
                XmlAttribute attrUseWindows = doc.CreateAttribute("UsesWindowsAuthentication");
                // Flags are stored as "1" or "0". For check boxes only a definite true gives "1",
                // so an unchecked or indeterminate box is saved as "0".
                attrUseWindows.Value = this.CurrentSession.UseWindowsAuthentication? "1":"0";
                nodeconn.Attributes.Append(attrUseWindows);
                XmlAttribute attrUsername = doc.CreateAttribute("Username");
                // The user name and password pass through StringCipher.Encrypt before being
                // written, with the same passphrase string that executeSave uses.
                attrUsername.Value = StringCipher.Encrypt(this.CurrentSession.txtUsername.Text,"<session-passphrase>");
                nodeconn.Attributes.Append(attrUsername);
                XmlAttribute attrPassword = doc.CreateAttribute("Password");
                attrPassword.Value = StringCipher.Encrypt(this.CurrentSession.txtPassword.Password, "<session-passphrase>");
                nodeconn.Attributes.Append(attrPassword);

                node.AppendChild(nodeconn);

                XmlNode nodeFileConn = doc.CreateElement("fileConnection");
                XmlAttribute attrFile = doc.CreateAttribute("File");
                attrFile.Value = this.CurrentSession.txtFilePath.Text;
                nodeFileConn.Attributes.Append(attrFile);
                node.AppendChild(nodeFileConn);

                // dataTransfer holds the target database, table, parsing options and limits, each
                // taken as the raw text or check state of its control, with no validation here.
                XmlNode nodedatatransfer = doc.CreateElement("dataTransfer");
                XmlAttribute attrDB = doc.CreateAttribute("DBName");
                attrDB.Value = this.CurrentSession.CmbDataBasesAvail.Text;
                nodedatatransfer.Attributes.Append(attrDB);
                XmlAttribute attrSchemaTable = doc.CreateAttribute("schemaTable");
                attrSchemaTable.Value = this.CurrentSession.txtSchemaTableName.Text;
                nodedatatransfer.Attributes.Append(attrSchemaTable);
                XmlAttribute attrRecTable = doc.CreateAttribute("recreateIfExists");
                attrRecTable.Value = this.CurrentSession.RecreateTableIfExists.IsChecked == true?"1":"0";
                nodedatatransfer.Attributes.Append(attrRecTable);
                XmlAttribute attrfieldsEnclosedInQuotes = doc.CreateAttribute("hasFieldsEnclosedInQuotes");
                attrfieldsEnclosedInQuotes.Value = this.CurrentSession.thisHasFieldsEnclosedInQuotes.IsChecked == true?"1":"0";
                nodedatatransfer.Attributes.Append(attrfieldsEnclosedInQuotes);
                XmlAttribute attrdelimiter = doc.CreateAttribute("delimiter");
                attrdelimiter.Value = this.CurrentSession.txtDelimiter.Text;
                nodedatatransfer.Attributes.Append(attrdelimiter);
                XmlAttribute attrusePrefix = doc.CreateAttribute("UsePrefixAsColumnNames");
                attrusePrefix.Value = this.CurrentSession.ChkUsePrefixAsColumnNames.IsChecked == true? "1":"0";
                nodedatatransfer.Attributes.Append(attrusePrefix);
                XmlAttribute attrPrefix = doc.CreateAttribute("PrefixAsColumnNames");
                attrPrefix.Value = this.CurrentSession.txtColumnPrefix.Text;
                nodedatatransfer.Attributes.Append(attrPrefix);
                // The header and prefix naming flags are saved as separate attributes, each "1" or
                // "0".
                XmlAttribute attrUseHeaderNames = doc.CreateAttribute("UseFileHeaderAsColumnNames");
                attrUseHeaderNames.Value = this.CurrentSession.ChkUseFileHeaderAsColumnNames.IsChecked == true ? "1" : "0";
                nodedatatransfer.Attributes.Append(attrUseHeaderNames);
                XmlAttribute attrmaxdblength = doc.CreateAttribute("MaxColumnLength");
                attrmaxdblength.Value = this.CurrentSession.txtTableColumnWidth.Text;
                nodedatatransfer.Attributes.Append(attrmaxdblength);
                XmlAttribute attrmaxsessions = doc.CreateAttribute("MaxSessions");
                attrmaxsessions.Value = this.CurrentSession.txtMaxSimConnections.Text;
                nodedatatransfer.Attributes.Append(attrmaxsessions);

                node.AppendChild(nodedatatransfer);


                // The result and notes text boxes are saved as attributes, so their contents
                // travel with the session file.
                XmlNode nodeResults = doc.CreateElement("dataResults");
                XmlAttribute attrSumResult = doc.CreateAttribute("QueryResult");
                attrSumResult.Value = this.CurrentSession.txtQueryResult.Text;
                nodeResults.Attributes.Append(attrSumResult);
                XmlAttribute attrSumNotes = doc.CreateAttribute("QueryNotes");
                attrSumNotes.Value = this.CurrentSession.txtQueryNotes.Text;
                nodeResults.Attributes.Append(attrSumNotes);


                node.AppendChild(nodeResults);

                // The XML declaration is written by hand in front of InnerXml, because this
                // document holds no declaration node and its InnerXml is only the root element.
                writefile.Write("<?xml version=\"1.0\"?>" + doc.InnerXml);

                // Close flushes the writer and releases the file.
                writefile.Close();
            }   
        }

        /// <summary>
        /// Writes the same XML as executeSaveAs to the path already stored in SaveFilePath, without
        /// a dialog; the two methods must stay in step so saved files remain readable by
        /// handle_open_session_click.
        /// </summary>
        private void executeSave()
        {
            // SaveTab_Click calls this only when SaveFilePath is non-empty.
            string filename = this.CurrentSession.SaveFilePath;
            // Creates the file at the stored path or overwrites it.
            StreamWriter writefile = new StreamWriter(filename);
            XmlDocument doc = new XmlDocument();
            XmlNode node = doc.CreateElement("FileToOracle");
            doc.AppendChild(node);

            XmlAttribute attributeName = doc.CreateAttribute("sessionName");
            // sessionName again comes from the file name part of the stored path.
            attributeName.Value = System.IO.Path.GetFileName(filename);
            node.Attributes.Append(attributeName);

            XmlNode nodeconn = doc.CreateElement("dataBaseConnection");

            XmlAttribute attrServer = doc.CreateAttribute("ServerName");
            attrServer.Value = this.CurrentSession.txtServerName.Text;
            nodeconn.Attributes.Append(attrServer);
            XmlAttribute attrUseWindows = doc.CreateAttribute("UsesWindowsAuthentication");
            attrUseWindows.Value = this.CurrentSession.UseWindowsAuthentication ? "1" : "0";
            nodeconn.Attributes.Append(attrUseWindows);
            XmlAttribute attrUsername = doc.CreateAttribute("Username");
            // Same StringCipher.Encrypt call and passphrase string as in executeSaveAs.
            attrUsername.Value = StringCipher.Encrypt(this.CurrentSession.txtUsername.Text,"<session-passphrase>");
            nodeconn.Attributes.Append(attrUsername);
            XmlAttribute attrPassword = doc.CreateAttribute("Password");
            attrPassword.Value = StringCipher.Encrypt(this.CurrentSession.txtPassword.Password, "<session-passphrase>"); 
            nodeconn.Attributes.Append(attrPassword);

            node.AppendChild(nodeconn);

            XmlNode nodeFileConn = doc.CreateElement("fileConnection");
            XmlAttribute attrFile = doc.CreateAttribute("File");
            attrFile.Value = this.CurrentSession.txtFilePath.Text;
            nodeFileConn.Attributes.Append(attrFile);
            node.AppendChild(nodeFileConn);

            XmlNode nodedatatransfer = doc.CreateElement("dataTransfer");
            XmlAttribute attrDB = doc.CreateAttribute("DBName");
            attrDB.Value = this.CurrentSession.CmbDataBasesAvail.Text;
            nodedatatransfer.Attributes.Append(attrDB);
            XmlAttribute attrSchemaTable = doc.CreateAttribute("schemaTable");
            attrSchemaTable.Value = this.CurrentSession.txtSchemaTableName.Text;
            nodedatatransfer.Attributes.Append(attrSchemaTable);
            XmlAttribute attrRecTable = doc.CreateAttribute("recreateIfExists");
            attrRecTable.Value = this.CurrentSession.RecreateTableIfExists.IsChecked == true ? "1" : "0";
            nodedatatransfer.Attributes.Append(attrRecTable);
            XmlAttribute attrfieldsEnclosedInQuotes = doc.CreateAttribute("hasFieldsEnclosedInQuotes");
            attrfieldsEnclosedInQuotes.Value = this.CurrentSession.thisHasFieldsEnclosedInQuotes.IsChecked == true ? "1" : "0";
            nodedatatransfer.Attributes.Append(attrfieldsEnclosedInQuotes);
            XmlAttribute attrdelimiter = doc.CreateAttribute("delimiter");
            attrdelimiter.Value = this.CurrentSession.txtDelimiter.Text;
            nodedatatransfer.Attributes.Append(attrdelimiter);
            XmlAttribute attrusePrefix = doc.CreateAttribute("UsePrefixAsColumnNames");
            attrusePrefix.Value = this.CurrentSession.ChkUsePrefixAsColumnNames.IsChecked == true ? "1" : "0";
            nodedatatransfer.Attributes.Append(attrusePrefix);
            XmlAttribute attrPrefix = doc.CreateAttribute("PrefixAsColumnNames");
            attrPrefix.Value = this.CurrentSession.txtColumnPrefix.Text;
            nodedatatransfer.Attributes.Append(attrPrefix);
            XmlAttribute attrUseHeaderNames = doc.CreateAttribute("UseFileHeaderAsColumnNames");
            attrUseHeaderNames.Value = this.CurrentSession.ChkUseFileHeaderAsColumnNames.IsChecked == true ? "1" : "0";
            nodedatatransfer.Attributes.Append(attrUseHeaderNames);
            XmlAttribute attrmaxdblength = doc.CreateAttribute("MaxColumnLength");
            attrmaxdblength.Value = this.CurrentSession.txtTableColumnWidth.Text;
            nodedatatransfer.Attributes.Append(attrmaxdblength);
            XmlAttribute attrmaxsessions = doc.CreateAttribute("MaxSessions");
            attrmaxsessions.Value = this.CurrentSession.txtMaxSimConnections.Text;
            nodedatatransfer.Attributes.Append(attrmaxsessions);
            node.AppendChild(nodedatatransfer);


            XmlNode nodeResults = doc.CreateElement("dataResults");
            XmlAttribute attrSumResult = doc.CreateAttribute("QueryResult");
            attrSumResult.Value = this.CurrentSession.txtQueryResult.Text;
            nodeResults.Attributes.Append(attrSumResult);
            XmlAttribute attrSumNotes = doc.CreateAttribute("QueryNotes");
            attrSumNotes.Value = this.CurrentSession.txtQueryNotes.Text;
            nodeResults.Attributes.Append(attrSumNotes);


            node.AppendChild(nodeResults);

            // Prepends the XML declaration by hand, as in executeSaveAs.
            writefile.Write("<?xml version=\"1.0\"?>" + doc.InnerXml);

            writefile.Close();
        }
        /// <summary>
        /// Saves the session of the tab whose save button was clicked, choosing between overwrite
        /// and Save As from whether that session already has a save path.
        /// </summary>
        private void SaveTab_Click(object sender, RoutedEventArgs e)
        {
            string strtag = ((SaveButton)sender).Tag.ToString();
            // The Tag must hold a number in the Int16 range; other text makes Convert.ToInt16
            // throw.
            int itag = Convert.ToInt16(strtag);

            // Selecting the tab first makes both the lookup below and the visible tab match the
            // clicked button.
            this.TabSession.SelectedIndex = itag;
            // If no tab has that index, CurrentSession keeps its previous value, and that session
            // is the one saved.
            TabItemSession tTab = theseTabs.Find(delegate (TabItemSession x) { return x.Index == this.TabSession.SelectedIndex; });
            if (tTab != null)
            {
                this.CurrentSession = tTab.TransferSession;
            }
            // A session with a stored path asks first: Yes overwrites it, No opens Save As, and
            // Cancel or closing the box returns without saving.
            if (!string.IsNullOrEmpty(this.CurrentSession.SaveFilePath))
            {
                MessageBoxResult dr = MessageBox.Show(this, "Do you want to overwrite the current save location?", "Session Overwrite", MessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk);
                if (dr == MessageBoxResult.Yes)
                {
                    this.executeSave();
                }
                else if (dr == MessageBoxResult.No)
                {
                    this.executeSaveAs();
                }
                else
                {
                    return;
                }
            }
            else
            {
                // A session with no stored path goes straight to Save As.
                this.executeSaveAs();
            }

        }

        /// <summary>
        /// Starts an empty session by passing null for every node that handle_open_session_click
        /// would otherwise read from a file.
        /// </summary>
        private void new_session_event_click(object sender, RoutedEventArgs e)
        {
            AddSession(null, null, null, null, null);
        }

        /// <summary>
        /// Loads a saved .fts file, makes a new TransferSession the CurrentSession, and passes the
        /// file's element nodes to AddSession.
        /// </summary>
        private void handle_open_session_click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openDirectory = new OpenFileDialog();
            openDirectory.DefaultExt = ".fts";
            openDirectory.Filter = "FTS (*.fts)|*.fts";
            // Nothing is loaded unless the dialog returns true.
            bool? result = openDirectory.ShowDialog();
             
            if (result == true)
            {
               
                string filename = openDirectory.FileName;
                // A fresh TransferSession replaces CurrentSession before the file is parsed.
                this.CurrentSession = new TransferSession();
                
                var xmlDoc = File.ReadAllText(filename);
                XmlDocument sessionDocument = new XmlDocument();
                // With no resolver set, external DTDs or entities referenced by the file are not
                // fetched while loading.
                sessionDocument.XmlResolver = null;
                sessionDocument.LoadXml(xmlDoc);
                // The paths use the element names written by executeSave and executeSaveAs. "//"
                // matches the element at any depth under the root, and a missing element yields
                // null, which is passed on to AddSession as is.
                XmlNode xmlNodeApplication = sessionDocument.SelectSingleNode("FileToOracle");
                XmlNode xmlNodeConn = sessionDocument.SelectSingleNode("FileToOracle//dataBaseConnection");
                XmlNode xmlNodeFileConn = sessionDocument.SelectSingleNode("FileToOracle//fileConnection");
                XmlNode xmlTransfer = sessionDocument.SelectSingleNode("FileToOracle//dataTransfer");
                XmlNode xmlDataResults = sessionDocument.SelectSingleNode("FileToOracle//dataResults");
                this.AddSession(xmlNodeApplication, xmlNodeConn, xmlNodeFileConn, xmlTransfer, xmlDataResults);

                // The opened file's path is stored on whatever CurrentSession holds once
                // AddSession returns, so executeSave can write back to the same file.
                this.CurrentSession.SaveFilePath = filename;
            }
            
        }

    }
}
