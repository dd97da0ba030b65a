using System.Drawing;
using System.Windows.Forms;

namespace QuadaVia.SecondChance.Diagnostics
{
    /// <summary>
    /// Licence dialog shown before the tool starts: Accept gives OK, Decline gives Cancel.
    /// </summary>
    public class Eula : Form
    {
        public Eula()
        {
            TextBox text = new TextBox { Multiline = true, ReadOnly = true, TabStop = false, ScrollBars = ScrollBars.Vertical, Location = new Point(12, 12), Size = new Size(420, 200),
                Text = "QuadaVia Diagnostics Tool - End User Licence Agreement\r\n\r\nThis tool collects diagnostic information from this computer (installed programs, "
                    + "running processes, network configuration, event logs and product logs) and, if you choose, attaches it to your support ticket. "
                    + "The information is used only to resolve your support request.\r\n\r\nThe tool is provided \"as is\", without warranty of any kind. "
                    + "By clicking Accept you agree to these terms." };
            Button accept = new Button { Text = "&Accept", DialogResult = DialogResult.OK, Location = new Point(276, 224) };
            Button decline = new Button { Text = "&Decline", DialogResult = DialogResult.Cancel, Location = new Point(357, 224) };
            this.Controls.AddRange(new Control[] { text, accept, decline });
            this.AcceptButton = accept;
            this.CancelButton = decline;
            this.ClientSize = new Size(444, 260);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "QuadaVia Diagnostics - Licence Agreement";
        }
    }
}
