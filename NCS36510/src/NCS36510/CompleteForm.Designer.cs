namespace NCS36510
{
    partial class CompleteForm
    {
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.Main = new System.Windows.Forms.TabPage();
            this.Transmit = new System.Windows.Forms.TabPage();
            this.receive = new System.Windows.Forms.TabPage();
            this.adc = new System.Windows.Forms.TabPage();
            this.flashProgram = new System.Windows.Forms.TabPage();
            this.userTrimTab = new System.Windows.Forms.TabPage();
            this.testModeTab = new System.Windows.Forms.TabPage();
            this.mainStatusLabel = new System.Windows.Forms.Label();
            this.binFileLabel = new System.Windows.Forms.Label();
            this.binFileBox = new System.Windows.Forms.TextBox();
            this.browseBinButton = new System.Windows.Forms.Button();
            this.baseAddressLabel = new System.Windows.Forms.Label();
            this.baseAddressBox = new System.Windows.Forms.TextBox();
            this.lengthLabel = new System.Windows.Forms.Label();
            this.lengthBox = new System.Windows.Forms.TextBox();
            this.crcReadLabel = new System.Windows.Forms.Label();
            this.crcReadBox = new System.Windows.Forms.TextBox();
            this.versionLabel = new System.Windows.Forms.Label();
            this.versionBox = new System.Windows.Forms.TextBox();
            this.checkSumLabel = new System.Windows.Forms.Label();
            this.checkSumBox = new System.Windows.Forms.TextBox();
            this.flashButton = new System.Windows.Forms.Button();
            this.writeFibButton = new System.Windows.Forms.Button();
            this.flashProgressBar = new System.Windows.Forms.ProgressBar();
            this.macAddressLabelUT = new System.Windows.Forms.Label();
            this.macAddressValueUT = new System.Windows.Forms.TextBox();
            this.kExtCrystalLabelUT = new System.Windows.Forms.Label();
            this.kExtCrystalValueUT = new System.Windows.Forms.TextBox();
            this.mExtCrystalLabelUT = new System.Windows.Forms.Label();
            this.mExtCrystalValueUT = new System.Windows.Forms.TextBox();
            this.rssiOffsetLabelUT = new System.Windows.Forms.Label();
            this.rssiOffsetValueUT = new System.Windows.Forms.TextBox();
            this.txTuneLabelUT = new System.Windows.Forms.Label();
            this.txTuneValueUT = new System.Windows.Forms.TextBox();
            this.setMacAddressUT = new System.Windows.Forms.Button();
            this.kExtCrystalSetUT = new System.Windows.Forms.Button();
            this.readTrimsUT = new System.Windows.Forms.Button();
            this.autoTrimUT = new System.Windows.Forms.Button();
            this.kHzRadioTM = new System.Windows.Forms.RadioButton();
            this.mHzRadioTM = new System.Windows.Forms.RadioButton();
            this.enableTM = new System.Windows.Forms.Button();
            this.trimValueTM = new System.Windows.Forms.ComboBox();
            this.setValueTM = new System.Windows.Forms.Button();
            this.disableTrimTM = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.Main.SuspendLayout();
            this.Transmit.SuspendLayout();
            this.receive.SuspendLayout();
            this.adc.SuspendLayout();
            this.flashProgram.SuspendLayout();
            this.userTrimTab.SuspendLayout();
            this.testModeTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.Main);
            this.tabControl.Controls.Add(this.Transmit);
            this.tabControl.Controls.Add(this.receive);
            this.tabControl.Controls.Add(this.adc);
            this.tabControl.Controls.Add(this.flashProgram);
            this.tabControl.Controls.Add(this.userTrimTab);
            this.tabControl.Controls.Add(this.testModeTab);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // Main
            // 
            this.Main.Controls.Add(this.mainStatusLabel);
            this.Main.Name = "Main";
            this.Main.Text = "Main";
            this.Main.UseVisualStyleBackColor = true;
            // 
            // Transmit
            // 
            this.Transmit.Name = "Transmit";
            this.Transmit.Text = "Transmit";
            this.Transmit.UseVisualStyleBackColor = true;
            // 
            // receive
            // 
            this.receive.Name = "receive";
            this.receive.Text = "Receive";
            this.receive.UseVisualStyleBackColor = true;
            // 
            // adc
            // 
            this.adc.Name = "adc";
            this.adc.Text = "ADC";
            this.adc.UseVisualStyleBackColor = true;
            // 
            // flashProgram
            // 
            this.flashProgram.Controls.Add(this.binFileLabel);
            this.flashProgram.Controls.Add(this.binFileBox);
            this.flashProgram.Controls.Add(this.browseBinButton);
            this.flashProgram.Controls.Add(this.baseAddressLabel);
            this.flashProgram.Controls.Add(this.baseAddressBox);
            this.flashProgram.Controls.Add(this.lengthLabel);
            this.flashProgram.Controls.Add(this.lengthBox);
            this.flashProgram.Controls.Add(this.crcReadLabel);
            this.flashProgram.Controls.Add(this.crcReadBox);
            this.flashProgram.Controls.Add(this.versionLabel);
            this.flashProgram.Controls.Add(this.versionBox);
            this.flashProgram.Controls.Add(this.checkSumLabel);
            this.flashProgram.Controls.Add(this.checkSumBox);
            this.flashProgram.Controls.Add(this.flashButton);
            this.flashProgram.Controls.Add(this.writeFibButton);
            this.flashProgram.Controls.Add(this.flashProgressBar);
            this.flashProgram.Name = "flashProgram";
            this.flashProgram.Text = "Flash Program";
            this.flashProgram.UseVisualStyleBackColor = true;
            // 
            // userTrimTab
            // 
            this.userTrimTab.Controls.Add(this.macAddressLabelUT);
            this.userTrimTab.Controls.Add(this.macAddressValueUT);
            this.userTrimTab.Controls.Add(this.kExtCrystalLabelUT);
            this.userTrimTab.Controls.Add(this.kExtCrystalValueUT);
            this.userTrimTab.Controls.Add(this.mExtCrystalLabelUT);
            this.userTrimTab.Controls.Add(this.mExtCrystalValueUT);
            this.userTrimTab.Controls.Add(this.rssiOffsetLabelUT);
            this.userTrimTab.Controls.Add(this.rssiOffsetValueUT);
            this.userTrimTab.Controls.Add(this.txTuneLabelUT);
            this.userTrimTab.Controls.Add(this.txTuneValueUT);
            this.userTrimTab.Controls.Add(this.setMacAddressUT);
            this.userTrimTab.Controls.Add(this.kExtCrystalSetUT);
            this.userTrimTab.Controls.Add(this.readTrimsUT);
            this.userTrimTab.Controls.Add(this.autoTrimUT);
            this.userTrimTab.Name = "userTrimTab";
            this.userTrimTab.Text = "User Trim";
            this.userTrimTab.UseVisualStyleBackColor = true;
            // 
            // testModeTab
            // 
            this.testModeTab.Controls.Add(this.kHzRadioTM);
            this.testModeTab.Controls.Add(this.mHzRadioTM);
            this.testModeTab.Controls.Add(this.enableTM);
            this.testModeTab.Controls.Add(this.trimValueTM);
            this.testModeTab.Controls.Add(this.setValueTM);
            this.testModeTab.Controls.Add(this.disableTrimTM);
            this.testModeTab.Name = "testModeTab";
            this.testModeTab.Text = "Trim Test Mode";
            this.testModeTab.UseVisualStyleBackColor = true;
            // 
            // mainStatusLabel
            // 
            this.mainStatusLabel.Location = new System.Drawing.Point(20, 20);
            this.mainStatusLabel.Name = "mainStatusLabel";
            this.mainStatusLabel.Size = new System.Drawing.Size(600, 60);
            this.mainStatusLabel.Text = "Looking for the board...";
            // 
            // binFileLabel
            // 
            this.binFileLabel.Location = new System.Drawing.Point(20, 23);
            this.binFileLabel.Name = "binFileLabel";
            this.binFileLabel.Size = new System.Drawing.Size(110, 20);
            this.binFileLabel.Text = "Bin file";
            // 
            // binFileBox
            // 
            this.binFileBox.Location = new System.Drawing.Point(140, 20);
            this.binFileBox.Name = "binFileBox";
            this.binFileBox.Size = new System.Drawing.Size(360, 20);
            // 
            // browseBinButton
            // 
            this.browseBinButton.Location = new System.Drawing.Point(510, 19);
            this.browseBinButton.Name = "browseBinButton";
            this.browseBinButton.Size = new System.Drawing.Size(90, 23);
            this.browseBinButton.Text = "Browse...";
            this.browseBinButton.Click += new System.EventHandler(this.browseBinButton_Click);
            // 
            // baseAddressLabel
            // 
            this.baseAddressLabel.Location = new System.Drawing.Point(20, 53);
            this.baseAddressLabel.Name = "baseAddressLabel";
            this.baseAddressLabel.Size = new System.Drawing.Size(110, 20);
            this.baseAddressLabel.Text = "Base address (hex)";
            // 
            // baseAddressBox
            // 
            this.baseAddressBox.Location = new System.Drawing.Point(140, 50);
            this.baseAddressBox.Name = "baseAddressBox";
            this.baseAddressBox.Size = new System.Drawing.Size(120, 20);
            // 
            // lengthLabel
            // 
            this.lengthLabel.Location = new System.Drawing.Point(20, 83);
            this.lengthLabel.Name = "lengthLabel";
            this.lengthLabel.Size = new System.Drawing.Size(110, 20);
            this.lengthLabel.Text = "Length (hex)";
            // 
            // lengthBox
            // 
            this.lengthBox.Location = new System.Drawing.Point(140, 80);
            this.lengthBox.Name = "lengthBox";
            this.lengthBox.Size = new System.Drawing.Size(120, 20);
            // 
            // crcReadLabel
            // 
            this.crcReadLabel.Location = new System.Drawing.Point(20, 113);
            this.crcReadLabel.Name = "crcReadLabel";
            this.crcReadLabel.Size = new System.Drawing.Size(110, 20);
            this.crcReadLabel.Text = "CRC (hex)";
            // 
            // crcReadBox
            // 
            this.crcReadBox.Location = new System.Drawing.Point(140, 110);
            this.crcReadBox.Name = "crcReadBox";
            this.crcReadBox.Size = new System.Drawing.Size(120, 20);
            // 
            // versionLabel
            // 
            this.versionLabel.Location = new System.Drawing.Point(20, 143);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(110, 20);
            this.versionLabel.Text = "Version (hex)";
            // 
            // versionBox
            // 
            this.versionBox.Location = new System.Drawing.Point(140, 140);
            this.versionBox.Name = "versionBox";
            this.versionBox.Size = new System.Drawing.Size(120, 20);
            // 
            // checkSumLabel
            // 
            this.checkSumLabel.Location = new System.Drawing.Point(20, 173);
            this.checkSumLabel.Name = "checkSumLabel";
            this.checkSumLabel.Size = new System.Drawing.Size(110, 20);
            this.checkSumLabel.Text = "Checksum (hex)";
            // 
            // checkSumBox
            // 
            this.checkSumBox.Location = new System.Drawing.Point(140, 170);
            this.checkSumBox.Name = "checkSumBox";
            this.checkSumBox.Size = new System.Drawing.Size(120, 20);
            // 
            // flashButton
            // 
            this.flashButton.Location = new System.Drawing.Point(140, 210);
            this.flashButton.Name = "flashButton";
            this.flashButton.Size = new System.Drawing.Size(120, 23);
            this.flashButton.Text = "Flash";
            this.flashButton.Click += new System.EventHandler(this.flashButton_Click);
            // 
            // writeFibButton
            // 
            this.writeFibButton.Location = new System.Drawing.Point(270, 210);
            this.writeFibButton.Name = "writeFibButton";
            this.writeFibButton.Size = new System.Drawing.Size(120, 23);
            this.writeFibButton.Text = "Write FIB";
            this.writeFibButton.Click += new System.EventHandler(this.writeFibButton_Click);
            // 
            // flashProgressBar
            // 
            this.flashProgressBar.Location = new System.Drawing.Point(20, 250);
            this.flashProgressBar.Name = "flashProgressBar";
            this.flashProgressBar.Size = new System.Drawing.Size(580, 22);
            // 
            // macAddressLabelUT
            // 
            this.macAddressLabelUT.Location = new System.Drawing.Point(20, 23);
            this.macAddressLabelUT.Name = "macAddressLabelUT";
            this.macAddressLabelUT.Size = new System.Drawing.Size(110, 20);
            this.macAddressLabelUT.Text = "MAC address";
            // 
            // macAddressValueUT
            // 
            this.macAddressValueUT.Location = new System.Drawing.Point(140, 20);
            this.macAddressValueUT.Name = "macAddressValueUT";
            this.macAddressValueUT.Size = new System.Drawing.Size(200, 20);
            // 
            // kExtCrystalLabelUT
            // 
            this.kExtCrystalLabelUT.Location = new System.Drawing.Point(20, 53);
            this.kExtCrystalLabelUT.Name = "kExtCrystalLabelUT";
            this.kExtCrystalLabelUT.Size = new System.Drawing.Size(110, 20);
            this.kExtCrystalLabelUT.Text = "32 kHz crystal";
            // 
            // kExtCrystalValueUT
            // 
            this.kExtCrystalValueUT.Location = new System.Drawing.Point(140, 50);
            this.kExtCrystalValueUT.Name = "kExtCrystalValueUT";
            this.kExtCrystalValueUT.Size = new System.Drawing.Size(200, 20);
            // 
            // mExtCrystalLabelUT
            // 
            this.mExtCrystalLabelUT.Location = new System.Drawing.Point(20, 83);
            this.mExtCrystalLabelUT.Name = "mExtCrystalLabelUT";
            this.mExtCrystalLabelUT.Size = new System.Drawing.Size(110, 20);
            this.mExtCrystalLabelUT.Text = "32 MHz crystal";
            // 
            // mExtCrystalValueUT
            // 
            this.mExtCrystalValueUT.Location = new System.Drawing.Point(140, 80);
            this.mExtCrystalValueUT.Name = "mExtCrystalValueUT";
            this.mExtCrystalValueUT.Size = new System.Drawing.Size(200, 20);
            // 
            // rssiOffsetLabelUT
            // 
            this.rssiOffsetLabelUT.Location = new System.Drawing.Point(20, 113);
            this.rssiOffsetLabelUT.Name = "rssiOffsetLabelUT";
            this.rssiOffsetLabelUT.Size = new System.Drawing.Size(110, 20);
            this.rssiOffsetLabelUT.Text = "RSSI offset";
            // 
            // rssiOffsetValueUT
            // 
            this.rssiOffsetValueUT.Location = new System.Drawing.Point(140, 110);
            this.rssiOffsetValueUT.Name = "rssiOffsetValueUT";
            this.rssiOffsetValueUT.Size = new System.Drawing.Size(200, 20);
            // 
            // txTuneLabelUT
            // 
            this.txTuneLabelUT.Location = new System.Drawing.Point(20, 143);
            this.txTuneLabelUT.Name = "txTuneLabelUT";
            this.txTuneLabelUT.Size = new System.Drawing.Size(110, 20);
            this.txTuneLabelUT.Text = "TX tune";
            // 
            // txTuneValueUT
            // 
            this.txTuneValueUT.Location = new System.Drawing.Point(140, 140);
            this.txTuneValueUT.Name = "txTuneValueUT";
            this.txTuneValueUT.Size = new System.Drawing.Size(200, 20);
            // 
            // setMacAddressUT
            // 
            this.setMacAddressUT.Location = new System.Drawing.Point(350, 19);
            this.setMacAddressUT.Name = "setMacAddressUT";
            this.setMacAddressUT.Size = new System.Drawing.Size(90, 23);
            this.setMacAddressUT.Text = "Set";
            this.setMacAddressUT.Click += new System.EventHandler(this.setUserTrim_Click);
            // 
            // kExtCrystalSetUT
            // 
            this.kExtCrystalSetUT.Location = new System.Drawing.Point(350, 49);
            this.kExtCrystalSetUT.Name = "kExtCrystalSetUT";
            this.kExtCrystalSetUT.Size = new System.Drawing.Size(90, 23);
            this.kExtCrystalSetUT.Text = "Set";
            this.kExtCrystalSetUT.Click += new System.EventHandler(this.kExtCrystalSetUT_Click);
            // 
            // readTrimsUT
            // 
            this.readTrimsUT.Location = new System.Drawing.Point(140, 180);
            this.readTrimsUT.Name = "readTrimsUT";
            this.readTrimsUT.Size = new System.Drawing.Size(120, 23);
            this.readTrimsUT.Text = "Read trims";
            this.readTrimsUT.Click += new System.EventHandler(this.readTrimsUT_Click);
            // 
            // autoTrimUT
            // 
            this.autoTrimUT.Location = new System.Drawing.Point(270, 180);
            this.autoTrimUT.Name = "autoTrimUT";
            this.autoTrimUT.Size = new System.Drawing.Size(170, 23);
            this.autoTrimUT.Text = "Automatic user trim";
            this.autoTrimUT.Click += new System.EventHandler(this.autoTrimUT_Click);
            // 
            // kHzRadioTM
            // 
            this.kHzRadioTM.Location = new System.Drawing.Point(20, 20);
            this.kHzRadioTM.Name = "kHzRadioTM";
            this.kHzRadioTM.Size = new System.Drawing.Size(120, 20);
            this.kHzRadioTM.Text = "32 kHz";
            this.kHzRadioTM.CheckedChanged += new System.EventHandler(this.oscillatorTM_CheckedChanged);
            // 
            // mHzRadioTM
            // 
            this.mHzRadioTM.Location = new System.Drawing.Point(150, 20);
            this.mHzRadioTM.Name = "mHzRadioTM";
            this.mHzRadioTM.Size = new System.Drawing.Size(120, 20);
            this.mHzRadioTM.Text = "32 MHz";
            this.mHzRadioTM.CheckedChanged += new System.EventHandler(this.oscillatorTM_CheckedChanged);
            // 
            // enableTM
            // 
            this.enableTM.Location = new System.Drawing.Point(280, 18);
            this.enableTM.Name = "enableTM";
            this.enableTM.Size = new System.Drawing.Size(120, 23);
            this.enableTM.Text = "Enable test mode";
            this.enableTM.Click += new System.EventHandler(this.enableTestModeAsync);
            // 
            // trimValueTM
            // 
            this.trimValueTM.Location = new System.Drawing.Point(20, 60);
            this.trimValueTM.Name = "trimValueTM";
            this.trimValueTM.Size = new System.Drawing.Size(120, 21);
            this.trimValueTM.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.trimValueTM.Enabled = false;
            // 
            // setValueTM
            // 
            this.setValueTM.Location = new System.Drawing.Point(150, 59);
            this.setValueTM.Name = "setValueTM";
            this.setValueTM.Size = new System.Drawing.Size(120, 23);
            this.setValueTM.Text = "Set trim";
            this.setValueTM.Enabled = false;
            this.setValueTM.Click += new System.EventHandler(this.setValueTM_Click);
            // 
            // disableTrimTM
            // 
            this.disableTrimTM.Location = new System.Drawing.Point(280, 59);
            this.disableTrimTM.Name = "disableTrimTM";
            this.disableTrimTM.Size = new System.Drawing.Size(120, 23);
            this.disableTrimTM.Text = "Disable test mode";
            this.disableTrimTM.Enabled = false;
            this.disableTrimTM.Click += new System.EventHandler(this.disableTrimTM_Click);
            // 
            // CompleteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 320);
            this.Controls.Add(this.tabControl);
            this.Name = "CompleteForm";
            this.Text = "NCS36510";
            this.Load += new System.EventHandler(this.CompleteForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CompleteForm_FormClosed);
            this.Main.ResumeLayout(false);
            this.Main.PerformLayout();
            this.Transmit.ResumeLayout(false);
            this.Transmit.PerformLayout();
            this.receive.ResumeLayout(false);
            this.receive.PerformLayout();
            this.adc.ResumeLayout(false);
            this.adc.PerformLayout();
            this.flashProgram.ResumeLayout(false);
            this.flashProgram.PerformLayout();
            this.userTrimTab.ResumeLayout(false);
            this.userTrimTab.PerformLayout();
            this.testModeTab.ResumeLayout(false);
            this.testModeTab.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage Main;
        private System.Windows.Forms.TabPage Transmit;
        private System.Windows.Forms.TabPage receive;
        private System.Windows.Forms.TabPage adc;
        private System.Windows.Forms.TabPage flashProgram;
        private System.Windows.Forms.TabPage userTrimTab;
        private System.Windows.Forms.TabPage testModeTab;
        private System.Windows.Forms.Label mainStatusLabel;
        private System.Windows.Forms.Label binFileLabel;
        private System.Windows.Forms.TextBox binFileBox;
        private System.Windows.Forms.Button browseBinButton;
        private System.Windows.Forms.Label baseAddressLabel;
        private System.Windows.Forms.TextBox baseAddressBox;
        private System.Windows.Forms.Label lengthLabel;
        private System.Windows.Forms.TextBox lengthBox;
        private System.Windows.Forms.Label crcReadLabel;
        private System.Windows.Forms.TextBox crcReadBox;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.TextBox versionBox;
        private System.Windows.Forms.Label checkSumLabel;
        private System.Windows.Forms.TextBox checkSumBox;
        private System.Windows.Forms.Button flashButton;
        private System.Windows.Forms.Button writeFibButton;
        private System.Windows.Forms.ProgressBar flashProgressBar;
        private System.Windows.Forms.Label macAddressLabelUT;
        private System.Windows.Forms.TextBox macAddressValueUT;
        private System.Windows.Forms.Label kExtCrystalLabelUT;
        private System.Windows.Forms.TextBox kExtCrystalValueUT;
        private System.Windows.Forms.Label mExtCrystalLabelUT;
        private System.Windows.Forms.TextBox mExtCrystalValueUT;
        private System.Windows.Forms.Label rssiOffsetLabelUT;
        private System.Windows.Forms.TextBox rssiOffsetValueUT;
        private System.Windows.Forms.Label txTuneLabelUT;
        private System.Windows.Forms.TextBox txTuneValueUT;
        private System.Windows.Forms.Button setMacAddressUT;
        private System.Windows.Forms.Button kExtCrystalSetUT;
        private System.Windows.Forms.Button readTrimsUT;
        private System.Windows.Forms.Button autoTrimUT;
        private System.Windows.Forms.RadioButton kHzRadioTM;
        private System.Windows.Forms.RadioButton mHzRadioTM;
        private System.Windows.Forms.Button enableTM;
        private System.Windows.Forms.ComboBox trimValueTM;
        private System.Windows.Forms.Button setValueTM;
        private System.Windows.Forms.Button disableTrimTM;
    }
}
