using System.Configuration;
using System.IO.Ports;

namespace DriveDemo
{
    /// The serial links of the HSSI demo: HS_Interface to the HV board, LS_Interface to the LV board.
    /// Their port names come from App.config (HS_Port, LS_Port).
    public class SingletonUSB
    {
        public static readonly SingletonUSB HS_Interface = new SingletonUSB("HS_Port");
        public static readonly SingletonUSB LS_Interface = new SingletonUSB("LS_Port");

        /// The link that the next new Packet uses.
        internal static SerialPort Selected;

        private readonly SerialPort port;

        private SingletonUSB(string setting)
        {
            port = new SerialPort(ConfigurationManager.AppSettings[setting], 115200, Parity.None, 8, StopBits.One);
        }

        /// Opens the link (throws when it cannot) and selects it for the next new Packet.
        public void EnableExternalSerial()
        {
            if (!port.IsOpen)
                port.Open();
            Selected = port;
        }
    }
}
