/*
 * These tests check which plug-in assemblies the report folder scan lists, whether a clicked
 * report runs with the window as its owner, the message for an empty folder, the exception for a
 * missing folder, and how the G7 licence and the density-only flag decide whether an assembly is
 * valid.
 */
using System;
using System.IO;
using System.Linq;
using ATSIICore;
using XRite.UI.TigerStudio.ListBox;
using Xunit;

namespace ReportingTool.Tests
{
	public class ReportsTests
	{
		/// <summary>
		/// Settings that enable G7 alone, so the G7 plug-in passes, while ProgramSettings rejects
		/// it because the stub's IsG7Enabled returns false.
		/// </summary>
		private class G7Licensed : IConfigurationSettings
		{
			public bool IsDensityOnly() { return false; }
			public bool IsG7Enabled() { return true; }
			public bool IsISOEnabled() { return false; }
		}

		[Fact]
		public void ListsOnlyValidReportsAndRunsTheClickedOne()
		{
			string directory = Harness.NewReportDirectory();
			Harness.Compile(directory, "good.dll", Harness.Report("Good", "Good Report"));
			// Assemblies with two and with three report classes; the Single check below expects
			// neither of them to be listed.
			Harness.Compile(directory, "two.dll", Harness.Report("First", "First") + Harness.Report("Second", "Second"));
			Harness.Compile(directory, "three.dll", Harness.Report("One", "One") + Harness.Report("Two", "Two") + Harness.Report("Three", "Three"));
			Harness.Compile(directory, "plain.dll", "public class Plain {}");
			Harness.Compile(directory, "g7.dll", Harness.Report("G7", "G7 Report"));
			// A file that holds only the two characters "MZ" and nothing after them, so it cannot
			// load as an assembly.
			File.WriteAllText(Path.Combine(directory, "native.dll"), "MZ");
			string dependency = Harness.Compile(Harness.NewReportDirectory(), "dependency.dll", "public class Base {}");
			// Missing derives from Base in dependency.dll, which was compiled into another folder,
			// so Base cannot be resolved from the report folder.
			Harness.Compile(directory, "missing.dll", "public class Missing : Base {}", dependency);

			using (var form = Harness.Open(directory, Harness.ProgramSettings, new RecordingShower()))
			{
				// Of the seven files, only good.dll yields a list item, and the item is named
				// after GetName, not after the class.
				ListBoxItem item = Harness.FindAll<ListBoxItem>(form).Single();
				Assert.Equal("Good Report", item.Name);

				item.PerformClick();
				// Harness.Report's Run stores its owner under "ran", so this shows the click ran
				// the report with the window as owner.
				Assert.Same(form, AppDomain.CurrentDomain.GetData("ran"));
				// The program writes this line to the log in the test's base folder when it
				// invokes Run.
				Assert.Contains("Invoking method Run", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ATSIIScan.log")));
			}
		}

		[Fact]
		public void LicensedG7ReportIsListed()
		{
			string directory = Harness.NewReportDirectory();
			Harness.Compile(directory, "g7.dll", Harness.Report("G7", "G7 Report"));

			using (var form = Harness.Open(directory, new G7Licensed(), new RecordingShower()))
			{
				Assert.Equal("G7 Report", Harness.FindAll<ListBoxItem>(form).Single().Name);
			}
		}

		[Fact]
		public void EmptyFolderIsToldAndMissingFolderThrows()
		{
			RecordingShower shower = new RecordingShower();
			using (var form = Harness.Open(Harness.NewReportDirectory(), Harness.ProgramSettings, shower))
			{
				Assert.Equal(new[] { "No valid report files found" }, shower.Messages);
				Assert.Empty(Harness.FindAll<ListBoxItem>(form));
			}

			string missing = Path.Combine(Path.GetTempPath(), "missing-" + Guid.NewGuid().ToString("N"));
			// A missing folder throws while Open builds the model and controller, instead of
			// reaching the shower as a message.
			var error = Assert.Throws<ApplicationException>(() => Harness.Open(missing, Harness.ProgramSettings, shower));
			Assert.Equal("Directory " + missing + " not found", error.Message);
		}

		[Fact]
		public void DensityOnlyRejectsAnAssemblyWhoseFirstReportIsG7()
		{
			string path = Harness.Compile(Harness.NewReportDirectory(), "g7.dll", Harness.Report("G7", "G7 Report"));

			// With true as the second argument, which is the density-only case in this test's
			// name, the single-report G7 assembly is invalid; with false it is valid.
			Assert.False(new AssemblyInvoker().IsValidAssembly(path, true));
			Assert.True(new AssemblyInvoker().IsValidAssembly(path, false));
		}
	}
}
