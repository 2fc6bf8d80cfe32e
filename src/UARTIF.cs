/*
 * Serial-port transport with the same send and receive surface as USBIF. Connect opens the port,
 * sends the version request and starts a long-running task that polls for bytes. The task reads
 * the first byte as a command and picks its frame length from the shared table. It hands each
 * completed frame to the form's DataReceivedDelegate through Invoke. Every write is a 16-byte
 * zero-padded frame followed by a 10 ms pause. The port is static, so the newest instance's
 * settings apply to all.
 */
using MadWizard.WinUSBNet;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace DriveDemo
{
    public class UARTIF
    {
        /// <summary>
        /// Static: each constructor replaces the port for every instance, and the constructor opens
        /// nothing.
        /// </summary>
        private static SerialPort MySerialPort;
        private Main myFormControl;
        /// <summary>
        /// Command byte to count of payload bytes after it, supplied by the caller; a command found
        /// here is read as a fixed-length frame.
        /// </summary>
        private Dictionary<USBIF.USBCMD, ushort> USBCmdDataBytes;
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Set this before Connect: SerialPort refuses a name change while the port is open.
        /// </summary>
        public string Port
        {
            get { return MySerialPort.PortName; }
            set { MySerialPort.PortName = value; }
        }
        public UARTIF(Main myForm, Dictionary<USBIF.USBCMD, ushort> CmdDataBytes)
        {
            myFormControl = myForm;
            USBCmdDataBytes = CmdDataBytes;
            // Defaults until Port is set: 9600 baud, no parity, 8 data bits, one stop bit.
            MySerialPort = new SerialPort("COM18", 9600, Parity.None, 8, StopBits.One);
            
        }

        public string[] ScanPorts()
        {
            return SerialPort.GetPortNames();
        }

        public void Connect()
        {
            try
            {
                MySerialPort.Open();
                Thread.Sleep(100);
                CheckVersion();
                
            }
            catch {

                // Any failure in Open or CheckVersion lands here. The log is marshalled to the
                // form's thread and the port is closed, so the reader below is not started.
                myFormControl.Invoke((MethodInvoker)(() =>
                {
                    myFormControl.Log("ERROR: Connection to COM Port failed", Main.LogType.ERROR);
                }));
                MySerialPort.Close();

            }
            if (MySerialPort.IsOpen)
            {
                // Captured by the reader task and reused across iterations; ReceiveBuffer holds
                // only the leading command byte.
                byte[] ReceiveBuffer = new byte[1];
                int numberofdatabytes = 0;
                byte CMDByte = 0;
                byte indexptr = 1;


                int delay = 1;
                cancellationTokenSource = new CancellationTokenSource();
                CancellationToken token = cancellationTokenSource.Token;
                Task.Factory.StartNew(() =>
                {
                    while (true)
                    {
                        // Checking BytesToRead keeps the wait for a new frame from blocking, so
                        // the cancellation check is reached between frames.
                        if (MySerialPort.BytesToRead > 0)
                        {

                            MySerialPort.Read(ReceiveBuffer, 0, 1);
                            CMDByte = ReceiveBuffer[0];
                            indexptr = 1;

                            // Known command: its listed payload is read one byte at a time after
                            // byte 0, which holds the command. Example: USB_CONNECT lists 3, so a
                            // 4-byte array reaches the form. A listed length of 0 would skip the
                            // loop and deliver nothing.
                            if (USBCmdDataBytes.ContainsKey((USBIF.USBCMD)CMDByte))
                            {
                                numberofdatabytes = USBCmdDataBytes[((USBIF.USBCMD)CMDByte)];

                                byte[] resBuffer = new byte[numberofdatabytes + 1];
                                resBuffer[0] = ReceiveBuffer[0];
                                while (numberofdatabytes > 0)
                                {

                                    MySerialPort.Read(resBuffer, indexptr, 1);
                                    indexptr++;
                                    numberofdatabytes--;
                                    if (numberofdatabytes <= 0)
                                    {
                                        CMDByte = 0;
                                        try
                                        {
                                            // Exceptions from the form's handler are swallowed so
                                            // the reader keeps running.
                                            myFormControl.Invoke(myFormControl.DataReceivedDelegate, resBuffer);
                                        }
                                        catch
                                        {
                                        }
                                        break;
                                    }
                                }
                            }

                            else if (CMDByte == (byte)USBIF.USBCMD.STATUSMSG)
                            {
                                // Status text is read byte by byte until byte 0x08, which is
                                // stored too. The form always gets a 101-byte array with zero
                                // padding after the text.
                                byte[] resBuffer = new byte[100 + 1];
                                resBuffer[0] = ReceiveBuffer[0];
                                // Byte 0 holds STATUSMSG, not 0x08, so the loop runs at least
                                // once.
                                while (resBuffer[indexptr - 1] != 0x08)
                                {
                                    MySerialPort.Read(resBuffer, indexptr, 1);
                                    if (resBuffer[indexptr] == 0x08)
                                    {
                                        CMDByte = 0;

                                        myFormControl.Invoke(myFormControl.DataReceivedDelegate, resBuffer);

                                        break;
                                    }
                                    if (indexptr < resBuffer.Length - 1) indexptr++;   // a longer text is cut, its end stays in the last byte
                                }
                            }
                            else
                            {
                                // Unknown command byte: the lone byte goes to the form as a
                                // one-element array.
                                CMDByte = 0;
                                myFormControl.Invoke(myFormControl.DataReceivedDelegate, ReceiveBuffer);
                            }
                        }
                        // 1 ms pause per iteration before the cancellation check. A Read blocked
                        // inside a frame delays that check until the frame completes.
                        Thread.Sleep(delay);

                        if (token.IsCancellationRequested)
                        {
                            return;
                        }
                    }
                }, token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            }
        }

        /// <summary>
        /// Cancels the reader before closing the port. Any exception is swallowed, including one
        /// from a token source that Connect never created.
        /// </summary>
        public void Close()
        {
            try
            {
                cancellationTokenSource.Cancel();
                
                MySerialPort.Close();
            }
            catch
            {
            }
        }

        public bool IsConnected()
        {
            return MySerialPort.IsOpen;
        }

        /// <summary>
        /// Sends USB_CONNECT as byte 0 of a zeroed 16-byte frame; the reader task parses the reply
        /// like any other frame.
        /// </summary>
        public void CheckVersion()
        { 
            byte[] buffer = new byte[16];

            buffer[0] = (byte)USBIF.USBCMD.USB_CONNECT;

            if (MySerialPort.IsOpen)
                MySerialPort.Write(buffer, 0, 16);
            else
                myFormControl.Invoke((MethodInvoker)(() =>
                {
                    myFormControl.Log("ERROR: Port is not Open", Main.LogType.ERROR);
                }));
            Thread.Sleep(10);
        }

        /// <summary>
        /// The byte goes first in a 16-byte frame, and the other 15 bytes are zero.
        /// </summary>
        public void SendData(byte data)
        {
            byte[] buffer = new byte[16];

            buffer[0] =  data;

            if (MySerialPort.IsOpen)
                MySerialPort.Write(buffer, 0, 16);
            else
                myFormControl.Invoke((MethodInvoker)(() =>
                {
                    myFormControl.Log("ERROR: Port is not Open", Main.LogType.ERROR);
                }));
            Thread.Sleep(10);

        }
            /// <summary>
            /// The payload is copied to the front of the 16-byte frame; an array longer than 16
            /// makes Array.Copy throw. USBIF's 13-byte TxBuffer fits.
            /// </summary>
            public void SendData(byte[] dataarray)
        {
            byte[] buffer = new byte[16];

            Array.Copy(dataarray, buffer, dataarray.Length);

            if (MySerialPort.IsOpen)
            {
                MySerialPort.Write(buffer, 0, 16);
            }
            else
                myFormControl.Invoke((MethodInvoker)(() =>
                {
                    myFormControl.Log("ERROR: Port is not Open", Main.LogType.ERROR);
                }));
            
            Thread.Sleep(10);

        }

        /// <summary>
        /// Only logs an error; nothing is written to the port.
        /// </summary>
        public void SendData(string data)
        {
            myFormControl.Invoke((MethodInvoker)(() =>
            {
                myFormControl.Log("ERROR: Sending String in Bluetooth mode not implemented", Main.LogType.ERROR);
            }));
        }

        /// <summary>
        /// Same framing and pause as CheckVersion, with TOGGLE_LED as byte 0.
        /// </summary>
        public void ToggleLED()
        {
            byte[] buffer = new byte[16];

            buffer[0] = (byte)USBIF.USBCMD.TOGGLE_LED;

            if (MySerialPort.IsOpen)
                MySerialPort.Write(buffer, 0, 16);
            else
                myFormControl.Invoke((MethodInvoker)(() =>
                {
                    myFormControl.Log("ERROR: Port is not Open", Main.LogType.ERROR);
                }));
            Thread.Sleep(10);

        }
    }
}
