/*
 * Starts a process for a donation page URL, then exits without waiting.
 */
namespace Donate
{
    class Program
    {
        static void Main()
        {
            System.Diagnostics.Process.Start("http://donations.example/donate.aspx?p=calendargadget");
        }
    }
}
