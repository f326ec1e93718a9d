/*
 * Loads rows from a file into a newly created Oracle table, working off the UI thread.
 * DataTransferWorker_DoWork either drops the target table or confirms it is absent, reads headers
 * and rows from DataTransferWorker_GetFileData, and builds CREATE, parameterized INSERT and SELECT
 * text from the headers. It creates the table, splits the rows into contiguous chunks with
 * DealRecords, and starts one thread per chunk. Each thread runs Thread_Process, which opens its
 * own DbTools connection and inserts rows one by one through LogToDatabase. The threads share
 * m_abort, the record and thread counters and eventHandler on ExecutingSession, and the last
 * thread to finish signals eventHandler so DoWork can update the UI.
 * ProgressBarUpdaterWorker_DoWork reads the same counters to refresh the status label.
 */
using DataTransfer;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using MessageBox = System.Windows.MessageBox;
using Oracle.DataAccess.Client;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Diagnostics;
using System.Collections.Concurrent;
using System.ComponentModel;

namespace FileToOracle
{
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a single-quoted SQL literal, e.g.
        /// O'Brien becomes O''Brien; null is returned as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Upper-cases the value, doubles any embedded double quote and wraps the result in double
        /// quotes, e.g. my "col" becomes "MY ""COL""". Because quoted Oracle identifiers are
        /// case-sensitive, the same header always maps to the same column in the CREATE, INSERT and
        /// SELECT text.
        /// </summary>
        private static string QuoteIdentifier(string value)
        {
            return "\"" + value.ToUpperInvariant().Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Runs on a BackgroundWorker thread, so every control change goes through
        /// Dispatcher.Invoke. Any exception from setup, table creation or waiting ends up in the
        /// catch block, which shows it in a message box.
        /// </summary>
        private void DataTransferWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            #region General Request Setup

            try
            {
                // Stays true for the whole run and is reset in finally; the progress worker's loop
                // condition reads it.
                IsExecuting = true;


                // With the recreate option, an anonymous PL/SQL block drops the table. SQLCODE
                // -942 (table or view does not exist) is swallowed so a missing table is not an
                // error, and any other error is re-raised.
                if (GetOptionForRecreateTableIfExistsFromExecutingSession)
                {
                    ExecutingSession.thisDBTools.RunQuery(
                       @"
          BEGIN
           EXECUTE IMMEDIATE 'DROP TABLE ' || '" + EscapeSqlLiteral(ExecutingSession.DBName) + "." + EscapeSqlLiteral(GetOptionForSchemaTableNameFromExecutingSession) + @"';
          EXCEPTION
           WHEN OTHERS THEN
              IF SQLCODE != -942 THEN
                 RAISE;
              END IF;
          END;
          ",
                       4000
                    );
                }
                else
                {
                    // Without the recreate option, the table is looked up in dba_tables by owner
                    // and name. Both values are escaped because they are placed inside quoted
                    // literals.
                    ExecutingSession.thisDBTools.RunQuery(
                       @" 
          SELECT table_name FROM dba_tables "+
          @" WHERE OWNER = '" + EscapeSqlLiteral(ExecutingSession.DBName) + @"' AND TABLE_NAME = '" + EscapeSqlLiteral(GetOptionForSchemaTableNameFromExecutingSession) + @"';
          ",
                       4000
                        );
                    // RunQuery fills m_objResultSet. Any returned row means the table exists, and
                    // the exception stops the run before anything is created.
                    if(ExecutingSession.thisDBTools.m_objResultSet.Tables[0].Rows.Count > 0)
                    {
                        throw new Exception("The table "+ GetOptionForSchemaTableNameFromExecutingSession + " already exists and cannot be created without dropping it. Please drop table or choose option to recreate if it already exists");
                    }
                }


                // Item1 holds the headers and Item2 the rows. Header order fixes both the column
                // order and the :p placeholder numbering.
                var dataRes = DataTransferWorker_GetFileData
                    (
                   );
                var headers = dataRes.Item1;
                var rows = dataRes.Item2;

                // Random.Next's upper bound is exclusive, so the identity column gets a suffix
                // from 1 to 9999, e.g. recordId_session_4821. Oracle fills that column itself, so
                // the INSERT lists only header columns.
                Random random = new Random();
                int randVal = random.Next(1, 10000);
                string createStr = @"
        recordId_session_"+randVal+@" NUMBER GENERATED ALWAYS as IDENTITY(START with 1 INCREMENT by 1),";
                string insertStr = @"
        insert into " + ExecutingSession.DBName +  "." + GetOptionForSchemaTableNameFromExecutingSession + "(";

                string selectStr = "";
                selectStr += "\nselect ";

                String insertValues = "";
                int placeholderCounter = 0;
                //make create string and placeholders
                foreach (var h in headers)
                {
                    // Every header becomes a varchar column of the configured width. For headers
                    // Name and City with width 100, this adds "NAME" varchar(100) and "CITY"
                    // varchar(100), inserts "NAME" and "CITY", and adds :p0 and :p1 as
                    // placeholders.
                    createStr += @"
          " + QuoteIdentifier(h) + " varchar(" + GetOptionForTableColumnWidthFromExecutingSession + "),";
                    insertStr += @"
          " + QuoteIdentifier(h) + ",";
                    insertValues += @"
          :p" + placeholderCounter + @",";
                    // Keeps placeholder i paired with header i. LogToDatabase binds the parameter
                    // named "p"+i to values[i], so each row's values must follow header order.
                    placeholderCounter++;
                    selectStr += "\n" + QuoteIdentifier(h) + ",";
                }

                // Each loop pass leaves a trailing comma, which TrimEnd strips, giving e.g. insert
                // into DB.T("NAME","CITY") VALUES (:p0,:p1).
                insertStr = insertStr.TrimEnd(',') + ") VALUES (" + insertValues.TrimEnd(',') + ")";
                selectStr = selectStr.TrimEnd(',');
                // This SELECT is only displayed to the user after a successful run; it is never
                // executed here.
                selectStr += "\nfrom " + ExecutingSession.DBName + "." + GetOptionForSchemaTableNameFromExecutingSession + " ";
                // With no headers, this trim removes the comma after the identity column, so the
                // table has just that one column.
                createStr = createStr.TrimEnd(',');
                createStr += @"
        )";

                // The text starts with "Create Table DB.T(" and createStr supplies the column list
                // and closing parenthesis.
                ExecutingSession.thisDBTools.RunQuery(
                     @"
        Create Table " + ExecutingSession.DBName +  "." + GetOptionForSchemaTableNameFromExecutingSession + "(\r\n        " + createStr,
                     4000);

                List<string[]>[] objrows = null;
                // One insert thread is started per allowed simultaneous connection.
                int threadCount = GetOptionForMaxSimultaneousConnectionsFromExecutingSession;
                int recordsPerThread = 0;
                int mod = 0;

                //initialize
                ExecutingSession.m_NoOfThreadsNotYetCompleted = threadCount;
                // The counters are reset before any thread starts. m_NoOfThreadsNotYetCompleted
                // equals threadCount because every thread decrements it in its finally block, even
                // with an empty chunk.
                ExecutingSession.m_NoOfRecordsAdded = 0;
                ExecutingSession.m_NoTotalRecordsToBeAdded = rows.Count;

                // With 10 rows and 3 threads, recordsPerThread is 3 and mod is 1. DealRecords then
                // deals chunks of 4, 3 and 3.
                recordsPerThread = (int)Math.Floor(rows.Count / (float)threadCount);
                mod = (int)(rows.Count % (float)threadCount);

                // The chunks are contiguous slices of the file rows in order, so each thread
                // inserts a consecutive run of records.
                objrows = DealRecords(rows.ToArray(), recordsPerThread, mod, threadCount);

                #endregion //General Request Setup

                #region Acknowledgement

                //operations       
                ExecutingSession.thisProgBar.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    // Both invocations set the label to the starting count, e.g. "Transferring: 0
                    // - 10".
                    ExecutingSession.lblDataTransferStatus.Visibility = Visibility.Visible;
                    ExecutingSession.lblDataTransferStatus.Content = "Transferring: " + 0 + " - " + ExecutingSession.m_NoTotalRecordsToBeAdded;
                }));

