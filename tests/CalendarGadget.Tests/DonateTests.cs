/*
 * Runs Donate.exe under Mono with PATH led by a folder in which the donation URL, taken as a path,
 * is a symbolic link to a browser program five folders above the test output. It passes when the
 * process exits with 0 and its output says it opened that URL.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace CalendarGadget.Tests
{
    public class DonateTests
    {
        [Fact]
        public void DonateOpensTheDonationPage()
        {
            const string url = "http://donations.example/donate.aspx?p=calendargadget";
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string browser = Path.GetFullPath(Path.Combine(folder, "../../../../../stubs/browser"));
            // Mono runs the program that PATH holds under the URL's own name.
            string urls = Path.Combine(Gadget.DataFolder, "urls");
            string link = Path.Combine(urls, url);
            // The slashes in the URL nest the link several folders deep, so those folders must
            // exist before ln runs.
            Directory.CreateDirectory(Path.GetDirectoryName(link));
            Process.Start("ln", "-sf \"" + browser + "\" \"" + link + "\"").WaitForExit();

            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "Donate.exe") + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.EnvironmentVariables["PATH"] = urls + ":" + Environment.GetEnvironmentVariable("PATH");
            using (Process donate = Process.Start(start))
            {
                string output = donate.StandardOutput.ReadToEnd();
                donate.WaitForExit();
                Assert.Equal(0, donate.ExitCode);
                Assert.Contains("opened " + url, output);
            }
        }
    }
}
