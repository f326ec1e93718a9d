/*
 * Builds one transfer-session tab of the main window entirely in code. The tab has a header
 * holding the session name plus save and close buttons, and a scrolling page of four group boxes:
 * database connection, file connection, file-to-table transfer settings, and generated queries
 * with notes. Every input and status control the rest of MainWindow needs is stored on a new
 * TransferSession. Five optional XmlNode arguments, one per section, prefill those controls from a
 * saved session, and a null node leaves its section at the built-in defaults. The method then
 * makes the session CurrentSession, records it in theseTabs and inserts the tab into TabSession.
 * If a file path was loaded, addFile runs last.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Threading;
using System.Xml;
using System.Data.SqlClient;
using Oracle.DataAccess.Client;

namespace FileToOracle
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Creates, fills and registers one session tab. Any node passed in must carry every
        /// attribute read from it below, because each lookup dereferences .Value with no null
        /// check. TabSession must already hold at least one item, since the tab is inserted at
        /// index Count - 1. SessionCount goes up by one on every call.
        /// </summary>
        public void AddSession(XmlNode sessionNode, XmlNode connectionNode, XmlNode fileConnectionNode, XmlNode transferNode, XmlNode resultsNode)
        {
            #region generalVariables

            // thisTabItem becomes the visible tab. thisSession collects references to the controls
            // created below so they can be reached after this method returns.
            TabItem thisTabItem = new TabItem();
            TransferSession thisSession = new TransferSession();

            // Every index-derived value below uses currentIndex - 1, not currentIndex. With two
            // existing items, for example, the tab's Tag, both header button Tags and the
            // theseTabs index are all "1", and the tab is inserted at position 1, ahead of the
            // item that was last.
            int currentIndex = TabSession.Items.Count;

            #endregion generalVariables

            #region TabHeader

            // The header grid has an Auto-width column for the name label and two fixed 25-pixel
            // columns for the save and close buttons, all in a single 25-pixel row.
            Grid thisGrid = new Grid();

            ColumnDefinition thisColumn = new ColumnDefinition();
            thisColumn.Width = new GridLength(0, GridUnitType.Auto);

            ColumnDefinition thisColumn2 = new ColumnDefinition();
            thisColumn2.Width = new GridLength(25, GridUnitType.Pixel);

            ColumnDefinition thisColumn3 = new ColumnDefinition();
            thisColumn3.Width = new GridLength(25, GridUnitType.Pixel);

            RowDefinition thisRow = new RowDefinition();
            thisRow.Height = new GridLength(25, GridUnitType.Pixel);

            thisGrid.RowDefinitions.Add(thisRow);
            thisGrid.ColumnDefinitions.Add(thisColumn);
            thisGrid.ColumnDefinitions.Add(thisColumn2);
            thisGrid.ColumnDefinitions.Add(thisColumn3);
            // ClipToBounds stops the label and the 15- and 17-pixel buttons from drawing outside
            // the 25-pixel header row.
            thisGrid.ClipToBounds = true;

            Label thisLeftLabel = new Label();
            // The default name uses SessionCount before it is incremented. If SessionCount is 3,
            // the label reads "Session 3" and the counter then becomes 4.
            thisLeftLabel.Content = "Session " + SessionCount;

            if (sessionNode != null)
            {
                // A saved session name replaces the default. The lookup matches the attribute's
                // local name together with a namespace URI equal to the owner document's BaseURI.
                // When no such attribute exists, GetNamedItem returns null and reading .Value
                // throws NullReferenceException. Every prefill lookup in this method follows the
                // same pattern.
                thisLeftLabel.Content = sessionNode.Attributes.GetNamedItem("sessionName", sessionNode.OwnerDocument.BaseURI).Value;
            }

            // The counter advances even when the name comes from XML. Starting at 1 and loading
            // two saved sessions, the next unnamed tab is therefore "Session 3".
            SessionCount++;
            thisGrid.Children.Add(thisLeftLabel);
            Grid.SetRow(thisLeftLabel, 0);
            Grid.SetColumn(thisLeftLabel, 0);

            // The style is fetched by key from the CloseTab resource dictionary. The "as" cast
            // gives null if the entry is missing or is not a Style, and the button then keeps its
            // default look.
            Style style1 = this.CloseTab["CrossButton"] as Style;
            CrossButton thisClose = new CrossButton();
            thisClose.Style = style1;
            thisClose.Width = 15;
            thisClose.Height = 15;
            thisClose.IsEnabled = true;
            thisClose.Name = "crossCntrl";
            // Tag holds the tab index as a string. It equals the tab item's own Tag and the index
            // stored in theseTabs, and CloseTab_Click receives this button as its sender.
            thisClose.Tag = (currentIndex - 1).ToString();
            thisClose.Click += new RoutedEventHandler(CloseTab_Click);
            
            // A Z-index of 80 draws the button above any sibling in the header grid whose area
            // overlaps it.
            Panel.SetZIndex(thisClose,80);
            
            thisGrid.Children.Add(thisClose);
            Grid.SetRow(thisClose, 0);
            // The close button occupies the rightmost column, so the header reads name, save,
            // close from left to right.
            Grid.SetColumn(thisClose, 2);

            // The save button is built the same way as the close button, but with its own resource
            // dictionary, a 17-pixel size and the middle header column.
            Style style2 = this.SaveTab["SaveButton"] as Style;
            SaveButton thisSave = new SaveButton();
            thisSave.Style = style2;
            thisSave.Width = 17;
            thisSave.Height = 17;
            thisSave.IsEnabled = true;
            Panel.SetZIndex(thisSave, 80);
            // The save button carries the same index string as the close button, so the two refer
            // to the same tab position.
            thisSave.Tag = (currentIndex - 1).ToString();
            thisSave.Click += new RoutedEventHandler(SaveTab_Click);
               
            thisGrid.Children.Add(thisSave);
            Grid.SetRow(thisSave, 0);
            Grid.SetColumn(thisSave, 1);

                        
            // The header is a Grid, not a string, so anything reading TabItem.Header gets layout
            // objects. The name text itself travels separately into theseTabs, below.
            thisTabItem.Header = thisGrid;
                
            #endregion TabHeader

            #region DataBaseConnection

            // Vertical scrolling appears only when needed. The four stacked group boxes start at
            // offsets up to 846 pixels, plus the results box's own height, so a small window
            // normally shows the scrollbar.
            ScrollViewer thisScrollViewer = new ScrollViewer();
            thisScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

            Grid gridMain = new Grid();
            thisScrollViewer.Content = gridMain;

            ColumnDefinition gridMainCol0 = new ColumnDefinition();
            gridMainCol0.Width = new GridLength(1, GridUnitType.Star);

            RowDefinition gridMainRow0 = new RowDefinition();
            gridMainRow0.Height = new GridLength(1, GridUnitType.Star);

            // gridMain has a single star-sized cell. All four group boxes go into row 0, column 0
            // and are separated only by their top margins (8, 220, 470 and 846), with
            // VerticalAlignment.Top making those margins act as offsets from the top.
            gridMain.ColumnDefinitions.Add(gridMainCol0);
            gridMain.RowDefinitions.Add(gridMainRow0);

            gridMain.Focusable = false;
            
            GroupBox thisGrpBox = new GroupBox();
            // The header text is concatenated once, here, from the label content. A later change
            // to the label is not reflected in any of the four group box headers.
            thisGrpBox.Header = "Database Engine Connection for " + thisLeftLabel.Content;
            thisGrpBox.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisGrpBox.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            thisGrpBox.VerticalAlignment = VerticalAlignment.Top;
            thisGrpBox.Margin = new Thickness(10,8,10,0);

            Grid thisGrpBoxGrid = new Grid();
            thisGrpBoxGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisGrpBoxGrid.VerticalAlignment = VerticalAlignment.Top;

            ColumnDefinition thisCol1 = new ColumnDefinition();
            ColumnDefinition thisCol2 = new ColumnDefinition();

            // The box is split 0.7 to 0.3 between the form and the status panel. At 1000 pixels
            // that gives 700 and 300. At 500 pixels the form would get 350, but MinWidth holds it
            // at 400 and the status column receives the remaining 100.
            thisCol1.Width = new GridLength(.7,GridUnitType.Star);
            thisCol2.Width = new GridLength(.3, GridUnitType.Star);
            thisCol1.MinWidth = 400;

            thisGrpBoxGrid.ColumnDefinitions.Add(thisCol1);
            thisGrpBoxGrid.ColumnDefinitions.Add(thisCol2);

            Grid tempGridRowCol = new Grid();
            tempGridRowCol.HorizontalAlignment = HorizontalAlignment.Stretch;
            tempGridRowCol.VerticalAlignment = VerticalAlignment.Top;

            ColumnDefinition tempCol1 = new ColumnDefinition();
            ColumnDefinition tempCol2 = new ColumnDefinition();

            // The form uses a fixed 120-pixel label column and an input column that takes the
            // leftover space, clamped between 280 and 350 pixels. The same pattern repeats in each
            // group box.
            tempCol1.Width = new GridLength(120, GridUnitType.Pixel);
            tempCol2.Width = new GridLength(.5, GridUnitType.Star);
            tempCol2.MaxWidth = 350;
            tempCol2.MinWidth = 280;

            tempGridRowCol.ColumnDefinitions.Add(tempCol1);
            tempGridRowCol.ColumnDefinitions.Add(tempCol2);

            RowDefinition tempRow1 = new RowDefinition();
            RowDefinition tempRow2 = new RowDefinition();
            RowDefinition tempRow3 = new RowDefinition();
            RowDefinition tempRow4 = new RowDefinition();
            RowDefinition tempRow5 = new RowDefinition();

            // Four 33-pixel rows hold the fields. The fifth row is 43 pixels for the button strip,
            // giving 175 pixels of content.
            tempRow1.Height = new GridLength(33, GridUnitType.Pixel);
            tempRow2.Height = new GridLength(33, GridUnitType.Pixel);
            tempRow3.Height = new GridLength(33, GridUnitType.Pixel);
            tempRow4.Height = new GridLength(33, GridUnitType.Pixel);
            tempRow5.Height = new GridLength(43, GridUnitType.Pixel);
            

            tempGridRowCol.RowDefinitions.Add(tempRow1);
            tempGridRowCol.RowDefinitions.Add(tempRow2);
            tempGridRowCol.RowDefinitions.Add(tempRow3);
            tempGridRowCol.RowDefinitions.Add(tempRow4);
            tempGridRowCol.RowDefinitions.Add(tempRow5);

            tempGridRowCol.ShowGridLines = false;

            Label thisLA = new Label();
            thisLA.Content = "Data Source:";
            Grid.SetRow(thisLA, 0);
            Grid.SetColumn(thisLA, 0);
            tempGridRowCol.Children.Add(thisLA);

            // The Data Source box stretches across the input column but never beyond 350 pixels,
            // and keeps a 10-pixel right gap.
            thisSession.txtServerName = new TextBox();
            thisSession.txtServerName.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisSession.txtServerName.Height = 22;
            thisSession.txtServerName.Margin = new Thickness(0,0,10,0);
            thisSession.txtServerName.MaxWidth = 350;
            Grid.SetRow(thisSession.txtServerName, 0);
            Grid.SetColumn(thisSession.txtServerName, 1);
            tempGridRowCol.Children.Add(thisSession.txtServerName);
            
            // Checked and Unchecked are wired here, before any prefill. Assigning IsChecked = true
            // from XML below therefore already runs the Checked handler.
            thisSession.ChkUseWindowsAuthentication = new CheckBox();
            thisSession.ChkUseWindowsAuthentication.Height = 22;
            thisSession.ChkUseWindowsAuthentication.Content = "Use Windows Authentication";
            thisSession.ChkUseWindowsAuthentication.Checked += new RoutedEventHandler(ChkUseWindowsAuthentication_Checked);
            thisSession.ChkUseWindowsAuthentication.Unchecked += new RoutedEventHandler(ChkUseWindowsAuthentication_Unchecked);
            Grid.SetRow(thisSession.ChkUseWindowsAuthentication, 1);
            Grid.SetColumn(thisSession.ChkUseWindowsAuthentication, 1);
            tempGridRowCol.Children.Add(thisSession.ChkUseWindowsAuthentication);

            Label thisLA1 = new Label();
            thisLA1.Content = "Username:";
            Grid.SetRow(thisLA1, 2);
            Grid.SetColumn(thisLA1, 0);
            tempGridRowCol.Children.Add(thisLA1);

            // The username and password boxes use a fixed 140-pixel width, left-aligned, unlike
            // the stretched server field.
            thisSession.txtUsername = new TextBox();
            thisSession.txtUsername.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.txtUsername.Width = 140;
            thisSession.txtUsername.Height = 22;
            Grid.SetRow(thisSession.txtUsername, 2);
            Grid.SetColumn(thisSession.txtUsername, 1);
            tempGridRowCol.Children.Add(thisSession.txtUsername);

            Label thisLA2 = new Label();
            thisLA2.Content = "Password:";
            Grid.SetRow(thisLA2, 3);
            Grid.SetColumn(thisLA2, 0);
            tempGridRowCol.Children.Add(thisLA2);

            // A PasswordBox keeps its value in Password rather than Text, which is why the prefill
            // below assigns Password.
            thisSession.txtPassword = new PasswordBox();
            thisSession.txtPassword.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.txtPassword.Width = 140;
            thisSession.txtPassword.Height = 22;
            thisSession.txtPassword.PasswordChar = '*';
            Grid.SetRow(thisSession.txtPassword, 3);
            Grid.SetColumn(thisSession.txtPassword, 1);
            tempGridRowCol.Children.Add(thisSession.txtPassword);

            if (connectionNode != null)
            {
                thisSession.txtServerName.Text = connectionNode.Attributes.GetNamedItem("ServerName", connectionNode.OwnerDocument.BaseURI).Value;
                // Only the exact string "1" counts as true. Any other value, such as "true",
                // leaves the box unchecked.
                thisSession.ChkUseWindowsAuthentication.IsChecked = (connectionNode.Attributes.GetNamedItem("UsesWindowsAuthentication", connectionNode.OwnerDocument.BaseURI).Value == "1") ? true : false;
                // The same attribute is stored again as a plain flag on the session, alongside the
                // checkbox state, so both start out in agreement.
                thisSession.UseWindowsAuthentication = (connectionNode.Attributes.GetNamedItem("UsesWindowsAuthentication", connectionNode.OwnerDocument.BaseURI).Value == "1") ? true : false;
                // Username and password are stored encrypted in the session XML and are decrypted
                // with a fixed passphrase through DataTransfer.StringCipher.Decrypt. Both are
                // decrypted whatever the authentication setting.
                thisSession.txtUsername.Text = DataTransfer.StringCipher.Decrypt(connectionNode.Attributes.GetNamedItem("Username", connectionNode.OwnerDocument.BaseURI).Value, "<session-passphrase>");
                thisSession.txtPassword.Password = DataTransfer.StringCipher.Decrypt(connectionNode.Attributes.GetNamedItem("Password", connectionNode.OwnerDocument.BaseURI).Value, "<session-passphrase>");
            }

            // The button strip goes into row 4 (43 pixels) of the input column, split 0.6 to 0.4.
            // In a 350-pixel column, for example, the test button gets 210 pixels and the connect
            // button 140.
            Grid thisGridSavCon = new Grid();
            thisGridSavCon.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisGridSavCon.VerticalAlignment = VerticalAlignment.Center;

            ColumnDefinition saveCon1 = new ColumnDefinition();
            ColumnDefinition saveCon2 = new ColumnDefinition();

            saveCon1.Width = new GridLength(.6,GridUnitType.Star);
            saveCon2.Width = new GridLength(.4, GridUnitType.Star);

            thisGridSavCon.ColumnDefinitions.Add(saveCon1);
            thisGridSavCon.ColumnDefinitions.Add(saveCon2);

            // Attached Grid.Row and Grid.Column values can be set before or after the child is
            // added. The parent reads them during layout either way, so the mixed order used in
            // this method makes no difference.
            Grid.SetRow(thisGridSavCon, 4);
            Grid.SetColumn(thisGridSavCon, 1);

            Button thisTestConBtn = new Button();
            thisTestConBtn.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisTestConBtn.Height = 22;
            thisTestConBtn.Content = "Test Database Connection";
            thisTestConBtn.Margin = new Thickness(0, 0, 10, 0);

            // The test button and the Connect button each get their own handler. Neither button is
            // stored on the session, so the handlers must work from the sender or from
            // CurrentSession.
            thisTestConBtn.Click += new RoutedEventHandler(TestConnection_Click);

            Grid.SetRow(thisTestConBtn, 0);
            Grid.SetColumn(thisTestConBtn, 0);
            thisGridSavCon.Children.Add(thisTestConBtn);

            Button thisSaveConBtn = new Button();
            thisSaveConBtn.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisSaveConBtn.Height = 22;
            thisSaveConBtn.Content = "Connect";
            thisSaveConBtn.Margin = new Thickness(10, 0, 0, 0);
            thisSaveConBtn.Click += new RoutedEventHandler(Connect_Click);

            Grid.SetRow(thisSaveConBtn, 0);
            Grid.SetColumn(thisSaveConBtn, 1);
            thisGridSavCon.Children.Add(thisSaveConBtn);

            

            tempGridRowCol.Children.Add(thisGridSavCon);

            

            thisGrpBoxGrid.Children.Add(tempGridRowCol);
            Grid.SetRow(tempGridRowCol, 0);
            Grid.SetColumn(tempGridRowCol, 0);


            // The status panel sits in the right-hand 0.3 column. It has two fixed 110-pixel
            // columns for caption and result, plus a star column for the error cross icon.
            thisSession.ConnectionStatusGrid = new Grid();
            thisSession.ConnectionStatusGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisSession.ConnectionStatusGrid.VerticalAlignment = VerticalAlignment.Top;

            ColumnDefinition testCol1 = new ColumnDefinition();
            ColumnDefinition testCol2 = new ColumnDefinition();
            ColumnDefinition testCol3 = new ColumnDefinition();

           
            testCol1.Width = new GridLength(110, GridUnitType.Pixel);
            testCol2.Width = new GridLength(110, GridUnitType.Pixel);
            testCol3.Width = new GridLength(.5,GridUnitType.Star);

            thisSession.ConnectionStatusGrid.ColumnDefinitions.Add(testCol1);
            thisSession.ConnectionStatusGrid.ColumnDefinitions.Add(testCol2);
            thisSession.ConnectionStatusGrid.ColumnDefinitions.Add(testCol3);

            RowDefinition myRow1 = new RowDefinition();
            RowDefinition myRow2 = new RowDefinition();
            RowDefinition myRow3 = new RowDefinition();
            RowDefinition myRow4 = new RowDefinition();

            myRow1.Height = new GridLength(33,GridUnitType.Pixel);
            myRow2.Height = new GridLength(33, GridUnitType.Pixel);
            myRow3.Height = new GridLength(33, GridUnitType.Pixel);
            // Three 33-pixel rows hold status, test result and current action. The fourth row of
            // 50 pixels is left empty as spacing.
            myRow4.Height = new GridLength(50, GridUnitType.Pixel);

            thisSession.ConnectionStatusGrid.RowDefinitions.Add(myRow1);
            thisSession.ConnectionStatusGrid.RowDefinitions.Add(myRow2);
            thisSession.ConnectionStatusGrid.RowDefinitions.Add(myRow3);
            thisSession.ConnectionStatusGrid.RowDefinitions.Add(myRow4);

            thisSession.ConnectionStatusGrid.ShowGridLines = false;


            Label thisLA3 = new Label();
            thisLA3.Content = "Conection Status:";
            thisLA3.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisLA3, 0);
            Grid.SetColumn(thisLA3, 0);
            thisSession.ConnectionStatusGrid.Children.Add(thisLA3);

         
            thisSession.lblConnectionStatusResult = new Label();
            // The text starts as "Not Connected". The session keeps a reference to this label so
            // later code can update the result text.
            thisSession.lblConnectionStatusResult.Content = "Not Connected";
            thisSession.lblConnectionStatusResult.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisSession.lblConnectionStatusResult, 0);
            Grid.SetColumn(thisSession.lblConnectionStatusResult, 1);
            thisSession.ConnectionStatusGrid.Children.Add(thisSession.lblConnectionStatusResult);



            // The cross icon comes from the ErrorCrossTab resource dictionary. Names "checkMbCon"
            // and "checkMbRes" are reused in every status grid of this tab, so only the
            // TransferSession field holding each cross tells them apart.
            Style style15 = this.ErrorCrossTab["ErrorCrossButton"] as Style;
            thisSession.ConnectionStatusErrorCross = new ErrorCrossButton();
            thisSession.ConnectionStatusErrorCross.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.ConnectionStatusErrorCross.VerticalAlignment = VerticalAlignment.Center;
            thisSession.ConnectionStatusErrorCross.Style = style15;
            thisSession.ConnectionStatusErrorCross.Width = 15;
            thisSession.ConnectionStatusErrorCross.Height = 15;
            thisSession.ConnectionStatusErrorCross.IsEnabled = true;
            thisSession.ConnectionStatusErrorCross.Name = "checkMbCon";
            Grid.SetRow(thisSession.ConnectionStatusErrorCross, 0);
            Grid.SetColumn(thisSession.ConnectionStatusErrorCross, 2);
            thisSession.ConnectionStatusGrid.Children.Add(thisSession.ConnectionStatusErrorCross);

            Label thisLA4 = new Label();
            thisLA4.Content = "Conection Test:";
            thisLA4.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisLA4, 1);
            Grid.SetColumn(thisLA4, 0);
            thisSession.ConnectionStatusGrid.Children.Add(thisLA4);

            // This label is created here but added to the grid only after the cross icon. Because
            // the two sit in different columns, the order of Children does not change what is
            // drawn.
            thisSession.lblConnectionTestResult = new Label();
            thisSession.lblConnectionTestResult.Content = "Not Performed";
            thisSession.lblConnectionTestResult.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisSession.lblConnectionTestResult, 1);
            Grid.SetColumn(thisSession.lblConnectionTestResult, 1);

            Style style16 = this.ErrorCrossTab["ErrorCrossButton"] as Style;
            thisSession.ConnectionTestErrorCross = new ErrorCrossButton();
            thisSession.ConnectionTestErrorCross.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.ConnectionTestErrorCross.VerticalAlignment = VerticalAlignment.Center;
            thisSession.ConnectionTestErrorCross.Style = style16;
            thisSession.ConnectionTestErrorCross.Width = 15;
            thisSession.ConnectionTestErrorCross.Height = 15;
            thisSession.ConnectionTestErrorCross.IsEnabled = true;
            thisSession.ConnectionTestErrorCross.Name = "checkMbRes";
            Grid.SetRow(thisSession.ConnectionTestErrorCross, 1);
            Grid.SetColumn(thisSession.ConnectionTestErrorCross, 2);
            thisSession.ConnectionStatusGrid.Children.Add(thisSession.ConnectionTestErrorCross);

            thisSession.ConnectionStatusGrid.Children.Add(thisSession.lblConnectionTestResult);

            // The current-action label starts empty, and its image beside it has no Source yet.
            // Both occupy row 2 and show nothing until something assigns them.
            thisSession.lblDataBaseCurrentAction = new Label();
            thisSession.lblDataBaseCurrentAction.Content = "";
            thisSession.lblDataBaseCurrentAction.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisSession.lblDataBaseCurrentAction, 2);
            Grid.SetColumn(thisSession.lblDataBaseCurrentAction, 0);
            thisSession.ConnectionStatusGrid.Children.Add(thisSession.lblDataBaseCurrentAction);



            // A fixed 23 by 23 pixel image area sits left-aligned in the result column.
            thisSession.imgDataBaseCurrentAction = new Image();
            thisSession.imgDataBaseCurrentAction.Width = 23;
            thisSession.imgDataBaseCurrentAction.Height = 23;
            thisSession.imgDataBaseCurrentAction.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.ConnectionStatusGrid.Children.Add(thisSession.imgDataBaseCurrentAction);
            Grid.SetRow(thisSession.imgDataBaseCurrentAction, 2);
            Grid.SetColumn(thisSession.imgDataBaseCurrentAction, 1);
            


            // Form on the left and status panel on the right are combined in the two-column box
            // grid, then the box is placed in the shared cell of gridMain.
            thisGrpBoxGrid.Children.Add(thisSession.ConnectionStatusGrid);
            Grid.SetRow(thisSession.ConnectionStatusGrid, 0);
            Grid.SetColumn(thisSession.ConnectionStatusGrid, 1);

            thisGrpBox.Content = thisGrpBoxGrid;
            Grid.SetRow(thisGrpBox, 0);
            Grid.SetColumn(thisGrpBox,0);
            gridMain.Children.Add(thisGrpBox);

            #endregion DataBaseConnection

            #region FileConnection

            // The file connection box copies the database box layout. Its 8-pixel top margin here
            // is replaced further down once the box is positioned.
            GroupBox thisGrpBoxCon = new GroupBox();
            thisGrpBoxCon.Header = "File Connection for " + thisLeftLabel.Content;
            thisGrpBoxCon.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisGrpBoxCon.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            thisGrpBoxCon.VerticalAlignment = VerticalAlignment.Top;
            thisGrpBoxCon.Margin = new Thickness(10, 8, 10, 0);

            Grid thisGrpBoxGridCon = new Grid();
            thisGrpBoxGridCon.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisGrpBoxGridCon.VerticalAlignment = VerticalAlignment.Top;

            ColumnDefinition thisColCon1 = new ColumnDefinition();
            ColumnDefinition thisColCon2 = new ColumnDefinition();

            thisColCon1.Width = new GridLength(.7, GridUnitType.Star);
            thisColCon2.Width = new GridLength(.3, GridUnitType.Star);
            thisColCon1.MinWidth = 400;

            thisGrpBoxGridCon.ColumnDefinitions.Add(thisColCon1);
            thisGrpBoxGridCon.ColumnDefinitions.Add(thisColCon2);

            Grid tempGridRowColCon = new Grid();
            tempGridRowColCon.HorizontalAlignment = HorizontalAlignment.Stretch;
            tempGridRowColCon.VerticalAlignment = VerticalAlignment.Top;

            ColumnDefinition tempColConC1 = new ColumnDefinition();
            ColumnDefinition tempColConC2 = new ColumnDefinition();

            tempColConC1.Width = new GridLength(120,GridUnitType.Pixel);
            tempColConC2.Width = new GridLength(.5, GridUnitType.Star);
            tempColConC2.MaxWidth = 350;
            tempColConC2.MinWidth = 280;

            tempGridRowColCon.ColumnDefinitions.Add(tempColConC1);
            tempGridRowColCon.ColumnDefinitions.Add(tempColConC2);

            RowDefinition tempRowCon1 = new RowDefinition();
            RowDefinition tempRowCon2 = new RowDefinition();
            RowDefinition tempRowCon3 = new RowDefinition();
            RowDefinition tempRowCon4 = new RowDefinition();
            RowDefinition tempRowCon5 = new RowDefinition();

            tempRowCon1.Height = new GridLength(33, GridUnitType.Pixel);
            // The second row is 70 pixels, not 33, so it can hold the 50-pixel drag-and-drop area
            // with some spacing.
            tempRowCon2.Height = new GridLength(70, GridUnitType.Pixel);
            tempRowCon3.Height = new GridLength(33, GridUnitType.Pixel);
            tempRowCon4.Height = new GridLength(33, GridUnitType.Pixel);
            tempRowCon5.Height = new GridLength(43, GridUnitType.Pixel);

            tempGridRowColCon.RowDefinitions.Add(tempRowCon1);
            tempGridRowColCon.RowDefinitions.Add(tempRowCon2);
            tempGridRowColCon.RowDefinitions.Add(tempRowCon3);
            tempGridRowColCon.RowDefinitions.Add(tempRowCon4);
            tempGridRowColCon.RowDefinitions.Add(tempRowCon5);
            
            tempGridRowColCon.ShowGridLines = false;

            Label fileConLA = new Label();
            fileConLA.Content = "Select File:";
            Grid.SetRow(fileConLA, 0);
            Grid.SetColumn(fileConLA, 0);
            tempGridRowColCon.Children.Add(fileConLA);

            // The file path box is sized like the server name field: stretched, capped at 350
            // pixels, with a 10-pixel right gap.
            thisSession.txtFilePath = new TextBox();
            thisSession.txtFilePath.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisSession.txtFilePath.Height = 22;
            thisSession.txtFilePath.Margin = new Thickness(0, 0, 10, 0);
            thisSession.txtFilePath.MaxWidth = 350;
            Grid.SetRow(thisSession.txtFilePath, 0);
            Grid.SetColumn(thisSession.txtFilePath, 1);
            tempGridRowColCon.Children.Add(thisSession.txtFilePath);

            thisSession.DragDropGrid = new Grid();
            thisSession.DragDropGrid.Width = 315;
            thisSession.DragDropGrid.Height = 50;
            // The drop area's background is an image loaded from the application's packed
            // resources through a pack URI. Stretch.Fill scales it to exactly 315 by 50 pixels,
            // whatever its aspect ratio.
            ImageBrush imgBgDragDrop = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/Resources/dragdrop.gif")));
            imgBgDragDrop.Stretch = Stretch.Fill;
            thisSession.DragDropGrid.Background = imgBgDragDrop;
            // WPF raises Drop on an element only when AllowDrop is true, so the handler below
            // depends on this line.
            thisSession.DragDropGrid.AllowDrop = true;
            thisSession.DragDropGrid.Drop += new DragEventHandler(DragDropGrid_Drop);
            Grid.SetRow(thisSession.DragDropGrid, 1);
            Grid.SetColumn(thisSession.DragDropGrid, 1);
            tempGridRowColCon.Children.Add(thisSession.DragDropGrid);

            Label fileConLA2 = new Label();
            fileConLA2.Content = "Drag and Drop Above Or Select File From Location:";
            Grid.SetRow(fileConLA2, 2);
            Grid.SetColumn(fileConLA2, 1);
            tempGridRowColCon.Children.Add(fileConLA2);


            // The directory-picker button is a fixed 170 pixels wide and left-aligned, in row 3
            // below the hint label.
            Button selectFileBtn = new Button();
            selectFileBtn.HorizontalAlignment = HorizontalAlignment.Left;
            selectFileBtn.Width = 170;
            selectFileBtn.Height = 22;
            selectFileBtn.Content = "Select File From Directory";
            selectFileBtn.Margin = new Thickness(0, 0, 10, 0);
            selectFileBtn.Click += new RoutedEventHandler(selectFile_Click);
            Grid.SetRow(selectFileBtn, 3);
            Grid.SetColumn(selectFileBtn, 1);
            tempGridRowColCon.Children.Add(selectFileBtn);

            Grid thisGridFileCon = new Grid();
            thisGridFileCon.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisGridFileCon.VerticalAlignment = VerticalAlignment.Center;

            ColumnDefinition saveFileCon1 = new ColumnDefinition();
            ColumnDefinition saveFileCon2 = new ColumnDefinition();

            saveFileCon1.Width = new GridLength(.6, GridUnitType.Star);
            saveFileCon2.Width = new GridLength(.4, GridUnitType.Star);

            thisGridFileCon.ColumnDefinitions.Add(saveFileCon1);
            thisGridFileCon.ColumnDefinitions.Add(saveFileCon2);

            // This strip is placed like the database one: row 4 of the input column, split 0.6 to
            // 0.4 between test and connect.
            Grid.SetRow(thisGridFileCon, 4);
            Grid.SetColumn(thisGridFileCon, 1);

            Button thisTestFileConBtn = new Button();
            thisTestFileConBtn.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisTestFileConBtn.Height = 22;
            thisTestFileConBtn.Content = "Test File Connection";
            thisTestFileConBtn.Margin = new Thickness(0, 0, 10, 0);

            thisTestFileConBtn.Click += new RoutedEventHandler(TestFileConnection_Click);

            Grid.SetRow(thisTestFileConBtn, 0);
            Grid.SetColumn(thisTestFileConBtn, 0);
            thisGridFileCon.Children.Add(thisTestFileConBtn);

            Button thisSaveFileConBtn = new Button();
            thisSaveFileConBtn.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisSaveFileConBtn.Height = 22;
            thisSaveFileConBtn.Content = "Connect";
            thisSaveFileConBtn.Margin = new Thickness(10, 0, 0, 0);
            thisSaveFileConBtn.Click += new RoutedEventHandler(FileConnect_Click);

            

            Grid.SetRow(thisSaveFileConBtn, 0);
            Grid.SetColumn(thisSaveFileConBtn, 1);
            thisGridFileCon.Children.Add(thisSaveFileConBtn);

            tempGridRowColCon.Children.Add(thisGridFileCon);



            thisGrpBoxGridCon.Children.Add(tempGridRowColCon);
            Grid.SetRow(tempGridRowColCon, 0);
            Grid.SetColumn(tempGridRowColCon, 0);

            if (fileConnectionNode != null)
            {
                // The saved file path is only shown in the text box here. The same attribute is
                // read again at the end of the method to actually load the file.
                thisSession.txtFilePath.Text = fileConnectionNode.Attributes.GetNamedItem("File", fileConnectionNode.OwnerDocument.BaseURI).Value;


            }


            // The file status panel repeats the database status layout, with columns of 110, 110
            // and star and rows of 33, 33, 33 and 43 pixels.
            thisSession.FileConnectionStatusGrid = new Grid();
            thisSession.FileConnectionStatusGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisSession.FileConnectionStatusGrid.VerticalAlignment = VerticalAlignment.Top;

            ColumnDefinition test6Col1 = new ColumnDefinition();
            ColumnDefinition test6Col2 = new ColumnDefinition();
            ColumnDefinition test6Col3 = new ColumnDefinition();

            test6Col1.Width = new GridLength(110, GridUnitType.Pixel);
            test6Col2.Width = new GridLength(110, GridUnitType.Pixel);
            test6Col3.Width = new GridLength(.5, GridUnitType.Star);

            thisSession.FileConnectionStatusGrid.ColumnDefinitions.Add(test6Col1);
            thisSession.FileConnectionStatusGrid.ColumnDefinitions.Add(test6Col2);
            thisSession.FileConnectionStatusGrid.ColumnDefinitions.Add(test6Col3);

            RowDefinition myRow6_0 = new RowDefinition();
            RowDefinition myRow6_1 = new RowDefinition();
            RowDefinition myRow6_2 = new RowDefinition();
            RowDefinition myRow6_3 = new RowDefinition();

            myRow6_0.Height = new GridLength(33, GridUnitType.Pixel);
            myRow6_1.Height = new GridLength(33, GridUnitType.Pixel);
            myRow6_2.Height = new GridLength(33, GridUnitType.Pixel);
            myRow6_3.Height = new GridLength(43, GridUnitType.Pixel);


            thisSession.FileConnectionStatusGrid.RowDefinitions.Add(myRow6_0);
            thisSession.FileConnectionStatusGrid.RowDefinitions.Add(myRow6_1);
            thisSession.FileConnectionStatusGrid.RowDefinitions.Add(myRow6_2);
            thisSession.FileConnectionStatusGrid.RowDefinitions.Add(myRow6_3);

            thisSession.FileConnectionStatusGrid.ShowGridLines = false;


            Label thisLA6_0 = new Label();
            thisLA6_0.Content = "Conection Status:";
            thisLA6_0.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisLA6_0, 0);
            Grid.SetColumn(thisLA6_0, 0);
            thisSession.FileConnectionStatusGrid.Children.Add(thisLA6_0);


            // The file connection result starts as "Not Connected", separate from the database
            // status label.
            thisSession.lblFileConnectionResult = new Label();
            thisSession.lblFileConnectionResult.Content = "Not Connected";
            thisSession.lblFileConnectionResult.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisSession.lblFileConnectionResult, 0);
            Grid.SetColumn(thisSession.lblFileConnectionResult, 1);
            thisSession.FileConnectionStatusGrid.Children.Add(thisSession.lblFileConnectionResult);

           

            Style style6_0 = this.ErrorCrossTab["ErrorCrossButton"] as Style;
            thisSession.FileConnectionStatusErrorCross = new ErrorCrossButton();
            thisSession.FileConnectionStatusErrorCross.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.FileConnectionStatusErrorCross.VerticalAlignment = VerticalAlignment.Center;
            thisSession.FileConnectionStatusErrorCross.Style = style6_0;
            thisSession.FileConnectionStatusErrorCross.Width = 15;
            thisSession.FileConnectionStatusErrorCross.Height = 15;
            thisSession.FileConnectionStatusErrorCross.IsEnabled = true;
            thisSession.FileConnectionStatusErrorCross.Name = "checkMbCon";
            Grid.SetRow(thisSession.FileConnectionStatusErrorCross, 0);
            Grid.SetColumn(thisSession.FileConnectionStatusErrorCross, 2);
            thisSession.FileConnectionStatusGrid.Children.Add(thisSession.FileConnectionStatusErrorCross);

            Label thisLA6_1 = new Label();
            thisLA6_1.Content = "Conection Test:";
            thisLA6_1.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisLA6_1, 1);
            Grid.SetColumn(thisLA6_1, 0);
            thisSession.FileConnectionStatusGrid.Children.Add(thisLA6_1);

            thisSession.lblFileConnectionTestResult = new Label();
            thisSession.lblFileConnectionTestResult.Content = "Not Performed";
            thisSession.lblFileConnectionTestResult.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisSession.lblFileConnectionTestResult, 1);
            Grid.SetColumn(thisSession.lblFileConnectionTestResult, 1);

            Style style6_1 = this.ErrorCrossTab["ErrorCrossButton"] as Style;
            thisSession.FileConnectionTestErrorCross = new ErrorCrossButton();
            thisSession.FileConnectionTestErrorCross.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.FileConnectionTestErrorCross.VerticalAlignment = VerticalAlignment.Center;
            // This cross is given style16, the same Style instance the database test cross uses.
            // That works because one Style can be shared by many elements.
            thisSession.FileConnectionTestErrorCross.Style = style16;
            thisSession.FileConnectionTestErrorCross.Width = 15;
            thisSession.FileConnectionTestErrorCross.Height = 15;
            thisSession.FileConnectionTestErrorCross.IsEnabled = true;
            thisSession.FileConnectionTestErrorCross.Name = "checkMbRes";
            Grid.SetRow(thisSession.FileConnectionTestErrorCross, 1);
            Grid.SetColumn(thisSession.FileConnectionTestErrorCross, 2);
            thisSession.FileConnectionStatusGrid.Children.Add(thisSession.FileConnectionTestErrorCross);

            thisSession.FileConnectionStatusGrid.Children.Add(thisSession.lblFileConnectionTestResult);

            // As in the database panel, an empty action label and an image without a source are
            // reserved in row 2.
            thisSession.lblFileCurrentAction = new Label();
            thisSession.lblFileCurrentAction.Content = "";
            thisSession.lblFileCurrentAction.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisSession.lblFileCurrentAction, 2);
            Grid.SetColumn(thisSession.lblFileCurrentAction, 0);
            thisSession.FileConnectionStatusGrid.Children.Add(thisSession.lblFileCurrentAction);



            thisSession.imgFileCurrentAction = new Image();
            thisSession.imgFileCurrentAction.Width = 23;
            thisSession.imgFileCurrentAction.Height = 23;
            thisSession.imgFileCurrentAction.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.FileConnectionStatusGrid.Children.Add(thisSession.imgFileCurrentAction);
            Grid.SetRow(thisSession.imgFileCurrentAction, 2);
            Grid.SetColumn(thisSession.imgFileCurrentAction, 1);



            thisGrpBoxGridCon.Children.Add(thisSession.FileConnectionStatusGrid);
            Grid.SetRow(thisSession.FileConnectionStatusGrid, 0);
            Grid.SetColumn(thisSession.FileConnectionStatusGrid, 1);


            thisGrpBoxCon.Content = thisGrpBoxGridCon;
            Grid.SetRow(thisGrpBoxCon, 0);
            Grid.SetColumn(thisGrpBoxCon, 0);
            gridMain.Children.Add(thisGrpBoxCon);
            // This overrides the 8-pixel margin set when the box was created. The database box
            // holds 175 pixels of rows from an 8-pixel offset, so starting this box at 220 leaves
            // room for that box's header and padding.
            thisGrpBoxCon.Margin = new Thickness(10, 220, 10, 10);

            #endregion FileConnection

            #region Transfer Session
            // The transfer settings box again starts with an 8-pixel margin, which is replaced by
            // its final offset further down.
            GroupBox thisGrpBox0_0 = new GroupBox();
            thisGrpBox0_0.Header = "File to Database Table for " + thisLeftLabel.Content;
            thisGrpBox0_0.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisGrpBox0_0.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            thisGrpBox0_0.VerticalAlignment = VerticalAlignment.Top;
            thisGrpBox0_0.Margin = new Thickness(10, 8, 10, 0);

            Grid thisGrpBoxGrid0_0 = new Grid();
            thisGrpBoxGrid0_0.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisGrpBoxGrid0_0.VerticalAlignment = VerticalAlignment.Top;

            ColumnDefinition thisCol0_0 = new ColumnDefinition();
            ColumnDefinition thisCol0_1 = new ColumnDefinition();

            thisCol0_0.Width = new GridLength(.7, GridUnitType.Star);
            thisCol0_1.Width = new GridLength(.3, GridUnitType.Star);
            thisCol0_0.MinWidth = 400;

            thisGrpBoxGrid0_0.ColumnDefinitions.Add(thisCol0_0);
            thisGrpBoxGrid0_0.ColumnDefinitions.Add(thisCol0_1);

            Grid tempGridRowCol0_0 = new Grid();
            tempGridRowCol0_0.HorizontalAlignment = HorizontalAlignment.Stretch;
            tempGridRowCol0_0.VerticalAlignment = VerticalAlignment.Top;

            ColumnDefinition tempCol0_0 = new ColumnDefinition();
            ColumnDefinition tempCol0_1 = new ColumnDefinition();

            tempCol0_0.Width = new GridLength(120, GridUnitType.Pixel);
            tempCol0_1.Width = new GridLength(.5, GridUnitType.Star);
            tempCol0_1.MaxWidth = 350;
            tempCol0_1.MinWidth = 280;

            tempGridRowCol0_0.ColumnDefinitions.Add(tempCol0_0);
            tempGridRowCol0_0.ColumnDefinitions.Add(tempCol0_1);

            RowDefinition tempRow0_1 = new RowDefinition();
            RowDefinition tempRow0_2 = new RowDefinition();
            RowDefinition tempRow0_3 = new RowDefinition();
            RowDefinition tempRow0_4 = new RowDefinition();
            RowDefinition tempRow0_5 = new RowDefinition();
            RowDefinition tempRow0_6 = new RowDefinition();
            RowDefinition tempRow0_7 = new RowDefinition();

            tempRow0_1.Height = new GridLength(33, GridUnitType.Pixel);
            tempRow0_2.Height = new GridLength(33, GridUnitType.Pixel);
            // The seven rows hold, in order: database (33), schema.table (33), text-file options
            // (63), column naming (80), max length (33), thread count (33) and the buttons (63).
            // Together they take 338 pixels.
            tempRow0_3.Height = new GridLength(63, GridUnitType.Pixel);
            tempRow0_4.Height = new GridLength(80, GridUnitType.Pixel);
            tempRow0_5.Height = new GridLength(33, GridUnitType.Pixel);
            tempRow0_6.Height = new GridLength(33, GridUnitType.Pixel);
            tempRow0_7.Height = new GridLength(63, GridUnitType.Pixel);

            tempGridRowCol0_0.RowDefinitions.Add(tempRow0_1);
            tempGridRowCol0_0.RowDefinitions.Add(tempRow0_2);
            tempGridRowCol0_0.RowDefinitions.Add(tempRow0_3);
            tempGridRowCol0_0.RowDefinitions.Add(tempRow0_4);
            tempGridRowCol0_0.RowDefinitions.Add(tempRow0_5);
            tempGridRowCol0_0.RowDefinitions.Add(tempRow0_6);
            tempGridRowCol0_0.RowDefinitions.Add(tempRow0_7);
            tempGridRowCol0_0.ShowGridLines = false;

            Label thisLA0_0 = new Label();
            thisLA0_0.Content = "Select Database:";
            Grid.SetRow(thisLA0_0, 0);
            Grid.SetColumn(thisLA0_0, 0);
            tempGridRowCol0_0.Children.Add(thisLA0_0);

            thisSession.CmbDataBasesAvail = new ComboBox();
            thisSession.CmbDataBasesAvail.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisSession.CmbDataBasesAvail.Height = 22;
            thisSession.CmbDataBasesAvail.Margin = new Thickness(0, 0, 10, 0);
            thisSession.CmbDataBasesAvail.MaxWidth = 350;
            // The combo is editable, so a name can be typed or loaded from XML even if it matches
            // no list item. Items need properties named Text and Value, because those paths pick
            // the displayed and selected values.
            thisSession.CmbDataBasesAvail.IsEditable = true;
            thisSession.CmbDataBasesAvail.DisplayMemberPath = "Text";
            thisSession.CmbDataBasesAvail.SelectedValuePath = "Value";
            
            // The three handlers are Preview (tunnelling) events. They run before the combo's own
            // key, focus and mouse handling.
            thisSession.CmbDataBasesAvail.PreviewKeyDown += new KeyEventHandler(CmbDataBasesAvail_PreviewKeyDown);
            thisSession.CmbDataBasesAvail.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(CmbDataBasesAvail_PreviewLostKeyboardFocus);
            thisSession.CmbDataBasesAvail.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(CmbDataBasesAvail_PreviewMouseLeftButtonDown);

            Grid.SetRow(thisSession.CmbDataBasesAvail, 0);
            Grid.SetColumn(thisSession.CmbDataBasesAvail, 1);
            tempGridRowCol0_0.Children.Add(thisSession.CmbDataBasesAvail);

            Label thisLA0_1 = new Label();
            thisLA0_1.Content = "Schema.Table:";
            Grid.SetRow(thisLA0_1, 1);
            Grid.SetColumn(thisLA0_1, 0);
            tempGridRowCol0_0.Children.Add(thisLA0_1);


            // A small two-column grid puts the schema.table box and the recreate checkbox side by
            // side, in equal halves of one 33-pixel row.
            Grid thisTableSchemaGridMini = new Grid();
            thisTableSchemaGridMini.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisTableSchemaGridMini.VerticalAlignment = VerticalAlignment.Center;

            ColumnDefinition miniCol0_0 = new ColumnDefinition();
            ColumnDefinition miniCol0_1 = new ColumnDefinition();
            miniCol0_0.Width = new GridLength(.5, GridUnitType.Star);
            miniCol0_1.Width = new GridLength(.5, GridUnitType.Star);

            thisTableSchemaGridMini.ColumnDefinitions.Add(miniCol0_0);
            thisTableSchemaGridMini.ColumnDefinitions.Add(miniCol0_1);

            RowDefinition miniRow0_0 = new RowDefinition();
            miniRow0_0.Height =new GridLength (33,GridUnitType.Pixel);
            thisTableSchemaGridMini.RowDefinitions.Add(miniRow0_0);
            Grid.SetRow(thisTableSchemaGridMini, 1);
            Grid.SetColumn(thisTableSchemaGridMini, 1);


            thisSession.txtSchemaTableName = new TextBox();
            thisSession.txtSchemaTableName.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.txtSchemaTableName.VerticalAlignment = VerticalAlignment.Center;
            thisSession.txtSchemaTableName.Width = 140;
            thisSession.txtSchemaTableName.Height = 22;
            // New sessions default to the table name "DataFromFile", which transfer prefill may
            // replace.
            thisSession.txtSchemaTableName.Text = "DataFromFile";
            
            Grid.SetRow(thisSession.txtSchemaTableName, 0);
            Grid.SetColumn(thisSession.txtSchemaTableName, 0);
            thisTableSchemaGridMini.Children.Add(thisSession.txtSchemaTableName);

            thisSession.RecreateTableIfExists = new CheckBox();
            thisSession.RecreateTableIfExists.VerticalAlignment = VerticalAlignment.Center;
            // The checkbox label is a TextBlock built from inlines, not a plain string. The other
            // option checkboxes in this box use the same approach.
            TextBlock tempCMBTB = new TextBlock();
            tempCMBTB.Inlines.Add("Recreate if already exists");
            thisSession.RecreateTableIfExists.Content = tempCMBTB;
            // Recreate defaults to checked.
            thisSession.RecreateTableIfExists.IsChecked = true;
            Grid.SetRow(thisSession.RecreateTableIfExists, 0);
            Grid.SetColumn(thisSession.RecreateTableIfExists, 1);
            thisTableSchemaGridMini.Children.Add(thisSession.RecreateTableIfExists);

            tempGridRowCol0_0.Children.Add(thisTableSchemaGridMini);


            Label thisLA0_2 = new Label();
            // The embedded newline splits the caption over two lines, which is why the 63-pixel
            // row was chosen.
            thisLA0_2.Content = "Additional settings\nfor (.txt,.csv) files:";
            thisLA0_2.Margin = new Thickness(0, 10, 0, 0);
            Grid.SetRow(thisLA0_2, 2);
            Grid.SetColumn(thisLA0_2, 0);
            tempGridRowCol0_0.Children.Add(thisLA0_2);

            // The text-file options row is split into two equal halves: the quotes checkbox on the
            // left and the delimiter caption with its box on the right.
            Grid thisGridMini2 = new Grid();
            thisGridMini2.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisGridMini2.VerticalAlignment = VerticalAlignment.Center;

            ColumnDefinition miniCol2_0 = new ColumnDefinition();
            ColumnDefinition miniCol2_1 = new ColumnDefinition();
            miniCol2_0.Width = new GridLength(.5, GridUnitType.Star);
            miniCol2_1.Width = new GridLength(.5, GridUnitType.Star);

            thisGridMini2.ColumnDefinitions.Add(miniCol2_0);
            thisGridMini2.ColumnDefinitions.Add(miniCol2_1);

            RowDefinition miniRow2_0 = new RowDefinition();
            miniRow2_0.Height = new GridLength(63, GridUnitType.Pixel);
            thisGridMini2.RowDefinitions.Add(miniRow2_0);
            Grid.SetRow(thisGridMini2, 2);
            Grid.SetColumn(thisGridMini2, 1);

            Grid thisGridMiniRowColCol = new Grid();
            thisGridMiniRowColCol.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisGridMiniRowColCol.VerticalAlignment = VerticalAlignment.Center;

            ColumnDefinition thisMiniRowColCol0_0 = new ColumnDefinition();
            thisMiniRowColCol0_0.Width = new GridLength(1, GridUnitType.Star);

           

            thisGridMiniRowColCol.ColumnDefinitions.Add(thisMiniRowColCol0_0);

            RowDefinition thisMiniRowColRow0_0 = new RowDefinition();
            thisMiniRowColRow0_0.Height = new GridLength(63, GridUnitType.Pixel);
            thisGridMiniRowColCol.RowDefinitions.Add(thisMiniRowColRow0_0);
            Grid.SetRow(thisGridMiniRowColCol, 0);
            Grid.SetColumn(thisGridMiniRowColCol, 0);

            thisSession.thisHasFieldsEnclosedInQuotes = new CheckBox();
            thisSession.thisHasFieldsEnclosedInQuotes.VerticalAlignment = VerticalAlignment.Center;
            TextBlock tempCMBTB2 = new TextBlock();
            tempCMBTB2.Inlines.Add("Has Fields Enclosed\n in Quotes");
            thisSession.thisHasFieldsEnclosedInQuotes.Content = tempCMBTB2;
            // Fields enclosed in quotes is on by default.
            thisSession.thisHasFieldsEnclosedInQuotes.IsChecked = true;
            Grid.SetRow(thisSession.thisHasFieldsEnclosedInQuotes, 0);
            Grid.SetColumn(thisSession.thisHasFieldsEnclosedInQuotes, 0);
            thisGridMiniRowColCol.Children.Add(thisSession.thisHasFieldsEnclosedInQuotes);

            thisGridMini2.Children.Add(thisGridMiniRowColCol);
            
            Grid thisGridMiniRowColCol2 = new Grid();
            thisGridMiniRowColCol2.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisGridMiniRowColCol2.VerticalAlignment = VerticalAlignment.Center;

            ColumnDefinition thisMiniRowColCol2_0 = new ColumnDefinition();
            ColumnDefinition thisMiniRowColCol2_1 = new ColumnDefinition();
            // Inside the right half, the delimiter caption gets 0.6 and the 40-pixel input box
            // sits in the remaining 0.4.
            thisMiniRowColCol2_0.Width = new GridLength(.6, GridUnitType.Star);
            thisMiniRowColCol2_1.Width = new GridLength(.4, GridUnitType.Star);

            thisGridMiniRowColCol2.ColumnDefinitions.Add(thisMiniRowColCol2_0);
            thisGridMiniRowColCol2.ColumnDefinitions.Add(thisMiniRowColCol2_1);

            RowDefinition thisMiniRowColRow2_0 = new RowDefinition();
            thisMiniRowColRow2_0.Height = new GridLength(63, GridUnitType.Pixel);
            thisGridMiniRowColCol2.RowDefinitions.Add(thisMiniRowColRow2_0);
            Grid.SetRow(thisGridMiniRowColCol2, 0);
            Grid.SetColumn(thisGridMiniRowColCol2, 1);

            Label delimiterLbl = new Label();
            delimiterLbl.VerticalAlignment = VerticalAlignment.Center;
            delimiterLbl.Content = "Delimiter\n (If Applicable):";
            Grid.SetRow(delimiterLbl, 0);
            Grid.SetColumn(delimiterLbl, 0);
            thisGridMiniRowColCol2.Children.Add(delimiterLbl);

            thisSession.txtDelimiter = new TextBox();
            thisSession.txtDelimiter.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.txtDelimiter.Width = 40;
            thisSession.txtDelimiter.Height = 22;
            // The delimiter defaults to a comma. The value is kept as raw text, so multi-character
            // input is not rejected here.
            thisSession.txtDelimiter.Text = ",";
            thisSession.txtDelimiter.Margin = new Thickness(0, 0, 10, 0);
            Grid.SetRow(thisSession.txtDelimiter, 0);
            Grid.SetColumn(thisSession.txtDelimiter, 1);
            thisGridMiniRowColCol2.Children.Add(thisSession.txtDelimiter);
            

            thisGridMini2.Children.Add(thisGridMiniRowColCol2);


            tempGridRowCol0_0.Children.Add(thisGridMini2);


            Label thisLA0_3 = new Label();
            thisLA0_3.Content = "Column Names:";
            Grid.SetRow(thisLA0_3, 3);
            Grid.SetColumn(thisLA0_3, 0);
            tempGridRowCol0_0.Children.Add(thisLA0_3);

            // The column-naming area is a 2 by 2 grid of 33-pixel rows (66 pixels) inside the
            // 80-pixel row. The left column holds the prefix option and prefix text, the right
            // column the file-header option and the preview button.
            Grid thisGridMini3 = new Grid();
            thisGridMini3.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisGridMini3.VerticalAlignment = VerticalAlignment.Center;

            ColumnDefinition miniCol3_0 = new ColumnDefinition();
            ColumnDefinition miniCol3_1 = new ColumnDefinition();
            miniCol3_0.Width = new GridLength(.5, GridUnitType.Star);
            miniCol3_1.Width = new GridLength(.5, GridUnitType.Star);

            thisGridMini3.ColumnDefinitions.Add(miniCol3_0);
            thisGridMini3.ColumnDefinitions.Add(miniCol3_1);

            RowDefinition miniRow3_0 = new RowDefinition();
            RowDefinition miniRow3_1 = new RowDefinition();
            miniRow3_0.Height = new GridLength(33, GridUnitType.Pixel);
            miniRow3_1.Height = new GridLength(33, GridUnitType.Pixel);
            thisGridMini3.RowDefinitions.Add(miniRow3_0);
            thisGridMini3.RowDefinitions.Add(miniRow3_1);
            Grid.SetRow(thisGridMini3, 3);
            Grid.SetColumn(thisGridMini3, 1);

            thisSession.ChkUsePrefixAsColumnNames = new CheckBox();
            // Both naming checkboxes share one Click handler, and their Name values are the only
            // property set here that differs between them. Click, unlike Checked, is not raised
            // when IsChecked is assigned in code, so the XML prefill below bypasses that handler.
            thisSession.ChkUsePrefixAsColumnNames.Click += new RoutedEventHandler(MutuallyExclusiveHeaderOption_Click);
            thisSession.ChkUsePrefixAsColumnNames.Name = "ChkUsePrefixAsColumnNames";
            // The prefix option starts checked and the file-header option starts unchecked.
            thisSession.ChkUsePrefixAsColumnNames.IsChecked = true;
            TextBlock usePrefTBM = new TextBlock();
            usePrefTBM.Inlines.Add("Use Prefix Below\n");
            usePrefTBM.Inlines.Add("with Enum 0 - N");
            thisSession.ChkUsePrefixAsColumnNames.Content = usePrefTBM;
            Grid.SetRow(thisSession.ChkUsePrefixAsColumnNames, 0);
            Grid.SetColumn(thisSession.ChkUsePrefixAsColumnNames, 0);
            thisGridMini3.Children.Add(thisSession.ChkUsePrefixAsColumnNames);

            thisSession.txtColumnPrefix = new TextBox();
            thisSession.txtColumnPrefix.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.txtColumnPrefix.Width = 140;
            thisSession.txtColumnPrefix.Height = 22;
            // The default prefix text is "Column".
            thisSession.txtColumnPrefix.Text = "Column";
            Grid.SetRow(thisSession.txtColumnPrefix, 1);
            Grid.SetColumn(thisSession.txtColumnPrefix, 0);
            thisGridMini3.Children.Add(thisSession.txtColumnPrefix);

            TextBlock useFileHeaderAsColumnTb = new TextBlock();
            useFileHeaderAsColumnTb.Inlines.Add("Use File Headers\n");
            useFileHeaderAsColumnTb.Inlines.Add("as Columns");

            thisSession.ChkUseFileHeaderAsColumnNames = new CheckBox();
            thisSession.ChkUseFileHeaderAsColumnNames.Content = useFileHeaderAsColumnTb;
            thisSession.ChkUseFileHeaderAsColumnNames.Click += new RoutedEventHandler(MutuallyExclusiveHeaderOption_Click);
            thisSession.ChkUseFileHeaderAsColumnNames.Name = "ChkUseFileHeaderAsColumnNames";
            Grid.SetRow(thisSession.ChkUseFileHeaderAsColumnNames, 0);
            Grid.SetColumn(thisSession.ChkUseFileHeaderAsColumnNames, 1);
            thisGridMini3.Children.Add(thisSession.ChkUseFileHeaderAsColumnNames);


            
            Button btnPreviewColumns = new Button();
            btnPreviewColumns.HorizontalAlignment = HorizontalAlignment.Stretch;
            btnPreviewColumns.Height = 22;
            btnPreviewColumns.Content = "Preview Header Columns";
            btnPreviewColumns.Margin = new Thickness(0, 0, 10, 0);
            // Preview Header Columns has its own handler, separate from the Preview File button
            // further down.
            btnPreviewColumns.Click += new RoutedEventHandler(btnPreviewColumn_Click);
            Grid.SetRow(btnPreviewColumns, 1);
            Grid.SetColumn(btnPreviewColumns, 1);
            thisGridMini3.Children.Add(btnPreviewColumns);

            tempGridRowCol0_0.Children.Add(thisGridMini3);


            Label thisLA0_4 = new Label();
            thisLA0_4.Content = "Column Max Length:";
            Grid.SetRow(thisLA0_4, 4);
            Grid.SetColumn(thisLA0_4, 0);
            tempGridRowCol0_0.Children.Add(thisLA0_4);

            thisSession.txtTableColumnWidth = new TextBox();
            thisSession.txtTableColumnWidth.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.txtTableColumnWidth.Width = 40;
            thisSession.txtTableColumnWidth.Height = 22;
            // Column max length defaults to "250". Like the thread count below, it is held as text
            // and not parsed in this method.
            thisSession.txtTableColumnWidth.Text = "250";
            thisSession.txtTableColumnWidth.Margin = new Thickness(0, 0, 10, 0);
            Grid.SetRow(thisSession.txtTableColumnWidth, 4);
            Grid.SetColumn(thisSession.txtTableColumnWidth, 1);
            tempGridRowCol0_0.Children.Add(thisSession.txtTableColumnWidth);

            Label thisLA0_5 = new Label();
            thisLA0_5.Content = "Max Run Threads:";
            Grid.SetRow(thisLA0_5, 5);
            Grid.SetColumn(thisLA0_5, 0);
            tempGridRowCol0_0.Children.Add(thisLA0_5);

            thisSession.txtMaxSimConnections = new TextBox();
            thisSession.txtMaxSimConnections.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.txtMaxSimConnections.Width = 40;
            thisSession.txtMaxSimConnections.Height = 22;
            // Max run threads defaults to "50", shown in a 40-pixel box.
            thisSession.txtMaxSimConnections.Text = "50";
            Grid.SetRow(thisSession.txtMaxSimConnections, 5);
            Grid.SetColumn(thisSession.txtMaxSimConnections, 1);
            tempGridRowCol0_0.Children.Add(thisSession.txtMaxSimConnections);



            if (transferNode != null)
            {
                // Ten attributes are read from the transfer node, and each must exist. For
                // example, a node with recreateIfExists="1" and UseFileHeaderAsColumnNames="0"
                // checks Recreate and clears the file-header option. Numeric fields are copied as
                // text without validation.
                thisSession.CmbDataBasesAvail.Text = transferNode.Attributes.GetNamedItem("DBName", transferNode.OwnerDocument.BaseURI).Value;
                thisSession.txtSchemaTableName.Text = transferNode.Attributes.GetNamedItem("schemaTable", transferNode.OwnerDocument.BaseURI).Value;
                thisSession.RecreateTableIfExists.IsChecked = (transferNode.Attributes.GetNamedItem("recreateIfExists", transferNode.OwnerDocument.BaseURI).Value == "1") ? true : false;
                thisSession.thisHasFieldsEnclosedInQuotes.IsChecked = (transferNode.Attributes.GetNamedItem("hasFieldsEnclosedInQuotes", transferNode.OwnerDocument.BaseURI).Value == "1") ? true : false;
                thisSession.txtDelimiter.Text = transferNode.Attributes.GetNamedItem("delimiter", transferNode.OwnerDocument.BaseURI).Value;
                thisSession.ChkUsePrefixAsColumnNames.IsChecked = (transferNode.Attributes.GetNamedItem("UsePrefixAsColumnNames", transferNode.OwnerDocument.BaseURI).Value == "1") ? true : false;
                thisSession.txtColumnPrefix.Text = transferNode.Attributes.GetNamedItem("PrefixAsColumnNames", transferNode.OwnerDocument.BaseURI).Value;
                thisSession.ChkUseFileHeaderAsColumnNames.IsChecked = (transferNode.Attributes.GetNamedItem("UseFileHeaderAsColumnNames", transferNode.OwnerDocument.BaseURI).Value == "1") ? true : false;
                thisSession.txtTableColumnWidth.Text = transferNode.Attributes.GetNamedItem("MaxColumnLength", transferNode.OwnerDocument.BaseURI).Value;
                thisSession.txtMaxSimConnections.Text = transferNode.Attributes.GetNamedItem("MaxSessions", transferNode.OwnerDocument.BaseURI).Value;
            }

            // Preview File and Play are placed in row 6 (63 pixels) of the form. Play is 45 pixels
            // square, so it fits within that row.
            thisSession.TransferButtonsGrid = new Grid();
            thisSession.TransferButtonsGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisSession.TransferButtonsGrid.VerticalAlignment = VerticalAlignment.Center;

            ColumnDefinition saveXf1 = new ColumnDefinition();
            ColumnDefinition saveXf2 = new ColumnDefinition();

            saveXf1.Width = new GridLength(.6, GridUnitType.Star);
            saveXf2.Width = new GridLength(.4, GridUnitType.Star);

            thisSession.TransferButtonsGrid.ColumnDefinitions.Add(saveXf1);
            thisSession.TransferButtonsGrid.ColumnDefinitions.Add(saveXf2);

            Grid.SetRow(thisSession.TransferButtonsGrid, 6);
            Grid.SetColumn(thisSession.TransferButtonsGrid, 1);

            Button thisPreColumnsBtn = new Button();
            thisPreColumnsBtn.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisPreColumnsBtn.Height = 22;
            thisPreColumnsBtn.Content = "Preview File";
            thisPreColumnsBtn.Margin = new Thickness(0, 0, 10, 0);

            thisPreColumnsBtn.Click += new RoutedEventHandler(PreFileBtn_Click);

            Grid.SetRow(thisPreColumnsBtn, 0);
            Grid.SetColumn(thisPreColumnsBtn, 0);
            thisSession.TransferButtonsGrid.Children.Add(thisPreColumnsBtn);

            // The Play button is styled from the PlayTab dictionary and stored on the session,
            // unlike the Preview File button beside it.
            Style style7_0 = this.PlayTab["PlayButton"] as Style;
            thisSession.thisPlayBtn = new PlayButton();
            thisSession.thisPlayBtn.HorizontalAlignment = HorizontalAlignment.Center;
            thisSession.thisPlayBtn.VerticalAlignment = VerticalAlignment.Center;
            thisSession.thisPlayBtn.Style = style7_0;
            thisSession.thisPlayBtn.Width = 45;
            thisSession.thisPlayBtn.Height = 45;
            thisSession.thisPlayBtn.IsEnabled = true;

            thisSession.thisPlayBtn.Click += new RoutedEventHandler(thisPlayBtn_Click);
            

            Grid.SetRow(thisSession.thisPlayBtn, 0);
            Grid.SetColumn(thisSession.thisPlayBtn, 1);
            thisSession.TransferButtonsGrid.Children.Add(thisSession.thisPlayBtn);

            tempGridRowCol0_0.Children.Add(thisSession.TransferButtonsGrid);

            thisGrpBoxGrid0_0.Children.Add(tempGridRowCol0_0);
            Grid.SetRow(tempGridRowCol0_0, 0);
            Grid.SetColumn(tempGridRowCol0_0, 0);

            #region DataTransferStatusGrid
            
            // The transfer status panel uses the same three columns as the other panels, but its
            // rows add up to 338 pixels (33, 33, 33, 43, 150, 33, 13). That matches the form's
            // height.
            thisSession.DataTransferStatusGrid = new Grid();
            thisSession.DataTransferStatusGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisSession.DataTransferStatusGrid.VerticalAlignment = VerticalAlignment.Top;

            ColumnDefinition test8Col1 = new ColumnDefinition();
            ColumnDefinition test8Col2 = new ColumnDefinition();
            ColumnDefinition test8Col3 = new ColumnDefinition();
            

            test8Col1.Width = new GridLength(110, GridUnitType.Pixel);
            test8Col2.Width = new GridLength(110, GridUnitType.Pixel);
            test8Col3.Width = new GridLength(.5, GridUnitType.Star);

            thisSession.DataTransferStatusGrid.ColumnDefinitions.Add(test8Col1);
            thisSession.DataTransferStatusGrid.ColumnDefinitions.Add(test8Col2);
            thisSession.DataTransferStatusGrid.ColumnDefinitions.Add(test8Col3);

            RowDefinition myRow8_0 = new RowDefinition();
            RowDefinition myRow8_1 = new RowDefinition();
            RowDefinition myRow8_2 = new RowDefinition();
            RowDefinition myRow8_3 = new RowDefinition();

            RowDefinition myRow8_4 = new RowDefinition();
            RowDefinition myRow8_5 = new RowDefinition();
            RowDefinition myRow8_6 = new RowDefinition();

            myRow8_0.Height = new GridLength(33, GridUnitType.Pixel);
            myRow8_1.Height = new GridLength(33, GridUnitType.Pixel);
            myRow8_2.Height = new GridLength(33, GridUnitType.Pixel);
            myRow8_3.Height = new GridLength(43, GridUnitType.Pixel);
            myRow8_4.Height = new GridLength(150, GridUnitType.Pixel);
            myRow8_5.Height = new GridLength(33, GridUnitType.Pixel);
            myRow8_6.Height = new GridLength(13, GridUnitType.Pixel);

            thisSession.DataTransferStatusGrid.RowDefinitions.Add(myRow8_0);
            thisSession.DataTransferStatusGrid.RowDefinitions.Add(myRow8_1);
            thisSession.DataTransferStatusGrid.RowDefinitions.Add(myRow8_2);
            thisSession.DataTransferStatusGrid.RowDefinitions.Add(myRow8_3);
            thisSession.DataTransferStatusGrid.RowDefinitions.Add(myRow8_4);
            thisSession.DataTransferStatusGrid.RowDefinitions.Add(myRow8_5);
            thisSession.DataTransferStatusGrid.RowDefinitions.Add(myRow8_6);

            thisSession.DataTransferStatusGrid.ShowGridLines = false;


            Label thisLA8_0 = new Label();
            thisLA8_0.Content = "Database Status:";
            thisLA8_0.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisLA8_0, 0);
            Grid.SetColumn(thisLA8_0, 0);
            thisSession.DataTransferStatusGrid.Children.Add(thisLA8_0);


            // This label repeats the database status inside the transfer box, separate from
            // lblConnectionStatusResult in the connection box.
            thisSession.lblDatabaseConnectionResult = new Label();
            thisSession.lblDatabaseConnectionResult.Content = "Not Connected";
            thisSession.lblDatabaseConnectionResult.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisSession.lblDatabaseConnectionResult, 0);
            Grid.SetColumn(thisSession.lblDatabaseConnectionResult, 1);
            thisSession.DataTransferStatusGrid.Children.Add(thisSession.lblDatabaseConnectionResult);



            Style style8_0 = this.ErrorCrossTab["ErrorCrossButton"] as Style;
            thisSession.DatabaseStatusErrorCross = new ErrorCrossButton();
            thisSession.DatabaseStatusErrorCross.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.DatabaseStatusErrorCross.VerticalAlignment = VerticalAlignment.Center;
            thisSession.DatabaseStatusErrorCross.Style = style8_0;
            thisSession.DatabaseStatusErrorCross.Width = 15;
            thisSession.DatabaseStatusErrorCross.Height = 15;
            thisSession.DatabaseStatusErrorCross.IsEnabled = true;
            thisSession.DatabaseStatusErrorCross.Name = "checkMbCon";
            Grid.SetRow(thisSession.DatabaseStatusErrorCross, 0);
            Grid.SetColumn(thisSession.DatabaseStatusErrorCross, 2);
            thisSession.DataTransferStatusGrid.Children.Add(thisSession.DatabaseStatusErrorCross);

            Label thisLA8_1 = new Label();
            thisLA8_1.Content = "File Data:";
            thisLA8_1.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisLA8_1, 1);
            Grid.SetColumn(thisLA8_1, 0);
            thisSession.DataTransferStatusGrid.Children.Add(thisLA8_1);

            // The transfer result starts as "Not Transferred". It sits in row 1 next to its own
            // cross icon.
            thisSession.lblDataTransferResult = new Label();
            thisSession.lblDataTransferResult.Content = "Not Transferred";
            thisSession.lblDataTransferResult.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisSession.lblDataTransferResult, 1);
            Grid.SetColumn(thisSession.lblDataTransferResult, 1);

            Style style8_1 = this.ErrorCrossTab["ErrorCrossButton"] as Style;
            thisSession.DataTransferErrorCross = new ErrorCrossButton();
            thisSession.DataTransferErrorCross.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.DataTransferErrorCross.VerticalAlignment = VerticalAlignment.Center;
            thisSession.DataTransferErrorCross.Style = style16;
            thisSession.DataTransferErrorCross.Width = 15;
            thisSession.DataTransferErrorCross.Height = 15;
            thisSession.DataTransferErrorCross.IsEnabled = true;
            thisSession.DataTransferErrorCross.Name = "checkMbRes";
            Grid.SetRow(thisSession.DataTransferErrorCross, 1);
            Grid.SetColumn(thisSession.DataTransferErrorCross, 2);
            thisSession.DataTransferStatusGrid.Children.Add(thisSession.DataTransferErrorCross);

            thisSession.DataTransferStatusGrid.Children.Add(thisSession.lblDataTransferResult);

            // The check label and the action image start empty in row 2, like the action slots in
            // the other panels.
            thisSession.lblDataTransferCheck = new Label();
            thisSession.lblDataTransferCheck.Content = "";
            thisSession.lblDataTransferCheck.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisSession.lblDataTransferCheck, 2);
            Grid.SetColumn(thisSession.lblDataTransferCheck, 0);
            thisSession.DataTransferStatusGrid.Children.Add(thisSession.lblDataTransferCheck);



            thisSession.imgDataTransferAction = new Image();
            thisSession.imgDataTransferAction.Width = 23;
            thisSession.imgDataTransferAction.Height = 23;
            thisSession.imgDataTransferAction.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.DataTransferStatusGrid.Children.Add(thisSession.imgDataTransferAction);
            Grid.SetRow(thisSession.imgDataTransferAction, 2);
            Grid.SetColumn(thisSession.imgDataTransferAction, 1);

            // The progress bar spans the two 110-pixel columns (220 pixels) at 180 pixels wide.
            // Hidden, unlike Collapsed, keeps its row space reserved, so showing it later does not
            // shift the layout.
            thisSession.thisProgBar = new ProgressBar();
            thisSession.thisProgBar.Width = 180;
            thisSession.thisProgBar.Height = 14;
            
            Grid.SetRow(thisSession.thisProgBar, 5);
            Grid.SetColumn(thisSession.thisProgBar, 0);
            Grid.SetColumnSpan(thisSession.thisProgBar, 2);
            thisSession.DataTransferStatusGrid.Children.Add(thisSession.thisProgBar);
            thisSession.thisProgBar.Visibility = Visibility.Hidden;

            // The counter label starts as "transferring: 0 - 0" and hidden. Its -10 top margin
            // pulls it up into the 13-pixel last row, tucked just under the progress bar.
            thisSession.lblDataTransferStatus = new Label();
            thisSession.lblDataTransferStatus.Content = "transferring: 0 - 0";
            thisSession.lblDataTransferStatus.VerticalAlignment = VerticalAlignment.Center;
            thisSession.lblDataTransferStatus.FontSize = 10.5;
            thisSession.lblDataTransferStatus.Margin = new Thickness(15, -10, 0, 0);
            thisSession.lblDataTransferStatus.Visibility = Visibility.Hidden;

            Grid.SetRow(thisSession.lblDataTransferStatus, 6);
            Grid.SetColumn(thisSession.lblDataTransferStatus, 0);
            Grid.SetColumnSpan(thisSession.lblDataTransferStatus, 2);
            thisSession.DataTransferStatusGrid.Children.Add(thisSession.lblDataTransferStatus);
            #endregion

            thisGrpBoxGrid0_0.Children.Add(thisSession.DataTransferStatusGrid);
            Grid.SetRow(thisSession.DataTransferStatusGrid, 0);
            Grid.SetColumn(thisSession.DataTransferStatusGrid, 1);

            thisGrpBox0_0.Content = thisGrpBoxGrid0_0;
            Grid.SetRow(thisGrpBox0_0, 0);
            Grid.SetColumn(thisGrpBox0_0, 0);
            gridMain.Children.Add(thisGrpBox0_0);
            // Replaces the earlier 8-pixel margin. The file box starts at 220 with 212 pixels of
            // rows (33 + 70 + 33 + 33 + 43), so the transfer box starts at 470 to clear it and its
            // header.
            thisGrpBox0_0.Margin = new Thickness(10, 470, 10, 10);

            #endregion Transfer Session

            #region Data Conversion Query Results And Notes
            GroupBox thisGrpBox0_1 = new GroupBox();
            thisGrpBox0_1.Header = "Table Data Transfer Results & Queries for " + thisLeftLabel.Content;
            thisGrpBox0_1.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisGrpBox0_1.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            thisGrpBox0_1.VerticalAlignment = VerticalAlignment.Top;
            // The transfer box spans 470 + 338 = 808 pixels plus its header, so the results box is
            // placed directly at 846. No later override follows.
            thisGrpBox0_1.Margin = new Thickness(10, 846, 10, 0);

            Grid thisGrpBoxGrid0_1 = new Grid();
            thisGrpBoxGrid0_1.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisGrpBoxGrid0_1.VerticalAlignment = VerticalAlignment.Top;

            ColumnDefinition thisCol0_1_0 = new ColumnDefinition();
            ColumnDefinition thisCol0_1_1 = new ColumnDefinition();

            thisCol0_1_0.Width = new GridLength(.7, GridUnitType.Star);
            thisCol0_1_1.Width = new GridLength(.3, GridUnitType.Star);
            thisCol0_1_0.MinWidth = 400;

            thisGrpBoxGrid0_1.ColumnDefinitions.Add(thisCol0_1_0);
            thisGrpBoxGrid0_1.ColumnDefinitions.Add(thisCol0_1_1);

            Grid tempGridRowCol0_1 = new Grid();
            tempGridRowCol0_1.HorizontalAlignment = HorizontalAlignment.Stretch;
            tempGridRowCol0_1.VerticalAlignment = VerticalAlignment.Top;

            ColumnDefinition tempCol0_1_0 = new ColumnDefinition();
            ColumnDefinition tempCol0_1_1 = new ColumnDefinition();

            tempCol0_1_0.Width = new GridLength(120, GridUnitType.Pixel);
            tempCol0_1_1.Width = new GridLength(.5, GridUnitType.Star);
            tempCol0_1_1.MaxWidth = 350;
            tempCol0_1_1.MinWidth = 280;

            tempGridRowCol0_1.ColumnDefinitions.Add(tempCol0_1_0);
            tempGridRowCol0_1.ColumnDefinitions.Add(tempCol0_1_1);

            RowDefinition tempRow0_1_1 = new RowDefinition();
            RowDefinition tempRow0_1_2 = new RowDefinition();


            // Both rows are Auto, so each grows to its 290-pixel text box plus 10-pixel margins on
            // top and bottom, 310 pixels per row.
            tempRow0_1_1.Height = new GridLength(0, GridUnitType.Auto);
            tempRow0_1_2.Height = new GridLength(0, GridUnitType.Auto);


            tempGridRowCol0_1.RowDefinitions.Add(tempRow0_1_1);
            tempGridRowCol0_1.RowDefinitions.Add(tempRow0_1_2);

            tempGridRowCol0_1.ShowGridLines = false;

            Label thisLA0_1_0 = new Label();
            thisLA0_1_0.Content = "Resulting Table\nSelect Statements:";
            Grid.SetRow(thisLA0_1_0, 0);
            Grid.SetColumn(thisLA0_1_0, 0);
            tempGridRowCol0_1.Children.Add(thisLA0_1_0);

            // The generated-queries box accepts Enter and Tab, wraps long lines and scrolls
            // vertically, so multi-line statements can be edited in place.
            thisSession.txtQueryResult = new TextBox();
            thisSession.txtQueryResult.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisSession.txtQueryResult.VerticalAlignment = VerticalAlignment.Top;
            thisSession.txtQueryResult.Height = 290;
            thisSession.txtQueryResult.Margin = new Thickness(10, 10, 10, 10);
            thisSession.txtQueryResult.MaxWidth = 350;
            thisSession.txtQueryResult.TextWrapping = TextWrapping.Wrap;
            thisSession.txtQueryResult.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            thisSession.txtQueryResult.AcceptsReturn = true;
            thisSession.txtQueryResult.AcceptsTab = true;
            Grid.SetRow(thisSession.txtQueryResult, 0);
            Grid.SetColumn(thisSession.txtQueryResult, 1);
            tempGridRowCol0_1.Children.Add(thisSession.txtQueryResult);

            Label thisLA0_5_1 = new Label();
            thisLA0_5_1.Content = "User Queries\n and Notes:";
            Grid.SetRow(thisLA0_5_1, 1);
            Grid.SetColumn(thisLA0_5_1, 0);
            tempGridRowCol0_1.Children.Add(thisLA0_5_1);

            // The notes box is configured the same way as the query result box and sits in the
            // second Auto row.
            thisSession.txtQueryNotes = new TextBox();
            thisSession.txtQueryNotes.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisSession.txtQueryNotes.VerticalAlignment = VerticalAlignment.Top;
            thisSession.txtQueryNotes.Height = 290;
            thisSession.txtQueryNotes.Margin = new Thickness(10, 10, 10, 10);
            thisSession.txtQueryNotes.MaxWidth = 350;
            thisSession.txtQueryNotes.TextWrapping = TextWrapping.Wrap;
            thisSession.txtQueryNotes.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            thisSession.txtQueryNotes.AcceptsReturn = true;
            thisSession.txtQueryNotes.AcceptsTab = true;
            Grid.SetRow(thisSession.txtQueryNotes, 1);
            Grid.SetColumn(thisSession.txtQueryNotes, 1);
            tempGridRowCol0_1.Children.Add(thisSession.txtQueryNotes);

            thisGrpBoxGrid0_1.Children.Add(tempGridRowCol0_1);
            Grid.SetRow(tempGridRowCol0_1, 0);
            Grid.SetColumn(tempGridRowCol0_1, 0);

            if (resultsNode != null)
            {
                // Both attributes must exist on a non-null results node. Their text replaces
                // whatever the two boxes currently hold.
                thisSession.txtQueryResult.Text = resultsNode.Attributes.GetNamedItem("QueryResult", resultsNode.OwnerDocument.BaseURI).Value;
                thisSession.txtQueryNotes.Text = resultsNode.Attributes.GetNamedItem("QueryNotes", resultsNode.OwnerDocument.BaseURI).Value;

            }


            // The query status panel has only one populated row, holding "Not Generated" and a
            // cross. Its four rows match the other panels' heights.
            thisSession.QueryStatusGrid = new Grid();
            thisSession.QueryStatusGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
            thisSession.QueryStatusGrid.VerticalAlignment = VerticalAlignment.Top;

            ColumnDefinition test11Col1 = new ColumnDefinition();
            ColumnDefinition test11Col2 = new ColumnDefinition();
            ColumnDefinition test11Col3 = new ColumnDefinition();


            test11Col1.Width = new GridLength(110, GridUnitType.Pixel);
            test11Col2.Width = new GridLength(110, GridUnitType.Pixel);
            test11Col3.Width = new GridLength(.5, GridUnitType.Star);

            thisSession.QueryStatusGrid.ColumnDefinitions.Add(test11Col1);
            thisSession.QueryStatusGrid.ColumnDefinitions.Add(test11Col2);
            thisSession.QueryStatusGrid.ColumnDefinitions.Add(test11Col3);

            RowDefinition myRow11_0 = new RowDefinition();
            RowDefinition myRow11_1 = new RowDefinition();
            RowDefinition myRow11_2 = new RowDefinition();
            RowDefinition myRow11_3 = new RowDefinition();

            myRow11_0.Height = new GridLength(33, GridUnitType.Pixel);
            myRow11_1.Height = new GridLength(33, GridUnitType.Pixel);
            myRow11_2.Height = new GridLength(33, GridUnitType.Pixel);
            myRow11_3.Height = new GridLength(43, GridUnitType.Pixel);
            
            thisSession.QueryStatusGrid.RowDefinitions.Add(myRow11_0);
            thisSession.QueryStatusGrid.RowDefinitions.Add(myRow11_1);
            thisSession.QueryStatusGrid.RowDefinitions.Add(myRow11_2);
            thisSession.QueryStatusGrid.RowDefinitions.Add(myRow11_3);

            thisSession.QueryStatusGrid.ShowGridLines = false;


            Label thisLA11_0 = new Label();
            thisLA11_0.Content = "Query Status:";
            thisLA11_0.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisLA11_0, 0);
            Grid.SetColumn(thisLA11_0, 0);
            thisSession.QueryStatusGrid.Children.Add(thisLA11_0);


            thisSession.lblQueryStatusResult = new Label();
            thisSession.lblQueryStatusResult.Content = "Not Generated";
            thisSession.lblQueryStatusResult.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(thisSession.lblQueryStatusResult, 0);
            Grid.SetColumn(thisSession.lblQueryStatusResult, 1);
            thisSession.QueryStatusGrid.Children.Add(thisSession.lblQueryStatusResult);



            Style style11_0 = this.ErrorCrossTab["ErrorCrossButton"] as Style;
            thisSession.QueryStatusErrorCross = new ErrorCrossButton();
            thisSession.QueryStatusErrorCross.HorizontalAlignment = HorizontalAlignment.Left;
            thisSession.QueryStatusErrorCross.VerticalAlignment = VerticalAlignment.Center;
            thisSession.QueryStatusErrorCross.Style = style11_0;
            thisSession.QueryStatusErrorCross.Width = 15;
            thisSession.QueryStatusErrorCross.Height = 15;
            thisSession.QueryStatusErrorCross.IsEnabled = true;
            // This cross reuses the "checkMbCon" name used in the other status grids of this tab.
            thisSession.QueryStatusErrorCross.Name = "checkMbCon";
            Grid.SetRow(thisSession.QueryStatusErrorCross, 0);
            Grid.SetColumn(thisSession.QueryStatusErrorCross, 2);
            thisSession.QueryStatusGrid.Children.Add(thisSession.QueryStatusErrorCross);

            
            thisGrpBoxGrid0_1.Children.Add(thisSession.QueryStatusGrid);
            Grid.SetRow(thisSession.QueryStatusGrid, 0);
            Grid.SetColumn(thisSession.QueryStatusGrid, 1);

            thisGrpBox0_1.Content = thisGrpBoxGrid0_1;
            Grid.SetRow(thisGrpBox0_1, 0);
            Grid.SetColumn(thisGrpBox0_1,0);
            gridMain.Children.Add(thisGrpBox0_1);
            #endregion Data Conversion Query Results

            // The scroll viewer, and with it the whole page, becomes the tab content only after
            // every group box has been added.
            thisTabItem.Content = thisScrollViewer;
            thisTabItem.HorizontalAlignment = HorizontalAlignment.Stretch;
            
            // CurrentSession switches to the new session before the tab exists in TabSession.
            CurrentSession = thisSession;
            // The tab's Tag uses the same index string as both header buttons.
            thisTabItem.Tag = (currentIndex - 1).ToString();

            TransferSessionIdx = currentIndex - 1;
            // theseTabs records the name shown in the header label, the index, the tab and the
            // session. A renamed label later does not change this stored string.
            theseTabs.Add(new TabItemSession(thisLeftLabel.Content.ToString(), currentIndex - 1, thisTabItem, thisSession));

            // The tab is marked selected before insertion, so it becomes the selected tab as it
            // joins TabSession. Insert at Count - 1 puts it ahead of the last existing item, and
            // needs Count to be at least 1.
            thisTabItem.IsSelected = true;
            TabSession.Items.Insert(currentIndex - 1, thisTabItem);

            

            string fileToLoad;
            if (fileConnectionNode != null)
            {
                // The file attribute is read a second time, now to load the file. An empty value
                // skips loading, while a missing attribute throws as in the other lookups.
                fileToLoad = fileConnectionNode.Attributes.GetNamedItem("File", fileConnectionNode.OwnerDocument.BaseURI).Value;
                if (!string.IsNullOrEmpty(fileToLoad))
                {
                    // addFile runs last, after the tab is inserted and CurrentSession and
                    // TransferSessionIdx point at this session. Any use it makes of those fields
                    // therefore sees the new session.
                    addFile(fileToLoad);
                }
            }
        }

    }
}
