/*
 * A wizard page that edits the server's listen and broadcast settings. The constructor fills the
 * boxes from the current server licensing or from defaults, and btnDefault refills them from a new
 * NPgdServer. Each box's Validating handler marks bad entries as focus moves. WizardNext checks
 * again in a fixed order, stops at the first failure, and only then writes into _licensingType,
 * the object shared with the caller. Broadcast fields are checked and written only while the
 * broadcast check box is on.
 */
using System;
using Wizard.Controls;
using Wizard.UI;

namespace Neurotec.ActivationWizardDotNet.Forms.Pages.DongleServer
{
    /// <summary>
    /// Edits the server settings: the address and port it listens on and, when broadcast
    /// configuration is on, the broadcast port, group and address clients find it by. Values are
    /// copied into the shared NPgdServer only when Next passes validation.
    /// </summary>
    public class DongleServerOptionsPage : InternalWizardPage
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnDefault;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbPort;
        private System.Windows.Forms.Label lblIP;
        private EtchedLine etchedLine1;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbBroadcastPort;
        private System.Windows.Forms.TextBox tbBroadcastAddress;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox cbBroadcastEnabled;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbBroadcastGroup;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.TextBox tbIPAddress;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// This is the object Next writes into. When the caller passed an NPgdServer, the caller
        /// sees the edits through its own reference.
        /// </summary>
        private readonly NPgdServer _licensingType;
        /// <summary>
        /// Only checked for null, to decide whether MainForm.CurrentLicensing is read.
        /// </summary>
        private readonly MainForm _form;

