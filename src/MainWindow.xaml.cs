/*
 * Code-behind for the program's main WPF window. The constructor binds Ctrl+E and Ctrl+N to the
 * exit and new-session commands and loads seven resource dictionaries from relative XAML paths. It
 * also registers the window with TabItemSession and defers creating a first session until the
 * window's content has rendered. Two parallel sets of read-only properties read one
 * TransferSession's option controls: one set reads CurrentSession and the other reads
 * ExecutingSession. Each property marshals its read onto the control's dispatcher, so code on
 * another thread can call it and blocks until the UI thread answers.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Net.Sockets;
using System.Security.Principal;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using WpfAnimatedGif;
using Oracle.DataAccess.Client;
using Microsoft.VisualBasic;

using DataTransfer;

namespace FileToOracle
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
	public MainWindow()
	{
		InitializeComponent();

		// The gestures are attached to the commands themselves, but they only reach the handlers
		// named below because the bindings are added to this window's CommandBindings.
		ExitCommand.InputGestures.Add(new KeyGesture(Key.E, ModifierKeys.Control));
		NewSessionCommand.InputGestures.Add(new KeyGesture(Key.N, ModifierKeys.Control));
		this.CommandBindings.Add(new CommandBinding(ExitCommand, handle_close_app_from_command));
		this.CommandBindings.Add(new CommandBinding(NewSessionCommand, handle_new_session_from_command));



		// Setting Source loads the XAML dictionary at once, so a missing or malformed resource
		// file throws here, inside the constructor, before the window is shown.
		CloseTab.Source = new Uri("/Resources_D/CrossButton.xaml", UriKind.RelativeOrAbsolute);
		CloseTabGrey.Source = new Uri("/Resources_D/CrossButtonGrey.xaml", UriKind.RelativeOrAbsolute);
		SaveTab.Source = new Uri("/Resources_D/SaveButton.xaml", UriKind.RelativeOrAbsolute);
		CheckMarkTab.Source = new Uri("/Resources_D/CheckMarkButton.xaml", UriKind.RelativeOrAbsolute);
		ErrorCrossTab.Source = new Uri("/Resources_D/ErrorCrossButton.xaml", UriKind.RelativeOrAbsolute);
		PlayTab.Source = new Uri("/Resources_D/PlayButton.xaml", UriKind.RelativeOrAbsolute);
		StopTab.Source = new Uri("/Resources_D/StopButton.xaml", UriKind.RelativeOrAbsolute);

		// AddSession runs only after the window's content has rendered, not in the constructor,
		// and it is given null for all five arguments.
		ContentRendered += (sender, eventArgs) => Activate_App();

		// Called on the type, before any session exists, because the first session is only added
		// later by the ContentRendered handler.
		TabItemSession.setMainWindow(this);

		PropertiesManager myManager = new PropertiesManager();
	}

	/// <summary>
	/// Each dictionary starts empty and is filled when the constructor sets its Source.
	/// </summary>
	public ResourceDictionary CloseTab = new ResourceDictionary();
	public ResourceDictionary CloseTabGrey = new ResourceDictionary ();
	public ResourceDictionary SaveTab = new ResourceDictionary ();
	public ResourceDictionary CheckMarkTab = new ResourceDictionary ();
	public ResourceDictionary ErrorCrossTab = new ResourceDictionary ();
	public ResourceDictionary PlayTab = new ResourceDictionary ();
	public ResourceDictionary StopTab = new ResourceDictionary ();

	public List<TabItemSession> theseTabs = new List<TabItemSession>();

	public int SessionCount = 1;

	public TextBox txtUsername5 = null;
	public TextBox txtPassword5 = null;
	public TextBox txtUsername7 = null;
	public TextBox txtPassword7 = null;
	public TextBox txtUsername11 = null;
	public TextBox txtPassword11 = null;

	/// <summary>
	/// The two sets of option properties read from whichever session object these fields hold at
	/// the moment of the call. A null field makes the matching property throw
	/// NullReferenceException.
	/// </summary>
	public TransferSession CurrentSession = null;
	public TransferSession ExecutingSession = null;

	public int TransferSessionIdx = 0;

	public bool IsExecuting = false;

	private void Activate_App()
	{
		AddSession(null,null,null,null,null);
	}

	/// <summary>
	/// Dispatcher.Invoke is synchronous, so the delegate has already assigned the captured
	/// returnValue when the getter returns it. This lets a worker thread read the checkbox without
	/// touching the control from the wrong thread. IsChecked.Value throws InvalidOperationException
	/// if the checkbox is in its null (indeterminate) state.
	/// </summary>
	public bool GetOptionForHasFieldsEnclosedInQuotes
	{
		get {
		bool returnValue = false;
		CurrentSession.thisHasFieldsEnclosedInQuotes.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = CurrentSession.thisHasFieldsEnclosedInQuotes.IsChecked.Value;
			}));
		return returnValue;
		}
	}

	/// <summary>
	/// The delimiter comes back as the raw box text, with no trimming or length check, so an empty
	/// box yields an empty string.
	/// </summary>
	public string GetOptionForDelimiter
	{
		get {
		string returnValue = "";
		CurrentSession.txtDelimiter.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = CurrentSession.txtDelimiter.Text;
			}));
		return returnValue;
		}
	}

	/// <summary>
	/// Like the other boolean options, this reads IsChecked.Value on the UI thread, and the default
	/// false is overwritten before it is returned.
	/// </summary>
	public bool GetOptionForUseFileHeaderAsColumnNames
	{
		get {
		bool returnValue = false;
		CurrentSession.ChkUseFileHeaderAsColumnNames.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = CurrentSession.ChkUseFileHeaderAsColumnNames.IsChecked.Value;
			}));
		return returnValue;
		}
	}

	public string GetOptionForSchemaTableName
	{
		get {
		string returnValue = "";
		CurrentSession.txtSchemaTableName.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = CurrentSession.txtSchemaTableName.Text;
			}));
		return returnValue;
		}
	}

	public bool GetOptionForUsePrefixAsColumnNames
	{
		get {
		bool returnValue = false;
		CurrentSession.ChkUsePrefixAsColumnNames.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = CurrentSession.ChkUsePrefixAsColumnNames.IsChecked.Value;
			}));
		return returnValue;
		}
	}

	public string GetOptionForColumnPrefix
	{
		get {
		string returnValue = "";
		CurrentSession.txtColumnPrefix.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = CurrentSession.txtColumnPrefix.Text;
			}));
		return returnValue;
		}
	}

	public bool GetOptionForRecreateTableIfExists
	{
		get {
		bool returnValue = false;
		CurrentSession.RecreateTableIfExists.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = CurrentSession.RecreateTableIfExists.IsChecked.Value;
			}));
		return returnValue;
		}
	}

	/// <summary>
	/// The width comes back as unparsed text, so converting it to a number is left to the caller.
	/// </summary>
	public string GetOptionForTableColumnWidth
	{
		get {
		string returnValue = "";
		CurrentSession.txtTableColumnWidth.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = CurrentSession.txtTableColumnWidth.Text;
			}));
		return returnValue;
		}
	}
	/// <summary>
	/// The box text is parsed with Convert.ToInt16 and then widened to int; for example, "8" gives
	/// 8. Empty or non-numeric text raises FormatException, and a value above 32767 raises
	/// OverflowException. Because the parse runs inside Dispatcher.Invoke, the exception surfaces
	/// to the calling thread.
	/// </summary>
	public int GetOptionForMaxSimultaneousConnections
	{
		get {
		int returnValue = 0;
		CurrentSession.txtMaxSimConnections.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = Convert.ToInt16(CurrentSession.txtMaxSimConnections.Text);
			}));
		return returnValue;
		}
	}

	/// <summary>
	/// Mirrors the CurrentSession properties above but reads the controls of ExecutingSession. That
	/// object can differ from CurrentSession, so these return that session's settings regardless of
	/// which session CurrentSession holds.
	/// </summary>
	public bool GetOptionForHasFieldsEnclosedInQuotesFromExecutingSession
	{
		get {
		bool returnValue = false;
		ExecutingSession.thisHasFieldsEnclosedInQuotes.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = ExecutingSession.thisHasFieldsEnclosedInQuotes.IsChecked.Value;
			}));
		return returnValue;
		}
	}

	public string GetOptionForDelimiterFromExecutingSession
	{
		get {
		string returnValue = "";
		ExecutingSession.txtDelimiter.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = ExecutingSession.txtDelimiter.Text;
			}));
		return returnValue;
		}
	}

	public bool GetOptionForUseFileHeaderAsColumnNamesFromExecutingSession
	{
		get {
		bool returnValue = false;
		ExecutingSession.ChkUseFileHeaderAsColumnNames.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = ExecutingSession.ChkUseFileHeaderAsColumnNames.IsChecked.Value;
			}));
		return returnValue;
		}
	}

	/// <summary>
	/// The schema and table name is returned exactly as typed, with no splitting or validation
	/// here.
	/// </summary>
	public string GetOptionForSchemaTableNameFromExecutingSession
	{
		get {
		string returnValue = "";
		ExecutingSession.txtSchemaTableName.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = ExecutingSession.txtSchemaTableName.Text;
			}));
		return returnValue;
		}
	}

	public bool GetOptionForUsePrefixAsColumnNamesFromExecutingSession
	{
		get {
		bool returnValue = false;
		ExecutingSession.ChkUsePrefixAsColumnNames.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = ExecutingSession.ChkUsePrefixAsColumnNames.IsChecked.Value;
			}));
		return returnValue;
		}
	}

	public string GetOptionForColumnPrefixFromExecutingSession
	{
		get {
		string returnValue = "";
		ExecutingSession.txtColumnPrefix.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = ExecutingSession.txtColumnPrefix.Text;
			}));
		return returnValue;
		}
	}

	public bool GetOptionForRecreateTableIfExistsFromExecutingSession
	{
		get {
		bool returnValue = false;
		ExecutingSession.RecreateTableIfExists.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = ExecutingSession.RecreateTableIfExists.IsChecked.Value;
			}));
		return returnValue;
		}
	}

	public string GetOptionForTableColumnWidthFromExecutingSession
	{
		get {
		string returnValue = "";
		ExecutingSession.txtTableColumnWidth.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = ExecutingSession.txtTableColumnWidth.Text;
			}));
		return returnValue;
		}
	}
	/// <summary>
	/// Same Int16 parse as the CurrentSession version: for example, "40000" throws
	/// OverflowException and "" throws FormatException, and either exception reaches the caller
	/// through Invoke.
	/// </summary>
	public int GetOptionForMaxSimultaneousConnectionsFromExecutingSession
	{
		get {
		int returnValue = 0;
		ExecutingSession.txtMaxSimConnections.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
			delegate()
			{
			returnValue = Convert.ToInt16(ExecutingSession.txtMaxSimConnections.Text);
			}));
		return returnValue;
		}
	}
    }
}
