/*
 * A settings dialog that edits a serial port, its baud rate, a radio channel and an optional
 * network ID. The constructor builds the eight-entry frequency table and fills the port list. Load
 * copies the stored values into the controls, records them as a snapshot string in Changes, and
 * starts a one-second timer that rescans ports. Every control event compares a fresh snapshot with
 * Changes to turn Apply on or off. OK and Apply both save through SetSettings; OK then closes,
 * Apply takes a new snapshot, and closing stops the timer.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;

namespace RadioDriver
{
    public class MyForm : Form
    {
        private string[] ComNames;
        /// <summary>
        /// Entry i matches item i of comboRadioChanel. Load reads the stored frequency into a
        /// selection through this table, and SetSettings writes it back through the same table.
        /// </summary>
        private uint[] FrequencyPoints;
        private PictureBox pictureBoxLogo;
        private GroupBox groupBoxLine4;
        private GroupBox groupBoxLine2;
        private GroupBox groupBoxLine1;
        /// <summary>
        /// The snapshot from Load or from the last Apply that saved. Apply is enabled only while
        /// the current snapshot differs from it.
        /// </summary>
        private string Changes;
        private TabControl tabControl;
        private Button buttonOk;
        private Button buttonCancel;
        private Button buttonApply;
        private TabPage tabPageInfo;
        private TabPage tabPageSettings;
        private GroupBox groupRadioSettings;
        private ComboBox comboRadioChanel;
        private Label labelChanel;
        private GroupBox groupComSettings;
        private Label labelBaundRate;
        private ComboBox comboPortNumber;
        private TextBox textBoxNetworkId;
        private CheckBox checkBoxNetworkID;
        private ComboBox comboPortBoundRate;
        private Label labelComPort;
        private Button buttonRefresh;
        private Label labelWarning;
        /// <summary>
        /// Fires every 1000 ms into Refresh, from Load until FormClosed.
        /// </summary>
        private System.Windows.Forms.Timer Timer;
        private Label labelVersionValue;
        private Label labelAsembliValue;
        private Label labelVersionTitle;
        private Label labelAsembliTitle;
        private Label labelTypeDll;
        private GroupBox groupBox1;
        private Label labelTechCenter;
        private Label labelWebSite;
        private LinkLabel linkLabelCompany;
        private Label labelCompanyInfo;
        private Label labelDescriptionTaskDriver;
        private System.ComponentModel.IContainer components;

        public MyForm()
        {
            // Must run first, because every control field is null until it does.
            InitializeComponent();
            Text = Module1.GetCaption(101);
            FrequencyPoints = new uint[8];
            int num = 433000;
            for (byte index = 0; index < FrequencyPoints.Length; ++index)
            {
                // The step comes before the store, so index 0 holds 433200 and index 7 holds
                // 434600. Each value is 200 above the previous one.
                num += 200;
                FrequencyPoints[index] = (uint)num;
            }
            // Fills the port list before Load tries to select the stored port name in it.
            RefreshComContainer();
        }

        public bool IsEmptyDevices()
        {
            ChannelLevel.GetComPort();
            return SerialPort.GetPortNames().Length == 0;
        }

        /// <summary>
        /// True means no ports are listed. The settings groups are disabled, and the warning and
        /// refresh button are shown; false reverses all four.
        /// </summary>
        public void InvalideteStateControls(bool state)
        {
            groupComSettings.Enabled = !state;
            groupRadioSettings.Enabled = !state;
            buttonRefresh.Visible = state;
            labelWarning.Visible = state;
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposing)
            {
                base.Dispose(false);
                return;
            }
            try
            {
                // The container holds the Timer, so disposing it also releases the timer.
                this.components?.Dispose();
            }
            finally
            {
                base.Dispose(true);
            }
        }

        private string GetChanges()
        {
            // The parts are joined with no separator, in this order: rate, ID text, checkbox
            // state, port, channel.
            string text = this.comboPortBoundRate.Text + this.textBoxNetworkId.Text + this.checkBoxNetworkID.Checked;
            // With no port selected, as when none is listed, the port is left out of the snapshot.
            if (this.comboPortNumber.SelectedItem != null)
            {
                text += comboPortNumber.SelectedItem.ToString();
            }
            // With no channel selected, as when the stored frequency is not listed, it is left out too.
            return text + comboRadioChanel.SelectedItem?.ToString();
        }

        private void AppliValidate()
        {
            try
            {
                // Before Load sets Changes, the comparison is against null and turns Apply on, as
                // when the constructor selects a port. Load's own call turns it back off. An
                // exception leaves the button unchanged.
                buttonApply.Enabled = !GetChanges().Equals(Changes);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Wires the events: the refresh button and the timer both go to Refresh, and the three
        /// combo boxes and the ID text box go to ChangedSettings.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyForm));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageSettings = new System.Windows.Forms.TabPage();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.labelWarning = new System.Windows.Forms.Label();
            this.groupRadioSettings = new System.Windows.Forms.GroupBox();
            this.checkBoxNetworkID = new System.Windows.Forms.CheckBox();
            this.labelChanel = new System.Windows.Forms.Label();
            this.textBoxNetworkId = new System.Windows.Forms.TextBox();
            this.comboRadioChanel = new System.Windows.Forms.ComboBox();
            this.groupComSettings = new System.Windows.Forms.GroupBox();
            this.labelComPort = new System.Windows.Forms.Label();
            this.comboPortBoundRate = new System.Windows.Forms.ComboBox();
            this.labelBaundRate = new System.Windows.Forms.Label();
            this.comboPortNumber = new System.Windows.Forms.ComboBox();
            this.tabPageInfo = new System.Windows.Forms.TabPage();
            this.labelTechCenter = new System.Windows.Forms.Label();
            this.labelWebSite = new System.Windows.Forms.Label();
            this.linkLabelCompany = new System.Windows.Forms.LinkLabel();
            this.labelCompanyInfo = new System.Windows.Forms.Label();
            this.labelDescriptionTaskDriver = new System.Windows.Forms.Label();
            this.groupBoxLine4 = new System.Windows.Forms.GroupBox();
            this.labelVersionValue = new System.Windows.Forms.Label();
            this.labelAsembliValue = new System.Windows.Forms.Label();
            this.labelVersionTitle = new System.Windows.Forms.Label();
            this.labelAsembliTitle = new System.Windows.Forms.Label();
            this.groupBoxLine2 = new System.Windows.Forms.GroupBox();
            this.labelTypeDll = new System.Windows.Forms.Label();
            this.groupBoxLine1 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.Timer = new System.Windows.Forms.Timer(this.components);
            this.tabControl.SuspendLayout();
            this.tabPageSettings.SuspendLayout();
            this.groupRadioSettings.SuspendLayout();
            this.groupComSettings.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageSettings);
            this.tabControl.Controls.Add(this.tabPageInfo);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(368, 402);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageSettings
            // 
            this.tabPageSettings.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageSettings.Controls.Add(this.buttonRefresh);
            this.tabPageSettings.Controls.Add(this.labelWarning);
            this.tabPageSettings.Controls.Add(this.groupRadioSettings);
            this.tabPageSettings.Controls.Add(this.groupComSettings);
            this.tabPageSettings.Location = new System.Drawing.Point(4, 22);
            this.tabPageSettings.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageSettings.Name = "tabPageSettings";
            this.tabPageSettings.Padding = new System.Windows.Forms.Padding(2);
            this.tabPageSettings.Size = new System.Drawing.Size(360, 376);
            this.tabPageSettings.TabIndex = 0;
            this.tabPageSettings.Text = "Настройки";
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Location = new System.Drawing.Point(141, 272);
            this.buttonRefresh.Margin = new System.Windows.Forms.Padding(2);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(77, 23);
            this.buttonRefresh.TabIndex = 8;
            this.buttonRefresh.Text = "Обновить";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(Refresh);
            // 
            // labelWarning
            // 
            this.labelWarning.AutoSize = true;
            this.labelWarning.Location = new System.Drawing.Point(77, 256);
            this.labelWarning.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.Size = new System.Drawing.Size(215, 13);
            this.labelWarning.TabIndex = 7;
            this.labelWarning.Text = "Внимание, нет подключенных устройств!";
            // 
            // groupRadioSettings
            // 
            this.groupRadioSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupRadioSettings.Controls.Add(this.checkBoxNetworkID);
            this.groupRadioSettings.Controls.Add(this.labelChanel);
            this.groupRadioSettings.Controls.Add(this.textBoxNetworkId);
            this.groupRadioSettings.Controls.Add(this.comboRadioChanel);
            this.groupRadioSettings.Location = new System.Drawing.Point(10, 117);
            this.groupRadioSettings.Margin = new System.Windows.Forms.Padding(8);
            this.groupRadioSettings.Name = "groupRadioSettings";
            this.groupRadioSettings.Padding = new System.Windows.Forms.Padding(8);
            this.groupRadioSettings.Size = new System.Drawing.Size(342, 101);
            this.groupRadioSettings.TabIndex = 6;
            this.groupRadioSettings.TabStop = false;
            this.groupRadioSettings.Text = "Радиоинтерфейс";
            // 
            // checkBoxNetworkID
            // 
            this.checkBoxNetworkID.AutoSize = true;
            this.checkBoxNetworkID.Location = new System.Drawing.Point(10, 58);
            this.checkBoxNetworkID.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxNetworkID.Name = "checkBoxNetworkID";
            this.checkBoxNetworkID.Size = new System.Drawing.Size(109, 17);
            this.checkBoxNetworkID.TabIndex = 9;
            this.checkBoxNetworkID.Text = "Указать ID сети";
            this.checkBoxNetworkID.UseVisualStyleBackColor = true;
            this.checkBoxNetworkID.CheckedChanged += new System.EventHandler(checkBoxNetworkID_CheckedChanged);
            // 
            // labelChanel
            // 
            this.labelChanel.AutoSize = true;
            this.labelChanel.Location = new System.Drawing.Point(8, 25);
            this.labelChanel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelChanel.Name = "labelChanel";
            this.labelChanel.Size = new System.Drawing.Size(38, 13);
            this.labelChanel.TabIndex = 2;
            this.labelChanel.Text = "Канал";
            // 
            // textBoxNetworkId
            // 
            this.textBoxNetworkId.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.HistoryList;
            this.textBoxNetworkId.Enabled = false;
            this.textBoxNetworkId.Location = new System.Drawing.Point(180, 58);
            this.textBoxNetworkId.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxNetworkId.MaxLength = 5;
            this.textBoxNetworkId.Name = "textBoxNetworkId";
            this.textBoxNetworkId.Size = new System.Drawing.Size(151, 20);
            this.textBoxNetworkId.TabIndex = 7;
            this.textBoxNetworkId.TextChanged += new System.EventHandler(ChangedSettings);
            this.textBoxNetworkId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(NumericFilter);
            // 
            // comboRadioChanel
            // 
            this.comboRadioChanel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboRadioChanel.FormattingEnabled = true;
            this.comboRadioChanel.Items.AddRange(new object[] {
            "Канал 0  -  433,2 МГц",
            "Канал 1  -  433,4 МГц",
            "Канал 2  -  433,6 МГц",
            "Канал 3  -  433,8 МГц",
            "Канал 4  -  434,0 МГц",
            "Канал 5 -  434,2 МГц",
            "Канал 6  -  434,4 МГц",
            "Канал 7  -  434,6 МГц"});
            this.comboRadioChanel.Location = new System.Drawing.Point(180, 23);
            this.comboRadioChanel.Margin = new System.Windows.Forms.Padding(2);
            this.comboRadioChanel.Name = "comboRadioChanel";
            this.comboRadioChanel.Size = new System.Drawing.Size(151, 21);
            this.comboRadioChanel.TabIndex = 3;
            this.comboRadioChanel.SelectedIndexChanged += new System.EventHandler(ChangedSettings);
            // 
            // groupComSettings
            // 
            this.groupComSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupComSettings.Controls.Add(this.labelComPort);
            this.groupComSettings.Controls.Add(this.comboPortBoundRate);
            this.groupComSettings.Controls.Add(this.labelBaundRate);
            this.groupComSettings.Controls.Add(this.comboPortNumber);
            this.groupComSettings.Location = new System.Drawing.Point(10, 11);
            this.groupComSettings.Margin = new System.Windows.Forms.Padding(8);
            this.groupComSettings.Name = "groupComSettings";
            this.groupComSettings.Padding = new System.Windows.Forms.Padding(8);
            this.groupComSettings.Size = new System.Drawing.Size(342, 90);
            this.groupComSettings.TabIndex = 0;
            this.groupComSettings.TabStop = false;
            this.groupComSettings.Text = "Последовательный порт";
            // 
            // labelComPort
            // 
            this.labelComPort.AutoSize = true;
            this.labelComPort.Location = new System.Drawing.Point(8, 25);
            this.labelComPort.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelComPort.Name = "labelComPort";
            this.labelComPort.Size = new System.Drawing.Size(32, 13);
            this.labelComPort.TabIndex = 6;
            this.labelComPort.Text = "Порт";
            // 
            // comboPortBoundRate
            // 
            this.comboPortBoundRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPortBoundRate.Items.AddRange(new object[] {
            "2400",
            "4800",
            "9600",
            "14400",
            "19200",
            "38400",
            "56000",
            "57600",
            "115200"});
            this.comboPortBoundRate.Location = new System.Drawing.Point(180, 57);
            this.comboPortBoundRate.Margin = new System.Windows.Forms.Padding(2);
            this.comboPortBoundRate.Name = "comboPortBoundRate";
            this.comboPortBoundRate.Size = new System.Drawing.Size(151, 21);
            this.comboPortBoundRate.TabIndex = 5;
            this.comboPortBoundRate.TabStop = false;
            this.comboPortBoundRate.SelectedIndexChanged += new System.EventHandler(ChangedSettings);
            // 
            // labelBaundRate
            // 
            this.labelBaundRate.AutoSize = true;
            this.labelBaundRate.Location = new System.Drawing.Point(8, 59);
            this.labelBaundRate.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelBaundRate.Name = "labelBaundRate";
            this.labelBaundRate.Size = new System.Drawing.Size(89, 13);
            this.labelBaundRate.TabIndex = 4;
            this.labelBaundRate.Text = "Скорость, бит/с";
            // 
            // comboPortNumber
            // 
            this.comboPortNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPortNumber.FormattingEnabled = true;
            this.comboPortNumber.Location = new System.Drawing.Point(180, 20);
            this.comboPortNumber.Margin = new System.Windows.Forms.Padding(2);
            this.comboPortNumber.Name = "comboPortNumber";
            this.comboPortNumber.Size = new System.Drawing.Size(151, 21);
            this.comboPortNumber.TabIndex = 3;
            this.comboPortNumber.SelectedIndexChanged += new System.EventHandler(ChangedSettings);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageInfo.Controls.Add(this.labelTechCenter);
            this.tabPageInfo.Controls.Add(this.labelWebSite);
            this.tabPageInfo.Controls.Add(this.linkLabelCompany);
            this.tabPageInfo.Controls.Add(this.labelCompanyInfo);
            this.tabPageInfo.Controls.Add(this.labelDescriptionTaskDriver);
            this.tabPageInfo.Controls.Add(this.groupBoxLine4);
            this.tabPageInfo.Controls.Add(this.labelVersionValue);
            this.tabPageInfo.Controls.Add(this.labelAsembliValue);
            this.tabPageInfo.Controls.Add(this.labelVersionTitle);
            this.tabPageInfo.Controls.Add(this.labelAsembliTitle);
            this.tabPageInfo.Controls.Add(this.groupBoxLine2);
            this.tabPageInfo.Controls.Add(this.labelTypeDll);
            this.tabPageInfo.Controls.Add(this.groupBoxLine1);
            this.tabPageInfo.Controls.Add(this.groupBox1);
            this.tabPageInfo.Controls.Add(this.pictureBoxLogo);
            this.tabPageInfo.Location = new System.Drawing.Point(4, 22);
            this.tabPageInfo.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageInfo.Name = "tabPageInfo";
            this.tabPageInfo.Size = new System.Drawing.Size(360, 376);
            this.tabPageInfo.TabIndex = 2;
            this.tabPageInfo.Text = "Информация";
            // 
            // labelTechCenter
            // 
            this.labelTechCenter.AutoSize = true;
            this.labelTechCenter.Location = new System.Drawing.Point(10, 312);
            this.labelTechCenter.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelTechCenter.Name = "labelTechCenter";
            this.labelTechCenter.Size = new System.Drawing.Size(211, 13);
            this.labelTechCenter.TabIndex = 16;
            this.labelTechCenter.Text = "Тех. поддрежка: support@vendor.example";
            // 
            // labelWebSite
            // 
            this.labelWebSite.AutoSize = true;
            this.labelWebSite.Location = new System.Drawing.Point(10, 326);
            this.labelWebSite.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelWebSite.Name = "labelWebSite";
            this.labelWebSite.Size = new System.Drawing.Size(34, 13);
            this.labelWebSite.TabIndex = 14;
            this.labelWebSite.Text = "Сайт:";
            // 
            // linkLabelCompany
            // 
            this.linkLabelCompany.AutoSize = true;
            this.linkLabelCompany.Location = new System.Drawing.Point(48, 326);
            this.linkLabelCompany.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.linkLabelCompany.Name = "linkLabelCompany";
            this.linkLabelCompany.Size = new System.Drawing.Size(102, 13);
            this.linkLabelCompany.TabIndex = 13;
            this.linkLabelCompany.TabStop = true;
            this.linkLabelCompany.Text = "www.vendor.example";
            this.linkLabelCompany.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabelCompany_LinkClicked);
            // 
            // labelCompanyInfo
            // 
            this.labelCompanyInfo.AutoSize = true;
            this.labelCompanyInfo.Location = new System.Drawing.Point(10, 206);
            this.labelCompanyInfo.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelCompanyInfo.Name = "labelCompanyInfo";
            this.labelCompanyInfo.Size = new System.Drawing.Size(301, 91);
            this.labelCompanyInfo.TabIndex = 12;
            this.labelCompanyInfo.Text = resources.GetString("labelCompanyInfo.Text");
            // 
            // labelDescriptionTaskDriver
            // 
            this.labelDescriptionTaskDriver.AutoSize = true;
            this.labelDescriptionTaskDriver.Location = new System.Drawing.Point(10, 165);
            this.labelDescriptionTaskDriver.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelDescriptionTaskDriver.Name = "labelDescriptionTaskDriver";
            this.labelDescriptionTaskDriver.Size = new System.Drawing.Size(272, 26);
            this.labelDescriptionTaskDriver.TabIndex = 11;
            this.labelDescriptionTaskDriver.Text = "Назначение:\r\nОрганизация обмена данными по радиоинтерфейсу";
            // 
            // groupBoxLine4
            // 
            this.groupBoxLine4.Location = new System.Drawing.Point(13, 195);
            this.groupBoxLine4.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxLine4.Name = "groupBoxLine4";
            this.groupBoxLine4.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxLine4.Size = new System.Drawing.Size(333, 8);
            this.groupBoxLine4.TabIndex = 9;
            this.groupBoxLine4.TabStop = false;
            // 
            // labelVersionValue
            // 
            this.labelVersionValue.AutoSize = true;
            this.labelVersionValue.Location = new System.Drawing.Point(85, 115);
            this.labelVersionValue.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelVersionValue.Name = "labelVersionValue";
            this.labelVersionValue.Size = new System.Drawing.Size(0, 13);
            this.labelVersionValue.TabIndex = 8;
            // 
            // labelAsembliValue
            // 
            this.labelAsembliValue.AutoSize = true;
            this.labelAsembliValue.Location = new System.Drawing.Point(85, 134);
            this.labelAsembliValue.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelAsembliValue.Name = "labelAsembliValue";
            this.labelAsembliValue.Size = new System.Drawing.Size(0, 13);
            this.labelAsembliValue.TabIndex = 7;
            // 
            // labelVersionTitle
            // 
            this.labelVersionTitle.AutoSize = true;
            this.labelVersionTitle.Location = new System.Drawing.Point(10, 115);
            this.labelVersionTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelVersionTitle.Name = "labelVersionTitle";
            this.labelVersionTitle.Size = new System.Drawing.Size(47, 13);
            this.labelVersionTitle.TabIndex = 6;
            this.labelVersionTitle.Text = "Версия:";
            // 
            // labelAsembliTitle
            // 
            this.labelAsembliTitle.AutoSize = true;
            this.labelAsembliTitle.Location = new System.Drawing.Point(10, 134);
            this.labelAsembliTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelAsembliTitle.Name = "labelAsembliTitle";
            this.labelAsembliTitle.Size = new System.Drawing.Size(47, 13);
            this.labelAsembliTitle.TabIndex = 5;
            this.labelAsembliTitle.Text = "Сборка:";
            // 
            // groupBoxLine2
            // 
            this.groupBoxLine2.Location = new System.Drawing.Point(13, 150);
            this.groupBoxLine2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxLine2.Name = "groupBoxLine2";
            this.groupBoxLine2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxLine2.Size = new System.Drawing.Size(333, 8);
            this.groupBoxLine2.TabIndex = 4;
            this.groupBoxLine2.TabStop = false;
            // 
            // labelTypeDll
            // 
            this.labelTypeDll.AutoSize = true;
            this.labelTypeDll.Location = new System.Drawing.Point(10, 79);
            this.labelTypeDll.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelTypeDll.Name = "labelTypeDll";
            this.labelTypeDll.Size = new System.Drawing.Size(196, 13);
            this.labelTypeDll.TabIndex = 3;
            this.labelTypeDll.Text = "Библиотека канала связи APC220-43";
            // 
            // groupBoxLine1
            // 
            this.groupBoxLine1.Location = new System.Drawing.Point(13, 100);
            this.groupBoxLine1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxLine1.Name = "groupBoxLine1";
            this.groupBoxLine1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxLine1.Size = new System.Drawing.Size(333, 8);
            this.groupBoxLine1.TabIndex = 2;
            this.groupBoxLine1.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(13, 61);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(333, 8);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxLogo.Image")));
            this.pictureBoxLogo.ImageLocation = "";
            this.pictureBoxLogo.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxLogo.InitialImage")));
            this.pictureBoxLogo.Location = new System.Drawing.Point(20, 12);
            this.pictureBoxLogo.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(316, 57);
            this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxLogo.TabIndex = 0;
            this.pictureBoxLogo.TabStop = false;
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(124, 405);
            this.buttonOk.Margin = new System.Windows.Forms.Padding(2);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(77, 24);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(206, 405);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(2);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(77, 24);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonApply
            // 
            this.buttonApply.Enabled = false;
            this.buttonApply.Location = new System.Drawing.Point(287, 405);
            this.buttonApply.Margin = new System.Windows.Forms.Padding(2);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(77, 24);
            this.buttonApply.TabIndex = 3;
            this.buttonApply.Text = "Применить";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // Timer
            // 
            this.Timer.Interval = 1000;
            this.Timer.Tick += new System.EventHandler(this.Refresh);
            // 
            // MyForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(368, 438);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MyForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MyForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MyForm_FormClosed);
            this.Load += new System.EventHandler(this.MyForm_Load);
            this.tabControl.ResumeLayout(false);
            this.tabPageSettings.ResumeLayout(false);
            this.tabPageSettings.PerformLayout();
            this.groupRadioSettings.ResumeLayout(false);
            this.groupRadioSettings.PerformLayout();
            this.groupComSettings.ResumeLayout(false);
            this.groupComSettings.PerformLayout();
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.ResumeLayout(false);

        }

        private void RefreshComContainer()
        {
            bool state = this.IsEmptyDevices();
            this.InvalideteStateControls(state);
            if (!state)
            {
                // The previous selection is kept by name. With none, or once that port is gone, the
                // list falls back to item 0.
                string selectedName = this.comboPortNumber.Text;
                // The name is read before this line, because clearing the items drops the
                // selection.
                this.comboPortNumber.Items.Clear();
                ChannelLevel.GetComPort();
                foreach (var name in SerialPort.GetPortNames())
                {
                    // A name already listed is skipped, so it appears once.
                    if (!this.comboPortNumber.Items.Contains(name))
                    {
                        this.comboPortNumber.Items.Add(name);
                    }
                }
                if (this.comboPortNumber.Items.Contains(selectedName))
                {
                    this.comboPortNumber.SelectedItem = selectedName;
                }
                else
                {
                    // Each assignment here fires SelectedIndexChanged, which rechecks Apply.
                    this.comboPortNumber.SelectedIndex = 0;
                }
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The dialog stays open when the network ID is invalid.
            if (this.SetSettings())
            {
                this.Close();
            }
        }

        /// <summary>
        /// Returns false without writing anything when the network ID box is checked but does not
        /// hold a number from 0 to 65535.
        /// </summary>
        private unsafe bool SetSettings()
        {
            if (!this.IsValidNetworkID())
            {
                MessageBox.Show("Пожалуйста, заполните все поля");
                return false;
            }
            if (checkBoxNetworkID.Checked)
            {
                // This cannot fail, because IsValidNetworkID has just accepted the same text with
                // TryParse.
                Module1.SetNetworkId(ChannelLevel.GetConfigurationRadio(), ushort.Parse(this.textBoxNetworkId.Text));
            }
            else
            {
                // Load checks the box only when the stored ID differs from 12345, so an unchecked
                // save reads back as unchecked.
                Module1.SetNetworkId(ChannelLevel.GetConfigurationRadio(), 12345);
            }
            // With no channel selected the stored frequency stays.
            if (this.comboRadioChanel.SelectedIndex >= 0)
            {
                // For example, index 3 writes 433800.
                Module1.SetFrequency(ChannelLevel.GetConfigurationRadio(), this.FrequencyPoints[this.comboRadioChanel.SelectedIndex]);
            }
            // The port number is the text after its first three characters, so "COM7" gives 7, and it
            // must fit in a byte. With no port or no rate selected, as when no port is listed, the
            // port settings stay as they are.
            if (this.comboPortNumber.SelectedItem != null && this.comboPortBoundRate.SelectedItem != null)
            {
                ChannelLevel.GetComSettings()->ComNumber = byte.Parse(this.comboPortNumber.Text.Remove(0, 3));
                ChannelLevel.GetComSettings()->BaudRate = int.Parse(this.comboPortBoundRate.Text);
                // Both fields are set through the pointer before this call receives it along with
                // the port object.
                Module1.ApplyComSettings(ChannelLevel.GetComSettings(), ChannelLevel.GetComPort());
            }
            return true;
        }

        private bool IsValidNetworkID()
        {
            // With the box unchecked, any text passes. With it checked, "70000" and an empty box
            // both fail.
            if (checkBoxNetworkID.Checked && !ushort.TryParse(this.textBoxNetworkId.Text, out _))
            {
                return false;
            }
            return true;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            // Only saved values count as applied.
            if (this.SetSettings())
            {
                this.Changes = this.GetChanges();
            }
            this.AppliValidate();
        }

        private void checkBoxNetworkID_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling the box keeps its text, so the text stays part of the snapshot.
            this.textBoxNetworkId.Enabled = (sender as CheckBox).Checked;
            this.AppliValidate();
        }

        private void Refresh(object sender, EventArgs e)
        {
            this.RefreshComContainer();
        }

        private void NumericFilter(object sender, KeyPressEventArgs e)
        {
            // Only digits and control keys such as Backspace get through. Pasted text skips
            // KeyPress, so IsValidNetworkID still checks it.
            e.Handled = !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar);
        }

        private unsafe void MyForm_Load(object sender, EventArgs e)
        {
            labelVersionValue.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            labelAsembliValue.Text = File.GetCreationTime(System.Reflection.Assembly.GetExecutingAssembly().Location).ToString();
            int baudRate = ChannelLevel.GetComPort().BaudRate;
            // A rate that is not listed gives -1, so nothing is selected; 9600 gives index 2.
            comboPortBoundRate.SelectedIndex = comboPortBoundRate.Items.IndexOf(baudRate.ToString());
            comboRadioChanel.SelectedIndex = Array.IndexOf(FrequencyPoints, Module1.GetFrequency(ChannelLevel.GetConfigurationRadio()));
            comboPortNumber.SelectedItem = ChannelLevel.GetComPort().PortName;
            textBoxNetworkId.Text = Module1.GetNetworkId(ChannelLevel.GetConfigurationRadio()).ToString();
            // Setting this fires CheckedChanged, which enables the ID box when the stored ID
            // differs from 12345.
            checkBoxNetworkID.Checked = Module1.GetNetworkId(ChannelLevel.GetConfigurationRadio()) != 12345;
            // The snapshot is taken only after every control holds the stored values. The events
            // fired by the setters above compared against the old Changes.
            Changes = GetChanges();
            AppliValidate();
            // Started last, so no rescan runs while the controls are still being filled.
            Timer.Start();
        }

        private void MyForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops Refresh from being called after the form has closed.
            this.Timer.Stop();
        }

        private void linkLabelCompany_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.vendor.example/");
        }

        private void ChangedSettings(object sender, EventArgs e)
        {
            this.AppliValidate();
        }
    }
}
