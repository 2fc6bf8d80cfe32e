/*
 * Helpers that run the Windows Forms program from the test thread: they open and close Main, pump
 * the message loop while waiting, click menu paths, type dialog answers and read state from forms,
 * partly through reflection into private fields. Every wait runs Application.DoEvents, so timers,
 * polls and dialogs keep going, and fails the test on timeout. UnplugDuring and FakeBoard act on
 * the board side: the first through the USB Link's answer queue, the second as a socat pty running
 * a shell script.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DriveDemo.Tests
{
    /// Drives the program as a user does: menus, the InputBox dialogs, and waits while the message loop runs.
    static class Ui
    {
        public static Main StartMain()
        {
            Main main = new Main();
            main.Show();
            // Lets Main process its first messages before the test acts.
            Pump(200);
            return main;
        }

        public static void Pump(int ms)
        {
            // A wall-clock deadline; the 5 ms sleep between DoEvents calls keeps the loop from
            // spinning.
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        public static void WaitFor(Func<bool> condition, string what, int ms = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition())
            {
                // The condition is checked before the deadline, so a condition that is already
                // true never fails, even with ms 0.
                Assert.True(DateTime.Now < end, "timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// Clicks Menu > Item; each value asked in an InputBox meanwhile is typed from answers, in order.
        public static void Click(Main main, string[] answers, params string[] path)
        {
            Queue<string> pending = new Queue<string>(answers);
            // A Windows Forms timer ticks on the UI thread, also inside the modal loop
            // PerformClick enters while a dialog is open, so it can answer dialogs that block the
            // click.
            System.Windows.Forms.Timer typist = new System.Windows.Forms.Timer { Interval = 50 };
            typist.Tick += (s, e) =>
            {
                // A snapshot, because closing a dialog changes OpenForms during the loop.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
                {
                    TextBox box = dialog.Controls.OfType<TextBox>().FirstOrDefault();
                    // Any visible form with a TextBox counts as a prompt; its first box gets the
                    // next answer, and closing the form hands control back to the code that opened
                    // it.
                    if (box != null && dialog.Visible && pending.Count > 0)
                    {
                        box.Text = pending.Dequeue();
                        dialog.Close();
                    }
                }
            };
            typist.Start();
            try
            {
                // Single fails the test if a menu text is missing or repeated at any level.
                ToolStripMenuItem item = main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == path[0]);
                foreach (string text in path.Skip(1))
                    item = item.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                item.PerformClick();
            }
            finally
            {
                // Disposed even if the click throws, so it cannot type into a later test's
                // dialogs.
                typist.Dispose();
            }
            // Every answer must have been asked for; if there are fewer dialogs than answers, the
            // test fails here.
            Assert.Empty(pending);
        }

        public static void Click(Main main, params string[] path)
        {
            Click(main, new string[0], path);
        }

        public static string Log(Main main)
        {
            // The log is Main's single RichTextBox.
            return main.Controls.OfType<RichTextBox>().Single().Text;
        }

        public static void WaitForLog(Main main, string text, int ms = 5000)
        {
            WaitFor(() => Log(main).Contains(text), "log line \"" + text + "\"", ms);
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            // Searches nested controls too; Single demands exactly one control with that name.
            return (T)root.Controls.Find(name, true).Single();
        }

        public static Form1 Diagnostics()
        {
            // Main's diagnostics form is the first Form1 opened; windows opened later come after
            // it.
            return Application.OpenForms.OfType<Form1>().First();
        }

        /// Connects Main to the USB board (Connection > USB > the first board).
        public static void ConnectUSB(Main main)
        {
            Click(main, "Connection", "USB", "1 - XMC Drive Board (stand-in)");
            // The connect counts as done only once the firmware version answer is logged.
            WaitForLog(main, "XMC Board Connected - FW 1.4.2");
        }

        /// The points LoggerWindow keeps for one series.
        public static List<decimal> Series(LoggerWindow logger, string name)
        {
            // The private series map of LoggerWindow; the method returns null when that name has
            // no series yet.
            var series = (Dictionary<string, List<decimal>>)typeof(LoggerWindow)
                .GetField("series", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(logger);
            List<decimal> points;
            return series.TryGetValue(name, out points) ? points : null;
        }

        /// Pulls the stand-in board's USB cable once the reader has taken the first bytes of an answer.
        public static void UnplugDuring(Main main, params byte[] firstBytes)
        {
            const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
            ((System.Windows.Forms.Timer)typeof(Main).GetField("pollTimer", hidden).GetValue(main)).Stop();
            Pump(300);   // the answers to the last poll are read
            object usb = typeof(Main).GetField("usb", hidden).GetValue(main);
            // Reflection walks from Main's usb field to the USBIF device, its InPipe and the
            // pipe's Link, whose queue holds the board's answers.
            object device = typeof(USBIF).GetField("WinUSBInterface", hidden).GetValue(usb);
            object pipe = device.GetType().GetProperty("InPipe").GetValue(device);
            object link = pipe.GetType().GetField("Link", hidden).GetValue(pipe);
            var answers = (Queue<byte>)link.GetType().GetField("answers", hidden).GetValue(link);
            // Done under the queue's lock, because Link.Read waits on it; PulseAll wakes a reader
            // blocked in Monitor.Wait.
            lock (answers)
            {
                foreach (byte b in firstBytes) answers.Enqueue(b);
                Monitor.PulseAll(answers);
            }
            // Close runs only after the reader has taken every injected byte, so it lands while
            // the reader waits for the rest, and Link.Read then throws ObjectDisposedException.
            WaitFor(() => { lock (answers) return answers.Count == 0; }, "the reader to take the first bytes");
            link.GetType().GetMethod("Close", hidden).Invoke(link, null);
        }

        /// A board played by a shell script for one test, on its own pty at link (socat); kill it when done.
        public static Process FakeBoard(string link, string script)
        {
            // The script is written next to the link, and the old link is deleted, so the wait
            // below sees the one this socat creates.
            File.WriteAllText(link + ".sh", script);
            File.Delete(link);
            // raw with echo off passes bytes unchanged and sends nothing back unasked; the
            // script's stdin and stdout are the pty.
            Process socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + link + " \"EXEC:sh " + link + ".sh\"") { UseShellExecute = false });
            WaitFor(() => File.Exists(link), link);
            // The caller gets the socat process; killing it ends the script's board.
            return socat;
        }

        public static void Close(Main main)
        {
            main.Close();
            main.Dispose();
            // A snapshot, because disposing a form removes it from OpenForms; afterwards no form
            // from this test is left for the next one.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
        }
    }
}
