/*
 * Wizard page that edits an NPgdGateway. The constructor fills the controls from the main form's
 * current licensing, or from defaults, and then writes nothing back. The user picks either a
 * direct server address and port, or broadcast configuration; the checkbox enables one group of
 * fields and disables the other. The Validating handlers only mark errors as fields lose focus.
 * Only a bad port also blocks the focus change. On Next, the handler checks the fields of the
 * active mode again, cancels navigation on the first failure, and copies the values into the
 * gateway object.
 */
using System;
using Wizard.Controls;
using Wizard.UI;

namespace Neurotec.ActivationWizardDotNet.Forms.Pages.DongleGateway
{
    public class DongleGatewayOptionsPage : InternalWizardPage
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
        private System.Windows.Forms.ComboBox cbLicType;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox tbIPAddress;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The constructor stores either the gateway it was given or a new default, and never null.
        /// The options held here are written only in the Next handler.
        /// </summary>
        private readonly NPgdGateway _licensingType;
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
            cbLicType = new System.Windows.Forms.ComboBox();
            tbIPAddress = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            errorProvider = new System.Windows.Forms.ErrorProvider(components);
            label14 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(errorProvider)).BeginInit();
            SuspendLayout();
            //
            // Banner
            //
            Banner.BackColor = System.Drawing.Color.WhiteSmoke;
            Banner.Size = new System.Drawing.Size(465, 64);
            Banner.Subtitle = "In this step you will be able to configure Dongle (VLM) Client licensing mode...";
            Banner.Title = "Configure Dongle (VLM) Client licensing mode";
            //
            // label1
            //
            label1.Location = new System.Drawing.Point(12, 76);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(434, 60);
            label1.TabIndex = 0;
            label1.Text = "Please enter a valid IP address and a port of the Dongle (VLM) Server. Client computer does not need to have dongle plugged-in. It obtains licenses from the server.";
            //
            // btnDefault
            //
            btnDefault.CausesValidation = false;
            btnDefault.Location = new System.Drawing.Point(371, 285);
            btnDefault.Name = "btnDefault";
            btnDefault.Size = new System.Drawing.Size(75, 23);
            btnDefault.TabIndex = 14;
            btnDefault.Text = "&Default";
            toolTip.SetToolTip(btnDefault, "Sets the default parameters Client mode.");
            btnDefault.UseVisualStyleBackColor = true;
            btnDefault.Click += new System.EventHandler(btnDefault_Click);
            //
            // label6
            //
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(137, 136);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(29, 13);
            label6.TabIndex = 2;
            label6.Text = "Port:";
            //
            // tbPort
            //
            tbPort.Location = new System.Drawing.Point(204, 133);
            tbPort.Name = "tbPort";
            tbPort.Size = new System.Drawing.Size(120, 20);
            tbPort.TabIndex = 3;
            tbPort.Text = "5000";
            toolTip.SetToolTip(tbPort, "Port of the Dongle (VLM) Server");
            tbPort.Validating += new System.ComponentModel.CancelEventHandler(tbBroadcastPort_Validating);
            //
            // lblIP
            //
            lblIP.AutoSize = true;
            lblIP.Location = new System.Drawing.Point(137, 110);
            lblIP.Name = "lblIP";
            lblIP.Size = new System.Drawing.Size(61, 13);
            lblIP.TabIndex = 0;
            lblIP.Text = "IP Address:";
            //
            // etchedLine1
            //
            etchedLine1.Edge = EtchEdge.Top;
            etchedLine1.Location = new System.Drawing.Point(15, 186);
            etchedLine1.Name = "etchedLine1";
            etchedLine1.Size = new System.Drawing.Size(431, 18);
            etchedLine1.TabIndex = 6;
            //
            // toolTip
            //
            toolTip.IsBalloon = true;
            toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            toolTip.ToolTipTitle = "Information";
            //
            // tbBroadcastPort
            //
            tbBroadcastPort.Location = new System.Drawing.Point(204, 240);
            tbBroadcastPort.Name = "tbBroadcastPort";
            tbBroadcastPort.Size = new System.Drawing.Size(120, 20);
            tbBroadcastPort.TabIndex = 11;
            tbBroadcastPort.Text = "16669";
            toolTip.SetToolTip(tbBroadcastPort, "Automatic configuration port.");
            tbBroadcastPort.Validating += new System.ComponentModel.CancelEventHandler(tbBroadcastPort_Validating);
            //
            // tbBroadcastAddress
            //
            tbBroadcastAddress.Location = new System.Drawing.Point(204, 214);
            tbBroadcastAddress.Name = "tbBroadcastAddress";
            tbBroadcastAddress.Size = new System.Drawing.Size(120, 20);
            tbBroadcastAddress.TabIndex = 9;
            tbBroadcastAddress.Text = "255.255.255.255";
            toolTip.SetToolTip(tbBroadcastAddress, "Broadcast destination address.");
            tbBroadcastAddress.Validating +=
                new System.ComponentModel.CancelEventHandler(tbBroadcastAddress_Validating);
            //
            // cbBroadcastEnabled
            //
            cbBroadcastEnabled.AutoSize = true;
            cbBroadcastEnabled.Location = new System.Drawing.Point(15, 193);
            cbBroadcastEnabled.Name = "cbBroadcastEnabled";
            cbBroadcastEnabled.Size = new System.Drawing.Size(173, 17);
            cbBroadcastEnabled.TabIndex = 7;
            cbBroadcastEnabled.Text = "Enable broadcast configuration";
            toolTip.SetToolTip(cbBroadcastEnabled, "Enables/Disables automatic configuration.");
            cbBroadcastEnabled.UseVisualStyleBackColor = true;
            cbBroadcastEnabled.CheckedChanged +=
                new System.EventHandler(cbBroadcastEnabled_CheckedChanged);
            //
            // tbBroadcastGroup
            //
            tbBroadcastGroup.Location = new System.Drawing.Point(204, 266);
            tbBroadcastGroup.Name = "tbBroadcastGroup";
            tbBroadcastGroup.Size = new System.Drawing.Size(120, 20);
            tbBroadcastGroup.TabIndex = 13;
            tbBroadcastGroup.Text = "default";
            toolTip.SetToolTip(tbBroadcastGroup, "Broadcast server name. Used with more than one dongle on the same network.");
            //
            // cbLicType
            //
            cbLicType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbLicType.FormattingEnabled = true;
            cbLicType.Location = new System.Drawing.Point(204, 157);
            cbLicType.Name = "cbLicType";
            cbLicType.Size = new System.Drawing.Size(120, 21);
            cbLicType.TabIndex = 5;
            toolTip.SetToolTip(cbLicType, "License type to obtain from Dongle (VLM) Server.");
            //
            // tbIPAddress
            //
            tbIPAddress.Location = new System.Drawing.Point(204, 107);
            tbIPAddress.Name = "tbIPAddress";
            tbIPAddress.Size = new System.Drawing.Size(120, 20);
            tbIPAddress.TabIndex = 15;
            toolTip.SetToolTip(tbIPAddress, "Port of the Dongle (VLM) Server");
            tbIPAddress.Validating += new System.ComponentModel.CancelEventHandler(tbIPAddress_Validating);
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(85, 243);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(111, 13);
            label2.TabIndex = 10;
            label2.Text = "Broadcast config port:";
            //
            // label3
            //
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(53, 217);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(143, 13);
            label3.TabIndex = 8;
            label3.Text = "Broadcast config IP address:";
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(44, 269);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(152, 13);
            label4.TabIndex = 12;
            label4.Text = "Broadcast config server group:";
            //
            // errorProvider
            //
            errorProvider.ContainerControl = this;
            //
            // label14
            //
            label14.AutoSize = true;
            label14.Location = new System.Drawing.Point(128, 160);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(70, 13);
            label14.TabIndex = 4;
            label14.Text = "License type:";
            //
            // DongleGatewayOptionsForm
            //
            BackColor = System.Drawing.Color.White;
            Controls.Add(tbIPAddress);
            Controls.Add(cbLicType);
            Controls.Add(label14);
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
            Name = "DongleGatewayOptionsForm";
            Size = new System.Drawing.Size(465, 320);
            WizardNext += new WizardPageEventHandler(DongleGatewayOptionsPage_WizardNext);
            SetActive += new System.ComponentModel.CancelEventHandler(DongleGatewayOptionsPage_SetActive);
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
            Controls.SetChildIndex(label14, 0);
            Controls.SetChildIndex(cbLicType, 0);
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

        public DongleGatewayOptionsPage()
            : this(null, null)
        {
        }

        /// <summary>
        /// A null licType, or one that is not an NPgdGateway, is replaced with a fresh default
        /// gateway. In that case later pages holding the original object will not see this page's
        /// values.
        /// </summary>
        public DongleGatewayOptionsPage(MainForm form, NPgdLicensingType licType)
        {
            _form = form;
            InitializeComponent();
            if (licType == null)
            {
                licType = new NPgdGateway();
            }

            // The cast at the end succeeds only because any non-gateway value has been replaced
            // just before it.
            NPgdGateway
                lic = licType as NPgdGateway;

            if (lic == null)
            {
                licType = new NPgdGateway();
            }
            _licensingType = (NPgdGateway)licType;

            // Names are added in declaration order, so a combo index is the enum's position.
            // FillValues and the Next handler convert between index and value with a plain int
            // cast, which holds only while the enum values run 0, 1, 2 in that order.
            string[]
                values = Enum.GetNames(typeof(NPgdLicenseType));

            cbLicType.BeginUpdate();
            cbLicType.Items.Clear();
            foreach (string value in values)
            {
                cbLicType.Items.Add(value);
            }
            cbLicType.EndUpdate();

            errorProvider.SetIconAlignment(tbPort, System.Windows.Forms.ErrorIconAlignment.MiddleRight);
            errorProvider.SetIconAlignment(tbBroadcastPort, System.Windows.Forms.ErrorIconAlignment.MiddleRight);

            // The controls are filled from the static MainForm.CurrentLicensing when it is a
            // gateway, not from _licensingType. Until Next is pressed, what the page shows can
            // differ from what the passed object holds.
            if (_form != null)
            {
                NPgdGateway gw = MainForm.CurrentLicensing as NPgdGateway;
                FillValues(gw ?? new NPgdGateway());
            }
            else
            {
                FillValues(new NPgdGateway());
            }

            // CheckedChanged fires only when the value actually changes. If FillValues leaves the
            // box unchecked, no event is raised, so this call is what sets the initial enabled
            // state of both field groups.
            TriggerBroadcastConfig(cbBroadcastEnabled.Checked);
        }

        /// <summary>
        /// Copies every field regardless of broadcast mode, so the disabled group still shows its
        /// stored values. Setting Text does not raise Validating, so old error icons stay until
        /// cleared.
        /// </summary>
        private void FillValues(NPgdGateway server)
        {
            tbIPAddress.Text = server.Address;
            tbPort.Text = server.Port.ToString();
            tbBroadcastAddress.Text = server.BroadcastServerAddress;
            tbBroadcastPort.Text = server.BroadcastPort.ToString();
            tbBroadcastGroup.Text = server.BroadcastServerGroup;
            cbLicType.SelectedIndex = (int)server.LicenseType;
            cbBroadcastEnabled.Checked = server.BroadcastConfig ==
                                         NPgdBroadcastConfig.Enabled;
        }

        /// <summary>
        /// Both port boxes use this handler, and it checks both boxes whatever the sender, tbPort
        /// first. An invalid tbPort therefore also cancels leaving tbBroadcastPort. ushort accepts
        /// 0 to 65535: "70000" or "" fails TryParse, while "5000" passes.
        /// </summary>
        private void tbBroadcastPort_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ushort
                port;

            bool
                error = !ushort.TryParse(tbPort.Text, out port);
            if (error)
            {
                e.Cancel = true;
                errorProvider.SetError(tbPort, "Invalid data entered in the port field. Please check the value and retry.");
                return;
            }

            errorProvider.SetError(tbPort, string.Empty);
            error = !ushort.TryParse(tbBroadcastPort.Text, out port);
            if (error)
            {
                e.Cancel = true;
                errorProvider.SetError(tbBroadcastPort, "Invalid data entered in the port field. Please check the value and retry.");
                return;
            }

            errorProvider.SetError(tbBroadcastPort, string.Empty);
        }

        /// <summary>
        /// An empty box only shows an icon and does not cancel, so focus can still move. Only the
        /// Next handler blocks empty input. Whitespace-only text counts as filled.
        /// </summary>
        private void tbIPAddress_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.TextBox
                text = sender as System.Windows.Forms.TextBox;
            if (text == null)
                return;

            if (text.Text.Length == 0)
                errorProvider.SetError(text, string.Format("IP address/DNS name is not specified.{0}Please specify IP address for {1}...", Environment.NewLine, "server connection"));
            else
            {
                errorProvider.SetError(text, string.Empty);
            }
        }

        /// <summary>
        /// Same check for the broadcast address, with a message naming broadcast configuration. It
        /// also does not cancel the focus change.
        /// </summary>
        private void tbBroadcastAddress_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.TextBox
                text = sender as System.Windows.Forms.TextBox;
            if (text == null)
                return;

            if (text.Text.Length == 0)
                errorProvider.SetError(text, string.Format("IP address/DNS name is not specified.{0}Please specify IP address for {1}...", Environment.NewLine, "broadcast configuration"));
            else
            {
                errorProvider.SetError(text, string.Empty);
            }
        }

        /// <summary>
        /// The button has CausesValidation off, so clicking it does not run the leaving box's
        /// Validating. Errors are cleared by hand because FillValues does not revalidate.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            errorProvider.SetError(tbPort, string.Empty);
            errorProvider.SetError(tbBroadcastPort, string.Empty);
            errorProvider.SetError(tbIPAddress, string.Empty);
            errorProvider.SetError(tbBroadcastAddress, string.Empty);
            FillValues(new NPgdGateway());
            tbIPAddress.Focus();
        }

        /// <summary>
        /// The two modes exclude each other: true enables the broadcast address, port and group and
        /// disables the direct IP and port. Both address errors are cleared so an icon does not
        /// stay on a box that just became disabled. Port errors are left as they are.
        /// </summary>
        private void TriggerBroadcastConfig(bool enabled)
        {
            errorProvider.SetError(tbIPAddress, string.Empty);
            errorProvider.SetError(tbBroadcastAddress, string.Empty);
            tbBroadcastAddress.Enabled = enabled;
            tbBroadcastPort.Enabled = enabled;
            tbBroadcastGroup.Enabled = enabled;
            tbIPAddress.Enabled = !enabled;
            tbPort.Enabled = !enabled;
        }

        private void cbBroadcastEnabled_CheckedChanged(object sender, EventArgs e)
        {
            TriggerBroadcastConfig(cbBroadcastEnabled.Checked);
        }

        /// <summary>
        /// Back and Next are both offered. Navigation is checked in the Next handler instead.
        /// </summary>
        private void DongleGatewayOptionsPage_SetActive(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
        }

        /// <summary>
        /// Only the active mode's fields are checked and stored. Fields of the other mode keep
        /// their earlier values on the gateway. For example, with broadcast on and port "16669", it
        /// sets BroadcastPort to 16669 along with the broadcast address and group, while Address
        /// and Port stay unchanged. The group is not validated, so an empty one is accepted.
        /// </summary>
        private void DongleGatewayOptionsPage_WizardNext(object sender,
        WizardPageEventArgs e)
        {
            if (_licensingType == null)
            {
                return;
            }
            ushort
                port;
            bool
                error;
            if (cbBroadcastEnabled.Checked)
            {
                if (tbBroadcastAddress.Text.Length == 0)
                {
                    Licensing.Domain.Misc.Utilities.ShowInformation(string.Format("IP address/DNS name is not specified.{0}Please specify IP address for {1}...", Environment.NewLine, "broadcast configuration"));
                    errorProvider.SetError(tbBroadcastAddress, string.Format("IP address/DNS name is not specified.{0}Please specify IP address for {1}...", Environment.NewLine, "broadcast configuration"));
                    // Cancelling keeps the wizard on this page, and the gateway stays unchanged
                    // because nothing has been written yet.
                    e.Cancel = true;
                    return;
                }

                errorProvider.SetError(tbBroadcastAddress, string.Empty);
                error = !ushort.TryParse(tbBroadcastPort.Text, out port);
                if (error)
                {
                    errorProvider.SetError(tbBroadcastPort, "Invalid data entered in the port field. Please check the value and retry.");
                    Licensing.Domain.Misc.Utilities.ShowInformation("Invalid data entered in the port field. Please check the value and retry.");
                    e.Cancel = true;
                    return;
                }

                errorProvider.SetError(tbBroadcastPort, string.Empty);
                _licensingType.BroadcastPort = port;
                _licensingType.BroadcastServerAddress = tbBroadcastAddress.Text;
                _licensingType.BroadcastServerGroup = tbBroadcastGroup.Text;
            }
            else
            {
                if (tbIPAddress.Text.Length == 0)
                {
                    Licensing.Domain.Misc.Utilities.ShowInformation(string.Format("IP address/DNS name is not specified.{0}Please specify IP address for {1}...", Environment.NewLine, "server connection"));
                    errorProvider.SetError(tbIPAddress, string.Format("IP address/DNS name is not specified.{0}Please specify IP address for {1}...", Environment.NewLine, "server connection"));
                    e.Cancel = true;
                    return;
                }

                errorProvider.SetError(tbIPAddress, string.Empty);
                error = !ushort.TryParse(tbPort.Text, out port);
                if (error)
                {
                    errorProvider.SetError(tbPort, "Invalid data entered in the port field. Please check the value and retry.");
                    Licensing.Domain.Misc.Utilities.ShowInformation("Invalid data entered in the port field. Please check the value and retry.");
                    e.Cancel = true;
                    return;
                }

                errorProvider.SetError(tbPort, string.Empty);
                _licensingType.Address = tbIPAddress.Text;
                _licensingType.Port = port;
            }
            // This is reached only after the active mode passed its checks. The license type comes
            // from the combo index through the cast described at load.
            _licensingType.BroadcastConfig = cbBroadcastEnabled.Checked ? NPgdBroadcastConfig.Enabled : NPgdBroadcastConfig.Disabled;
            _licensingType.LicenseType = (NPgdLicenseType)cbLicType.SelectedIndex;
        }
    }
}
