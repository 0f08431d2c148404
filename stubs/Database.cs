// Stand-ins for the suite's database libraries, written for the Reporting Tool from its calls.
// SQL Server can't run here: PostgreSQL (through Npgsql) stands in for it. Nothing here
// restores backups. Not the suite's own code.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Npgsql;
using ATSIICore;
using ATSIICore.Database;
using GenericGUI;
using XRite.ColorEnumerations;
using XRite.Utility.DB;
using XRite.Utility.IniFile;
using XRite.Utility.PercentComplete;

namespace XRite.Utility.DB
{
	/// <summary>
	/// The program's current connection, opened on first use from the settings' connection string.
	/// </summary>
	public static class DataBaseConnectionSingleton
	{
		private static readonly object s_lock = new object();
		private static NpgsqlConnection s_connection;

		public static NpgsqlConnection GetSqlConnection()
		{
			lock (s_lock)
			{
				if (s_connection == null)
				{
					NpgsqlConnection connection = new NpgsqlConnection(ATSIIAppsHelper.GetDatabaseConnectionString());
					connection.Open();
					s_connection = connection;
				}
				return s_connection;
			}
		}

		internal static void ReplaceSqlConnection(NpgsqlConnection connection)
		{
			lock (s_lock)
			{
				if (s_connection != null)
				{
					s_connection.Close();
				}
				s_connection = connection;
			}
		}
	}

	/// <summary>
	/// Lists the databases of the server that the connection reaches.
	/// </summary>
	public class DBMasterDataSource
	{
		private readonly NpgsqlConnection m_connection;

		public DBMasterDataSource(NpgsqlConnection connection)
		{
			m_connection = connection;
		}

		internal List<string> GetDatabaseNames()
		{
			List<string> names = new List<string>();
			lock (m_connection)
			{
				if (m_connection.State != System.Data.ConnectionState.Open)
				{
					m_connection.Open();
				}
				using (NpgsqlCommand command = new NpgsqlCommand("SELECT datname FROM pg_database WHERE NOT datistemplate ORDER BY datname", m_connection))
				using (NpgsqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						names.Add(reader.GetString(0));
					}
				}
			}
			return names;
		}
	}
}

namespace XRite.Utility.PercentComplete
{
	public class PercentCompleteModel
	{}
}

namespace XRite.Utility.Database
{
	public class SMOServer
	{
		public SMOServer(PercentCompleteModel percentCompleteModel)
		{}
	}
}

namespace ATSIICore
{
	public static partial class ATSIIAppsHelper
	{
		public static NpgsqlConnection GetSqlConnection()
		{
			return DataBaseConnectionSingleton.GetSqlConnection();
		}

		public static string GetDatabaseConnectionString(INIFileFactory iniFileFactory, EApplicationType appType)
		{
			return iniFileFactory.Get("Database", "ConnectionString");
		}

		/// <summary>
		/// The connection string of the settings in the program's folder.
		/// </summary>
		internal static string GetDatabaseConnectionString()
		{
			return INIFileFactory.Read("Database", "ConnectionString");
		}
	}
}

namespace ATSIICore.Database
{
	public class DatabaseRestorer
	{
		internal readonly DBMasterDataSource m_masterDataSource;

		public DatabaseRestorer(DBMasterDataSource masterDataSource, XRite.Utility.Database.SMOServer smoServer, string connectionString, string databasePrefix, string machineName)
		{
			m_masterDataSource = masterDataSource;
		}
	}

	public class DatabaseConnectionChangerFactory
	{
		public DatabaseConnectionChanger CreateDBUpdater()
		{
			return new DatabaseConnectionChanger();
		}
	}

	public class DatabaseConnectionChanger
	{
		/// <summary>
		/// Opens the named database on the settings' server; it then becomes the program's connection.
		/// </summary>
		public void InitDatabase(string databaseName)
		{
			NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(ATSIIAppsHelper.GetDatabaseConnectionString());
			builder.Database = databaseName;
			NpgsqlConnection connection = new NpgsqlConnection(builder.ConnectionString);
			connection.Open();
			DataBaseConnectionSingleton.ReplaceSqlConnection(connection);
		}
	}
}

namespace ATSIICore.Database.Selection
{
	public class DatabaseSelectionBuilder
	{
		private readonly DatabaseRestorer m_restorer;

		public DatabaseSelectionBuilder(DatabaseRestorer restorer, ShowerWaitDialog shower)
		{
			m_restorer = restorer;
		}

		/// <summary>
		/// A modal list of the server's databases; returns the chosen name, null on Cancel.
		/// </summary>
		internal string ShowSelectionDialog(Form owner)
		{
			using (Form dialog = new Form { Text = "Change Source", Size = new Size(320, 360), StartPosition = FormStartPosition.CenterParent })
			{
				ListBox databases = new ListBox { Name = "databases", Dock = DockStyle.Fill };
				databases.Items.AddRange(m_restorer.m_masterDataSource.GetDatabaseNames().ToArray());
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
				dialog.Controls.AddRange(new Control[] { databases, ok, cancel });
				dialog.AcceptButton = ok;
				dialog.CancelButton = cancel;
				return dialog.ShowDialog(owner) == DialogResult.OK ? (string)databases.SelectedItem : null;
			}
		}
	}

	public class DatabaseSelectionLauncher : IDatabaseSelectionLauncher
	{
		private readonly DatabaseSelectionBuilder m_builder;

		public DatabaseSelectionLauncher(DatabaseSelectionBuilder builder)
		{
			m_builder = builder;
		}

		public string ChangeDatabaseSelection(Form owner)
		{
			return m_builder.ShowSelectionDialog(owner);
		}
	}
}

namespace GenericGUI
{
	public interface IDatabaseSelectionLauncher
	{
		string ChangeDatabaseSelection(Form owner);
	}

	public interface ILongTask
	{
		void DoTask(object argument);
	}

	/// <summary>
	/// Message boxes and the wait window over the owner form.
	/// </summary>
	public class ShowerWaitDialog
	{
		internal Form m_owner;

		public virtual void PopupMessageBox(string message)
		{
			MessageBox.Show(m_owner, message);
		}

		public virtual void PopupErrorMessageBox(Exception exception)
		{
			MessageBox.Show(m_owner, exception.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Shows the text in a modal window while the task runs on a worker thread; the window
		/// closes when the task ends, and the task's exception is thrown to the caller.
		/// </summary>
		public virtual void ShowWaitDialog(ILongTask task, object argument, string text)
		{
			Exception error = null;
			using (Form dialog = new Form { Text = text, ControlBox = false, Size = new Size(300, 100), StartPosition = FormStartPosition.CenterParent })
			{
				dialog.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
				dialog.Shown += delegate
				{
					new Thread(() =>
					{
						try
						{
							task.DoTask(argument);
						}
						catch (Exception ex)
						{
							error = ex;
						}
						dialog.BeginInvoke((MethodInvoker)dialog.Close);
					}) { IsBackground = true }.Start();
				};
				dialog.ShowDialog(m_owner);
			}
			if (error != null)
			{
				throw error;
			}
		}
	}
}
