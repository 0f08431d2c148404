/*
 * Helpers that build the Reporting Tool window against the shared database connection, compile
 * report plug-ins at run time with CSharpCodeProvider into fresh temp folders, and look up
 * controls by type or by name.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ATSIICore;
using ATSIICore.Database;
using ATSIICore.Database.Selection;
using GenericGUI;
using Microsoft.CSharp;
using ReportingTool;
using ReportingTool.Data;
using ReportingTool.View;
using XRite.Utility.Application;
using XRite.Utility.Database;
using XRite.Utility.DB;
using XRite.Utility.PercentComplete;
using Xunit;

// The tests share the program's database connection and window thread.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ReportingTool.Tests
{
	/// <summary>
	/// Records messages and errors instead of showing message boxes, so tests are not blocked by
	/// modal dialogs and can assert on what would have been shown.
	/// </summary>
	internal class RecordingShower : ShowerWaitDialog
	{
		public readonly List<string> Messages = new List<string>();
		public readonly List<Exception> Errors = new List<Exception>();

		public override void PopupMessageBox(string message)
		{
			Messages.Add(message);
		}

		public override void PopupErrorMessageBox(Exception exception)
		{
			Errors.Add(exception);
		}
	}

	internal static class Harness
	{
		public static IConfigurationSettings ProgramSettings
		{
			get { return ConfigurationSettingsFactory.GetConfigurationSettings(new ApplicationTypeModel().ApplicationType); }
		}

		/// <summary>
		/// Joins the window, model and controller as ReportingToolApp does after the loader.
		/// </summary>
		public static FrmReportingTool Open(string reportDirectory, IConfigurationSettings settings, ShowerWaitDialog shower, IDatabaseSelectionLauncher launcher = null)
		{
			FrmReportingTool form = new FrmReportingTool();
			ModelReportingTool model = new ModelReportingTool(reportDirectory, new DatabaseConnectionChangerFactory(), settings);
			// The restorer lists databases through the singleton connection, so the real dialog
			// lists the databases of the server that the settings name.
			DatabaseSelectionBuilder builder = new DatabaseSelectionBuilder(new DatabaseRestorer(
				new DBMasterDataSource(DataBaseConnectionSingleton.GetSqlConnection()), new SMOServer(new PercentCompleteModel()),
				"", "ATSII", Environment.MachineName), shower);
			// Without a launcher, the dialog-based launcher is used. The tests pass their own
			// launcher when they must not show a modal list.
			new ControllerReportingTool(form, model, launcher ?? new DatabaseSelectionLauncher(builder), shower);
			// Shown without blocking, so the test keeps control, and its using block disposes the
			// window.
			form.Show();
			return form;
		}

		public static string NewReportDirectory()
		{
			// The "N" format gives 32 hex digits without hyphens, so each call makes a new empty
			// folder; nothing deletes these folders.
			string directory = Path.Combine(Path.GetTempPath(), "reports-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(directory);
			return directory;
		}

		/// <summary>
		/// A report class whose Run leaves its owner in the AppDomain data "ran".
		/// </summary>
		public static string Report(string className, string name)
		{
			// For example, Report("Good", "Good Report") gives class Good, whose GetName returns
			// "Good Report". Concatenating several results gives one assembly with several report
			// classes.
			return "public class " + className + " : XRite.Utility.Reporting.IReport { public string GetName() { return \"" + name + "\"; }"
			       + " public void Run(System.Windows.Forms.Form owner) { System.AppDomain.CurrentDomain.SetData(\"ran\", owner); } }";
		}

		public static string Compile(string directory, string fileName, string source, params string[] references)
		{
			string path = Path.Combine(directory, fileName);
			// The plug-in references System, Windows Forms and the assembly that defines IReport,
			// plus any extra paths, such as the dependency of missing.dll. The DLL is written to
			// the given path.
			CompilerParameters parameters = new CompilerParameters(new[] { "System.dll", "System.Windows.Forms.dll", typeof(XRite.Utility.Reporting.IReport).Assembly.Location }.Concat(references).ToArray(), path);
			CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
			// Any compile error fails the test, with the errors as the message, one per line.
			Assert.False(results.Errors.HasErrors, string.Join("\n", results.Errors.Cast<CompilerError>()));
			return path;
		}

		/// <summary>
		/// Depth first: each match is yielded before its own descendants, and the children of a
		/// match are still searched.
		/// </summary>
		public static IEnumerable<T> FindAll<T>(Control parent) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				if (child is T)
				{
					yield return (T)child;
				}
				foreach (T found in FindAll<T>(child))
				{
					yield return found;
				}
			}
		}

		public static Control Find(Control parent, string name)
		{
			// Searches all descendants. Single throws when no control, or more than one control,
			// has the name.
			return parent.Controls.Find(name, true).Single();
		}
	}
}