        #region "  Designer  "

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            label1 = new System.Windows.Forms.Label();
            btnDefault = new System.Windows.Forms.Button();
            label6 = new System.Windows.Forms.Label();
            tbPort = new System.Windows.Forms.TextBox();
            lblIP = new System.Windows.Forms.Label();
            etchedLine1 = new EtchedLine();
            toolTip = new System.Windows.Forms.ToolTip(components);
            tbBroadcastPort = new System.Windows.Forms.TextBox();
            tbBroadcastAddress = new System.Windows.Forms.TextBox();
            cbBroadcastEnabled = new System.Windows.Forms.CheckBox();
            tbBroadcastGroup = new System.Windows.Forms.TextBox();
            tbIPAddress = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            errorProvider = new System.Windows.Forms.ErrorProvider(components);
            ((System.ComponentModel.ISupportInitialize)(errorProvider)).BeginInit();
            SuspendLayout();
            //
            // Banner
            //
            Banner.BackColor = System.Drawing.Color.WhiteSmoke;
            Banner.Size = new System.Drawing.Size(465, 64);
            Banner.Subtitle = "In this step you will be able to configure Dongle (VLM) Server licensing mode...";
            Banner.Title = "Configure Dongle (VLM) Server licensing mode";
            //
            // label1
            //
            label1.Location = new System.Drawing.Point(12, 76);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(434, 45);
            label1.TabIndex = 0;
            label1.Text = "Please enter the IP address and the port on which the Dongle (VLM) Server listens for clients (0.0.0.0 listens on every network interface). The dongle must stay plugged into this computer.";
            //
            // btnDefault
            //
            btnDefault.CausesValidation = false;
            btnDefault.Location = new System.Drawing.Point(371, 285);
            btnDefault.Name = "btnDefault";
            btnDefault.Size = new System.Drawing.Size(75, 23);
            btnDefault.TabIndex = 13;
            btnDefault.Text = "&Default";
            toolTip.SetToolTip(btnDefault, "Sets the default parameters of Server mode.");
            btnDefault.UseVisualStyleBackColor = true;
            btnDefault.Click += new System.EventHandler(btnDefault_Click);
            //
            // lblIP
            //
            lblIP.AutoSize = true;
            lblIP.Location = new System.Drawing.Point(137, 127);
            lblIP.Name = "lblIP";
            lblIP.Size = new System.Drawing.Size(61, 13);
            lblIP.TabIndex = 1;
            lblIP.Text = "IP Address:";
            //
            // tbIPAddress
            //
            tbIPAddress.Location = new System.Drawing.Point(204, 124);
            tbIPAddress.Name = "tbIPAddress";
            tbIPAddress.Size = new System.Drawing.Size(120, 20);
            tbIPAddress.TabIndex = 2;
            toolTip.SetToolTip(tbIPAddress, "IP address the Dongle (VLM) Server listens on.");
            tbIPAddress.Validating += new System.ComponentModel.CancelEventHandler(tbAddress_Validating);
            //
            // label6
            //
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(169, 153);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(29, 13);
            label6.TabIndex = 3;
            label6.Text = "Port:";
            //
            // tbPort
            //
            tbPort.Location = new System.Drawing.Point(204, 150);
            tbPort.Name = "tbPort";
            tbPort.Size = new System.Drawing.Size(120, 20);
            tbPort.TabIndex = 4;
            tbPort.Text = "5000";
            toolTip.SetToolTip(tbPort, "Port the Dongle (VLM) Server listens on.");
            tbPort.Validating += new System.ComponentModel.CancelEventHandler(tbPort_Validating);
            //
            // etchedLine1
            //
            etchedLine1.Edge = EtchEdge.Top;
            etchedLine1.Location = new System.Drawing.Point(15, 186);
            etchedLine1.Name = "etchedLine1";
            etchedLine1.Size = new System.Drawing.Size(431, 18);
            etchedLine1.TabIndex = 5;
            //
            // toolTip
            //
            toolTip.IsBalloon = true;
            toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            toolTip.ToolTipTitle = "Information";
            //
            // cbBroadcastEnabled
            //
            cbBroadcastEnabled.AutoSize = true;
            cbBroadcastEnabled.Location = new System.Drawing.Point(15, 193);
            cbBroadcastEnabled.Name = "cbBroadcastEnabled";
            cbBroadcastEnabled.Size = new System.Drawing.Size(173, 17);
            cbBroadcastEnabled.TabIndex = 6;
            cbBroadcastEnabled.Text = "Enable broadcast configuration";
            toolTip.SetToolTip(cbBroadcastEnabled, "Enables/Disables automatic configuration of the clients.");
            cbBroadcastEnabled.UseVisualStyleBackColor = true;
            cbBroadcastEnabled.CheckedChanged +=
                new System.EventHandler(cbBroadcastEnabled_CheckedChanged);
            //
            // label3
            //
            label3.Location = new System.Drawing.Point(12, 214);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(186, 20);
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label3.TabIndex = 7;
            label3.Text = "Broadcast config IP address:";
            //
            // tbBroadcastAddress
            //
            tbBroadcastAddress.Location = new System.Drawing.Point(204, 214);
            tbBroadcastAddress.Name = "tbBroadcastAddress";
            tbBroadcastAddress.Size = new System.Drawing.Size(120, 20);
            tbBroadcastAddress.TabIndex = 8;
            tbBroadcastAddress.Text = "255.255.255.255";
            toolTip.SetToolTip(tbBroadcastAddress, "Broadcast destination address.");
            tbBroadcastAddress.Validating += new System.ComponentModel.CancelEventHandler(tbAddress_Validating);
            //
            // label2
            //
            label2.Location = new System.Drawing.Point(12, 240);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(186, 20);
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label2.TabIndex = 9;
            label2.Text = "Broadcast config port:";
            //
            // tbBroadcastPort
            //
            tbBroadcastPort.Location = new System.Drawing.Point(204, 240);
            tbBroadcastPort.Name = "tbBroadcastPort";
            tbBroadcastPort.Size = new System.Drawing.Size(120, 20);
            tbBroadcastPort.TabIndex = 10;
            tbBroadcastPort.Text = "16669";
            toolTip.SetToolTip(tbBroadcastPort, "Automatic configuration port.");
            tbBroadcastPort.Validating += new System.ComponentModel.CancelEventHandler(tbPort_Validating);
            //
            // label4
            //
            label4.Location = new System.Drawing.Point(12, 266);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(186, 20);
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label4.TabIndex = 11;
            label4.Text = "Broadcast config server group:";
            //
            // tbBroadcastGroup
            //
            tbBroadcastGroup.Location = new System.Drawing.Point(204, 266);
            tbBroadcastGroup.Name = "tbBroadcastGroup";
            tbBroadcastGroup.Size = new System.Drawing.Size(120, 20);
            tbBroadcastGroup.TabIndex = 12;
            tbBroadcastGroup.Text = "default";
            toolTip.SetToolTip(tbBroadcastGroup, "Broadcast server name. Used with more than one dongle on the same network.");
            //
            // errorProvider
            //
            errorProvider.ContainerControl = this;
            //
            // DongleServerOptionsPage
            //
            BackColor = System.Drawing.Color.White;
            Controls.Add(tbIPAddress);
            Controls.Add(label4);
            Controls.Add(tbBroadcastGroup);
            Controls.Add(cbBroadcastEnabled);
            Controls.Add(label2);
            Controls.Add(tbBroadcastPort);
            Controls.Add(tbBroadcastAddress);
            Controls.Add(label3);
            Controls.Add(etchedLine1);
            Controls.Add(label6);
            Controls.Add(tbPort);
            Controls.Add(lblIP);
            Controls.Add(btnDefault);
            Controls.Add(label1);
            Name = "DongleServerOptionsPage";
            Size = new System.Drawing.Size(465, 320);
            WizardNext += new WizardPageEventHandler(DongleServerOptionsPage_WizardNext);
            SetActive += new System.ComponentModel.CancelEventHandler(DongleServerOptionsPage_SetActive);
            Controls.SetChildIndex(label1, 0);
            Controls.SetChildIndex(btnDefault, 0);
            Controls.SetChildIndex(Banner, 0);
            Controls.SetChildIndex(lblIP, 0);
            Controls.SetChildIndex(tbPort, 0);
            Controls.SetChildIndex(label6, 0);
            Controls.SetChildIndex(etchedLine1, 0);
            Controls.SetChildIndex(label3, 0);
            Controls.SetChildIndex(tbBroadcastAddress, 0);
            Controls.SetChildIndex(tbBroadcastPort, 0);
            Controls.SetChildIndex(label2, 0);
            Controls.SetChildIndex(cbBroadcastEnabled, 0);
            Controls.SetChildIndex(tbBroadcastGroup, 0);
            Controls.SetChildIndex(label4, 0);
            Controls.SetChildIndex(tbIPAddress, 0);
            ((System.ComponentModel.ISupportInitialize)(errorProvider)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// With no form, the fields start at a new NPgdServer's values and Next writes into a
        /// private NPgdServer.
        /// </summary>
        public DongleServerOptionsPage()
            : this(null, null)
        {
        }

        /// <summary>
        /// A licType that is not an NPgdServer is replaced by a new NPgdServer. The fields show
        /// MainForm.CurrentLicensing when a form is given and that is an NPgdServer, otherwise
        /// defaults.
        /// </summary>
        public DongleServerOptionsPage(MainForm form, NPgdLicensingType licType)
        {
            _form = form;
            InitializeComponent();
            _licensingType = licType as NPgdServer ?? new NPgdServer();

            errorProvider.SetIconAlignment(tbPort, System.Windows.Forms.ErrorIconAlignment.MiddleRight);
            errorProvider.SetIconAlignment(tbBroadcastPort, System.Windows.Forms.ErrorIconAlignment.MiddleRight);

            // The initial values come from MainForm.CurrentLicensing, not from licType, so an
            // NPgdServer passed in is edited but its own values are not shown.
            NPgdServer server = _form != null ? MainForm.CurrentLicensing as NPgdServer : null;
            FillValues(server ?? new NPgdServer());

            // FillValues raises CheckedChanged only when Checked moves away from the designer's
            // unchecked state. This call syncs the broadcast boxes in the unchanged case too.
            TriggerBroadcastConfig(cbBroadcastEnabled.Checked);
        }

        private void FillValues(NPgdServer server)
        {
            tbIPAddress.Text = server.Address;
            tbPort.Text = server.Port.ToString();
            tbBroadcastAddress.Text = server.BroadcastServerAddress;
            tbBroadcastPort.Text = server.BroadcastPort.ToString();
            tbBroadcastGroup.Text = server.BroadcastServerGroup;
            // Any BroadcastConfig other than Enabled leaves the box unchecked.
            cbBroadcastEnabled.Checked = server.BroadcastConfig == NPgdBroadcastConfig.Enabled;
        }

        private const string PortError = "Invalid data entered in the port field. Please check the value and retry.";

        /// <summary>
        /// For example, AddressError("the server") gives two lines, the second asking for the IP
        /// address for the server.
        /// </summary>
        private static string AddressError(string target)
        {
            return string.Format("IP address/DNS name is not specified.{0}Please specify IP address for {1}...", Environment.NewLine, target);
        }

        /// <summary>
        /// Shared by tbPort and tbBroadcastPort: the box must parse as a ushort, 0 to 65535, so
        /// "70000", "-1" and "" fail and focus stays.
        /// </summary>
        private void tbPort_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.TextBox
                text = sender as System.Windows.Forms.TextBox;
            // Only TextBox senders are handled; anything else returns without changing an error.
            if (text == null)
                return;

            ushort
                port;
            if (!ushort.TryParse(text.Text, out port))
            {
                e.Cancel = true;
                errorProvider.SetError(text, PortError);
                return;
            }

            // A successful parse clears the icon and leaves e.Cancel false, so focus can move.
            errorProvider.SetError(text, string.Empty);
        }

