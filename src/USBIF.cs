/*
 * Drives a board over WinUSB and forwards to UARTIF instead when BluetoothMode is set. The
 * constructor lists devices by interface GUID and watches for device changes. It also fills the
 * command-to-length table and hands that same dictionary to UARTIF. Connect opens the chosen
 * device, sends the version request and starts a 500 ms watchdog that only the USB_CONNECT reply
 * stops. A background reader splits incoming bytes into frames by their first byte and passes each
 * to the form. Command helpers build multi-byte frames in one shared buffer and all sends go
 * through SendData.
 */
using MadWizard.WinUSBNet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DriveDemo
{
    public class USBIF
    {

        /// <summary>
        /// Snapshot of matching devices; Connect indexes it with DeviceNumber and ScanDevices lists
        /// it in the same order.
        /// </summary>
        private USBDeviceInfo[] DeviceInfo;
        private USBDevice WinUSBDevice;
        private USBInterface WinUSBInterface;
        public UARTIF BluetoothDevice;

        private CancellationTokenSource cancellationTokenSource;

        private Main myFormControl;

        /// <summary>
        /// Zero-based index into DeviceInfo; ScanDevices labels start at 1, so label n is index
        /// n−1.
        /// </summary>
        public byte DeviceNumber { get; set; }

        /// <summary>
        /// Forms timer, so Tick runs on the UI message loop; used as a one-shot watchdog for the
        /// USB_CONNECT reply.
        /// </summary>
        System.Windows.Forms.Timer Connecttimer;

        /// <summary>
        /// Fixed reply lengths keyed by command byte. The same object is passed to UARTIF, so both
        /// transports parse frames alike.
        /// </summary>
        private Dictionary<USBCMD, ushort> USBCmdDataBytes = new Dictionary<USBCMD, ushort>();

        /// <summary>
        /// Gates every USB send. It is set by Connect and cleared by a failed read, the watchdog
        /// tick and Disconnect.
        /// </summary>
        bool DeviceConnected = false;
        /// <summary>
        /// Keeps the read failure caused by Disconnect from being logged as a lost connection.
        /// </summary>
        bool DisconnectRequested = false;
        public bool BluetoothMode = false;

        /// <summary>
        /// Shared frame for multi-byte commands. Bytes a command does not write keep earlier
        /// values, and all 13 bytes are always sent.
        /// </summary>
        byte[] TxBuffer = new byte[13];

        /// <summary>
        /// Payload byte counts, not counting the command byte; 0x403 is 1027. Dictionary.Add throws
        /// on a repeated key, so this runs once, from the constructor. STATUSMSG and DIAG_PARAM are
        /// absent and have their own branches in the reader.
        /// </summary>
        private void setupUSBCmdDataBytes()
        {
        USBCmdDataBytes.Add(USBCMD.USB_CONNECT, 0x03);
        USBCmdDataBytes.Add(USBCMD.STAT_POLL, 0x0D);
        USBCmdDataBytes.Add(USBCMD.DIAG_LV_POLL, 35);
        USBCmdDataBytes.Add(USBCMD.DIAG_HV_POLL, 44);
        USBCmdDataBytes.Add(USBCMD.OSC_READ, 0x403);
        USBCmdDataBytes.Add(USBCMD.OSC_STAT, 0x01);
        USBCmdDataBytes.Add(USBCMD.GET_CONFIG, 5);
        USBCmdDataBytes.Add(USBCMD.GET_HV_VERSION, 3);
        USBCmdDataBytes.Add(USBCMD.WRITE_CONFIG_TO_FLASH, 1);
        
    }


        public USBIF(Main myForm)
        {
            myFormControl = myForm;
            Connecttimer = new System.Windows.Forms.Timer();
            Connecttimer.Tick += Connecttimer_Tick;
            Connecttimer.Interval = 500;
            DeviceChangeNotifier.Start();
            DeviceChangeNotifier.DeviceNotify += DeviceChangeNotifier_DeviceNotify;
            // Enumerates once up front; DeviceChangeNotifier_DeviceNotify rescans with the same
            // GUID.
            DeviceInfo = USBDevice.GetDevices("{40EEA1EB-EF67-4D6A-AB0B-8BB588598704}");

            setupUSBCmdDataBytes();

            // UARTIF receives the table after it is filled.
            BluetoothDevice = new UARTIF(myForm, USBCmdDataBytes);
        }

        /// <summary>
        /// Rescans on every notification but tells the form only when the count changes. Example: 1
        /// device before and 2 after invokes USBDeviceChangedDelegate.
        /// </summary>
        private void DeviceChangeNotifier_DeviceNotify(Message msg)
        {
            int devicenumber = DeviceInfo.Length;
            DeviceInfo = USBDevice.GetDevices("{40EEA1EB-EF67-4D6A-AB0B-8BB588598704}");
            if (devicenumber != DeviceInfo.Length)
            {
                myFormControl.Invoke(myFormControl.USBDeviceChangedDelegate);
            }

        }

        /// <summary>
        /// Entries read "1 - description" for DeviceInfo[0], "2 - …" for DeviceInfo[1].
        /// </summary>
        public string[] ScanDevices()
        {
            
            string[] strarray = new string[DeviceInfo.Length];
            byte count = 0;
            foreach(USBDeviceInfo d in DeviceInfo)
            {
                strarray[count] = (count + 1).ToString() + " - " + d.DeviceDescription;
                count++;
            }

            return strarray;
        }

        
        /// <summary>
        /// Opens DeviceInfo[DeviceNumber] on its first interface, sends the version request and
        /// starts the watchdog. The reader task starts even after a failed open and returns at once
        /// if WinUSBInterface is null.
        /// </summary>
        public void Connect()
        {
            DisconnectRequested = false;
            try
            {
                WinUSBDevice = new USBDevice(DeviceInfo[DeviceNumber]);
                WinUSBInterface = WinUSBDevice.Interfaces[0];
                DeviceConnected = true;
                CheckVersion();
                // If no USB_CONNECT reply stops it within 500 ms, the tick marks the device
                // disconnected.
                Connecttimer.Start();

            }
            catch {
                myFormControl.Log("ERROR: Cannot connect to USB Device", Main.LogType.ERROR);
                DeviceConnected = false;
                Connecttimer.Stop();
            }

            int delay = 1;
            cancellationTokenSource = new CancellationTokenSource();
            CancellationToken token = cancellationTokenSource.Token;
            Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    // Disconnect sets this to null, which ends the task on its next pass.
                    if (WinUSBInterface == null) return;

                    byte[] receivebuffer = new byte[1];
                    ushort bytesToRead;
                    try
                    {
                        if (WinUSBInterface == null) return;

                        // Blocks until the command byte arrives. A failure here clears
                        // DeviceConnected and ends the task.
                        WinUSBInterface.InPipe.Read(receivebuffer);
                    }
                    catch
                    {
                        if (!DisconnectRequested)
                            myFormControl.Invoke((MethodInvoker)(() =>
                            {
                                myFormControl.Log("ERROR: Connection to device is lost", Main.LogType.ERROR);
                            }));
                        DeviceConnected = false;
                        cancellationTokenSource.Cancel();
                        return;
                    }
                    bytesToRead = 0;



                    // Fixed-length reply: one Read of the listed count into bytes 1..n. Example:
                    // STAT_POLL lists 0x0D, so the form gets 14 bytes.
                    if (USBCmdDataBytes.ContainsKey((USBCMD)receivebuffer[0]))
                    {
                        bytesToRead  = USBCmdDataBytes[((USBCMD)receivebuffer[0])];
                    
   
                        byte[] ResBuffer = new byte[bytesToRead + 1];
                        ResBuffer[0] = receivebuffer[0];
                        try
                        {
                            if (WinUSBInterface == null) return;

                            WinUSBInterface.InPipe.Read(ResBuffer, 1, bytesToRead);
                        }
                        catch
                        {
                            continue;   // pass on nothing half read: a lost device fails the next read too
                        }
                        myFormControl.Invoke(myFormControl.DataReceivedDelegate, ResBuffer);
                        // Only this reply stops the watchdog started in Connect.
                        if (receivebuffer[0] == (byte)USBCMD.USB_CONNECT)
                            Connecttimer.Stop();
                    }
                    else if (receivebuffer[0] == (byte)USBCMD.STATUSMSG)
                    {
                        // Status text is read byte by byte until 0x0A, which is stored too; the
                        // form always gets 401 bytes, zero-padded.
                        bytesToRead = 400;


                        byte[] ResBuffer = new byte[bytesToRead + 1];
                        ResBuffer[0] = receivebuffer[0];
                        int cnt = 1;

                        try
                        {
                            // receivebuffer still holds STATUSMSG (0x01) here, so at least one
                            // byte is read.
                            while (receivebuffer[0] != 0x0A)
                            {
                                WinUSBInterface.InPipe.Read(receivebuffer);

                                ResBuffer[cnt] = receivebuffer[0];
                                if (cnt < bytesToRead) cnt++;   // a longer text is cut, its end stays in the last byte
                            }
                        }
                        catch
                        {
                            continue;   // pass on nothing half read: a lost device fails the next read too
                        }


                        myFormControl.Invoke(myFormControl.DataReceivedDelegate, ResBuffer);
                    }
                    else if (receivebuffer[0] == (byte)USBCMD.DIAG_PARAM)
                    {
                        // 2·5·512 = 5120 payload bytes read in one call, so the form gets 5121.
                        bytesToRead = 2 * 5 * 512;

                        byte[] ResBuffer = new byte[bytesToRead + 1];
                        ResBuffer[0] = receivebuffer[0];
                        try
                        {
                            WinUSBInterface.InPipe.Read(ResBuffer, 1, bytesToRead);
                        }
                        catch
                        {
                            continue;   // pass on nothing half read: a lost device fails the next read too
                        }

                        myFormControl.Invoke(myFormControl.DataReceivedDelegate, ResBuffer);

                    }
                    else if (receivebuffer[0] == (byte)USBCMD.WRITE_CONFIG_TO_FLASH)
                    { }
                    else
                        myFormControl.Invoke((MethodInvoker)(() =>
                        {
                            // Any other byte is logged as its decimal value; e.g. 0x1F logs "31".
                            myFormControl.Log(string.Join<byte>(" ", receivebuffer), Main.LogType.ERROR);
                        }));

                    // Cancellation is seen only here, after a blocking Read returns. Close takes
                    // effect once the next byte arrives or the read fails.
                    Thread.Sleep(delay);

                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                }
            }, token,TaskCreationOptions.LongRunning,TaskScheduler.Default);

            
        }

       

        /// <summary>
        /// Sets DisconnectRequested before disposing the device, so a pending read that then fails
        /// is not logged as lost. Nulling the interface stops the reader at its next check.
        /// </summary>
        public void Disconnect()
        {
            DisconnectRequested = true;
            try
            {
                WinUSBDevice.Dispose();
                WinUSBInterface = null;
            }
            catch {
            }
            DeviceConnected = false;
            myFormControl.Invoke((MethodInvoker)(() =>
            {
                myFormControl.Log("XMC Board Disconnected", Main.LogType.STANDARD);
            }));
        }
        

        /// <summary>
        /// Fires once, 500 ms after Connect, unless the USB_CONNECT reply stopped the timer first.
        /// It clears DeviceConnected and logs, but leaves the reader running.
        /// </summary>
        private void Connecttimer_Tick(object sender, EventArgs e)
        {
            DeviceConnected = false;
            myFormControl.Invoke((MethodInvoker)(() =>
            {
                myFormControl.Log("ERROR: Communication failure to XMC Board - reconnect USB", Main.LogType.ERROR);
                
            }));

            Connecttimer.Stop();
        }

        public bool IsConnected()
        {
            return DeviceConnected;
        }
        /// <summary>
        /// Signals the reader, which stops after its current Read returns, and ends device-change
        /// notifications; exceptions are swallowed.
        /// </summary>
        public void Close()
        {
            try
            {
                if (cancellationTokenSource != null) cancellationTokenSource.Cancel();
                DeviceChangeNotifier.Stop();
            }
            catch
            {
            }
        }

        /// <summary>
        /// On USB the request is the single command byte, not the 16-byte serial frame.
        /// </summary>
        public void CheckVersion()
        {
            byte[] buffer = new byte[1];

            buffer[0] = (byte)USBCMD.USB_CONNECT;

            if (DeviceConnected)
                WinUSBInterface.OutPipe.Write(buffer);
            else
                myFormControl.Invoke((MethodInvoker)(() =>
                {
                    myFormControl.Log("ERROR: Device is not Connected", Main.LogType.ERROR);
                }));
            Thread.Sleep(10);
        }

        /// <summary>
        /// On USB the lone byte is written, and a write exception is logged instead of thrown. Each
        /// USB path ends with a 10 ms pause.
        /// </summary>
        public void SendData(byte data) 
        {
            if (!BluetoothMode)
            {
                byte[] buffer = new byte[1];
                buffer[0] = data;
                if (DeviceConnected)
                {
                    try
                    {
                        WinUSBInterface.OutPipe.Write(buffer);
                    }
                    catch
                    {
                        myFormControl.Invoke((MethodInvoker)(() =>
                        {
                            myFormControl.Log("ERROR: Command could not be sent to device", Main.LogType.ERROR);
                        }));
                    }
                }
                else
                    myFormControl.Invoke((MethodInvoker)(() =>
                    {
                        myFormControl.Log("ERROR: Device is not Connected", Main.LogType.ERROR);
                    }));
                Thread.Sleep(10);
            }
            else
                BluetoothDevice.SendData(data);
        }
        /// <summary>
        /// Writes the array as given, so TxBuffer frames go out as 13 bytes; a write exception
        /// reaches the caller.
        /// </summary>
        public void SendData(byte[] dataarray)
        {
            if (!BluetoothMode)
            {
                if (DeviceConnected)
                    WinUSBInterface.OutPipe.Write(dataarray);
                else
                    myFormControl.Invoke((MethodInvoker)(() =>
                    {
                        myFormControl.Log("ERROR: Device is not Connected", Main.LogType.ERROR);
                    }));
                Thread.Sleep(10);
            }
            else
                BluetoothDevice.SendData(dataarray);
        }

        /// <summary>
        /// Serial mode only logs an error for strings.
        /// </summary>
        public void SendData(string data)
        {
            if (!BluetoothMode)
            {
                if (DeviceConnected)
                    WinUSBInterface.OutPipe.Write(StringToByteArray(data));
                else
                    myFormControl.Invoke((MethodInvoker)(() =>
                    {
                        myFormControl.Log("ERROR: Device is not Connected", Main.LogType.ERROR);
                    }));
                Thread.Sleep(10);
            }
            else
                BluetoothDevice.SendData(data);
        }

        /// <summary>
        /// Unlike the SendData paths, the USB branch adds no 10 ms pause.
        /// </summary>
        public void ToggleLED()
        {
            if (!BluetoothMode)
            {
                byte[] buffer = new byte[1];
                buffer[0] = (byte)USBCMD.TOGGLE_LED;
                if (DeviceConnected)
                    WinUSBInterface.OutPipe.Write(buffer);
                else
                    myFormControl.Invoke((MethodInvoker)(() =>
                    {
                        myFormControl.Log("ERROR: Device is not Connected", Main.LogType.ERROR);
                    }));
            }
            else
                BluetoothDevice.ToggleLED();
        }

        /// <summary>
        /// ASCIIEncoding turns each character outside ASCII into '?'.
        /// </summary>
        private byte[] StringToByteArray(string str)
        {
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();

            byte[] strarray = enc.GetBytes(str);
            return strarray;
        }

        public void MotorStart()
        {
            SendData((byte)USBCMD.MOT_START);
        }
        public void MotorStop()
        {
            SendData((byte)USBCMD.MOT_STOP);
        }
        public void StatusPoll()
        {
            SendData((byte)USBCMD.STAT_POLL);
        }
        public void SetOffset()
        {
            
        }

        public void DiagPoll_LV()
        {
            SendData((byte)USBCMD.DIAG_LV_POLL);
        }
        public void DiagPoll_HV()
        {
            SendData((byte)USBCMD.DIAG_HV_POLL);
        }
        public void DiagPoll_Parameter()
        {
            SendData((byte)USBCMD.DIAG_PARAM);
        }
        public void DiagPoll_ParameterFromRCPU()
        {
            SendData((byte)USBCMD.DIAG_PARAM_RCPU);
        }

        /// <summary>
        /// Frame: command, then id and value as 4 bytes each in BitConverter's machine byte order.
        /// On a little-endian machine id 1 becomes 01 00 00 00. Bytes 9–12 keep what earlier
        /// commands left.
        /// </summary>
        public void SetParameter(uint id, float value)
        {
            TxBuffer[0] = (byte)USBCMD.SET_PARAM;
            byte[] idbytes = BitConverter.GetBytes(id);
            TxBuffer[1] = idbytes[0];
            TxBuffer[2] = idbytes[1];
            TxBuffer[3] = idbytes[2];
            TxBuffer[4] = idbytes[3];

            byte[] valuebytes = BitConverter.GetBytes(value);
            TxBuffer[5] = valuebytes[0];
            TxBuffer[6] = valuebytes[1];
            TxBuffer[7] = valuebytes[2];
            TxBuffer[8] = valuebytes[3];

            SendData(TxBuffer);
        }

        public void Reset_ERROR_HV()
        {
            SendData((byte)USBCMD.RESET_ERROR);
        }

        /// <summary>
        /// The float occupies bytes 1–4 in machine order; 1.0f is 00 00 80 3F on a little-endian
        /// machine.
        /// </summary>
        public void SetSpeed(float speed)
        {
            TxBuffer[0] = (byte)USBCMD.SET_SPEED;
            byte[] bytes = BitConverter.GetBytes(speed);
            TxBuffer[1] = bytes[0];
            TxBuffer[2] = bytes[1];
            TxBuffer[3] = bytes[2];
            TxBuffer[4] = bytes[3];

            SendData(TxBuffer);
        }

        /// <summary>
        /// Big-endian, unlike the float commands: 0x1234 sends 0x12 then 0x34.
        /// </summary>
        public void SetAmplitude(ushort amplitude)
        {
            TxBuffer[0] = (byte)USBCMD.SET_AMPLITUDE;
            TxBuffer[1] = (byte)(amplitude >> 8);
            TxBuffer[2] = (byte)(amplitude & 0xFF);

            SendData(TxBuffer);
        }

        /// <summary>
        /// Prescaler is big-endian in bytes 1–2, followed by one byte per channel.
        /// </summary>
        public void OsciTrigger(ushort prescaler, byte channel0, byte channel1)
        {
            TxBuffer[0] = (byte)USBCMD.OSC_TRIG;
            TxBuffer[1] = (byte)(prescaler >> 8);
            TxBuffer[2] = (byte)(prescaler & 0xFF);
            TxBuffer[3] = channel0;
            TxBuffer[4] = channel1;

            SendData(TxBuffer);
        }

        public void OsciStatus()
        {
            SendData((byte)USBCMD.OSC_STAT);
        }

        /// <summary>
        /// Block number big-endian in bytes 1–2, channel in byte 3.
        /// </summary>
        public void OsciReadout(byte channel, ushort block)
        {
            TxBuffer[0] = (byte)USBCMD.OSC_READ;
            TxBuffer[1] = (byte)(block >> 8);
            TxBuffer[2] = (byte)(block & 0xFF);
            TxBuffer[3] = channel;

            SendData(TxBuffer);
        }

        public void SendInverterConfig(InverterConfig cfg)
        {
            TxBuffer[0] = (byte)USBCMD.SET_CONFIG;
            TxBuffer[1] = cfg.PolePairs;
            TxBuffer[2] = cfg.V_per_Hz_Factor;
            TxBuffer[3] = cfg.V_offset;
            // Packs U, V and W slew rates at bits 0–1, 2–3 and 4–5, ManualMode at bit 6 and
            // AutoStart at bit 7. Values wider than their field overlap the next one. Example:
            // U=1, V=2, W=3, Manual=1, AutoStart=0 gives 0x01|0x08|0x30|0x40 = 0x79.
            TxBuffer[4] = (byte)(cfg.U_slewrate | (cfg.V_slewrate << 2) | (cfg.W_slewrate << 4) | (cfg.ManualMode << 6) | (cfg.AutoStart << 7));
            TxBuffer[5] = cfg.IGBT_OT_shutdown;

            SendData(TxBuffer);
        }

        public void GetInverterConfig()
        {
            SendData((byte)USBCMD.GET_CONFIG);
        }
        public void GetHVVersion()
        {
            SendData((byte)USBCMD.GET_HV_VERSION);
        }

        public void WriteInverterConfigToFlash()
        {
            SendData((byte)USBCMD.WRITE_CONFIG_TO_FLASH);
        }

        /// <summary>
        /// Pulse length big-endian in bytes 1–2, channel in byte 3.
        /// </summary>
        public void FireSCPulse(ushort length, byte channel)
        {
            TxBuffer[0] = (byte)USBCMD.FIRE_SC_PULSE;
            TxBuffer[1] = (byte)(length >> 8);
            TxBuffer[2] = (byte)(length & 0xFF);
            TxBuffer[3] = channel;

            SendData(TxBuffer);
        }
        /// <summary>
        /// Command byte values: sent as the first byte of each outgoing frame and matched against
        /// the first byte of each reply.
        /// </summary>
        public enum USBCMD : int
        {
            STATUSMSG = 0x01,
            USB_CONNECT = 0x02,
            TOGGLE_LED = 0x03,
            MOT_START = 0x04,
            MOT_STOP = 0x05,
            STAT_POLL = 0x06,
            SET_SPEED = 0x07,
            SET_ACCEL = 0x08,
            SET_OFFSET_GAIN = 0x09,
            DIAG_LV_POLL = 0x0A,
            DIAG_HV_POLL = 0x0B,
            RESET_ERROR = 0x0C,
            DIAG_PARAM = 0x0D,
            DIAG_PARAM_RCPU = 0x0E,
            SET_PARAM = 0x0F,
            SET_AMPLITUDE = 0x10,
            OSC_STAT = 0x11,
            OSC_TRIG = 0x12,
            OSC_READ = 0x13,
            SET_CONFIG = 0x14,
            GET_CONFIG = 0x15,
            WRITE_CONFIG_TO_FLASH = 0x16,
            FIRE_SC_PULSE = 0x17,
            GET_HV_VERSION = 0x18
        };
    }
}
