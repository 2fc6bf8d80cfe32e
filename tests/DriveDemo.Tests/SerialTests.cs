/*
 * Drives the serial links against processes on fixed pty paths: a Bluetooth connect, poll and
 * command, the HSSI diagnostics window, and Packet used directly. Ui.FakeBoard runs a shell script
 * as the board for tests that need answers outside the normal run. The HSSI tests also check the
 * window's reader thread, which must update labels only through the UI thread and must end when
 * the window closes.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace DriveDemo.Tests
{
    /// The serial links: Bluetooth mode of USBIF (UARTIF) and the HSSI demo window with Packet.
    /// They need the stand-in board's links: run through stubs/links.sh.
    public class SerialTests : IDisposable
    {
        readonly Main main = Ui.StartMain();

        public void Dispose()
        {
            // CheckForIllegalCrossThreadCalls is process-wide, so it is set back here after a test
            // has turned it on.
            Control.CheckForIllegalCrossThreadCalls = false;
            Ui.Close(main);
        }

        [Fact]
        public void BluetoothConnectPollAndCommandGoOverTheSerialLink()
        {
            // The Bluetooth dialog is answered with the pty path.
            Ui.Click(main, new[] { "/tmp/ttyDriveBT" }, "Connection", "Bluetooth...");
            Ui.WaitForLog(main, "XMC Board Connected - FW 1.4.2");
            Label mode = Ui.Find<Label>(Ui.Diagnostics(), "lb_IFMode");
            // lb_IFMode shows BT only once a poll has come back over the serial link.
            Ui.WaitFor(() => mode.Text == "BT", "a poll over the serial link", 3000);
            Ui.Click(main, "Motor", "Toggle LED");
            Ui.WaitForLog(main, "LED on");
            Ui.Click(main, "Connection", "Disconnect");
        }

        [Fact]
        public void BluetoothStatusTextLongerThanTheReaderHoldsIsCutAndTheLinkGoesOn()
        {
            // the board answers the version request with a text of 150 zeros, then with its version
            Process board = Ui.FakeBoard("/tmp/ttyDriveFake", "head -c 16 >/dev/null; printf '\\001%0150d\\010\\002\\001\\004\\002'; cat >/dev/null");
            try
            {
                // The script drops the first 16-byte command and sends its long text and the
                // version answer, then reads further commands without replying, so the pty stays
                // open.
                Ui.Click(main, new[] { "/tmp/ttyDriveFake" }, "Connection", "Bluetooth...");
                Ui.WaitForLog(main, "XMC Board Connected - FW 1.4.2");
                // At most 99 characters of the text reach the log, and reading still lines up with
                // the version answer that follows it.
                Assert.Contains(new string('0', 99), Ui.Log(main));
                Assert.DoesNotContain(new string('0', 100), Ui.Log(main));
                Ui.Click(main, "Connection", "Disconnect");
            }
            finally
            {
                board.Kill();
            }
        }

        [Fact]
        public void BluetoothToAWrongPortIsLogged()
        {
            // No pty exists at this path, so opening the port fails.
            Ui.Click(main, new[] { "/tmp/ttyDriveNone" }, "Connection", "Bluetooth...");
            Ui.WaitForLog(main, "ERROR: Connection to COM Port failed");
        }

        [Fact]
        public void HSSIWindowShowsBothBoardsRawValuesUntilClosed()
        {
            Control.CheckForIllegalCrossThreadCalls = true;   // its thread leaves the labels to the UI thread
            Ui.Click(main, "View", "HSSI Diagnostics");
            // Last, because Main's own Form1 was opened first.
            Form1 hssi = Application.OpenForms.OfType<Form1>().Last();
            Label display = Ui.Find<Label>(hssi, "lb_IFStat_Display");
            // DEMOandTest appears only after a complete refresh; the other labels show the board's
            // raw values as text.
            Ui.WaitFor(() => display.Text == "DEMOandTest", "a full HSSI refresh", 5000);
            Assert.StartsWith("29", Ui.Find<Label>(hssi, "lb_VLV_24V").Text);
            Assert.Equal("0", Ui.Find<Label>(hssi, "lb_PHV_POUT").Text);
            Assert.StartsWith("14", Ui.Find<Label>(hssi, "lb_VHV_DCL").Text);

            // The reader thread is private, so it is read through reflection to check that it has
            // ended by the time Close returns.
            Thread thread = (Thread)typeof(Form1).GetField("CommCheckThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hssi);
            hssi.Close();
            Assert.False(thread.IsAlive);
            Assert.True(hssi.IsDisposed);
        }

        [Fact]
        public void HSSILatchTileKeepsAClearedFaultAndAMissedAnswerIsSkipped()
        {
            // the LV board leaves its first request unanswered, then reports OCD1 (bit 29) latched but no longer current
            Process board = Ui.FakeBoard("/tmp/ttyDriveFake",
                "read request; while read request; do printf 'Status_H_HV_Current=0\\nLatch_HV=536870912\\nResync_cntr=0\\n\\n'; done");
            try
            {
                // The window is built by hand on this port: SingletonUSB.Selected and the private
                // p_lv Packet are set before Show.
                SerialPort lv = new SerialPort("/tmp/ttyDriveFake", 115200);
                lv.Open();
                Form1 hssi = new Form1();
                SingletonUSB.Selected = lv;
                typeof(Form1).GetField("p_lv", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(hssi, new Packet(2));
                hssi.Show();
                Label display = Ui.Find<Label>(hssi, "lb_IFStat_Display");
                // Allows up to 6 s, to cover the first request that gets no answer.
                Ui.WaitFor(() => display.Text == "DEMOandTest", "a refresh after the missed one", 6000);
                // 536870912 is 1 << 29, so the latch tile turns Red, while a current word of 0
                // leaves the current tile LawnGreen.
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), Ui.Find<Label>(hssi, "lbl_errHV_latch_b29").BackColor.ToArgb());
                Assert.Equal(System.Drawing.Color.LawnGreen.ToArgb(), Ui.Find<Label>(hssi, "lbl_errHV_current_b29").BackColor.ToArgb());
                // The window is closed before the port it reads.
                hssi.Close();
                lv.Close();
            }
            finally
            {
                board.Kill();
            }
        }

        [Fact]
        public void PacketKeepsWhatTheBoardSentAndTimesOutWithoutAnswer()
        {
            SingletonUSB.HS_Interface.EnableExternalSerial();
            Packet packet = new Packet(1);
            packet.ResetCommunication();

            packet.receive_upload_req(false);   // nothing has come: returns at once
            Assert.Null(packet.know_data_ptr("PHV_POUT"));
            // Nothing has been requested, so a blocking receive must throw TimeoutException.
            Assert.Throws<TimeoutException>(() => packet.receive_upload_req(true));

            packet.send_upload_req(0);
            packet.receive_upload_req(true);
            // The answer holds PHV_SOUT but not the LV value VLV_V24.
            Assert.Equal("0", packet.know_data_ptr("PHV_SOUT"));
            Assert.Null(packet.know_data_ptr("VLV_V24"));

            // ResetCommunication drops every value kept so far.
            packet.ResetCommunication();
            Assert.Null(packet.know_data_ptr("PHV_SOUT"));
        }
    }
}