        /// <summary>
        /// An empty box only gets an error icon; focus may leave. Next repeats the check.
        /// </summary>
        private void tbAddress_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.TextBox
                text = sender as System.Windows.Forms.TextBox;
            if (text == null)
                return;

            // The sender picks the wording. tbIPAddress gives "the server" and tbBroadcastAddress
            // gives "broadcast configuration". Any non-empty text passes.
            errorProvider.SetError(text, text.Text.Length == 0
                ? AddressError(text == tbIPAddress ? "the server" : "broadcast configuration")
                : string.Empty);
        }

        /// <summary>
        /// btnDefault.CausesValidation is false, so this runs even while a box holds invalid text.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            // Errors are cleared first so no icon stays beside the refilled values.
            errorProvider.SetError(tbPort, string.Empty);
            errorProvider.SetError(tbBroadcastPort, string.Empty);
            errorProvider.SetError(tbIPAddress, string.Empty);
            errorProvider.SetError(tbBroadcastAddress, string.Empty);
            // A new NPgdServer supplies every default, including the broadcast check box. When its
            // state changes, CheckedChanged enables or disables the broadcast boxes to match.
            FillValues(new NPgdServer());
            tbIPAddress.Focus();
        }

        /// <summary>
        /// The server always listens on its address and port; broadcast only adds its own fields.
        /// </summary>
        private void TriggerBroadcastConfig(bool enabled)
        {
            // Clearing errors here drops icons on boxes that become disabled, whose values Next
            // will not check.
            errorProvider.SetError(tbBroadcastAddress, string.Empty);
            errorProvider.SetError(tbBroadcastPort, string.Empty);
            tbBroadcastAddress.Enabled = enabled;
            tbBroadcastPort.Enabled = enabled;
            tbBroadcastGroup.Enabled = enabled;
        }

        private void cbBroadcastEnabled_CheckedChanged(object sender, EventArgs e)
        {
            TriggerBroadcastConfig(cbBroadcastEnabled.Checked);
        }

        private void DongleServerOptionsPage_SetActive(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
        }

        /// <summary>
        /// Shows the message and marks the box; e.Cancel keeps the wizard on this page.
        /// </summary>
        private void Refuse(System.Windows.Forms.Control control, string message, WizardPageEventArgs e)
        {
            errorProvider.SetError(control, message);
            Licensing.Domain.Misc.Utilities.ShowInformation(message);
            e.Cancel = true;
        }

        /// <summary>
        /// Validates every field in use, and only then writes them all into the shared NPgdServer.
        /// </summary>
        private void DongleServerOptionsPage_WizardNext(object sender, WizardPageEventArgs e)
        {
            // broadcastPort starts at 0 only so it counts as assigned. It is read only when
            // broadcast is on, after TryParse has set it.
            ushort
                port,
                broadcastPort = 0;
            // The check box is read once, so the checks and the writes below agree on whether
            // broadcast is in use.
            bool broadcast = cbBroadcastEnabled.Checked;

            // Checks run in box order and stop at the first failure. For example, an empty address
            // with port "70000" reports only the address.
            if (tbIPAddress.Text.Length == 0)
            {
                Refuse(tbIPAddress, AddressError("the server"), e);
                return;
            }
            if (!ushort.TryParse(tbPort.Text, out port))
            {
                Refuse(tbPort, PortError, e);
                return;
            }
            if (broadcast)
            {
                if (tbBroadcastAddress.Text.Length == 0)
                {
                    Refuse(tbBroadcastAddress, AddressError("broadcast configuration"), e);
                    return;
                }
                if (!ushort.TryParse(tbBroadcastPort.Text, out broadcastPort))
                {
                    Refuse(tbBroadcastPort, PortError, e);
                    return;
                }
            }
            // All four icons are cleared, including broadcast icons left from an earlier failed
            // attempt.
            errorProvider.SetError(tbIPAddress, string.Empty);
            errorProvider.SetError(tbPort, string.Empty);
            errorProvider.SetError(tbBroadcastAddress, string.Empty);
            errorProvider.SetError(tbBroadcastPort, string.Empty);

            _licensingType.Address = tbIPAddress.Text;
            _licensingType.Port = port;
            // BroadcastConfig is written even when broadcast is off. The broadcast address, port
            // and group then keep their earlier values in the shared object.
            _licensingType.BroadcastConfig = broadcast ? NPgdBroadcastConfig.Enabled : NPgdBroadcastConfig.Disabled;
            if (broadcast)
            {
                _licensingType.BroadcastPort = broadcastPort;
                _licensingType.BroadcastServerAddress = tbBroadcastAddress.Text;
                _licensingType.BroadcastServerGroup = tbBroadcastGroup.Text;
            }
        }
    }
}
