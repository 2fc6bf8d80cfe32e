/*
 * Builds the main window of a drive board tool: menus whose items call the USBIF object, often
 * after asking for values through Ask, plus a log box and a parameter grid. Answers come back
 * through DataReceivedDelegate into DecodeAnswer. It dispatches on the first byte and writes the
 * fields into the diagnostics form, the log, the parameter grid, the logger chart or the stored
 * inverter configuration. A one-second Windows Forms timer polls status, LV and HV diagnostics
 * while the active link, USB or Bluetooth, is connected. Closing stops that timer before any link
 * is closed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace DriveDemo
{
    /// The main window: the link to the board, its commands, and the log of what it answers.
    public class Main : Form
    {
        /// <summary>
        /// Chooses the colour of a log line: ERROR is written in red, STANDARD in the box's
        /// ForeColor.
        /// </summary>
        public enum LogType { STANDARD, ERROR }

        /// <summary>
        /// Public, so code that holds this form can hand received frames and device changes back to
        /// it; the constructor binds them to DecodeAnswer and BuildUSBMenu.
        /// </summary>
        public delegate void DataReceived(byte[] data);
        public delegate void USBDeviceChanged();
        public DataReceived DataReceivedDelegate;
        public USBDeviceChanged USBDeviceChangedDelegate;

        /// <summary>
        /// Has the shape of the TryParse methods, so ushort.TryParse, byte.TryParse, uint.TryParse
        /// and ParseFloat can be passed to Ask as they are.
        /// </summary>
        private delegate bool Parser<T>(string text, out T value);

        private readonly LoggerWindow logWindow = new LoggerWindow();
        private readonly Form1 diagnostics;
        private readonly USBIF usb;
        /// <summary>
        /// Not readonly, because a GET_CONFIG answer replaces it with a new object;
        /// EditInverterConfig always edits whichever object is current.
        /// </summary>
        private InverterConfig inverterConfig = new InverterConfig();

        private readonly MenuStrip menu = new MenuStrip();
        private readonly ToolStripMenuItem usbMenu = new ToolStripMenuItem("USB");
        private readonly RichTextBox logBox = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true };
        /// <summary>
        /// Filled only by a DIAG_PARAM answer, which sets its DataSource to the parameter list.
        /// </summary>
        private readonly DataGridView parameterGrid = new DataGridView { Dock = DockStyle.Bottom, Height = 180, ReadOnly = true, AllowUserToAddRows = false };
        /// <summary>
        /// This is the Windows Forms timer, so PollTimer_Tick runs on the UI thread every 1000 ms.
        /// </summary>
        private readonly Timer pollTimer = new Timer { Interval = 1000 };

        public Main()
        {
            Text = "DriveDemo";
            ClientSize = new Size(720, 520);
            // Both delegates are set before this form is passed to Form1 and USBIF below, so they
            // are already in place when those objects receive it.
            DataReceivedDelegate = DecodeAnswer;
            USBDeviceChangedDelegate = BuildUSBMenu;
            diagnostics = new Form1(this, logWindow);
            usb = new USBIF(this);

            ToolStripMenuItem connection = AddMenu("Connection");
            connection.DropDownItems.Add(usbMenu);
            AddItem(connection, "Bluetooth...", ConnectBluetooth);
            AddItem(connection, "Disconnect", Disconnect);

            ToolStripMenuItem view = AddMenu("View");
            AddItem(view, "Diagnostics", () => { diagnostics.Show(); diagnostics.Activate(); });
            AddItem(view, "Logger", () => { logWindow.Show(); logWindow.Activate(); });
            AddItem(view, "HSSI Diagnostics", OpenHSSIDiagnostics);

            ToolStripMenuItem motor = AddMenu("Motor");
            AddItem(motor, "Start", usb.MotorStart);
            AddItem(motor, "Stop", usb.MotorStop);
            AddItem(motor, "Speed...", () =>
            {
                float speed;
                // The prompt opens empty and uses the invariant culture, so "1.5" is accepted and
                // "1,5" is rejected whatever the system locale.
                if (Ask<float>("Speed:", "Speed", null, ParseFloat, out speed)) usb.SetSpeed(speed);
            });
            AddItem(motor, "Amplitude...", () =>
            {
                ushort amplitude;
                if (Ask<ushort>("Amplitude:", "Amplitude", null, ushort.TryParse, out amplitude)) usb.SetAmplitude(amplitude);
            });
            AddItem(motor, "Reset HV Error", usb.Reset_ERROR_HV);
            AddItem(motor, "Fire SC Pulse...", () =>
            {
                ushort length;
                byte channel;
                // The prompts are joined with &&: a pulse length that fails to parse is logged,
                // the channel is never asked, and no pulse is fired.
                if (Ask<ushort>("Pulse length:", "SC Pulse", "100", ushort.TryParse, out length)
                    && Ask<byte>("Channel:", "SC Pulse", "0", byte.TryParse, out channel))
                    usb.FireSCPulse(length, channel);
            });
            AddItem(motor, "Toggle LED", usb.ToggleLED);

            ToolStripMenuItem board = AddMenu("Board");
            AddItem(board, "Get Inverter Config", usb.GetInverterConfig);
            AddItem(board, "Edit and Send Inverter Config...", EditInverterConfig);
            AddItem(board, "Write Inverter Config to Flash", usb.WriteInverterConfigToFlash);
            AddItem(board, "Get HV Version", usb.GetHVVersion);
            AddItem(board, "Set Parameter...", () =>
            {
                uint id;
                float value;
                // Same chain as the other multi-value commands: if the ID fails to parse, the
                // value prompt is skipped and nothing is sent.
                if (Ask<uint>("Parameter ID:", "Set Parameter", null, uint.TryParse, out id)
                    && Ask<float>("Value:", "Set Parameter", null, ParseFloat, out value))
                    usb.SetParameter(id, value);
            });
            AddItem(board, "Read Parameters", usb.DiagPoll_Parameter);
            AddItem(board, "Read Parameters from RCPU", usb.DiagPoll_ParameterFromRCPU);

            ToolStripMenuItem scope = AddMenu("Scope");
            AddItem(scope, "Trigger...", () =>
            {
                ushort prescaler;
                byte channel0, channel1;
                // Defaults are prescaler 1 and channels 0 and 1; the chain stops at the first
                // value that fails to parse.
                if (Ask<ushort>("Prescaler:", "Scope Trigger", "1", ushort.TryParse, out prescaler)
                    && Ask<byte>("Channel 0:", "Scope Trigger", "0", byte.TryParse, out channel0)
                    && Ask<byte>("Channel 1:", "Scope Trigger", "1", byte.TryParse, out channel1))
                    usb.OsciTrigger(prescaler, channel0, channel1);
            });
            AddItem(scope, "Status", usb.OsciStatus);
            AddItem(scope, "Read...", () =>
            {
                byte channel;
                ushort block;
                if (Ask<byte>("Channel:", "Scope Read", "0", byte.TryParse, out channel)
                    && Ask<ushort>("Block:", "Scope Read", "0", ushort.TryParse, out block))
                    usb.OsciReadout(channel, block);
            });

            // The Fill log box is added first and the menu last; WinForms docks the last-added
            // controls first, so the menu takes the top, the grid the bottom and the log box the
            // space left.
            Controls.Add(logBox);
            Controls.Add(parameterGrid);
            Controls.Add(menu);
            MainMenuStrip = menu;
            // Fills the USB submenu once at start; later rebuilds come through
            // USBDeviceChangedDelegate.
            BuildUSBMenu();

            pollTimer.Tick += PollTimer_Tick;
            pollTimer.Start();
            Load += (s, e) => diagnostics.Show();   // its Load prepares the display setters
            FormClosing += Main_FormClosing;
        }

        public void Log(string text, LogType type)
        {
            // A zero-length selection at the end makes the colour set next apply only to the
            // appended text, so earlier lines keep their colours; a line reads like "14:05:09
            // Motor started".
            logBox.SelectionStart = logBox.TextLength;
            logBox.SelectionLength = 0;
            logBox.SelectionColor = type == LogType.ERROR ? Color.Red : logBox.ForeColor;
            logBox.AppendText(DateTime.Now.ToString("HH:mm:ss") + "  " + text + "\n");
            logBox.ScrollToCaret();
        }

        private ToolStripMenuItem AddMenu(string text)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            menu.Items.Add(item);
            return item;
        }

        private void AddItem(ToolStripMenuItem parent, string text, Action action)
        {
            // The click handler drops sender and event args and just runs the action, on the UI
            // thread.
            parent.DropDownItems.Add(new ToolStripMenuItem(text, null, (s, e) => action()));
        }

        /// Asks a value in an InputBox; text that does not parse is logged as an error.
        private bool Ask<T>(string text, string caption, string initvalue, Parser<T> parse, out T value)
        {
            // With a null initvalue, the overload without a default is used, so the box opens
            // empty.
            string answer = initvalue == null ? InputBox.ShowDialog(text, caption) : InputBox.ShowDialog(text, caption, initvalue);
            if (parse(answer, out value))
                return true;
            // The out value keeps what parse wrote (the default for the TryParse methods). For
            // "abc" at the speed prompt, this logs: ERROR: "abc" is not a valid value for Speed
            // Speed:. An empty answer fails every parser used here.
            Log("ERROR: \"" + answer + "\" is not a valid value for " + caption + " " + text, LogType.ERROR);
            return false;
        }

        private static bool ParseFloat(string text, out float value)
        {
            // NumberStyles.Float allows a sign, a decimal point and an exponent, but no thousands
            // separator.
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private void BuildUSBMenu()
        {
            // Cleared first, so unplugged devices disappear and no device is listed twice.
            usbMenu.DropDownItems.Clear();
            string[] devices = usb.ScanDevices();
            for (int i = 0; i < devices.Length; i++)
            {
                // A new local each pass, so each menu closure keeps its own index rather than the
                // shared loop variable's final value; the byte cast wraps past 255, so a 257th
                // device would get 0.
                byte number = (byte)i;
                AddItem(usbMenu, devices[i], () =>
                {
                    // BluetoothMode is cleared before connecting, so the poll timer and Disconnect
                    // treat USB as the active link.
                    usb.BluetoothMode = false;
                    usb.DeviceNumber = number;
                    usb.Connect();
                });
            }
        }

        private void ConnectBluetooth()
        {
            string[] ports = usb.BluetoothDevice.ScanPorts();
            // Offers the first scanned port, or the current Port when the scan finds none; an
            // empty answer returns before anything is closed.
            string port = InputBox.ShowDialog("Serial port:", "Bluetooth", ports.Length > 0 ? ports[0] : usb.BluetoothDevice.Port);
            if (port == "")
                return;
            // The old Bluetooth link is closed before the port name is changed and the new
            // connection is made.
            usb.BluetoothDevice.Close();
            usb.BluetoothMode = true;
            usb.BluetoothDevice.Port = port;
            usb.BluetoothDevice.Connect();
        }

        private void Disconnect()
        {
            // Closes only the active link, as chosen by BluetoothMode.
            if (usb.BluetoothMode)
                usb.BluetoothDevice.Close();
            else
                usb.Disconnect();
        }

        private void OpenHSSIDiagnostics()
        {
            try
            {
                // A separate Form1 built without arguments, not the diagnostics window; a failure
                // while it is built or shown is logged with the innermost exception's message
                // instead of being thrown.
                new Form1().Show();
            }
            catch (Exception ex)
            {
                Log("ERROR: HSSI link cannot be opened: " + ex.GetBaseException().Message, LogType.ERROR);
            }
        }

        private void EditInverterConfig()
        {
            using (Form dialog = new Form { Text = "Inverter Config", ClientSize = new Size(340, 320), StartPosition = FormStartPosition.CenterParent })
            {
                Button send = new Button { Text = "Send", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                // The PropertyGrid edits inverterConfig in place, so changes stay on the object
                // even when the dialog is closed without Send; only Send, or Enter through
                // AcceptButton, transmits it.
                dialog.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = inverterConfig });
                dialog.Controls.Add(send);
                dialog.AcceptButton = send;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    usb.SendInverterConfig(inverterConfig);
            }
        }

        private void PollTimer_Tick(object sender, EventArgs e)
        {
            // Skips the tick unless the link chosen by BluetoothMode is connected.
            if (!(usb.BluetoothMode ? usb.BluetoothDevice.IsConnected() : usb.IsConnected()))
                return;
            // Three requests per tick, in this order; their answers arrive later through
            // DecodeAnswer.
            usb.StatusPoll();
            usb.DiagPoll_LV();
            usb.DiagPoll_HV();
        }

        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer stops first, so no poll is sent while the links are being closed.
            pollTimer.Stop();
            if (usb.IsConnected())
                usb.Disconnect();
            // Bluetooth is closed whether or not it was used, and USBIF is closed last.
            usb.BluetoothDevice.Close();
            usb.Close();
        }

        /// One answer of the board: [command, data...], little-endian.
        private void DecodeAnswer(byte[] data)
        {
            // Each case reads fixed little-endian offsets, so a frame must reach its last field:
            // 14 bytes for STAT_POLL, 36 for DIAG_LV_POLL, 43 for DIAG_HV_POLL, 5121 for
            // DIAG_PARAM and 1028 for OSC_READ.
            switch (data[0])
            {
                case (byte)USBIF.USBCMD.STATUSMSG: // text up to 0x0A (USB) or 0x08 (serial link)
                    // Scans from byte 1 to the first terminator: [cmd, 'O', 'K', 0x0A] stops at
                    // end 3 and logs "OK"; with no terminator, the rest of the frame is logged.
                    int end = 1;
                    while (end < data.Length && data[end] != 0x0A && data[end] != 0x08)
                        end++;
                    Log(Encoding.ASCII.GetString(data, 1, end - 1), LogType.STANDARD);
                    break;
                case (byte)USBIF.USBCMD.USB_CONNECT:
                    // Version bytes are printed as decimal numbers, so 1, 4, 2 reads "FW 1.4.2".
                    Log("XMC Board Connected - FW " + data[1] + "." + data[2] + "." + data[3], LogType.STANDARD);
                    break;
                case (byte)USBIF.USBCMD.STAT_POLL:
                    diagnostics.IHV_U_rms = BitConverter.ToUInt16(data, 1);
                    diagnostics.IHV_V_rms = BitConverter.ToUInt16(data, 3);
                    diagnostics.IHV_W_rms = BitConverter.ToUInt16(data, 5);
                    diagnostics.IHV_IDC_rms = BitConverter.ToUInt16(data, 7);
                    diagnostics.PHV_phase = BitConverter.ToInt16(data, 9);
                    diagnostics.VHV_ACR_ripple = BitConverter.ToUInt16(data, 11);
                    // The duty byte is a percentage turned into a fraction: 45 gives 0.45.
                    diagnostics.DutyCycle = data[13] / 100.0;
                    // Runs after all the setters above, once per STAT_POLL answer.
                    diagnostics.UpdateOutputPower();
                    break;
                case (byte)USBIF.USBCMD.DIAG_LV_POLL:
                    diagnostics.VLV_V24_display = BitConverter.ToUInt16(data, 1);
                    diagnostics.VLV_V24_STO = BitConverter.ToUInt16(data, 3);
                    diagnostics.VLV_V6_display = BitConverter.ToUInt16(data, 5);
                    diagnostics.VLV_V9_display = BitConverter.ToUInt16(data, 7);
                    diagnostics.VLV_V5_GPHSSI_display = BitConverter.ToUInt16(data, 9);
                    diagnostics.VLV_V5_CAN_display = BitConverter.ToUInt16(data, 11);
                    diagnostics.VLV_V5_Sense_display = BitConverter.ToUInt16(data, 13);
                    diagnostics.VLV_V5_Disp_display = BitConverter.ToUInt16(data, 15);
                    diagnostics.VLV_VUSB_display = BitConverter.ToUInt16(data, 17);
                    diagnostics.VLV_Tsense_display = BitConverter.ToUInt16(data, 19);
                    diagnostics.VLV_V3V3_display = data[21];
                    diagnostics.Comm_Mode = data[22];
                    diagnostics.Display_Status = data[23];
                    // Bytes 24 and 25 and the 16-bit value at 26 go to Show_MainFan together.
                    diagnostics.Show_MainFan(data[24], data[25], BitConverter.ToUInt16(data, 26));
                    diagnostics.FanAux_Stat = data[28];
                    diagnostics.Fault_LV_stat = data[29];
                    diagnostics.UART_stat = data[30];
                    diagnostics.UART_ReSyncCntr = data[31];
                    diagnostics.Board_Stat_LV = BitConverter.ToUInt32(data, 32);
                    break;
                case (byte)USBIF.USBCMD.DIAG_HV_POLL:
                    diagnostics.VHV_ACR_display = BitConverter.ToUInt16(data, 1);
                    diagnostics.VHV_DCL_display = BitConverter.ToUInt16(data, 3);
                    diagnostics.VHV_V15_display = BitConverter.ToUInt16(data, 5);
                    diagnostics.VHV_V_GD_SUP_display = BitConverter.ToUInt16(data, 7);
                    diagnostics.VHV_V5_display = BitConverter.ToUInt16(data, 9);
                    diagnostics.VHV_V3V3uC_display = BitConverter.ToUInt16(data, 11);
                    diagnostics.VHV_V3V3Sense_display = BitConverter.ToUInt16(data, 13);
                    diagnostics.VHV_Tsense1_display = BitConverter.ToUInt16(data, 15);
                    diagnostics.VHV_Tsense2_display = BitConverter.ToUInt16(data, 17);
                    diagnostics.VHV_Tboard_display = BitConverter.ToUInt16(data, 19);
                    diagnostics.VHV_T_cool_display = BitConverter.ToUInt16(data, 21);
                    diagnostics.VHV_T_ambiant_display = BitConverter.ToUInt16(data, 23);
                    diagnostics.VHV_Tsense_out = BitConverter.ToUInt16(data, 25);
                    diagnostics.VHV_Tsense_IGBT = BitConverter.ToUInt16(data, 27);
                    diagnostics.Fault_HV_stat_in = data[29];
                    diagnostics.OCD1_latch_display = data[30];
                    diagnostics.OCD2_latch_display = data[31];
                    diagnostics.Fault_HV_stat_out = data[32];
                    diagnostics.Board_Stat_HV = BitConverter.ToUInt32(data, 33);
                    diagnostics.Latch_Stat_HV = BitConverter.ToUInt32(data, 37);
                    diagnostics.Fault_HV_stat = data[41];
                    diagnostics.UART_stat_HV = data[42];
                    break;
                case (byte)USBIF.USBCMD.DIAG_PARAM: // 512 records of name (8 ASCII) and i16 value
                    List<ParameterDB> parameters = new List<ParameterDB>();
                    for (int i = 0; i < 512; i++)
                    {
                        // Record i starts at 1 + i*10, with 8 name bytes and then an i16 value; i
                        // = 2 reads the name from bytes 21–28 and the value from 29–30. An
                        // all-zero name trims to empty and is skipped, but ID keeps the slot
                        // number, so IDs can have gaps.
                        string name = Encoding.ASCII.GetString(data, 1 + i * 10, 8).TrimEnd('\0');
                        if (name.Length > 0)
                            parameters.Add(new ParameterDB { ID = i, Name = name, Value = BitConverter.ToInt16(data, 9 + i * 10) });
                    }
                    // Replaces the grid's whole list on each read.
                    parameterGrid.DataSource = parameters;
                    Log(parameters.Count + " parameters read", LogType.STANDARD);
                    break;
                case (byte)USBIF.USBCMD.OSC_STAT:
                    string[] states = { "idle", "armed", "data ready" };
                    // A known state is named, others are numbered: 1 logs "Scope: armed", 5 logs
                    // "Scope: state 5".
                    Log("Scope: " + (data[1] < states.Length ? states[data[1]] : "state " + data[1]), LogType.STANDARD);
                    break;
                case (byte)USBIF.USBCMD.OSC_READ: // channel, block, 512 samples
                    for (int i = 0; i < 512; i++)
                        logWindow.RealtimeChartAddPoint("OSC" + data[1], BitConverter.ToInt16(data, 4 + 2 * i));
                    Log("Scope channel " + data[1] + " block " + BitConverter.ToUInt16(data, 2) + " read", LogType.STANDARD);
                    break;
                case (byte)USBIF.USBCMD.GET_CONFIG: // the five bytes SendInverterConfig sends
                    // Byte 4 is packed: bits 0–1 U, 2–3 V, 4–5 W, bit 6 manual, bit 7 auto start;
                    // 0xC6 (1100 0110) gives U 2, V 1, W 0, manual 1, auto 1. The new object means
                    // the next edit starts from the board's values.
                    inverterConfig = new InverterConfig
                    {
                        PolePairs = data[1],
                        V_per_Hz_Factor = data[2],
                        V_offset = data[3],
                        U_slewrate = (byte)(data[4] & 3),
                        V_slewrate = (byte)((data[4] >> 2) & 3),
                        W_slewrate = (byte)((data[4] >> 4) & 3),
                        ManualMode = (byte)((data[4] >> 6) & 1),
                        AutoStart = (byte)(data[4] >> 7),
                        IGBT_OT_shutdown = data[5]
                    };
                    Log("Inverter config: PolePairs " + data[1] + ", V/Hz " + data[2] + ", V offset " + data[3]
                        + ", slew rates U/V/W " + inverterConfig.U_slewrate + "/" + inverterConfig.V_slewrate + "/" + inverterConfig.W_slewrate
                        + ", manual " + inverterConfig.ManualMode + ", auto start " + inverterConfig.AutoStart + ", IGBT OT shutdown " + data[5], LogType.STANDARD);
                    break;
                case (byte)USBIF.USBCMD.WRITE_CONFIG_TO_FLASH:
                    // Zero means success; any other value is logged as an error code.
                    if (data[1] == 0)
                        Log("Inverter config written to flash", LogType.STANDARD);
                    else
                        Log("ERROR: Inverter config not written to flash (" + data[1] + ")", LogType.ERROR);
                    break;
                case (byte)USBIF.USBCMD.GET_HV_VERSION:
                    Log("HV Board FW " + data[1] + "." + data[2] + "." + data[3], LogType.STANDARD);
                    break;
                default:
                    // BitConverter.ToString writes hyphenated hex, so bytes 0x7F, 0x01 log as
                    // "7F-01".
                    Log("ERROR: Unknown answer " + BitConverter.ToString(data), LogType.ERROR);
                    break;
            }
        }
    }
}
