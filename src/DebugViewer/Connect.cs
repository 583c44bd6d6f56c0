namespace DebugViewer
{
	using System;
	using EnvDTE;
	using Extensibility;
	using Microsoft.Office.Core;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using System.Xml;
	using System.IO;
	using System.Data;
	using QuaviVia.DataViewer;
	using ExceptionViewer;
	using System.Threading;
	using System.Runtime.Remoting;
	using System.Reflection;

	/// <summary>The object for implementing an Add-in.</summary>
	/// <seealso class='IDTExtensibility2' />
	[GuidAttribute("9813A278-8947-43B0-94EE-B486C2A818BC"), ProgId("DebugViewer.Connect")]
	public class Connect : IDTExtensibility2, IDTCommandTarget
	{
		const string LangCSharp = "cs";
		const string LangVB = "vb";

		private static DataViewer _DatasetWatchFrm;

		/// <summary>
		/// COM creates this add-in through its ProgId, so the parameterless constructor must stay.
		/// </summary>
		public Connect()
		{
		}

		/// <summary>
		/// Binds the command to alt+x+z in the Windows Forms Designer scope. Any failure to set the
		/// binding is ignored, so the command is still added.
		/// </summary>
		public void HotKey(Command command)
		{
			try
			{
				object[] aBindings = new object[1];
				aBindings[0] = "Windows Forms Designer::alt+x+z";
				command.Bindings = aBindings;
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// The Type* names are pasted into the cast of every debugger expression, so they must be
		/// names the debugged language can resolve.
		/// </summary>
		private readonly string TypeDataSet = typeof(System.Data.DataSet).FullName;
		private readonly string TypeDataTable = typeof(System.Data.DataTable).FullName;
		private readonly string TypeDataRow = typeof(System.Data.DataRow).FullName;
		private readonly string TypeException = typeof(Exception).FullName;
		private readonly string TypeXmlDoc = typeof(System.Xml.XmlDocument).FullName;
		private readonly string TypeSpecialObject = "Unknown.Shared.BDO.SpecialObject";
		private readonly string TypeObject = "Object";
		private readonly string TypeInteger = "int";
		// WORKAROUND FOR TOSTRING ERROR  We cannot listen to debugger events since they can cause VS to crash.
		//		// Error message from VS:
		//
		//			"Problem signature:
		//				Problem Event Name:	APPCRASH
		//				Application Name:	devenv.exe
		//				Application Version:7.0.9335.0
		//				Application Timestamp:3b19bab3
		//				Fault Module Name:	mdt10.tmp
		//				Fault Module Version:107.719.361.412
		//				Fault Module Timestamp:3ebfde24
		//				Exception Code:		c0000005
		//				Exception Offset:		00125cc4
		//				OS Version:			5.1.2600.2.0.196.6
		//				Locale ID:			1033
		//				Additional Information 1:02a1
		//				Additional Information 2:0e0d4ec28e9215869de324014f618e4d
		//				Additional Information 3:15df
		//				Additional Information 4:c83230d4c0ac88c51c355bb684cae02b
		//"
		private void DebuggerEvents_OnExceptionNotHandled(string ExceptionType, string Name, int Code, string Description, ref dbgExceptionAction ExceptionAction)
		{
		}

		private void DebuggerEvents_OnExceptionThrown(string ExceptionType, string Name, int Code, string Description, ref dbgExceptionAction ExceptionAction)
		{
		}
		public static void DbgExceptionHandler(object sender, UnhandledExceptionEventArgs args)
		{
			Exception e = (Exception)args.ExceptionObject;
			MessageBox.Show("A fatal problem has occurred.\n" + e.Message
				+ "\nin: " + e.GetType(), "Program Stopped"
				, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		/// <summary>Implements the OnConnection method of the IDTExtensibility2 interface. Receives notification that the Add-in is being loaded.</summary>
		/// <param term='application'>Root object of the host application.</param>
		/// <param term='connectMode'>Describes how the Add-in is being loaded.</param>
		/// <param term='addInInst'>Object representing this Add-in.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref System.Array custom)
		{
			applicationObject = (_DTE)application;
			addInInstance = (AddIn)addInInst;

			try
			{
				// The command name is the ProgId plus the name given to AddNamedCommand.
				// QueryStatus compares against the same string.
				Command command = FindCommand((_DTE)application,
					"DebugViewer.Connect.DebugViewer");
				if (command == null)
				{
					object[] contextGUIDS = new object[] { };
					Commands commands = applicationObject.Commands;
					_CommandBars commandBars = applicationObject.CommandBars;
					try
					{
						//Add 'DataSetViewer' as AddIn to Tools Menu and Right-Click Context Menu under Code Windows


						command = commands.AddNamedCommand(addInInstance, "DebugViewer", "Enhanced QuickWatch", "Enhanced QuickWatch", true, 1019, ref contextGUIDS, 
							(int)vsCommandStatus.vsCommandStatusSupported | (int)vsCommandStatus.vsCommandStatusEnabled);
						HotKey(command);

						//Tools Menu
						CommandBar toolsCommonMenuBar = commandBars["Tools"];
						// Position 1 puts the entry first on the Tools menu. The same position is
						// used on the Code Window context menu.
						CommandBarControl toolsDataSetViewerMenu = command.AddControl(toolsCommonMenuBar, 1);

						//Right-Click Context Menu under Code Windows
						CommandBar contextCommonMenuBar = commandBars["Code Window"];
						CommandBarControl contextWatchMenu = command.AddControl(contextCommonMenuBar, 1);
					}
					catch (System.Exception e)
					{
						MessageBox.Show(e.ToString());
					}
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Commands.Item throws when no command has this name. That case maps to null, so
		/// OnConnection only creates the command and its menu entries when the add-in first finds
		/// it missing.
		/// </summary>
		private Command FindCommand(_DTE application, string name)
		{
			try
			{
				return application.Commands.Item(name, 0);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>Implements the OnDisconnection method of the IDTExtensibility2 interface. Receives notification that the Add-in is being unloaded.</summary>
		/// <param term='disconnectMode'>Describes how the Add-in is being unloaded.</param>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref System.Array custom) { }

		/// <summary>Implements the OnAddInsUpdate method of the IDTExtensibility2 interface. Receives notification when the collection of Add-ins has changed.</summary>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />		
		public void OnAddInsUpdate(ref System.Array custom) { }

		/// <summary>Implements the OnStartupComplete method of the IDTExtensibility2 interface. Receives notification that the host application has completed loading.</summary>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnStartupComplete(ref System.Array custom) { }

		/// <summary>Implements the OnBeginShutdown method of the IDTExtensibility2 interface. Receives notification that the host application is being unloaded.</summary>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnBeginShutdown(ref System.Array custom) { }

		/// <summary>Implements the QueryStatus method of the IDTCommandTarget interface. This is called when the command's availability is updated</summary>
		/// <param term='commandName'>The name of the command to determine state for.</param>
		/// <param term='neededText'>Text that is needed for the command.</param>
		/// <param term='status'>The state of the command in the user interface.</param>
		/// <param term='commandText'>Text requested by the neededText parameter.</param>
		/// <seealso class='Exec' />
		public void QueryStatus(string commandName, vsCommandStatusTextWanted neededText, ref vsCommandStatus status, ref object commandText)
		{
			// The status is only set when no text is wanted and the name matches. Any other query
			// leaves the status the host passed in.
			if (neededText == vsCommandStatusTextWanted.vsCommandStatusTextWantedNone)
			{
				if (commandName == "DebugViewer.Connect.DebugViewer")
				{
					status = vsCommandStatus.vsCommandStatusSupported | vsCommandStatus.vsCommandStatusEnabled;
				}
			}
		}

		/// <summary>Implements the Exec method of the IDTCommandTarget interface. This is called when the command is invoked.</summary>
		/// <param term='commandName'>The name of the command to execute.</param>
		/// <param term='executeOption'>Describes how the command should be run.</param>
		/// <param term='varIn'>Parameters passed from the caller to the command handler.</param>
		/// <param term='varOut'>Parameters passed from the command handler to the caller.</param>
		/// <param term='handled'>Informs the caller if the command was handled or not.</param>
		/// <seealso class='Exec' />
		public void Exec(string commandName, vsCommandExecOption executeOption, ref object varIn, ref object varOut, ref bool handled)
		{

			// Removing the handler before adding it keeps one subscription however many times Exec
			// runs.
			Application.ThreadException -= new ThreadExceptionEventHandler(Application_ThreadException);
			Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);


			// One viewer form is shared by all invocations. It is rebuilt only after the user has
			// closed it and it is disposed. Otherwise its tabs are cleared and the form is reused.
			if (_DatasetWatchFrm == null || _DatasetWatchFrm.IsDisposed)
			{
				_DatasetWatchFrm = new DataViewer();
				// The exception viewer calls GoToSourceCode on this object by reflection when a
				// stack frame is double-clicked.
				_DatasetWatchFrm.ExceptionViewerCtl.HighLightObject = this;

			}
			else
				_DatasetWatchFrm.ClearTabPages();
			_DatasetWatchFrm.Hide();
			try
			{
				Debugger dbg = applicationObject.Debugger;
				// With no debug session there is nothing to evaluate, so the empty viewer is
				// shown.
				if (dbg.CurrentMode == dbgDebugMode.dbgDesignMode)
				{
					_DatasetWatchFrm.Show();
					return;
				}

				Expression dataSetExpression = null;
				Expression dataTableExpression = null;
				Expression dataRowExpression = null;

				Expression exceptionExpression = null;
				Expression xmlDocExpression = null;
				Expression selectAllValuesExpression = null;
				Expression finalValueExpression = null;

				Expression specialObjectExpression = null;

				string strDataSetEvaluation;
				string strDataTableEvaluation=null;
				string strDataRowEvaluation=null;

				string strExceptionEvaluation = null;
				string strXmlDocEvaluation = null;
				string strSelectAllValuesEvaluation = null;
				string strSpecialObjectEvaluation = null;
				string strRowEvaluation = null;
				string strFinalEvaluation = null;
				string strXML;
				string strXMLSchema;

				string strToStringEvaluation;
				string strToXmlEvaluation;

				string strOuterXml;
				string innerData;
				string typeName;
				
				bool bShowXML = false;
				bool bDataShown = false;
				bool bExceptionShown = false;
				bool bSpecialObjectShown = false;
				bool bUnknownObjectShown = false;

				int nRow = -1;

				//This does not work if the text ends with a paranthesis, For Eg  (X.ToString()), try X
				TextSelection objSel = (TextSelection)applicationObject.ActiveDocument.Selection;
				string strSelectedObject = objSel.Text;

				// When nothing is selected, the selection is moved and extended by words to
				// capture the word at the caret. A second extension is tried when the first still
				// yields only blanks.
				if (strSelectedObject == null || strSelectedObject.Trim() == "")
				{
					objSel.WordRight(false, -1);
					objSel.WordLeft(false, -1);
					objSel.WordRight(true, -1);
					strSelectedObject = objSel.Text;
					if (strSelectedObject == null || strSelectedObject.Trim() == "")
					{
						objSel.WordRight(true, -1);
						strSelectedObject = objSel.Text;
					}
					objSel.WordLeft(false, -1);
				}
				if (strSelectedObject != null)
					strSelectedObject = strSelectedObject.Trim();

				// If we are looking at C# or VB
				string strSourceType = applicationObject.ActiveDocument.FullName.Substring(applicationObject.ActiveDocument.FullName.Length - 2).ToLower();

				strSpecialObjectEvaluation = GetEvaluationExpression(TypeSpecialObject, strSelectedObject, ".SerializationChanged", strSourceType);
				strExceptionEvaluation = GetEvaluationExpression(TypeException, strSelectedObject, ".StackTrace", strSourceType);
				strXmlDocEvaluation = GetEvaluationExpression(TypeXmlDoc, strSelectedObject, ".InnerXml", strSourceType);

				strDataSetEvaluation = GetEvaluationExpression(TypeDataSet, strSelectedObject, null, strSourceType);
				strDataTableEvaluation = GetEvaluationExpression(TypeDataTable, strSelectedObject, ".TableName", strSourceType);
				strDataRowEvaluation = GetEvaluationExpression(TypeDataRow, strSelectedObject, ".Table.TableName", strSourceType);

				//For Current Data Row
				string currDataset = GetEvaluationExpression(TypeDataRow, strSelectedObject, ".Table.DataSet", strSourceType);
				string currTable = GetEvaluationExpression(TypeDataTable, strSelectedObject, ".DataSet", strSourceType);

				string currTableSetName = GetEvaluationExpression(TypeDataTable, strSelectedObject, ".TableName", strSourceType);
				//For Current Data Set
				strDataSetEvaluation = GetEvaluationExpression(TypeDataSet, strSelectedObject, null, strSourceType);

				strOuterXml = GetEvaluationExpression(TypeXmlDoc, strSelectedObject, ".OuterXml", strSourceType);//For XML Doc

				strToStringEvaluation = GetEvaluationExpression(TypeObject, strSelectedObject, ".ToString()", strSourceType);
				strToXmlEvaluation = GetEvaluationExpression(TypeObject, strSelectedObject, ".ToXml()", strSourceType);

				innerData = GetEvaluationExpression(TypeObject, strSelectedObject + ".ToXml()", ".ToString()", strSourceType);
				typeName = strSelectedObject + ".GetType().FullName";

				// Each probe casts the selection to one candidate type with a 500 ms timeout. Only
				// probes whose value carries no "error:" count as matches.
				dataSetExpression = dbg.GetExpression(strDataSetEvaluation, false, 500);
				dataTableExpression = dbg.GetExpression(strDataTableEvaluation, false, 500);
				dataRowExpression = dbg.GetExpression(strDataRowEvaluation, false, 500);
				exceptionExpression = dbg.GetExpression(strExceptionEvaluation, false, 500);
				xmlDocExpression = dbg.GetExpression(strXmlDocEvaluation, false, 500);
				specialObjectExpression = dbg.GetExpression(strSpecialObjectEvaluation, false, 500);


				// If Evaluation is invalid the value of the Expression will be
				//  Expression.Value = "{error: Identifier not found}"

				if (!ExpressionHasError(specialObjectExpression, null, strSelectedObject))
					bSpecialObjectShown = true;
				else if (!ExpressionHasError(exceptionExpression, null, strSelectedObject))
					bExceptionShown = true;
				else if (!ExpressionHasError(xmlDocExpression, null, strSelectedObject))
					bShowXML = true;
				else if (ExpressionHasError(dataSetExpression, "{System.Data.DataSet}", strSelectedObject))
				{
					if (ExpressionHasError(dataTableExpression, null, strSelectedObject))
					{
						if (ExpressionHasError(dataRowExpression, null, strSelectedObject))
						{
							bUnknownObjectShown = true;
						}
						else
						{
							// For a row, the XML comes from the row's owning DataSet, and the
							// table name is used to pick the tab.
							dataSetExpression = dbg.GetExpression(currDataset, true, 500);
							selectAllValuesExpression = dbg.GetExpression(strDataRowEvaluation, true, 500);
							switch (strSourceType)
							{
								case LangCSharp:
									strRowEvaluation = GetEvaluationExpression(TypeDataRow, strSelectedObject, ".rowID", strSourceType);
									break;

								case LangVB:
									strRowEvaluation = GetEvaluationExpression(TypeDataRow, strSelectedObject, ".rowID", strSourceType);
									break;
								default:
									throw new ApplicationException("C# and VB are the only .NET languages supported");
							}

							// rowID is taken as one-based, e.g. 3 gives nRow 2. nRow stays -1 when
							// it cannot be read. A value that int.Parse rejects is reported
							// through the outer catch.
							finalValueExpression = dbg.GetExpression(strRowEvaluation, true, 500);
							strDataSetEvaluation = currDataset;
							bDataShown = true;
						}
					}
					else
					{
						dataSetExpression = dbg.GetExpression(currTable, true, 500);
						selectAllValuesExpression = dbg.GetExpression(currTableSetName, true, 500);
						strDataSetEvaluation = currTable;
						bDataShown = true;
					}
				}
				else
				{
					bDataShown = true;
				}

				if (bDataShown)
				{
					strXML = "";
					strXMLSchema = "";
					// GetXml and GetXmlSchema are evaluated in the debuggee, so the viewer
					// rebuilds the data from their text alone.
					strFinalEvaluation = strDataSetEvaluation + ".GetXml()";
					dataSetExpression = dbg.GetExpression(strFinalEvaluation, true, 500);
					strXML = dataSetExpression.Value;
					strFinalEvaluation = strDataSetEvaluation + ".GetXmlSchema()";
					dataSetExpression = dbg.GetExpression(strFinalEvaluation, true, 500);
					strXMLSchema = dataSetExpression.Value;

					if (selectAllValuesExpression != null && !ExpressionHasError(selectAllValuesExpression, null, strSelectedObject))
						strSelectAllValuesEvaluation = selectAllValuesExpression.Value.Replace("\"", string.Empty);

					if (finalValueExpression != null && !ExpressionHasError(finalValueExpression, null, strSelectedObject))
						nRow = int.Parse(finalValueExpression.Value) - 1;

					_DatasetWatchFrm.DisplayDataSet(strXML, strXMLSchema, strSelectAllValuesEvaluation, nRow);
				}
				else if (bSpecialObjectShown)
				{
					// ToXml().ToString() gets a 5000 ms timeout instead of the 500 ms used
					// elsewhere.
					finalValueExpression = dbg.GetExpression(innerData, true, 5000);
					if (!ExpressionHasError(finalValueExpression, null, strSelectedObject))
					{
						strSelectAllValuesEvaluation = finalValueExpression.Value;
						// When the special object's text contains this marker, it is shown as an
						// exception rebuilt from (x.ToXml()).
						if (strSelectAllValuesEvaluation.IndexOf("Unknown.Shared.BDO.Object.ToXml()") >= 0)//SpecialObjectTest
						{
							_DatasetWatchFrm.DisplayException(strSelectAllValuesEvaluation);
							_DatasetWatchFrm.DisplayExceptionInViewer(BuildException("(" + strSelectedObject + ".ToXml())", dbg, _DatasetWatchFrm, strSourceType));
						}
						else
							_DatasetWatchFrm.DisplaySpecialObject(strSelectAllValuesEvaluation);
					}

				}
				else if (bExceptionShown)
				{
					finalValueExpression = dbg.GetExpression(strToStringEvaluation, true, 500);
					if (!ExpressionHasError(finalValueExpression, null, strSelectedObject))
					{
						strSelectAllValuesEvaluation = finalValueExpression.Value;
						_DatasetWatchFrm.DisplayException(strSelectAllValuesEvaluation);
						_DatasetWatchFrm.DisplayExceptionInViewer(BuildException(strSelectedObject, dbg, _DatasetWatchFrm, strSourceType));
					}
				}
				else if (bShowXML)
				{
					finalValueExpression = dbg.GetExpression(strOuterXml, true, 500);

					if (!ExpressionHasError(finalValueExpression, null, strSelectedObject))
					{
						strSelectAllValuesEvaluation = finalValueExpression.Value;
						_DatasetWatchFrm.DisplayXmlDocument(strSelectAllValuesEvaluation);
					}
				}
				else if (bUnknownObjectShown)
				{

					bool bXML = false;
					// ToXml is only attempted on an unknown object. Its result is used only if it
					// loads as XML after CleanString. Otherwise ToString is shown.
					try
					{
						finalValueExpression = dbg.GetExpression(strToXmlEvaluation, true, 500);
						if (!ExpressionHasError(finalValueExpression, null, strSelectedObject))
						{
							strSelectAllValuesEvaluation = finalValueExpression.Value;

							try
							{
								XmlDocument doc = new XmlDocument();
								doc.LoadXml(SerializableException.CleanString(strSelectAllValuesEvaluation));
								bXML = true;
							}
							catch
							{
							}
							if (bXML)
								_DatasetWatchFrm.DisplayXmlDocument(strSelectAllValuesEvaluation);
						}
					}
					catch
					{
					}
					if (!bXML)
					{
						finalValueExpression = dbg.GetExpression(strToStringEvaluation, true, 500);
						if (!ExpressionHasError(finalValueExpression, null, strSelectedObject))
						{
							strSelectAllValuesEvaluation = finalValueExpression.Value;
							_DatasetWatchFrm.DisplayUnknownObject(strSelectAllValuesEvaluation);
						}
					}
				}

				// The type line is evaluated for every kind of selection, with its quotes
				// stripped, e.g. Type : {System.Data.DataSet}.
				finalValueExpression = dbg.GetExpression(typeName, true, 500);
				string strTotalText;
				strTotalText = "Variable Name : " + strSelectedObject + " <<==>> Type : {" + finalValueExpression.Value.Replace("\"", string.Empty) + "}";
				_DatasetWatchFrm.DisplayObjectType(strTotalText);
				_DatasetWatchFrm.Show();

			}
			catch (System.Exception ex)
			{
				// Errors are reported inside the viewer. A failure while reporting is swallowed so
				// it does not reach Visual Studio.
				try
				{
					_DatasetWatchFrm.DisplayDataViewerError(ex.ToString());
					_DatasetWatchFrm.Show();
				}
				catch
				{
				}

			}

		}

		/// <summary>
		/// The timeout of -1 is passed as given. A conversion failure is shown in the viewer and
		/// yields null.
		/// </summary>
		private SerializableException BuildException(string str, Debugger debugger, DataViewer viewer, string sourceType)
		{
			Expression expr;
			expr = debugger.GetExpression(GetEvaluationExpression(TypeException, str, null, sourceType), true, -1);

			if (!ExpressionHasError(expr, null, str))
			{
				try
				{
					return SerializableException.BuildExceptionFromExpression(expr, 0);
				}
				catch (System.Exception ex)
				{
					viewer.DisplayDataViewerError(string.Format("Exception in converstion process to display Exception \n {0}", ex.ToString()));
				}
			}

			return null;
		}

		public void GoToSourceCode(string file, string line)
		{
			int nLine = 0;
			int nColumn = 10;
			string strFile = string.Empty;

			try
			{
				nLine = int.Parse(line);
				strFile = file.Substring(0, file.LastIndexOf(':'));
				// A file outside the solution is opened with File.OpenFile and then looked up
				// again. If it is still not found, the caret moves in whichever document is
				// active.
				EnvDTE.ProjectItem item = applicationObject.Solution.FindProjectItem(strFile);
				if (item == null)
				{
					applicationObject.ExecuteCommand("File.OpenFile", strFile);
					item = applicationObject.Solution.FindProjectItem(strFile);
				}
				if (item != null)
					item.Open(EnvDTE.Constants.vsViewKindPrimary).Activate();
				TextSelection sel = (TextSelection)applicationObject.ActiveDocument.Selection;
				sel.StartOfDocument(false);
				// The column is always 10. The whole line is then selected, so only the line
				// matters.
				sel.MoveToLineAndOffset(nLine, nColumn, false);
				sel.SelectLine();
			}
			catch
			{
			}
		}


		private bool IsDebugging()
		{
			Debugger dbg = applicationObject.Debugger;
			if (dbg == null) return false;
			else return (!(dbg.CurrentMode == dbgDebugMode.dbgDesignMode));
		}

		private bool ExpressionHasError(Expression expr, string type, string originalContext)
		{
			Debugger dbg = applicationObject.Debugger;

			if (type != null)
			{
				if (expr.Value.IndexOf("error:") > -1)
					return true;
				else if (expr.Value != type)
				{
					Expression expr2 = dbg.GetExpression(originalContext + ".GetType().BaseType.Name", true, 500);
					string actual = expr2.Value.Replace("\"", string.Empty);
					// The expected name is the text after the last '.' without the brace, e.g.
					// "{System.Data.DataSet}" gives "DataSet". Only the direct base type is
					// compared.
					string expected = type.Substring(type.LastIndexOf(".") + 1).Replace("}", string.Empty);
					return (actual != expected);
				}
				else
					return false;
			}
			else
			{
				if (expr.Value.IndexOf("error:") > -1)
					return true;
				else return false;
			}
		}

		/// <summary>
		/// The selection is wrapped in a language-specific cast, e.g. type System.Data.DataTable,
		/// object tbl, ".TableName" gives "((System.Data.DataTable)tbl).TableName" in C# and
		/// "ctype(tbl, System.Data.DataTable).TableName" in VB.
		/// </summary>
		private string GetEvaluationExpression(string type, object selectedObject, string propOrMethod, string SourceType)
		{
			switch (SourceType)
			{
				case LangCSharp:
					return "((" + type + ")" + selectedObject + ")" + propOrMethod;

				case LangVB:
					// VB's ctype is given the framework name for int.
					if (type == "int") type = "System.Int32";
					return "ctype(" + selectedObject + ", " + type + ")" + propOrMethod;
				default:
					throw new ApplicationException("Invalid Source Type : Expected 'cs' or 'vb'");
			}

		}

		public static ManualResetEvent mre = new ManualResetEvent(false);
		private _DTE applicationObject;
		private AddIn addInInstance;

		private void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			MessageBox.Show(string.Concat("Unhandled Exception In AddIn . Ignoring Exception : ", e != null && e.Exception != null ? e.Exception.ToString() : ""));
		}
	}
}
