/*
 * These tests drive the change-database button through a launcher that returns a fixed name. They
 * check that the shared connection and the current-database label both follow a valid choice, and
 * that an unknown name or a cancel leaves both alone.
 */
using System.Windows.Forms;
using ATSIICore;
using ATSIICore.Database;
using GenericGUI;
using XRite.UI.TigerStudio.Buttons;
using Xunit;

namespace ReportingTool.Tests
{
	public class DatabaseTests
	{
		/// <summary>
		/// This must be the database named by the connection string in LOCALSETTINGS.INI, because
		/// the tests expect the first connection to open it.
		/// </summary>
		private const string SettingsDatabase = "atsii";

		/// <summary>
		/// Stands for the selection dialog: picks the given name, or cancels with null.
		/// </summary>
		private class PickingLauncher : IDatabaseSelectionLauncher
		{
			public string m_name;

			public string ChangeDatabaseSelection(Form owner)
			{
				return m_name;
			}
		}

		private static void ChangeSource(Form form, PickingLauncher launcher, string name)
		{
			launcher.m_name = name;
			// Find throws unless exactly one control on the form has this name.
			BtnAction button = (BtnAction)Harness.Find(form, "_btnChangeDatabase");
			// Selected is set before the click so that the assertion below shows the click handler
			// clears it.
			button.Selected = true;
			button.PerformClick();
			Assert.False(button.Selected);
		}

		private static void AssertCurrentDatabase(Form form, string name)
		{
			Assert.Equal(name, ATSIIAppsHelper.GetSqlConnection().Database);
			Assert.Equal(name, Harness.Find(form, "_lblCurrentDatabase").Text);
		}

		[Fact]
		public void LabelShowsTheSettingsDatabaseAndTheChosenOne()
		{
			PickingLauncher launcher = new PickingLauncher();
			using (var form = Harness.Open(Harness.NewReportDirectory(), Harness.ProgramSettings, new RecordingShower(), launcher))
			{
				try
				{
					AssertCurrentDatabase(form, SettingsDatabase);
					ChangeSource(form, launcher, "postgres");
					AssertCurrentDatabase(form, "postgres");
				}
				finally
				{
					// The connection is a process-wide singleton, so the settings database is
					// restored even when an assertion fails; otherwise later tests would start on
					// postgres.
					new DatabaseConnectionChangerFactory().CreateDBUpdater().InitDatabase(SettingsDatabase);
				}
			}
		}

		[Fact]
		public void UnknownDatabaseOrCancelKeepsTheCurrentOne()
		{
			PickingLauncher launcher = new PickingLauncher();
			RecordingShower shower = new RecordingShower();
			using (var form = Harness.Open(Harness.NewReportDirectory(), Harness.ProgramSettings, shower, launcher))
			{
				ChangeSource(form, launcher, "no_such_database");
				// An unknown name reaches the shower as one error. The second Single check below
				// shows that a cancel (null) adds no further error.
				Assert.Single(shower.Errors);
				AssertCurrentDatabase(form, SettingsDatabase);

				ChangeSource(form, launcher, null);
				Assert.Single(shower.Errors);
				AssertCurrentDatabase(form, SettingsDatabase);
			}
		}
	}
}
