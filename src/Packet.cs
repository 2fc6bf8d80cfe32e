using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace DriveDemo
{
    /// One HSSI exchange with a board over the serial link selected when the packet was made:
    /// a request line, answered by NAME=VALUE lines up to an empty line.
    public class Packet
    {
        private readonly SerialPort link;
        private readonly int timeout_s;
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public Packet(int timeout_s)
        {
            this.timeout_s = timeout_s;
            link = SingletonUSB.Selected;
        }

        /// Forgets the values and discards what the board sent and was not read.
        public void ResetCommunication()
        {
            values.Clear();
            link.DiscardInBuffer();
        }

        public void send_upload_req(int block)
        {
            link.Write("UPLOAD " + block + "\n");
        }

        public void send_lv_demo(int block)
        {
            link.Write("LVDEMO " + block + "\n");
        }

        public void receive_upload_req(bool wait)
        {
            Receive(wait);
        }

        public void receive_lv_demo(bool wait)
        {
            Receive(wait);
        }

        /// The value the HV board sent under that name, or null.
        public string know_data_ptr(string name)
        {
            string value;
            return values.TryGetValue(name, out value) ? value : null;
        }

        /// The value the LV board sent under that name, or null.
        public string know_LV_ptr(string name)
        {
            return know_data_ptr(name);
        }

        /// wait: up to the timeout for the answer (then TimeoutException); else returns at once when nothing has come.
        private void Receive(bool wait)
        {
            if (!wait && link.BytesToRead == 0)
                return;
            link.NewLine = "\n";
            link.ReadTimeout = timeout_s * 1000;
            string line;
            while ((line = link.ReadLine()) != "")
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    values[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
        }
    }
}