                ExecutingSession.lblDataTransferStatus.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    ExecutingSession.lblDataTransferStatus.Content = "Transferring: 0 - " + ExecutingSession.m_NoTotalRecordsToBeAdded;
                }));

                //Start up progress bar update worker
                ExecutingSession.ProgressBarUpdaterWorker = new BackgroundWorker();
                // Started after the counters are reset, so its first read shows 0 of the total
                // rather than stale values.
                ExecutingSession.ProgressBarUpdaterWorker.DoWork += ProgressBarUpdaterWorker_DoWork;
                ExecutingSession.ProgressBarUpdaterWorker.RunWorkerAsync();

                #endregion //Acknowledgement

                #region Execution

                // Each thread gets its chunk, the shared connection string and the INSERT text.
                // Thread_Process reads them back by the same positions.
                for (int Cntr = 0; Cntr < threadCount; Cntr++)
                {
                    Thread objth = new Thread(new ParameterizedThreadStart(Thread_Process));
                    if (Cntr <= objrows.Length - 1)
                    {
                        // Array order matters: index 0 is the chunk, 1 the connection string, 2
                        // the INSERT statement.
                        object[] thparams = { objrows[Cntr], ExecutingSession.thisDBTools.ConnectionStr

                        , insertStr
                        };
                        objth.Start(thparams);
                    }
                    else
                        objth.Start();
                }

                //Wait for execution to complete
                ExecutingSession.eventHandler.WaitOne();

                #endregion //Execution

                #region Wrap up

                //stop progress background worker
                ExecutingSession.thisProgBar.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    // Runs only after WaitOne returns, i.e. after the last worker thread has set
                    // eventHandler.
                    ExecutingSession.thisProgBar.IsIndeterminate = true;
                    ExecutingSession.thisProgBar.Visibility = Visibility.Hidden;
                }));

                ExecutingSession.lblDataTransferStatus.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    ExecutingSession.lblDataTransferStatus.Visibility = Visibility.Hidden;
                }));

                //swap cancel button for play
                ExecutingSession.TransferButtonsGrid.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    // Swaps the stop button for a new play button in row 0, column 1 of the same
                    // grid, wired to thisPlayBtn_Click so another run can be started.
                    ExecutingSession.TransferButtonsGrid.Children.Remove(ExecutingSession.thisStopBtn);
                        #region Play Button
                        Style playBtnSt = PlayTab["PlayButton"] as Style;

                    ExecutingSession.thisPlayBtn = new PlayButton();
                    ExecutingSession.thisPlayBtn.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    ExecutingSession.thisPlayBtn.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    ExecutingSession.thisPlayBtn.Style = playBtnSt;
                    ExecutingSession.thisPlayBtn.Width = 45;
                    ExecutingSession.thisPlayBtn.Height = 45;
                    ExecutingSession.thisPlayBtn.IsEnabled = true;
                    ExecutingSession.thisPlayBtn.Click += thisPlayBtn_Click;
                    Grid.SetRow(ExecutingSession.thisPlayBtn, 0);
                    Grid.SetColumn(ExecutingSession.thisPlayBtn, 1);
                    ExecutingSession.TransferButtonsGrid.Children.Add(ExecutingSession.thisPlayBtn);
                        #endregion
                   }));

                // m_abort is set when an insert fails or a thread hits an exception. It chooses
                // between the success display and the failure display.
                if (ExecutingSession.m_abort == false)
                {
                    ExecutingSession.lblDataTransferResult.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        ExecutingSession.lblDataTransferResult.Content = "Data Transferred";
                    }));

                    //swapping query generation results
                    ExecutingSession.lblQueryStatusResult.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        ExecutingSession.lblQueryStatusResult.Content = "Generated";
                    }));
                    ExecutingSession.txtQueryResult.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(()=>
                    {
                        // The generated SELECT for the new table is handed to the user only when
                        // the transfer finished without abort.
                        ExecutingSession.txtQueryResult.Text = selectStr;
                    }));

                    // A check mark is built only if none exists. Removing the error cross and
                    // nulling its reference keeps exactly one of the two marks in the cell.
                    if (ExecutingSession.QueryStatusCheckMark == null)
                    {
                        ExecutingSession.QueryStatusGrid.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            ExecutingSession.QueryStatusGrid.Children.Remove(ExecutingSession.QueryStatusErrorCross);
                            #region CheckMark Button
                            Style _imgSource = CheckMarkTab["CheckMarkButton"] as Style;
                            ExecutingSession.QueryStatusCheckMark = new CheckMarkButton();
                            ExecutingSession.QueryStatusCheckMark.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            ExecutingSession.QueryStatusCheckMark.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            ExecutingSession.QueryStatusCheckMark.Style = _imgSource;
                            ExecutingSession.QueryStatusCheckMark.Width = 15;
                            ExecutingSession.QueryStatusCheckMark.Height = 15;
                            ExecutingSession.QueryStatusCheckMark.IsEnabled = true;
                            ExecutingSession.QueryStatusCheckMark.Name = "checkMbCon";
                            Grid.SetRow(ExecutingSession.QueryStatusCheckMark, 0);
                            Grid.SetColumn(ExecutingSession.QueryStatusCheckMark, 2);
                            ExecutingSession.QueryStatusGrid.Children.Add(ExecutingSession.QueryStatusCheckMark);
                            ExecutingSession.QueryStatusErrorCross = null;
                            #endregion
                        }));
                    }

                    // Same swap for the data-transfer status, in row 1 instead of row 0.
                    if (ExecutingSession.DataTransferCheckMark == null)
                    {
                        ExecutingSession.DataTransferStatusGrid.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            ExecutingSession.DataTransferStatusGrid.Children.Remove(ExecutingSession.DataTransferErrorCross);
                            #region CheckMark Button
                            Style _imgSource = CheckMarkTab["CheckMarkButton"] as Style;
                            ExecutingSession.DataTransferCheckMark = new CheckMarkButton();
                            ExecutingSession.DataTransferCheckMark.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            ExecutingSession.DataTransferCheckMark.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            ExecutingSession.DataTransferCheckMark.Style = _imgSource;
                            ExecutingSession.DataTransferCheckMark.Width = 15;
                            ExecutingSession.DataTransferCheckMark.Height = 15;
                            ExecutingSession.DataTransferCheckMark.IsEnabled = true;
                            ExecutingSession.DataTransferCheckMark.Name = "checkMbCon";
                            Grid.SetRow(ExecutingSession.DataTransferCheckMark, 1);
                            Grid.SetColumn(ExecutingSession.DataTransferCheckMark, 2);
                            ExecutingSession.DataTransferStatusGrid.Children.Add(ExecutingSession.DataTransferCheckMark);
                            ExecutingSession.DataTransferErrorCross = null;
                            #endregion
                        }));
                    }
                    
                }
                else
                {

                    ExecutingSession.txtQueryResult.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        // On abort, no query is offered; the text is cleared and both statuses
                        // switch to error crosses.
                        ExecutingSession.txtQueryResult.Text = "";
                    }));
                    
                    //swapping query generation results
                    ExecutingSession.lblQueryStatusResult.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        ExecutingSession.lblQueryStatusResult.Content = "Not Generated";
                    }));

                    // Mirrors the success branch: the check mark is removed and nulled, so the
                    // cell holds only the error cross.
                    if (ExecutingSession.QueryStatusErrorCross == null)
                    {
                        ExecutingSession.QueryStatusGrid.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            ExecutingSession.QueryStatusGrid.Children.Remove(ExecutingSession.QueryStatusCheckMark);
                            #region CheckMark Button
                            Style _imgSource = ErrorCrossTab["ErrorCrossButton"] as Style;
                            ExecutingSession.QueryStatusErrorCross = new ErrorCrossButton();
                            ExecutingSession.QueryStatusErrorCross.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            ExecutingSession.QueryStatusErrorCross.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            ExecutingSession.QueryStatusErrorCross.Style = _imgSource;
                            ExecutingSession.QueryStatusErrorCross.Width = 15;
                            ExecutingSession.QueryStatusErrorCross.Height = 15;
                            ExecutingSession.QueryStatusErrorCross.IsEnabled = true;
                            ExecutingSession.QueryStatusErrorCross.Name = "checkMbRes";
                            Grid.SetRow(ExecutingSession.QueryStatusErrorCross, 0);
                            Grid.SetColumn(ExecutingSession.QueryStatusErrorCross, 2);
                            ExecutingSession.QueryStatusGrid.Children.Add(ExecutingSession.QueryStatusErrorCross);
                            ExecutingSession.QueryStatusCheckMark = null;
                            #endregion
                        }));
                    }

                    //swapping data tranfer results
                    ExecutingSession.lblDataTransferResult.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        ExecutingSession.lblDataTransferResult.Content = "Not Transferred";
                    }));


                    if (ExecutingSession.DataTransferErrorCross == null)
                    {
                        ExecutingSession.DataTransferStatusGrid.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            ExecutingSession.DataTransferStatusGrid.Children.Remove(ExecutingSession.DataTransferCheckMark);
                            #region CheckMark Button
                            Style _imgSource = ErrorCrossTab["ErrorCrossButton"] as Style;
                            ExecutingSession.DataTransferErrorCross = new ErrorCrossButton();
                            ExecutingSession.DataTransferErrorCross.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            ExecutingSession.DataTransferErrorCross.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            ExecutingSession.DataTransferErrorCross.Style = _imgSource;
                            ExecutingSession.DataTransferErrorCross.Width = 15;
                            ExecutingSession.DataTransferErrorCross.Height = 15;
                            ExecutingSession.DataTransferErrorCross.IsEnabled = true;
                            ExecutingSession.DataTransferErrorCross.Name = "checkMbRes";
                            Grid.SetRow(ExecutingSession.DataTransferErrorCross, 1);
                            Grid.SetColumn(ExecutingSession.DataTransferErrorCross, 2);
                            ExecutingSession.DataTransferStatusGrid.Children.Add(ExecutingSession.DataTransferErrorCross);
                            ExecutingSession.DataTransferCheckMark = null;
                            #endregion
                        }));
                    }


                }
                // Reset so the next run starts without a pending abort. The catch block does the
                // same on its path.
                ExecutingSession.m_abort = false;

                #endregion //Wrap up

            }
            catch (Exception error)
            {

                // Exceptions come from the background thread, so the message box is shown through
                // the window's dispatcher.
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    string exceptionHeading = "Data Transfer Error";
                    String exceptionText = error.Message;
                    new System.Windows.Controls.ContentControl().ShowMessageBox(exceptionHeading, exceptionText, "OK", "Cancel");
                }));

                ExecutingSession.m_abort = false;
                return;
            }
            finally
            {
                // Runs on every exit path, including the early return in catch.
                IsExecuting = false;
            }
        }

        /// <summary>
        /// Polls the shared counters to update the status label. On abort it shows "Aborting..",
        /// switches the bar to indeterminate and exits. Otherwise the do-while runs once and
        /// repeats only while IsIntermediate is false and IsExecuting is true. IsIntermediate
        /// becomes false only once the bar's Value has reached its Maximum.
        /// </summary>
        private void ProgressBarUpdaterWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            bool IsIntermediate = true;

            do
            {
                if (ExecutingSession.m_abort == true)
                {
                    ExecutingSession.lblDataTransferStatus.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(()=>
                    {
                        ExecutingSession.lblDataTransferStatus.Content = "Aborting..";
                    }));
                    ExecutingSession.thisProgBar.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        ExecutingSession.thisProgBar.IsIndeterminate = true;
                    }));
                    break;
                }
                else
                {

                    //update UI
                    ExecutingSession.lblDataTransferStatus.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        ExecutingSession.lblDataTransferStatus.Content = "Transferring: " + ExecutingSession.m_NoOfRecordsAdded + " - " + ExecutingSession.m_NoTotalRecordsToBeAdded;
                    }));

                    ExecutingSession.thisProgBar.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        // Reads the counter that worker threads raise with Interlocked.Increment.
                        // Example: 250 of 1000 records, Min_Max_Diff 100 and Minimum 0 give
                        // percent 0.25, specifiedVal 25 and calcVal 25. These values are only
                        // written to debug output.
                        int cnt = ExecutingSession.m_NoOfRecordsAdded;
                        if (ExecutingSession.thisProgBar.Value >= ExecutingSession.thisProgBar.Maximum)
                        {
                            IsIntermediate = false;
                        }
                        if (cnt > 0)
                        {
                            double percent = (double)cnt / ExecutingSession.m_NoTotalRecordsToBeAdded;

                            double specifiedVal = percent * ExecutingSession.Min_Max_Diff;

                            double calcVal = ExecutingSession.thisProgBar.Minimum + specifiedVal;

                            Debug.Print("Mimmum:  " + ExecutingSession.thisProgBar.Minimum);
                            Debug.Print("Maximum:  " + ExecutingSession.thisProgBar.Maximum);
                            Debug.Print("Difference:  " + ExecutingSession.Min_Max_Diff);
                            Debug.Print("Records Added:  " + cnt);
                            Debug.Print("Percentage:  " + percent);
                            Debug.Print("SpecifiedVal:  " + specifiedVal);
                            Debug.Print("CalcVal:  " + calcVal);
                        }
                    }));
                }

            } while (!IsIntermediate && IsExecuting);

        }

        /// <summary>
        /// Splits the rows into threadCount contiguous lists. The first nMod lists take one extra
        /// row, so the sizes differ by at most one, e.g. 10 rows, nPerThread 3 and nMod 1 give 4, 3
        /// and 3. datacounter walks the input once in order. If an exception is raised in the loop,
        /// it is swallowed and the slots not yet filled stay null, which Thread_Process skips.
        /// </summary>
        public List<string[]>[] DealRecords(string[][] preProcessedResultSet, int nPerThread, int nMod, int threadCount)
        {
            List<string[]>[] objrows = null;
            List<int> modpartition = new List<int>();
            for (int i = 0; i < threadCount; i++)
                modpartition.Add(i < nMod ? 1 : 0);
            int rowCnt = 0;
            int datacounter = 0;
            try
            {
                rowCnt = preProcessedResultSet.Length;

                objrows = new List<string[]>[threadCount];
                for (int i = 0; i < threadCount; i++)
                {
                    List<string[]> currentBuild = new List<string[]>();
                    for (int s = 0; s < nPerThread + modpartition[i]; s++)
                    {
                        currentBuild.Add(preProcessedResultSet[datacounter]);
                        datacounter++;
                    }
                    
                    objrows[i] = currentBuild;

                }
            }
            catch (Exception)
            {
            }
            return objrows;
        }

        /// <summary>
        /// Entry point for one insert thread. It expects the object array built in
        /// DataTransferWorker_DoWork: chunk, connection string, INSERT text.
        /// </summary>
        private void Thread_Process(object obj)
        {
            object[] param = (object[])obj;
            var chunk = (List<string[]>)param[0];
            string connStr = (string)param[1];
            string InsertStr = (string)param[2];
            DbTools dbtools = null;
            try
            {
                // A null or empty chunk opens no connection. The finally block still decrements
                // the thread counter, so the wait in DoWork is released.
                if (chunk != null)
                {
                    if (chunk.Count > 0)
                    {
                        // Each thread uses its own DbTools and connection, so inserts from
                        // different threads never share one connection.
                        dbtools = new DbTools();
                        dbtools.ConnectionStr = connStr;
                        dbtools.Connect();
                        foreach (string[] row in chunk)
                        {
                            try
                            {
                                // Checked before every row, so once any thread sets m_abort the
                                // others stop at their next row.
                                if (ExecutingSession.m_abort == true)
                                    break;
                                LogToDatabase(dbtools, InsertStr, row);
                                // LogToDatabase catches its own failures and sets m_abort. A
                                // failing row is therefore still counted, and the loop stops at
                                // the next abort check.
                                Interlocked.Increment(ref ExecutingSession.m_NoOfRecordsAdded);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch
            {
                // Reached when Connect or other setup throws. It marks the whole run as aborted so
                // the other threads stop too.
                ExecutingSession.m_abort = true;
            }
            finally
            {
                // The thread whose decrement reaches zero is the last to finish, and it sets
                // eventHandler to release WaitOne in DoWork. Doing this in finally means every
                // exit path counts.
                if (Interlocked.Decrement(ref ExecutingSession.m_NoOfThreadsNotYetCompleted) == 0)
                {
                    ExecutingSession.eventHandler.Set();
                }
                // Closes only a connection this thread actually opened.
                if (dbtools != null)
                {
                    if (dbtools.IsConnected)
                    {
                        dbtools.CloseConnection();
                    }
                }
            }
        }

        /// <summary>
        /// Binds each value to a parameter named p0 through pN-1, matching the :p placeholders
        /// built from the headers. A null value becomes DBNull.Value, which ADO.NET uses for SQL
        /// NULL.
        /// </summary>
        public void LogToDatabase(DbTools objDb, string sInsertStr, string[] values)
        {
            string sSql = "";
            try
            {
                sSql = sInsertStr;
                OracleParameter[] parameters = new OracleParameter[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    parameters[i] = new OracleParameter();
                    parameters[i].ParameterName = "p" + i;
                    parameters[i].Value = (object)values[i] ?? DBNull.Value;
                }
                objDb.ExecuteSQL(sSql, 4000, parameters);
            }
            catch
            {
                // Any insert failure sets the shared abort flag instead of throwing, so the
                // caller's row loop and the other threads stop at their next check.
                ExecutingSession.m_abort = true;
            }
        }
    }
}
