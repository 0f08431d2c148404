using System;
using System.IO;
using System.Windows.Forms;
using ATSIICore;
using ReportingTool.Data;
using ReportingTool.View;
using GenericGUI;

namespace ReportingTool
{
	/// <summary>
	/// Wires the report list and database switching of the form to the model; the constructor does
	/// all setup, including the initial report scan.
	/// </summary>
	public class ControllerReportingTool
	{
		private class ChangeDatabaseLongTask : ILongTask
		{
			private  ModelReportingTool m_modelReportingTool;
			private string m_strDatabaseName;

			public ChangeDatabaseLongTask(ModelReportingTool model,
											    string strDatabaseName)
			{
				m_modelReportingTool = model;
				m_strDatabaseName = strDatabaseName;
			}

			public void DoTask(Object obj)
			{
				m_modelReportingTool.ChangeDatabaseConnection(m_strDatabaseName);
			}
		}

		private FrmReportingTool _frmReportingTool;
		private ModelReportingTool _modelReportingTool;
		private ShowerWaitDialog _shower;
		private AssemblyInvoker _assemblyInvoker;
		private IDatabaseSelectionLauncher _dbSelectionLauncher;

		public ControllerReportingTool(FrmReportingTool frmReportingTool,
												 ModelReportingTool model,
											IDatabaseSelectionLauncher dbSelectionLauncher,
												 ShowerWaitDialog shower)
		{
			InitController(frmReportingTool, model, dbSelectionLauncher, shower, new AssemblyInvoker());
		}

		/// <summary>
		/// Lets a different AssemblyInvoker be supplied; the public constructor always passes a new
		/// one.
		/// </summary>
		private ControllerReportingTool(FrmReportingTool frmReportingTool,
												 ModelReportingTool model,
											IDatabaseSelectionLauncher dbSelectionLauncher,
												 ShowerWaitDialog shower,
												 AssemblyInvoker assemblyInvoker)
		{
			InitController(frmReportingTool, model, dbSelectionLauncher, shower, assemblyInvoker);
		}

		private void InitController(FrmReportingTool frmReportingTool,
												 ModelReportingTool model, 
											IDatabaseSelectionLauncher dbSelectionLauncher,
												 ShowerWaitDialog shower,
												 AssemblyInvoker assemblyInvoker)
		{
			// dbSelectionLauncher is not checked, so a null launcher only fails when the operator
			// asks to change the database.
			if (assemblyInvoker == null)
			{
				throw new ArgumentNullException("assemblyInvoker");
			}

			_assemblyInvoker = assemblyInvoker;

			InitController(frmReportingTool, model, dbSelectionLauncher, shower);
		}

		private void InitController(FrmReportingTool frmReportingTool,
									 ModelReportingTool model,
								IDatabaseSelectionLauncher dbSelectionLauncher,
									 ShowerWaitDialog	shower)
		{
			if (frmReportingTool == null)
			{
				throw new ArgumentNullException("frmReportingTool");
			}

			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			if (shower == null)
			{
				throw new ArgumentNullException("shower");
			}

			_frmReportingTool = frmReportingTool;
			_modelReportingTool = model;
			_shower = shower;
			_dbSelectionLauncher = dbSelectionLauncher;

			// Initialize view components with initial data
			InitReports();
			InitDialog();
			AddEventHandler();
		}

		private void InitDialog()
		{
			//get database connection string and intialize view with database name
			_frmReportingTool.DatabaseConnectionName = _modelReportingTool.GetDBConnectionName();
		}

		private void AddEventHandler()
		{
			_frmReportingTool.ReportSelected += OnReportSelectedFromView;
			_frmReportingTool.ChangeDatabase += OnDatabaseChange;
		}

		public void InitReports()
		{
			// Populate the ReportingTool Form with all .dll assemblies in the Reports directory
			DirectoryInfo dirReport = new DirectoryInfo(_modelReportingTool.ReportDirectory);
			// A missing folder is fatal, while a folder with no valid reports only shows a message
			// and leaves the list empty.
			if (dirReport.Exists)
			{
				foreach (FileInfo fiReport in dirReport.GetFiles("*.dll"))
				{
					string assemblyNameWithPath = GetReportNameWithPath(fiReport.Name);
					// IsValidAssembly sets AssemblyClassType as a side effect, so it must be read
					// immediately after this call and before any other validation.
					if(_assemblyInvoker.IsValidAssembly(assemblyNameWithPath, ApplicationOptions.IsDensityOnly()))
					{
						_modelReportingTool.AddAssemblyInfo(assemblyNameWithPath, _assemblyInvoker.AssemblyClassType);
					}
				}
				// if the user selected directory DOES NOT contain any valid report DLLs, inform the user
				if (_modelReportingTool.Reports.Count < 1)
				{
					_shower.PopupMessageBox(ResourceBundleReportingTool.GetResourceBundleReportingTool().GetString("No valid report files found"));
					return;
				}
				_frmReportingTool.InitReports(_modelReportingTool.Reports);
			}
			else
			{
				throw new ApplicationException(string.Format(ResourceBundleReportingTool.GetResourceBundleReportingTool().GetString("Directory {0} not found"), _modelReportingTool.ReportDirectory));
			}
		}

		private string GetReportNameWithPath(String strReport)
		{
			return _modelReportingTool.ReportDirectory + "\\" + strReport;
		}

		// Load the selected Report dll and Invoke its Run method, the user can select a report from the list .
		// Event Handler called from the View - frmReportingTool.ReportSelected (Observer Pattern)
		private void OnReportSelectedFromView(string selectedReport)
		{
			String strAssemblyPath = _modelReportingTool.GetAssemblyNameFromReportName(selectedReport);
			// Passes the main form as the single argument to the report's Run method.
			_assemblyInvoker.InvokeMethodInAssembly(strAssemblyPath, "Run", new object[] { _frmReportingTool });
		}

		private void OnDatabaseChange()
		{
			string selectedDatabaseConnection = _dbSelectionLauncher.ChangeDatabaseSelection(_frmReportingTool);
			// unselect change database button on the view
			_frmReportingTool.SelectChangeDatabaseButton = false;

			// Null means the selection dialog was cancelled.
			if (selectedDatabaseConnection != null)
			{
				// Show a wait dialog and attach a new thread to it and execute the main task for initializing the Database component.
				ChangeDatabaseLongTask longTask = new ChangeDatabaseLongTask(_modelReportingTool,
																			 selectedDatabaseConnection);
				try
				{
					// The label is updated only if the wait dialog returns without throwing.
					_shower.ShowWaitDialog(longTask, this, ResourceBundleReportingTool.GetResourceBundleReportingTool().GetString("UPDATING DATABASE"));

					// Update the Current DB on the view as a database connection change was made
					_frmReportingTool.DatabaseConnectionName = selectedDatabaseConnection;
				}
				catch (Exception ex)
				{
					_shower.PopupErrorMessageBox(ex);
				}
			}
		}
	}
}
