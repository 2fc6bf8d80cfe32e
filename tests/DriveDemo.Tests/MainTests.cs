/*
 * Checks Main from start through a USB connect, a disconnect, a lost link and a running poll, with
 * a fresh Main for each test that Dispose closes. The tests read only what a user sees: menu
 * texts, log lines, labels of the diagnostics Form1 and the LoggerWindow series.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DriveDemo.Tests
{
    /// Start, the USB link and the diagnostics poll, through Main and USBIF as the program joins them.
    public class MainTests : IDisposable
    {
        readonly Main main = Ui.StartMain();

        public void Dispose()
        {
            Ui.Close(main);
        }

        [Fact]
        public void StartShowsMainWithItsMenusAndTheBoardsFound()
        {
            Assert.Equal("DriveDemo", main.Text);
            Assert.Equal(new[] { "Connection", "View", "Motor", "Board", "Scope" },
                main.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
            // Connection > USB lists each board found, numbered from 1 before its device
            // description.
            ToolStripMenuItem usb = (ToolStripMenuItem)((ToolStripMenuItem)main.MainMenuStrip.Items[0]).DropDownItems[0];
            Assert.Equal("1 - XMC Drive Board (stand-in)", usb.DropDownItems[0].Text);
        }

        [Fact]
        public void USBConnectAndDisconnectAreLogged()
        {
            Ui.ConnectUSB(main);
            Ui.Pump(700);   // past the 500 ms version watchdog: the answer stopped it
            Assert.DoesNotContain("Communication failure", Ui.Log(main));
            Ui.Click(main, "Connection", "Disconnect");
            Ui.WaitForLog(main, "XMC Board Disconnected");
            Assert.DoesNotContain("Connection to device is lost", Ui.Log(main));
        }

        [Fact]
        public void UnplugDuringAStatusTextIsLoggedAndEndsTheLink()
        {
            Ui.ConnectUSB(main);
            // Feeds the first bytes of a status text, then closes the link while the reader waits
            // for the rest.
            Ui.UnplugDuring(main, 0x01, (byte)'L', (byte)'E');
            Ui.WaitForLog(main, "ERROR: Connection to device is lost");
            Ui.Click(main, "Motor", "Start");
            // Once the link is lost, it counts as not connected.
            Ui.WaitForLog(main, "ERROR: Device is not Connected");
        }

        [Fact]
        public void CommandWithoutALinkIsRefused()
        {
            // There is no connect, so the command is refused before anything is sent.
            Ui.Click(main, "Motor", "Start");
            Ui.WaitForLog(main, "ERROR: Device is not Connected");
        }

        [Fact]
        public void PollReachesDiagnosticsAndLogger()
        {
            Ui.ConnectUSB(main);
            Form1 diagnostics = Ui.Diagnostics();
            Label dcLink = Ui.Find<Label>(diagnostics, "lb_VHV_DCL");
            // Polls run on their own; this waits up to 3 s for the DC link label to show a value
            // around 325 V.
            Ui.WaitFor(() => dcLink.Text.StartsWith("32"), "DC link near 325 V", 3000);
            Assert.Equal("USB", Ui.Find<Label>(diagnostics, "lb_IFMode").Text);
            Assert.EndsWith(" °C", Ui.Find<Label>(diagnostics, "lb_THV_T_board").Text);
            Assert.Equal(Color(System.Drawing.Color.LawnGreen), Color(Ui.Find<Label>(diagnostics, "lbl_errHV_latch_b29").BackColor));

            Ui.Click(main, "View", "Logger");
            LoggerWindow logger = Application.OpenForms.OfType<LoggerWindow>().Single();
            int points = Ui.Series(logger, "VDCLink").Count;
            // The series must grow with a later poll, which shows that polling keeps feeding the
            // logger.
            Ui.WaitFor(() => Ui.Series(logger, "VDCLink").Count > points, "the next poll", 3000);
            Assert.Contains("VDCLink", logger.Controls.OfType<ComboBox>().Single().Items.Cast<string>());
            Assert.NotNull(Ui.Series(logger, "P_OUT"));
        }

        /// <summary>
        /// Compared as ARGB, since Color equality also compares the named-color state.
        /// </summary>
        static int Color(System.Drawing.Color c)
        {
            return c.ToArgb();
        }
    }
}
