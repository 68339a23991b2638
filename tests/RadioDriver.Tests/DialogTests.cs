/*
 * Xunit tests that drive MyForm through its named controls and check how the dialog moves values
 * into and out of ChannelLevel's shared settings: the SerialPort, the ComSettings block and the
 * ConfigRadio block. The constructor clears that static state and opens a fresh form, so each test
 * starts from defaults, and Dispose closes the form. Tests change selections, press buttons with
 * PerformClick and read the results back through the Module1 getters. Because every test shares
 * that static state and opens real forms, they must run one at a time.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RadioDriver;
using Xunit;

// Windows Forms under Mono is not thread-safe: forms are opened one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class DialogTests : IDisposable
{
    private readonly MyForm form;

    /// <summary>
    /// Setting the shared settings to null makes the ChannelLevel getters build fresh defaults, as
    /// SharedSettingsHaveDefaultsAndStayTheSameObjects checks.
    /// </summary>
    public DialogTests()
    {
        // Each test starts from the shared settings' defaults.
        ChannelLevel.ComSettings = null;
        ChannelLevel.ConfigurationRadio = null;
        // The port field is private, so reflection clears it; otherwise GetComPort would return
        // the port that an earlier test changed.
        typeof(ChannelLevel).GetField("ComPort", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        form = Open();
    }

    public void Dispose()
    {
        form.Dispose();
    }

    private static MyForm Open()
    {
        var opened = new MyForm();
        opened.Show();
        return opened;
    }

    private static T Find<T>(Form owner, string name) where T : Control
    {
        // Searches nested containers as well, and Single throws unless exactly one control has
        // that name.
        return (T)owner.Controls.Find(name, true).Single();
    }

    private T Find<T>(string name) where T : Control
    {
        return Find<T>(form, name);
    }

    /// <summary>
    /// Reads through the getter on every use, so each assert sees the block as it is at that
    /// moment.
    /// </summary>
    private static ushort NetworkId => Module1.GetNetworkId(ChannelLevel.GetConfigurationRadio());

    private static uint Frequency => Module1.GetFrequency(ChannelLevel.GetConfigurationRadio());

    [Fact]
    public void OpensWithTheLoadedValues()
    {
        Assert.Equal("Настройки канала связи", form.Text);
        Assert.Equal(4, Find<ComboBox>("comboRadioChanel").SelectedIndex);
        Assert.Equal("9600", Find<ComboBox>("comboPortBoundRate").Text);
        Assert.Equal("12345", Find<TextBox>("textBoxNetworkId").Text);
        Assert.False(Find<CheckBox>("checkBoxNetworkID").Checked);
        Assert.False(Find<TextBox>("textBoxNetworkId").Enabled);
        Assert.False(Find<Button>("buttonApply").Enabled);
    }

    [Fact]
    public void SharedSettingsHaveDefaultsAndStayTheSameObjects()
    {
        // The same object and pointers must come back on every call, because the form and the host
        // share them.
        SerialPort port = ChannelLevel.GetComPort();
        ComSettings* settings = ChannelLevel.GetComSettings();
        ConfigRadio* radio = ChannelLevel.GetConfigurationRadio();
        Assert.Equal("COM1", port.PortName);
        Assert.Equal(9600, port.BaudRate);
        Assert.Equal(1, settings->ComNumber);
        Assert.Equal(9600, settings->BaudRate);
        Assert.Equal(434000u, Frequency);
        Assert.Equal(12345, NetworkId);
        Assert.Same(port, ChannelLevel.GetComPort());
        Assert.True(settings == ChannelLevel.GetComSettings());
        Assert.True(radio == ChannelLevel.GetConfigurationRadio());
    }

    [Fact]
    public void ApplyAndOkSaveTheSelections()
    {
        var ports = Find<ComboBox>("comboPortNumber");
        // COM7 is added by hand so the test does not depend on the machine having serial ports.
        ports.Items.Add("COM7");
        ports.SelectedItem = "COM7";
        Find<ComboBox>("comboPortBoundRate").SelectedItem = "19200";
        Find<ComboBox>("comboRadioChanel").SelectedIndex = 7;
        Find<CheckBox>("checkBoxNetworkID").Checked = true;
        Find<TextBox>("textBoxNetworkId").Text = "4321";

        Find<Button>("buttonApply").PerformClick();

        Assert.True(form.Visible);
        // Channel index 7 saves 434600 kHz, index 4 gives 434000 and index 1 gives 433400: steps
        // of 200 kHz, so (7 - 4) × 200 + 434000 = 434600.
        Assert.Equal(434600u, Frequency);
        Assert.Equal(4321, NetworkId);
        ComSettings* settings = ChannelLevel.GetComSettings();
        Assert.Equal(7, settings->ComNumber);
        Assert.Equal(19200, settings->BaudRate);
        // new string(char*) reads up to the terminating '\0' that ApplyComSettings writes after
        // "COM7".
        Assert.Equal("COM7", new string(settings->CommPortName));
        SerialPort port = ChannelLevel.GetComPort();
        Assert.Equal("COM7", port.PortName);
        Assert.Equal(19200, port.BaudRate);
        Assert.Equal(Parity.None, port.Parity);
        Assert.Equal(8, port.DataBits);
        Assert.Equal(StopBits.One, port.StopBits);
        Assert.Equal(Handshake.None, port.Handshake);

        // The next dialog loads what was saved; a stored ID other than 12345 checks the box.
        using (MyForm again = Open())
        {
            Assert.Equal(7, Find<ComboBox>(again, "comboRadioChanel").SelectedIndex);
            Assert.Equal("19200", Find<ComboBox>(again, "comboPortBoundRate").Text);
            Assert.True(Find<CheckBox>(again, "checkBoxNetworkID").Checked);
            Assert.Equal("4321", Find<TextBox>(again, "textBoxNetworkId").Text);
        }

        // With the box cleared, OK stores 12345 again, the value that means "no network ID".
        Find<CheckBox>("checkBoxNetworkID").Checked = false;
        Find<Button>("buttonOk").PerformClick();

        Assert.False(form.Visible);
        Assert.Equal(12345, NetworkId);
    }

    [Fact]
    public void SavingKeepsTheStoredValuesThatNoListSelects()
    {
        // With no port listed, OK saves the rest and leaves the port settings as they are.
        form.InvalideteStateControls(true);
        // Emptying the list leaves no port selected, so OK must not overwrite the stored port
        // settings.
        Find<ComboBox>("comboPortNumber").Items.Clear();
        Find<ComboBox>("comboPortBoundRate").SelectedItem = "19200";
        Find<ComboBox>("comboRadioChanel").SelectedIndex = 1;
        Find<Button>("buttonOk").PerformClick();

        Assert.False(form.Visible);
        Assert.Equal(433400u, Frequency);
        Assert.Equal(9600, ChannelLevel.GetComSettings()->BaudRate);

        // A stored frequency and rate that the lists lack leave them unselected, and OK keeps both.
        Module1.SetFrequency(ChannelLevel.GetConfigurationRadio(), 435000);
        // 1200 is not in the rate list, so the next dialog shows no rate selected.
        ChannelLevel.GetComPort().BaudRate = 1200;
        using (MyForm unlisted = Open())
        {
            var ports = Find<ComboBox>(unlisted, "comboPortNumber");
            ports.Items.Add("COM7");
            ports.SelectedItem = "COM7";
            Find<Button>(unlisted, "buttonOk").PerformClick();
            Assert.False(unlisted.Visible);
        }
        Assert.Equal(435000u, Frequency);
        Assert.Equal(1200, ChannelLevel.GetComPort().BaudRate);
    }

    [Fact]
    public void ApplyAndOkWithAnEmptyOrTooLargeCheckedIdAreRefused()
    {
        Find<ComboBox>("comboRadioChanel").SelectedIndex = 0;
        Find<CheckBox>("checkBoxNetworkID").Checked = true;
        int shown = 0;
        // A Forms timer ticks on the UI thread, so it still fires while a modal message box blocks
        // PerformClick. It closes every open form that is not a MyForm.
        var closer = new Timer { Interval = 100 };
        closer.Tick += (sender, e) =>
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => !(f is MyForm)).ToList())
            {
                shown++;
                box.Close();
            }
        };
        closer.Start();

        // An empty ID and 70000 are both refused; 70000 does not fit in the ushort NetworkId,
        // whose maximum is 65535.
        foreach (string id in new[] { "", "70000" })
        {
            Find<TextBox>("textBoxNetworkId").Text = id;
            Find<Button>("buttonApply").PerformClick();
            Find<Button>("buttonOk").PerformClick();
        }
        closer.Stop();

        // One box is expected for each refused click: two IDs times Apply and OK gives 4.
        Assert.Equal(4, shown);
        Assert.True(form.Visible);
        Assert.Equal(434000u, Frequency);
        // After the refusals the stored values are still the defaults, and the form is still open.
        Assert.Equal(12345, NetworkId);
    }

    [Fact]
    public void ApplyIsEnabledOnlyWhileTheSelectionsDifferFromTheSnapshot()
    {
        var apply = Find<Button>("buttonApply");
        var channel = Find<ComboBox>("comboRadioChanel");
        var ports = Find<ComboBox>("comboPortNumber");
        ports.Items.Add("COM7");
        ports.SelectedItem = "COM7";
        // Choosing a port that differs from the stored one is enough to enable Apply.
        Assert.True(apply.Enabled);

        // Apply takes a new snapshot. Going back to index 4 matches it again and disables Apply.
        apply.PerformClick();
        channel.SelectedIndex = 5;
        Assert.True(apply.Enabled);
        channel.SelectedIndex = 4;
        Assert.False(apply.Enabled);
        Find<ComboBox>("comboPortBoundRate").SelectedItem = "4800";
        Assert.True(apply.Enabled);
    }

    [Fact]
    public void NetworkIdBoxIsEnabledByTheCheckboxAndTakesOnlyDigits()
    {
        var box = Find<TextBox>("textBoxNetworkId");
        // As with a port listed: with none, the whole group is disabled.
        form.InvalideteStateControls(false);
        Find<CheckBox>("checkBoxNetworkID").Checked = true;
        Assert.True(box.Enabled);

        // OnKeyPress is protected, so reflection calls it to run the box's KeyPress handlers;
        // Handled set to true means the key is rejected.
        MethodInfo onKeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
        Func<char, bool> handled = key =>
        {
            var press = new KeyPressEventArgs(key);
            onKeyPress.Invoke(box, new object[] { press });
            return press.Handled;
        };
        Assert.False(handled('7'));
        // Backspace must pass so digits can still be erased.
        Assert.False(handled('\b'));
        Assert.True(handled('a'));
        Assert.True(handled('-'));
    }

    [Fact]
    public void PortListFollowsTheMachinesPorts()
    {
        string[] names = SerialPort.GetPortNames();
        bool none = names.Length == 0;
        var ports = Find<ComboBox>("comboPortNumber");
        Action assertListed = () =>
        {
            // The list must hold the machine's port names in the same order, each one only once.
            Assert.Equal(names.Distinct(), ports.Items.Cast<string>());
            // The warning and the refresh button appear only when no port exists, and the settings
            // groups are disabled only then.
            Assert.Equal(none, Find<Label>("labelWarning").Visible);
            Assert.Equal(none, Find<Button>("buttonRefresh").Visible);
            Assert.Equal(!none, Find<GroupBox>("groupComSettings").Enabled);
            Assert.Equal(!none, Find<GroupBox>("groupRadioSettings").Enabled);
        };
        assertListed();

        form.InvalideteStateControls(true);
        ports.Items.Clear();
        Find<Button>("buttonRefresh").PerformClick();
        assertListed();

        // The one-second timer lists them again too.
        form.InvalideteStateControls(!none);
        ports.Items.Clear();
        // Messages are pumped for 1.5 seconds so the one-second timer ticks at least once and
        // lists the ports again.
        DateTime until = DateTime.Now.AddSeconds(1.5);
        while (DateTime.Now < until)
        {
            Application.DoEvents();
        }
        assertListed();
    }

    [Fact]
    public void InfoTabShowsTheVersionAndBuild()
    {
        // The label shows the assembly version in Version.ToString form.
        Assert.Equal(typeof(MyForm).Assembly.GetName().Version.ToString(), Find<Label>("labelVersionValue").Text);
        Assert.NotEmpty(Find<Label>("labelAsembliValue").Text);
    }

    [Fact]
    public void CancelClosesWithoutSaving()
    {
        Find<ComboBox>("comboRadioChanel").SelectedIndex = 1;
        Find<Button>("buttonCancel").PerformClick();

        Assert.False(form.Visible);
        // Cancel leaves the default 434000 kHz in place, even though index 1 (433400) was
        // selected.
        Assert.Equal(434000u, Frequency);
    }
}
