/*
 * Runs board commands through Main's menus against the USB board and checks what Main logs and
 * what Form1 shows. xUnit builds a new instance for each test, so each test gets its own Main from
 * the field initializer, connected in the constructor and closed in Dispose. Values asked in
 * dialogs are typed by Ui.Click in order. Results are awaited in the log or in Form1's labels
 * while the message loop keeps running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DriveDemo.Tests
{
    /// The board commands from Main's menus, over USB, and the answers Main decodes.
    public class CommandTests : IDisposable
    {
        readonly Main main = Ui.StartMain();

        public CommandTests()
        {
            // Every test starts connected, because ConnectUSB returns only once the firmware
            // version has been logged.
            Ui.ConnectUSB(main);
        }

        public void Dispose()
        {
            // Disposes Main and every other open form, so the next test's Ui.Diagnostics finds
            // only its own Form1.
            Ui.Close(main);
        }

        Label DiagnosticsLabel(string name)
        {
            // Searches all nested controls of the first open Form1; Single fails the test if the
            // name is missing or repeated.
            return Ui.Find<Label>(Ui.Diagnostics(), name);
        }

        [Fact]
        public void MotorCommandsChangeWhatThePollShows()
        {
            Ui.Click(main, "Motor", "Start");
            Ui.WaitForLog(main, "Motor started");
            // The Amplitude dialog gets 1200; Click fails if any listed answer is left untyped.
            Ui.Click(main, new[] { "1200" }, "Motor", "Amplitude...");
            Ui.WaitForLog(main, "Amplitude set to 1200");
            Ui.Click(main, new[] { "1500.5" }, "Motor", "Speed...");
            Ui.WaitForLog(main, "Speed set to 1500.5");
            // Waits up to 3 s for a poll to bring the phase current that the test expects for
            // amplitude 1200.
            Ui.WaitFor(() => DiagnosticsLabel("lb_IHV_U_rms").Text == "12.0A", "phase current of amplitude 1200", 3000);

            // Two dialogs, answered in order: pulse length 200, then channel 1, matching the
            // logged line below.
            Ui.Click(main, new[] { "200", "1" }, "Motor", "Fire SC Pulse...");
            Ui.WaitForLog(main, "SC pulse fired: 200 us on channel 1");
            Ui.WaitFor(() => DiagnosticsLabel("lb_OCD1_Latch").Text == "Active", "OCD1 latched", 3000);
            // The latch stays Active until this reset, and only a later poll shows it back at ok.
            Ui.Click(main, "Motor", "Reset HV Error");
            Ui.WaitForLog(main, "HV error reset");
            Ui.WaitFor(() => DiagnosticsLabel("lb_OCD1_Latch").Text == "ok", "OCD1 reset", 3000);

            Ui.Click(main, "Motor", "Toggle LED");
            Ui.WaitForLog(main, "LED on");
            Ui.Click(main, "Motor", "Stop");
            Ui.WaitForLog(main, "Motor stopped");
            Ui.WaitFor(() => DiagnosticsLabel("lb_IHV_U_rms").Text == "00.0A", "no current once stopped", 3000);
        }

        [Fact]
        public void ValueThatDoesNotParseIsLoggedAndNotSent()
        {
            // 12x does not parse, and the error quotes the raw text.
            Ui.Click(main, new[] { "12x" }, "Motor", "Amplitude...");
            Ui.WaitForLog(main, "ERROR: \"12x\" is not a valid value for Amplitude");
            // The length 100 is accepted and the channel 300 is refused, so both answers are
            // consumed but no pulse is sent.
            Ui.Click(main, new[] { "100", "300" }, "Motor", "Fire SC Pulse...");
            Ui.WaitForLog(main, "is not a valid value for SC Pulse Channel:");
            // Gives any command that did go out 300 ms to be answered and logged before the test
            // checks that none was.
            Ui.Pump(300);
            Assert.DoesNotContain("Amplitude set", Ui.Log(main));
            Assert.DoesNotContain("SC pulse fired", Ui.Log(main));
        }

        [Fact]
        public void InverterConfigIsEditedSentAndReadBack()
        {
            // Reads the config first, so the dialog later edits what the board holds.
            Ui.Click(main, "Board", "Get Inverter Config");
            Ui.WaitForLog(main, "Inverter config: PolePairs 2");

            // A Windows Forms timer ticks on the UI thread, so it also runs inside the modal loop
            // that the menu click below enters.
            System.Windows.Forms.Timer editor = new System.Windows.Forms.Timer { Interval = 50 };
            editor.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Inverter Config" && f.Visible);
                // Ticks that come before the dialog is shown do nothing.
                if (dialog == null) return;
                InverterConfig config = (InverterConfig)dialog.Controls.OfType<PropertyGrid>().Single().SelectedObject;
                config.PolePairs = 4;
                config.V_slewrate = 3;
                config.AutoStart = 1;
                config.IGBT_OT_shutdown = 110;
                // Setting DialogResult on a modal form closes it, and the menu click returns.
                dialog.DialogResult = DialogResult.OK;
            };
            editor.Start();
            Ui.Click(main, "Board", "Edit and Send Inverter Config...");
            // Disposed once the click returns, so it cannot touch later dialogs.
            editor.Dispose();
            Ui.WaitForLog(main, "Inverter config set");

            Ui.Click(main, "Board", "Get Inverter Config");
            // Only the four edited fields differ; V/Hz, V offset, the U and W slew rates and
            // manual keep the values the board already had.
            Ui.WaitForLog(main, "Inverter config: PolePairs 4, V/Hz 10, V offset 5, slew rates U/V/W 1/3/1, manual 0, auto start 1, IGBT OT shutdown 110");
            Ui.Click(main, "Board", "Write Inverter Config to Flash");
            Ui.WaitForLog(main, "Inverter config written to flash");
            Ui.Click(main, "Board", "Get HV Version");
            Ui.WaitForLog(main, "HV Board FW 2.1.0");
        }

        [Fact]
        public void ParameterSetComesBackInTheGrid()
        {
            Ui.Click(main, new[] { "7", "42" }, "Board", "Set Parameter...");
            Ui.WaitForLog(main, "Parameter 7 set to 42");
            Ui.Click(main, "Board", "Read Parameters");
            Ui.WaitForLog(main, "7 parameters read");
            // The grid's DataSource is the list Main filled from the board: the first row is
            // POLEPAIR, and row 7 carries the name PAR7 and the value just set.
            List<ParameterDB> rows = (List<ParameterDB>)main.Controls.OfType<DataGridView>().Single().DataSource;
            Assert.Equal("POLEPAIR", rows[0].Name);
            ParameterDB set = rows.Single(r => r.ID == 7);
            Assert.Equal("PAR7", set.Name);
            Assert.Equal(42, set.Value);

            Ui.Click(main, "Board", "Read Parameters from RCPU");
            // The same message must appear a second time, so this waits for a count of 2 instead
            // of a plain contains check.
            Ui.WaitFor(() => Ui.Log(main).Split('\n').Count(l => l.Contains("7 parameters read")) == 2, "the RCPU's parameters");
        }

        [Fact]
        public void ScopeBlockGoesToTheLogger()
        {
            Ui.Click(main, "Motor", "Start");
            Ui.Click(main, new[] { "1000" }, "Motor", "Amplitude...");
            // Prescaler 2, then channels 0 and 1, in dialog order.
            Ui.Click(main, new[] { "2", "0", "1" }, "Scope", "Trigger...");
            Ui.WaitForLog(main, "Scope armed: prescaler 2, channels 0/1");
            // The first status query reports armed and the second reports data ready, so the two
            // queries must stay in this order.
            Ui.Click(main, "Scope", "Status");
            Ui.WaitForLog(main, "Scope: armed");
            Ui.Click(main, "Scope", "Status");
            Ui.WaitForLog(main, "Scope: data ready");
            Ui.Click(main, new[] { "1", "3" }, "Scope", "Read...");
            Ui.WaitForLog(main, "Scope channel 1 block 3 read");

            Ui.Click(main, "View", "Logger");
            // Reads the logger's private series through reflection; OSC1 holds the block just
            // read.
            List<decimal> samples = Ui.Series(Application.OpenForms.OfType<LoggerWindow>().Single(), "OSC1");
            // One block gives 512 samples; with amplitude 1000, the peaks fall within 10 of ±1000.
            Assert.Equal(512, samples.Count);
            Assert.InRange(samples.Max(), 990m, 1000m);
            Assert.InRange(samples.Min(), -1000m, -990m);
        }
    }
}
