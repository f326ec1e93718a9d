/*
 * Keeps the session tabs of the main window in step with their transfer sessions. Each
 * TabItemSession pairs a TabItem with a TransferSession, builds that tab's header and stores the
 * tab's position as Index. The handlers find the active session by matching Index against
 * TabSession.SelectedIndex and set CurrentSession before they act, so Index must always equal the
 * tab's position in TabSession.Items. The last item of TabSession is never left selected and is
 * never removed on close. Closing a session rebuilds the tab list and renumbers the rest from 0.
 * TransferSession holds each tab's controls, workers, connections and counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Animation;


using Microsoft.VisualBasic;
using Microsoft.VisualBasic.FileIO;
using Microsoft.Win32;
using System.ComponentModel;
using System.Data.Odbc;
using System.Data.OleDb;

using System.Threading;

using System.Windows.Markup;

using System.Text.RegularExpressions;


using DataTransfer;


namespace FileToOracle
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window {
        public static RoutedCommand ExitCommand = new RoutedCommand();
        public static RoutedCommand NewSessionCommand = new RoutedCommand();

        /// <summary>
        /// Binds one tab to its TransferSession. Index is the only link the handlers use to get
        /// from the selected tab back to this object, so it must be kept equal to the tab's
        /// position.
        /// </summary>
        public class TabItemSession
        {
            private string m_title = "";
            /// <summary>
            /// Must be called before any ReconfigureButtons call, because that method reads this
            /// static window for the button styles and click handlers. It is static, so every
            /// TabItemSession shares the one window.
            /// </summary>
            public static void setMainWindow(MainWindow main)
            {
                m_window = main;
            }
            /// <summary>
            /// Stays null until setMainWindow runs; while it is null, ReconfigureButtons throws a
            /// NullReferenceException at its first style lookup.
            /// </summary>
            public static MainWindow m_window = null;
            /// <summary>
            /// The header label shows this value rather than Title, and the save handler tests it
            /// against the default session-name patterns.
            /// </summary>
            private string m_previous_title = "";
            private int m_index = 0;
            private TabItem m_tab = null;
            private TransferSession m_transferSession = null;


            public string Title
            {
                get { return m_title; }
                set { m_title = value; }
            }
            public int Index
            {
                get { return m_index; }
                set { m_index = value; }
            }
            public TabItem Tab
            {
                get { return m_tab; }
                set { m_tab = value; }
            }
            public string Previous_title
            {
                get { return m_previous_title; }
                set { m_previous_title = value; }
            }
            public TransferSession TransferSession
            {
                get { return this.m_transferSession; }
                set { this.m_transferSession = value; }
            }

            /// <summary>
            /// Title and Previous_title both start as sTitle. No header is built here, so
            /// ReconfigureButtons must be called before the tab shows its label and buttons.
            /// </summary>
            public TabItemSession(string sTitle,
                int nIndex,
                System.Windows.Controls.TabItem oTab,
                TransferSession oTransferSession)
            {
                this.Title = sTitle;
                this.Previous_title = sTitle;
                this.Index = nIndex;
                this.Tab = oTab;
                this.m_transferSession = oTransferSession;
            }
            /// <summary>
            /// Rebuilds the header from nothing on each call and writes the current Index, as text,
            /// into Tab.Tag and into both buttons' Tag. It must therefore run again whenever Index
            /// changes, as the close handler does after renumbering.
            /// </summary>
            public void ReconfigureButtons() {
                Tab.Tag = Index.ToString();
                Grid MyGrid = new Grid();
                RowDefinition Row0 = new RowDefinition();
                Row0.Height = new GridLength(25, GridUnitType.Pixel);
                MyGrid.RowDefinitions.Add(Row0);
                ColumnDefinition titleColumn = new ColumnDefinition();
                // For an Auto column the numeric value is ignored, so the title column takes the
                // label's own width while the two button columns stay at 25 pixels each.
                titleColumn.Width = new System.Windows.GridLength(0, GridUnitType.Auto);
                ColumnDefinition saveColumn = new ColumnDefinition();
                saveColumn.Width = new System.Windows.GridLength(25, GridUnitType.Pixel);
                ColumnDefinition closeColumn = new ColumnDefinition();
                closeColumn.Width = new System.Windows.GridLength(25, GridUnitType.Pixel);

                MyGrid.ColumnDefinitions.Add(titleColumn);
                MyGrid.ColumnDefinitions.Add(saveColumn);
                MyGrid.ColumnDefinitions.Add(closeColumn);

                // Clips anything that would spill past the header grid, such as a long title or a
                // button larger than its 25-pixel cell.
                MyGrid.ClipToBounds = true;
                Label thisTitleLabel = new Label();
                thisTitleLabel.Content = Previous_title;

                MyGrid.Children.Add(thisTitleLabel);
                Grid.SetRow(thisTitleLabel, 0);
                Grid.SetColumn(thisTitleLabel, 0);

                // If the lookup returns anything that is not a Style, the as cast yields null and
                // the button keeps its default look instead of throwing.
                Style StyleCrossButton = m_window.CloseTab["CrossButton"] as Style;
                CrossButton thisCrossButton = new CrossButton();
                thisCrossButton.Style = StyleCrossButton;
                thisCrossButton.Width = 15;
                thisCrossButton.Height = 15;
                thisCrossButton.IsEnabled = true;
                thisCrossButton.Name = "crossCntrl";
                // Carries the same index text as Tab.Tag, so the click handler can tell which
                // session's close button was pressed.
                thisCrossButton.Tag = Index.ToString();
                thisCrossButton.Click += m_window.CloseTab_Click;
                // A higher ZIndex draws the button above any sibling in the grid that overlaps it.
                System.Windows.Controls.Panel.SetZIndex(thisCrossButton, 80);
                MyGrid.Children.Add(thisCrossButton);
                Grid.SetRow(thisCrossButton, 0);
                Grid.SetColumn(thisCrossButton, 2);

                Style StyleSaveButton = m_window.SaveTab["SaveButton"] as Style;
                SaveButton thisSaveButton = new SaveButton();
                thisSaveButton.Style = StyleSaveButton;
                thisSaveButton.Width = 17;
                thisSaveButton.Height = 17;
                thisSaveButton.IsEnabled = true;
                System.Windows.Controls.Panel.SetZIndex(thisSaveButton, 80);
                // Tagged with the index just like the close button, so SaveTab_Click can tell
                // which tab raised it.
                thisSaveButton.Tag = Index.ToString();
                thisSaveButton.Click += m_window.SaveTab_Click;
                MyGrid.Children.Add(thisSaveButton);
                Grid.SetRow(thisSaveButton, 0);
                Grid.SetColumn(thisSaveButton, 1);

                // Replaces any earlier header, so repeated calls never stack old buttons and their
                // handlers on the tab.
                Tab.Header = MyGrid;

                // Marks this tab as the selected one, so rebuilding a header also moves the
                // selection onto it.
                Tab.IsSelected = true;
            }
        }

        private void Updater_Completed(object sender, EventArgs eventArgs)
        {
            Activate_App();
        }

        /// <summary>
        /// ToString returns Text, so a ComboBox that displays the item itself shows Text. Value
        /// keeps the constructor's string, typed as object.
        /// </summary>
        public class ComboboxItem
        {
            public string Text { get; set; }
            public object Value { get; set; }
            public ComboboxItem(string text, string value)
            {
                Text = text;
                Value = value;
            }

            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// Pairs a column name with its numeric position.
        /// </summary>
        public class ColumnName
        {
            private string m_nameCol = "";
            private int m_idxCol = 0;
            public ColumnName(string name, int index)
            {
                this.NameCol = name;
                this.IdxCol = index;
            }
            public string NameCol
            {
                get { return m_nameCol; }
                set { m_nameCol = value; }
            }
            public int IdxCol
            {
                get { return m_idxCol; }
                set { m_idxCol = value; }
            }

        }

        /// <summary>
        /// Per-tab state with public fields only: references to the tab's controls, its background
        /// workers, the DbTools instance, one connection slot for each file type, and counters for
        /// a transfer.
        /// </summary>
        public class TransferSession
        {
            public BackgroundWorker ConnectionTestWorker;
            public BackgroundWorker ConnectionWorker;
            public BackgroundWorker ConnectionFileTestWorker;
            public BackgroundWorker ConnectionFileWorker;
            public BackgroundWorker DataTransferDBWorker;
            public BackgroundWorker DataTransferWorker;
            public BackgroundWorker ProgressBarUpdaterWorker;

            public DataTransfer.DbTools thisDBTools = null;


            public Grid ConnectionStatusGrid = null;
            public CheckMarkButton ConnectionStatusCheckMark = null;
            public ErrorCrossButton ConnectionStatusErrorCross = null;
            public CheckMarkButton ConnectionTestCheckMark = null;
            public ErrorCrossButton ConnectionTestErrorCross = null;


            public Label lblConnectionTestResult = null;
            public Label lblConnectionStatusResult = null;

            public CheckBox ChkUseWindowsAuthentication = null;
            public bool UseWindowsAuthentication = false;

            public TextBox txtServerName = null;
            public string strServerName = "";

            public TextBox txtUsername = null;
            public string strUsername = "";
            public PasswordBox txtPassword = null;
            public string strPassword = "";

            public Label lblDataBaseCurrentAction = null;
            public Image imgDataBaseCurrentAction = null;

            public Grid FileConnectionStatusGrid = null;


            public Grid DragDropGrid = null;
            public TextBox txtFilePath = null;

            public Grid thisFileGrid = null;
            public Grid thisFileDetailsGrid = null;
            public Popup thisPopUp = null;

            public bool IsFileOpen = false;

            public Label lblFileCurrentAction = null;
            public Image imgFileCurrentAction = null;

            public string strFileName = "";


            public ErrorCrossButton FileConnectionStatusErrorCross = null;
            public CheckMarkButton FileConnectionStatusCheckMark = null;
            public ErrorCrossButton FileConnectionTestErrorCross = null;
            public CheckMarkButton FileConnectionTestCheckMark = null;



            public Label lblFileConnectionTestResult = null;
            public Label lblFileConnectionResult = null;

            public TextBox txtFileNameValue = null;
            public TextBlock thisTxtBlockFileName = null;

            public Label lblFileTypeValue = null;

            public TextBox txtTableColumnWidth = null;

            public System.Windows.Controls.Grid DataTransferStatusGrid = null;


            public enum FileConnectionType
            {
                Excel,
                Text,
                Csv
            }

            public System.Windows.Controls.ComboBox CmbDataBasesAvail = null;
            public int DBCount = 0;

            public System.Windows.Controls.CheckBox ChkUsePrefixAsColumnNames = null;
            public System.Windows.Controls.CheckBox ChkUseFileHeaderAsColumnNames = null;

            public ErrorCrossButton DatabaseStatusErrorCross = null;
            public CheckMarkButton DatabaseStatusCheckMark = null;
            public ErrorCrossButton DataTransferErrorCross = null;
            public CheckMarkButton DataTransferCheckMark = null;

            public Label lblDatabaseConnectionResult = null;
            public Label lblDataTransferResult = null;
            public Label lblDataTransferCheck = null;
            public Image imgDataTransferAction = null;

            public string DBName = null;
            public string DBPrevName = null;
            /// <summary>
            /// Stays null until a file type is set; each FileConnectionType has its own connection
            /// field below.
            /// </summary>
            public System.Nullable<FileConnectionType> FileType = null;
            public OleDbConnection FileConnectionExcel = null;
            public TextFieldParser FileConnectionCsv = null;
            public TextFieldParser FileConnectionTxt = null;

            public CheckBox thisHasFieldsEnclosedInQuotes = null;
            public TextBox txtDelimiter = null;
            public TextBox txtColumnPrefix = null;
            public TextBox txtSchemaTableName = null;


            public Label lblDataTransferStatus = null;

            public CheckBox RecreateTableIfExists = null;

            /// <summary>
            /// Created unsignalled, so a wait on it blocks until something calls Set.
            /// </summary>
            public ManualResetEvent eventHandler = new ManualResetEvent(false);
            public int m_NoOfThreadsNotYetCompleted = 0;
            public int m_NoOfRecordsAdded = 0;
            public int m_NoTotalRecordsToBeAdded = 0;




            public ProgressBar thisProgBar = null;
            /// <summary>
            /// The span of the progress bar, computed on each read; for example, Minimum 0 and
            /// Maximum 100 give 100. It throws if thisProgBar is still null.
            /// </summary>
            public double Min_Max_Diff
            {
                get { return thisProgBar.Maximum - thisProgBar.Minimum; }
            }

            public Grid TransferButtonsGrid = null;

            public PlayButton thisPlayBtn = null;

            public TextBox txtMaxSimConnections = null;

            public StopButton thisStopBtn = null;
            public Boolean m_abort = false;

            public ErrorCrossButton QueryStatusErrorCross = null;
            public CheckMarkButton QueryStatusCheckMark = null;

            public TextBox txtQueryResult = null;
            public TextBox txtQueryNotes = null;

            public Grid QueryStatusGrid = null;

            public Label lblQueryStatusResult = null;

            public string SaveFilePath = "";

            public TransferSession()
            {

            }
        }

        /// <summary>
        /// Example: sessions A, B and C at indexes 0 to 2, followed by the last item at 3, with B
        /// selected. Items 2, 1 and 0 are removed, B is dropped from theseTabs, then A is
        /// reinserted at 0 and C at 1 with its Index set to 1.
        /// </summary>
        void handle_close_session_click(object sender, RoutedEventArgs e)
        {
            int ThisIndex = this.TabSession.SelectedIndex;

            // The method returns when no session matches, for instance when SelectedIndex is -1.
            TabItemSession thisTab = this.theseTabs.Find(xl => xl.Index == this.TabSession.SelectedIndex);
            if (thisTab != null)
            {
                this.CurrentSession = thisTab.TransferSession;

            }
            else
            {
                return;
            }
            // Captured before any item is removed, because the removals change SelectedIndex.
            String thisTag = this.TabSession.SelectedIndex.ToString();


            // Runs down from Count - 2 to 0, removing every item except the last one. Going
            // backwards means each removal leaves the positions still to be removed unchanged.
            for (int x = this.TabSession.Items.Count - 2; x > -1; x--)
            {
                this.TabSession.Items.RemoveAt(x);
            }

            // The tag parses back to the same selected index, so this finds the same session as
            // thisTab.
            TabItemSession ss = theseTabs.Find(t => t.Index == Convert.ToInt16(thisTag));

            theseTabs.Remove(ss);

            ThisIndex = 0;
            // Reinserts the sessions in theseTabs order, numbered from 0. Each header is rebuilt
            // so its button tags match the new position, and each insert at t.Index lands in front
            // of the kept last item.
            foreach (TabItemSession t in this.theseTabs)
            {
                t.Index = ThisIndex;
                t.ReconfigureButtons();
                this.TabSession.Items.Insert(t.Index, t.Tab);
                ThisIndex++;
            }
        }
        void handle_save_session_click(object sender, RoutedEventArgs e)
        {

            int ThisIndex = this.TabSession.SelectedIndex;

            TabItemSession thisTab = this.theseTabs.Find(xl => xl.Index == this.TabSession.SelectedIndex);
            if (thisTab != null)
            {
                this.CurrentSession = thisTab.TransferSession;

            }
            else
            {
                return;
            }


            // Each pattern matches "Session " followed by exactly one, two, three or four digits.
            // For example, "Session 12" matches the second pattern, while "Session 12345" matches
            // none.
            String[] DefaultNameRegEx = new String[] {"^Session \\d{1}$",
            "^Session \\d{2}$",
            "^Session \\d{3}$",
            "^Session \\d{4}$"};

            // The flag is cleared, not set, when the title matches a default name, so false here
            // means the tab still has a default name.
            Boolean hasDefaultFormat = true;
            foreach (String regex in DefaultNameRegEx)
            {
                if (Regex.IsMatch(thisTab.Previous_title, regex))
                {
                    hasDefaultFormat = false;
                }
            }

            // A default-named tab such as "Session 3" goes through Save As. Any other title, for
            // example "Sales load" or "Session 12345", goes through executeSave.
            if (hasDefaultFormat == false)
            {
                executeSaveAs();
            }
            else
            {
                executeSave();
            }


        }
        /// <summary>
        /// Selects the matching session the same way the save handler does, then always takes the
        /// Save As path, whatever the title is.
        /// </summary>
        void handle_save_as_session_click(object sender, RoutedEventArgs e)
        {
            int ThisIndex = this.TabSession.SelectedIndex;

            TabItemSession thisTab = this.theseTabs.Find(xl => xl.Index == this.TabSession.SelectedIndex);
            if (thisTab != null)
            {
                this.CurrentSession = thisTab.TransferSession;

            }
            else
            {
                return;
            }


            executeSaveAs();

        }
        
        void handle_close_event_click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        void handle_close_app_from_command(object sender, ExecutedRoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Adds a new session, passing null for all five of AddSession's arguments.
        /// </summary>
        void handle_new_session_from_command(object sender, RoutedEventArgs e)
        {


            AddSession(null, null, null, null, null);


        }
        /// <summary>
        /// Show opens the guide modeless, so the main window stays usable. Setting Owner keeps the
        /// guide above the main window and closes it together with the main window.
        /// </summary>
        void handle_qsg1_option_click(object sender, RoutedEventArgs e)
        {

            QuickStartGuideFTS qsg1 = new QuickStartGuideFTS();
            qsg1.Owner = this;
            qsg1.Show();

        }
        void handle_about_option_click(object sender, RoutedEventArgs e)
        {

            AboutWindow about = new AboutWindow();
            about.Owner = this;
            about.Show();

        }

        private void TabItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// A Preview event, so it runs before the tab handles the press itself; each left press on
        /// a tab wired to it adds a session.
        /// </summary>
        private void TabItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            AddSession(null, null, null, null, null);
        }

        private void TabSession_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // When the last item gets selected, the selection moves to the item before it. That
            // raises this handler again, and the second run goes through the else branch. Example:
            // with three sessions and four items, selecting index 3 moves the selection to 2. With
            // only the last item present, Count - 2 is -1, which clears the selection.
            if (TabSession.SelectedIndex == TabSession.Items.Count - 1)
            {
                TabSession.SelectedIndex = TabSession.Items.Count - 2;
            }
            else
            {
                // Skips the -1 that TabSession reports when nothing is selected.
                if (TabSession.SelectedIndex > -1)
                {
                    TransferSessionIdx = TabSession.SelectedIndex;
                    System.Windows.Controls.TabItem trItem = (System.Windows.Controls.TabItem)TabSession.Items[TabSession.SelectedIndex];

                    TabItemSession thisTab = this.theseTabs.Find(xl => xl.Index == this.TabSession.SelectedIndex);
                    if (thisTab != null)
                    {
                        this.CurrentSession = thisTab.TransferSession;
                    }
                }
            }
        }
    }
}
