/*
 * Runs ReportingTool.exe under mono with no arguments and again with /nosplash, expecting each run
 * to exit with code 0 within a minute and report "registration was refused" on standard error.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xunit;

namespace ReportingTool.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartEndsCleanlyAfterTheRegistrationCheckRefuses()
		{
			foreach (string arguments in new[] { "", "/nosplash" })
			{
				ProcessStartInfo info = new ProcessStartInfo("mono", "ReportingTool.exe " + arguments)
				{
					UseShellExecute = false,
					RedirectStandardError = true,
					WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
				};
				info.EnvironmentVariables["MONO_IOMAP"] = "all";
				using (Process process = Process.Start(info))
				{
					// Reading stderr before waiting keeps a full pipe from stalling the child.
					Task<string> error = process.StandardError.ReadToEndAsync();
					if (!process.WaitForExit(60000))
					{
						// Killed so a hung run does not outlive the test.
						process.Kill();
						Assert.Fail("ReportingTool.exe " + arguments + " did not end");
					}
					Assert.Equal(0, process.ExitCode);
					Assert.Contains("registration was refused", error.Result);
				}
			}
		}
	}
}
