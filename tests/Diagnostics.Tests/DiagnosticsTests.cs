using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using QuadaVia.SecondChance.Diagnostics;
using Xunit;

public class DiagnosticsTests
{
    [Fact]
    public void EachGathererWritesIntoItsTempFolder()
    {
        foreach (BaseDiagsGatherer g in new BaseDiagsGatherer[] { new ADIDiagsGatherer(), new WPTDiagsGatherer(), new PhishDiagsGatherer(), new RanSimDiagsGatherer(), new SCDiagsGatherer() })
        {
            var messages = new List<string>();
            g.OnMessageEvent += (s, m) => messages.Add(m);
            g.OnDoEventsEvent += s => { };
            Directory.CreateDirectory(g.TempDirectoryPath);
            g.GatherData();
            Assert.True(File.Exists(Path.Combine(g.TempDirectoryPath, "InstalledProgramsReport.csv")), g.ZipPrefix);
            Assert.True(File.ReadAllLines(Path.Combine(g.TempDirectoryPath, "ProcessReport.csv")).Length > 1, g.ZipPrefix);
            Assert.Contains(messages, m => m.StartsWith("Failed to get MSInfo nfo"));
            Directory.Delete(g.TempDirectoryPath, true);
        }
    }

    [Fact]
    public void RunWithYesAttachesZipAndCommentToTicket()
    {
        string hd = Helpdesk();
        List<string> shown = Run("1001", "Pat@Customer.example", "Prompts stopped");
        JObject comment = JObject.Parse(File.ReadAllText(Path.Combine(hd, "comments", "1001_1.json")));
        Assert.True((bool)comment["Public"]);
        Assert.EndsWith("Prompts stopped", (string)comment["Body"]);
        JObject upload = JObject.Parse(File.ReadAllText(Path.Combine(hd, "uploads", comment["Uploads"][0] + ".json")));
        Assert.Matches(@"^KB4SC_1001_.*\.zip$", (string)upload["FileName"]);
        Assert.Equal((byte)'P', Convert.FromBase64String((string)upload["FileData"])[0]);
        Assert.False(Directory.Exists(new SCDiagsGatherer().TempDirectoryPath));
        Assert.Equal(new[] { "QuadaVia Diagnostics" }, shown);

        // A helpdesk that cannot store the upload: Run reports the failure, not success.
        File.WriteAllText(Path.Combine(Helpdesk(), "uploads"), "");
        Run("1001", "pat@customer.example", "");
        string temp = new SCDiagsGatherer().TempDirectoryPath;
        Assert.Contains("Error in btnSend_Click", File.ReadAllText(Path.Combine(temp, "KB4SCDiag.log")));
        Directory.Delete(temp, true);
    }

    [Fact]
    public void WrongEmailIsRefused()
    {
        string hd = Helpdesk();
        List<string> shown = Run("1001", "someone@else.example", "");
        Assert.Equal(new[] { "Email address error" }, shown);
        Assert.False(Directory.Exists(Path.Combine(hd, "comments")));
        // A ticket without a requester is refused the same way.
        File.WriteAllText(Path.Combine(hd, "tickets", "1002.json"), "{\"Id\":1002,\"CustomFields\":[{\"Id\":48451907,\"Value\":\"secondchance\"}]}");
        Assert.Equal(new[] { "Email address error" }, Run("1002", "pat@customer.example", ""));
    }

    [Fact]
    public void RunsFromAnotherWorkingDirectory()
    {
        // The exe without the two libraries it writes out, started from an unrelated folder.
        // ZendeskApi_v2 must be there already: Mono loads the types of DiagnosticsForm's fields before Main.
        string hd = Helpdesk(), app = hd + "-app", cwd = hd + "-cwd";
        Directory.CreateDirectory(app);
        Directory.CreateDirectory(cwd);
        string bin = AppDomain.CurrentDomain.BaseDirectory;
        foreach (string f in Directory.GetFiles(bin, "System.*.dll").Concat(new[] { "QuadaVia.SecondChance.Diagnostics.exe", "ZendeskApi_v2.dll" }.Select(n => Path.Combine(bin, n))))
            File.Copy(f, Path.Combine(app, Path.GetFileName(f)));
        // On a display of its own, away from this process's forms: accept the EULA, fill the
        // ticket and email, Run, and stop the tool once the comment is there.
        string comment = Path.Combine(hd, "comments", "1001_1.json");
        var psi = new ProcessStartInfo("timeout", "90 xvfb-run -a sh -c 'mono " + Path.Combine(app, "QuadaVia.SecondChance.Diagnostics.exe") + " & " +
            "xdotool search --sync --onlyvisible --name \"Licence Agreement\" windowfocus --sync key Return && sleep 1 && " +
            "xdotool search --sync --onlyvisible --name \"Diagnostics Tool\" windowfocus --sync type 1001 && xdotool key Tab && xdotool type pat@customer.example && xdotool key alt+r; " +
            "for i in $(seq 60); do [ -f " + comment + " ] && break; sleep 0.5; done; kill $!'") { WorkingDirectory = cwd, UseShellExecute = false };
        psi.EnvironmentVariables["ZENDESK_HELPDESK_DIR"] = hd;
        Process.Start(psi).WaitForExit();
        Directory.Delete(app, true);
        Directory.Delete(cwd, true);
        Assert.True(File.Exists(comment));
    }

    private static string Helpdesk()
    {
        string hd = Path.Combine(Path.GetTempPath(), "helpdesk-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(hd, "tickets"));
        Directory.CreateDirectory(Path.Combine(hd, "users"));
        File.WriteAllText(Path.Combine(hd, "tickets", "1001.json"), "{\"Id\":1001,\"RequesterId\":7,\"CustomFields\":[{\"Id\":48451907,\"Value\":\"secondchance\"}]}");
        File.WriteAllText(Path.Combine(hd, "users", "7.json"), "{\"Id\":7,\"Email\":\"pat@customer.example\"}");
        Environment.SetEnvironmentVariable("ZENDESK_HELPDESK_DIR", hd);
        return hd;
    }

    /// <summary>
    /// Shows DiagnosticsForm, accepts the EULA, fills the fields and clicks Run; every other dialog's
    /// caption is recorded and the dialog closed.
    /// </summary>
    private static List<string> Run(string ticket, string email, string issue)
    {
        var shown = new List<string>();
        using (var closer = new Timer { Interval = 100 })
        using (var form = new DiagnosticsForm())
        {
            closer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is DiagnosticsForm)).ToList())
                {
                    if (f is Eula)
                    {
                        ((Button)f.AcceptButton).PerformClick();
                        continue;
                    }
                    shown.Add(f.Text);
                    f.Close();
                }
            };
            closer.Start();
            form.Show();
            form.Controls.Find("txtTicket", true)[0].Text = ticket;
            form.Controls.Find("txtEmail", true)[0].Text = email;
            form.Controls.Find("txtIssue", true)[0].Text = issue;
            ((Button)form.Controls.Find("btnSend", true)[0]).PerformClick();
            form.Close();
        }
        return shown;
    }
}
