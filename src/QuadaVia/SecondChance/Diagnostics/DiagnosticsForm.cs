/*
 * Collects a support ticket number, the requester's email and an issue description, checks them
 * against a Zendesk help desk, and then runs a product-specific diagnostics gatherer. The Run
 * handler chains the steps in order: ValidateInfo logs in and loads the ticket into
 * _ticketResponse, a custom field of that ticket picks the IDiagsGatherer, the gatherer's temp
 * directory is recreated with a log file, GatherData runs, and createZipAndAttach zips that
 * directory into the support path. When Yes is checked, AttachFile uploads the zip and posts a
 * public comment on the same ticket. Gatherer progress text is posted through the captured
 * SynchronizationContext into the read-only progress box and copied into the log file, while
 * _isRunning gates both zipping and the confirm-on-close prompt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;
using ZendeskApi_v2;
using ZendeskApi_v2.Models.Shared;
using ZendeskApi_v2.Models.Tickets;

namespace QuadaVia.SecondChance.Diagnostics
{
    public class DiagnosticsForm : Form
    {
        /// <summary>
        /// Empty until a run creates the log inside the gatherer's temp directory; writeLog skips
        /// writing while no file exists at this path, so messages before that point reach only the
        /// screen.
        /// </summary>
        private string _logFilePath = string.Empty;

        /// <summary>
        /// True from the start of a run until its finally block; read by createZipAndAttach and by
        /// the closing handler.
        /// </summary>
        private bool _isRunning;

        /// <summary>
        /// Filled by ValidateInfo and read later to choose the gatherer and, in AttachFile, to
        /// carry the new comment, so a run must validate before either step.
        /// </summary>
        private IndividualTicketResponse _ticketResponse;

        /// <summary>
        /// Used each time a ZendeskApi client is built, in ValidateInfo and again in AttachFile.
        /// </summary>
        private string _companySubDomain = "YOUR_SUBDOMAIN";
        private string _userName = "diagtool@helpdesk.example";
        private string _apiToken = "YOUR_API_TOKEN";

        /// <summary>
        /// Holds the client from the latest login; AttachFile replaces it with a fresh one.
        /// </summary>
        private ZendeskApi api;
        /// <summary>
        /// Captured in the Load handler so gatherer callbacks can post work back to the form's
        /// thread.
        /// </summary>
        private SynchronizationContext _uiContext;

        private IContainer components;
        private Panel panel1;
        private Label lblTicket;
        private Button btnExit;
        private EventLog elApplicationLogs;
        private EventLog elSystemLogs;
        private Button btnSend;
        private RichTextBox rtbProgress;
        private TextBox txtTicket;
        private RadioButton rbNo;
        private RadioButton rbAttachYes;
        private Label lblIssue;
        private EventLog elSecurityLogs;
        private TextBox txtIssue;
        private Label label1;
        private TextBox txtEmail;
        private Label label2;

        /// <summary>
        /// Initializes a new DiagnosticsForm.
        /// </summary>
        public DiagnosticsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the EULA modally before anything else, closes the form on a Cancel result, then
        /// records the current synchronization context that the gatherer handlers post to.
        /// </summary>
        private void KB4SCDiag_Load(object sender, EventArgs e)
        {
            using (Eula eulaDialog = new Eula())
            {
                eulaDialog.ShowDialog();
                if (eulaDialog.DialogResult == DialogResult.Cancel)
                    this.Close();
            }
            _uiContext = SynchronizationContext.Current;
        }

        /// <summary>
        /// The single button acts as a small state machine keyed on its caption: Run starts a
        /// diagnostics pass, Busy... ignores clicks and Exit closes the form. After the caption
        /// becomes Busy..., each early return restores Run, while success or an exception leaves
        /// Exit.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            if (btnSend.Text == "Busy...")
                return; // Do nothing

            if (btnSend.Text == "E&xit")
                this.Close();

            if (btnSend.Text == "&Run")
            {
                //Validate input
                if (txtTicket.Text == string.Empty)
                {
                    // Nothing has been changed yet, so this return needs no reset.
                    MessageBox.Show(this, "Please enter a ticket number.", "QuadaVia Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (txtEmail.Text == string.Empty)
                {
                    MessageBox.Show(this, "You must enter the email address associated with the ticket for this program to work.", "QuadaVia Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.btnSend.Enabled = true;
                    this._isRunning = false;
                    this.rtbProgress.Clear();
                    return;
                }

                // ValidateInfo shows its own message on failure, so a false result just ends the
                // click with the caption still Run.
                if (!ValidateInfo())
                    return;

                btnSend.Text = "Busy...";

                try
                {
                    btnSend.Enabled = false;
                    _isRunning = true;
                    rtbProgress.Clear();

                    //Check ticket number for reserved characters
                    foreach (var c in Path.GetInvalidFileNameChars())
                    {
                        if (txtTicket.Text.Contains(c))
                        {
                            MessageBox.Show(this, string.Format("File names cannot contain {0}.{1}Please try again.", c, Environment.NewLine), "QuadaVia Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            btnSend.Enabled = true;
                            btnSend.Text = "&Run";
                            this._isRunning = false;
                            rtbProgress.Clear();
                            return;
                        }
                    }

                    IDiagsGatherer gatherer = null;

                    string product = string.Empty;
                    try
                    {
                        // Takes the value of the custom field whose id is 48451907 as the product
                        // key; if no field matches, product stays empty and the default case below
                        // reports an unsupported ticket. A null field list or a null value throws,
                        // and the catch turns that into the missing-product message.
                        for (int i = 0; i < _ticketResponse.Ticket.CustomFields.Count(); i++)
                        {
                            if (_ticketResponse.Ticket.CustomFields[i].Id == 48451907)
                            {
                                product = _ticketResponse.Ticket.CustomFields[i].Value.ToString();
                                break;
                            }
                        }
                    }
                    catch
                    {
                        MessageBox.Show("Please contact QuadaVia Support, ticket does not contain a product designation.", "QuadaVia Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        btnSend.Enabled = true;
                        btnSend.Text = "&Run";
                        this._isRunning = false;
                        rtbProgress.Clear();
                        return;
                    }

                    // The key must match one of these strings exactly, including letter case, to
                    // select a gatherer.
                    switch (product)
                    {
                        case "adi":
                            gatherer = new ADIDiagsGatherer();
                            break;
                        case "weak_password_test":
                            gatherer = new WPTDiagsGatherer();
                            break;
                        case "phishalert":
                            gatherer = new PhishDiagsGatherer();
                            break;
                        case "ransim":
                            gatherer = new RanSimDiagsGatherer();
                            break;
                        case "secondchance":
                            gatherer = new SCDiagsGatherer();
                            break;
                        default:
                            MessageBox.Show("Ticket is not for any of the supported Windows products, please double check the ticket number.", "QuadaVia Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            btnSend.Enabled = true;
                            btnSend.Text = "&Run";
                            this._isRunning = false;
                            rtbProgress.Clear();
                            return;
                    }

                    // Handlers are attached before GatherData so its progress messages and repaint
                    // requests reach the form.
                    gatherer.OnMessageEvent += Gatherer_OnMessageEvent;
                    gatherer.OnDoEventsEvent += Gatherer_OnDoEventsEvent;


                    // Create temp directory
                    if (Directory.Exists(gatherer.TempDirectoryPath))
                        Directory.Delete(gatherer.TempDirectoryPath, true); // delete
                    Directory.CreateDirectory(gatherer.TempDirectoryPath);

                    // Create log file
                    _logFilePath = Path.Combine(gatherer.TempDirectoryPath, "KB4SCDiag.log");
                    // Creating the empty file is what enables writeLog, which writes nothing
                    // unless the file already exists; the stream is disposed at once so later
                    // appends can open the file.
                    using (File.Create(_logFilePath)) { }

                    // These are the first lines that reach the log, since it did not exist before.
                    writeLog("Ticket Number: " + txtTicket.Text);
                    writeLog("Email: " + txtEmail.Text);
                    writeLog("Issue: " + txtIssue.Text);

                    gatherer.GatherData();

                    // Zipping only happens while _isRunning is true, which the try block set
                    // above.
                    createZipAndAttach(gatherer.SupportPath, gatherer.TempDirectoryPath, gatherer.ZipPrefix);


                    appendMessage("------------------------------------------------------------");
                    appendMessage("------------------------------------------------------------");
                    appendMessage("Process complete.");
                    appendMessage("You may close the program now.");
                    appendMessage("------------------------------------------------------------");
                    appendMessage("------------------------------------------------------------");

                    appendMessage("Send Complete");
                    writeLog("btnSend_click:  Complete");

                    // With Yes the message points at the support path holding the zip, since
                    // attaching deletes the temp directory; with No it points at the temp
                    // directory, where the gathered files remain.
                    if (rbAttachYes.Checked)
                    {
                        MessageBox.Show(this, string.Format("Diagnostics successfully completed.{0}Your support representative will automatically receive notification.{0}A copy is saved at {1}",
                            Environment.NewLine, gatherer.SupportPath),
                            "QuadaVia Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(this, string.Format("Diagnostics successfully completed.{0}A copy is saved at {1}",
                            Environment.NewLine, gatherer.TempDirectoryPath),
                            "QuadaVia Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    btnSend.Text = "E&xit";
                    btnSend.Enabled = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, string.Format("There was a problem sending the diagnostics. {0}{0}Please inform your support representative.", Environment.NewLine),
                        "QuadaVia Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    writeLog("Error in btnSend_Click:  " + ex.Message);

                    btnSend.Text = "E&xit";
                    return;
                }
                finally
                {
                    btnSend.Visible = true;
                    btnSend.Enabled = true;
                    _isRunning = false;
                }
            }
        }

        /// <summary>
        /// Posts the repaint to the UI context instead of calling it directly, so the gatherer can
        /// raise this event from another thread.
        /// </summary>
        private void Gatherer_OnDoEventsEvent(object sender)
        {
            _uiContext.Post(DoEvents, null);
        }

        /// <summary>
        /// Queues the text for appendMessage on the UI context, then pumps pending messages.
        /// </summary>
        private void Gatherer_OnMessageEvent(object sender, string message)
        {
            _uiContext.Post(appendMessage, message);
            Application.DoEvents();
        }

        /// <summary>
        /// Invalidate plus Update forces an immediate repaint and DoEvents handles queued messages;
        /// the thread then sleeps for one second, during which the form does not respond.
        /// </summary>
        private void DoEvents(object obj)
        {
            this.Invalidate();
            this.Update();
            Application.DoEvents();

            Thread.Sleep(TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// Zips the whole temp directory, including the log file, into supportPath and deletes the
        /// temp directory after an attach. Errors are logged and rethrown for btnSend_Click to
        /// report.
        /// </summary>
        private void createZipAndAttach(string supportPath, string tempDirectoryPath, string zipPrefix)
        {
            if (_isRunning)
            {
                try
                {
                    // Create zip file
                    appendMessage("Compressing files...");
                    // The sortable "s" time format contains colons, which are replaced with dashes
                    // so the name is valid on Windows, giving a name of the form
                    // prefix_ticket_yyyy-MM-ddTHH-mm-ss.zip.
                    string zipFileName = string.Format("{2}_{0}_{1}.zip", txtTicket.Text, DateTime.Now.ToString("s").Replace(":", "-"), zipPrefix);
                    string zipFilePath = Path.Combine(supportPath, zipFileName);

                    using (ZipFile zip = new ZipFile())
                    {
                        zip.AddDirectory(tempDirectoryPath);
                        zip.Save(zipFilePath);
                    }
                    appendMessage("Compressing files complete.");

                    // Only the attach path removes the temp directory; with No the collected files
                    // stay in place.
                    if (rbAttachYes.Checked)
                    {
                        AttachFile(zipFilePath);
                        // Remove temp directory
                        if (Directory.Exists(tempDirectoryPath))
                            Directory.Delete(tempDirectoryPath, true);
                    }
                }
                catch (Exception ex)
                {
                    writeLog("Failed to create zip: " + ex.Message);
                    throw;
                }
            }
        }

        void sendtoFtp_Support(string zipFilePath)
        {
        }

        private void removeTempFile(string tempDirectoryPath)
        {
            try
            {
                Directory.Delete(tempDirectoryPath, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                   "Failed to delete " + tempDirectoryPath + ". Please delete this directory manually." + Environment.NewLine +
                   "Exception: " + ex.Message, "Error removing temp file", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Takes object so it matches SendOrPostCallback and can be posted through the UI context.
        /// The text is logged first and then appended with a newline; any failure, such as a
        /// non-string argument, is ignored.
        /// </summary>
        private void appendMessage(object objMessage)
        {
            try
            {
                string message = (string)objMessage;

                writeLog(message);

                this.rtbProgress.AppendText(message);
                this.rtbProgress.AppendText(Environment.NewLine);
                this.rtbProgress.ScrollToCaret();
                Application.DoEvents();
            }
            catch
            {
                // Swallow
            }
        }

        /// <summary>
        /// Appends a tab-separated line of the sortable local time and the message, and ignores I/O
        /// errors so logging never interrupts a run.
        /// </summary>
        private void writeLog(string logMessage)
        {
            try
            {
                if (!File.Exists(_logFilePath))
                    return; // Do nothing

                File.AppendAllText(_logFilePath, string.Format("{0}\t{1}{2}", DateTime.Now.ToString("s"), logMessage, Environment.NewLine));
            }
            catch { /* Swallow */ }
        }

        /// <summary>
        /// While a run is active, asks for confirmation and cancels the close on No; otherwise the
        /// form closes without asking.
        /// </summary>
        private void KB4SCDiags_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this._isRunning)
            {
                if (DialogResult.No == MessageBox.Show(this, "Are you sure you wish to cancel?", string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Checks, in order, that the help desk client can be built, the ticket text parses as a
        /// long, the ticket exists, and the requester's email matches the entered one. Each failure
        /// shows its own message and returns false; on success _ticketResponse holds the ticket for
        /// the rest of the run.
        /// </summary>
        private bool ValidateInfo()
        {
            bool returnValue = false;
            // Sets TLS 1.2 for web requests made by the process before the first help desk call.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            //Try logging in
            try
            {
                api = new ZendeskApi(_companySubDomain, _userName, _apiToken);
            }
            catch
            {
                MessageBox.Show("Failure to connect to helpdesk, please try again.\nIf this persists, please contact QuadaVia support.", "Internet Problem", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return returnValue;
            }
            //Get ticket number
            long ticketNum = 0;
            try
            {
                // Non-numeric text, or a value outside the long range, throws and is reported as a
                // missing ticket number.
                ticketNum = long.Parse(txtTicket.Text);
            }
            catch
            {
                MessageBox.Show("You must enter a ticket number.", "QuadaVia Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return returnValue;
            }

            try
            {
                _ticketResponse = api.Tickets.GetTicket(ticketNum);
            }
            catch
            {
                MessageBox.Show("Ticket not found, please try again.", "Error locating ticket", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return returnValue;
            }

            if (_ticketResponse == null)
            {
                MessageBox.Show("Ticket not found. Please try again.", "Error locating ticket", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return returnValue;
            }

            // The entered email is trimmed and both sides are lowercased, so differences only in
            // letter case or in surrounding spaces of the entered text still match. A missing user
            // or email throws and is reported as an address that could not be checked.
            try
            {
                //Collect ticket requester ID
                long requesterId = long.Parse(_ticketResponse.Ticket.RequesterId.ToString());
                //Compare the requester ID email with one entered by the user.
                //If they don't match, error and close
                if (api.Users.GetUser(requesterId).User.Email.ToLower() != txtEmail.Text.Trim().ToLower())
                {
                    MessageBox.Show("Email address not associated with this ticket. Please try again.", "Email address error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return returnValue;
                }
            }
            catch
            {
                MessageBox.Show("The email address of this ticket could not be checked, please try again.\nIf this persists, please contact QuadaVia support.", "Email address error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return returnValue;
            }
            returnValue = true;
            return returnValue;
        }

        /// <summary>
        /// Reads the zip into memory, uploads it as an attachment, then puts the returned upload
        /// token on a new public comment of the loaded ticket and saves the ticket. The comment
        /// adds the user's issue description under a heading when one was entered.
        /// </summary>
        private void AttachFile(String fileName)
        {
            ZenFile file = new ZenFile();
            byte[] data;
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                data = new byte[fs.Length];
                fs.Read(data, 0, data.Length);
            }
            file.ContentType = "application/octet-stream";
            file.FileData = data;
            file.FileName = Path.GetFileName(fileName);

            try
            {
                // On a connection failure the user is told and the method returns without
                // throwing, so createZipAndAttach still deletes the temp directory afterwards.
                api = new ZendeskApi(_companySubDomain, _userName, _apiToken);
            }
            catch
            {
                MessageBox.Show("Failure to connect to helpdesk, please try again.\nIf this persists, please contact QuadaVia support.", "Internet problem", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Upload upload = api.Attachments.UploadAttachment(file);

            // Add the comment
            string issue = "User uploaded diagnostics.";
            if (this.txtIssue.Text.Length > 0)
            {
                issue += string.Format("{0}{0}User description below:{0}{1}", Environment.NewLine, this.txtIssue.Text);
            }

           _ticketResponse.Ticket.Comment = new Comment { Body = issue, Public = true, Uploads = new List<string> { upload.Token } };
            api.Tickets.UpdateTicket(_ticketResponse.Ticket);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal, before the base form
            // releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the Click, Load and FormClosing handlers; the Yes radio
        /// button starts checked, so attaching is the default, and the separate Exit button starts
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DiagnosticsForm));
            this.panel1 = new Panel();
            this.txtEmail = new TextBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.txtIssue = new TextBox();
            this.rbNo = new RadioButton();
            this.rbAttachYes = new RadioButton();
            this.txtTicket = new TextBox();
            this.lblIssue = new Label();
            this.lblTicket = new Label();
            this.btnExit = new Button();
            this.elApplicationLogs = new EventLog();
            this.elSystemLogs = new EventLog();
            this.elSecurityLogs = new EventLog();
            this.btnSend = new Button();
            this.rtbProgress = new RichTextBox();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.elApplicationLogs)).BeginInit();
            ((ISupportInitialize)(this.elSystemLogs)).BeginInit();
            ((ISupportInitialize)(this.elSecurityLogs)).BeginInit();
            this.SuspendLayout();
            //
            // panel1
            //
            this.panel1.BackColor = SystemColors.Control;
            this.panel1.BorderStyle = BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.txtEmail);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.txtIssue);
            this.panel1.Controls.Add(this.rbNo);
            this.panel1.Controls.Add(this.rbAttachYes);
            this.panel1.Controls.Add(this.txtTicket);
            this.panel1.Controls.Add(this.lblIssue);
            this.panel1.Controls.Add(this.lblTicket);
            this.panel1.Location = new Point(14, 18);
            this.panel1.Margin = new Padding(4, 5, 4, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(460, 375);
            this.panel1.TabIndex = 0;
            //
            // txtEmail
            //
            this.txtEmail.Location = new Point(10, 100);
            this.txtEmail.Margin = new Padding(4, 5, 4, 5);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new Size(325, 26);
            this.txtEmail.TabIndex = 3;
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(6, 75);
            this.label2.Margin = new Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(194, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "&Ticket Email Address:";
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(6, 140);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(328, 20);
            this.label1.TabIndex = 4;
            this.label1.Text = "Automatically attach results to ticket?";
            //
            // txtIssue
            //
            this.txtIssue.Location = new Point(6, 234);
            this.txtIssue.Margin = new Padding(4, 5, 4, 5);
            this.txtIssue.Multiline = true;
            this.txtIssue.Name = "txtIssue";
            this.txtIssue.Size = new Size(445, 132);
            this.txtIssue.TabIndex = 8;
            //
            // rbNo
            //
            this.rbNo.AutoSize = true;
            this.rbNo.Location = new Point(84, 169);
            this.rbNo.Margin = new Padding(4, 5, 4, 5);
            this.rbNo.Name = "rbNo";
            this.rbNo.Size = new Size(54, 24);
            this.rbNo.TabIndex = 6;
            this.rbNo.Text = "No";
            this.rbNo.UseVisualStyleBackColor = true;
            //
            // rbAttachYes
            //
            this.rbAttachYes.AutoSize = true;
            this.rbAttachYes.Checked = true;
            this.rbAttachYes.Location = new Point(10, 169);
            this.rbAttachYes.Margin = new Padding(4, 5, 4, 5);
            this.rbAttachYes.Name = "rbAttachYes";
            this.rbAttachYes.Size = new Size(62, 24);
            this.rbAttachYes.TabIndex = 5;
            this.rbAttachYes.TabStop = true;
            this.rbAttachYes.Text = "Yes";
            this.rbAttachYes.UseVisualStyleBackColor = true;
            //
            // txtTicket
            //
            this.txtTicket.Location = new Point(10, 40);
            this.txtTicket.Margin = new Padding(4, 5, 4, 5);
            this.txtTicket.Name = "txtTicket";
            this.txtTicket.Size = new Size(325, 26);
            this.txtTicket.TabIndex = 1;
            //
            // lblIssue
            //
            this.lblIssue.AutoSize = true;
            this.lblIssue.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblIssue.Location = new Point(2, 209);
            this.lblIssue.Margin = new Padding(4, 0, 4, 0);
            this.lblIssue.Name = "lblIssue";
            this.lblIssue.Size = new Size(226, 20);
            this.lblIssue.TabIndex = 7;
            this.lblIssue.Text = "Brief Description of Issue";
            //
            // lblTicket
            //
            this.lblTicket.AutoSize = true;
            this.lblTicket.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTicket.Location = new Point(6, 15);
            this.lblTicket.Margin = new Padding(4, 0, 4, 0);
            this.lblTicket.Name = "lblTicket";
            this.lblTicket.Size = new Size(91, 20);
            this.lblTicket.TabIndex = 0;
            this.lblTicket.Text = "&Ticket ID:";
            //
            // btnExit
            //
            this.btnExit.Location = new Point(14, 642);
            this.btnExit.Margin = new Padding(4, 5, 4, 5);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(112, 35);
            this.btnExit.TabIndex = 4;
            this.btnExit.Text = "E&xit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Visible = false;
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            //
            // elApplicationLogs
            //
            this.elApplicationLogs.Log = "Application";
            this.elApplicationLogs.SynchronizingObject = this;
            //
            // elSystemLogs
            //
            this.elSystemLogs.Log = "System";
            this.elSystemLogs.SynchronizingObject = this;
            //
            // elSecurityLogs
            //
            this.elSecurityLogs.Log = "Security";
            this.elSecurityLogs.SynchronizingObject = this;
            //
            // btnSend
            //
            this.btnSend.ForeColor = SystemColors.ControlText;
            this.btnSend.Location = new Point(363, 642);
            this.btnSend.Margin = new Padding(4, 5, 4, 5);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new Size(112, 35);
            this.btnSend.TabIndex = 2;
            this.btnSend.Text = "&Run";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new EventHandler(this.btnSend_Click);
            //
            // rtbProgress
            //
            this.rtbProgress.BackColor = Color.White;
            this.rtbProgress.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.rtbProgress.Location = new Point(14, 405);
            this.rtbProgress.Margin = new Padding(4, 5, 4, 5);
            this.rtbProgress.Name = "rtbProgress";
            this.rtbProgress.ReadOnly = true;
            this.rtbProgress.Size = new Size(460, 226);
            this.rtbProgress.TabIndex = 1;
            this.rtbProgress.TabStop = false;
            this.rtbProgress.Text = "";
            //
            // DiagnosticsForm
            //
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(488, 695);
            this.Controls.Add(this.rtbProgress);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.panel1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiagnosticsForm";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "QuadaVia Diagnostics Tool";
            this.FormClosing += new FormClosingEventHandler(this.KB4SCDiags_FormClosing);
            this.Load += new EventHandler(this.KB4SCDiag_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)(this.elApplicationLogs)).EndInit();
            ((ISupportInitialize)(this.elSystemLogs)).EndInit();
            ((ISupportInitialize)(this.elSecurityLogs)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
