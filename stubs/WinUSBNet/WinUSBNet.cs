// STAND-IN for the MadWizard.WinUSBNet library: only the members DriveDemo calls, not the library's code.
// It finds one board, "XMC Drive Board (stand-in)", and passes every written frame to the board model
// (DriveBoard.Board, in process); the board's answers are read back from the IN pipe.
using System;
using System.Collections.Generic;
using System.Threading;
using DriveBoard;

namespace MadWizard.WinUSBNet
{
    public class USBDeviceInfo
    {
        internal readonly Board Board = new Board(false);
        public string DeviceDescription { get { return "XMC Drive Board (stand-in)"; } }
    }

    public class USBDevice : IDisposable
    {
        public static USBDeviceInfo[] GetDevices(string guidString)
        {
            return new[] { new USBDeviceInfo() };
        }

        public USBInterface[] Interfaces { get; private set; }

        public USBDevice(USBDeviceInfo info)
        {
            var link = new Link(info.Board);
            Interfaces = new[] { new USBInterface(new USBPipe(link), new USBPipe(link)) };
        }

        public void Dispose()
        {
            Interfaces[0].InPipe.Link.Close();
        }
    }

    public class USBInterface
    {
        public USBPipe InPipe { get; private set; }
        public USBPipe OutPipe { get; private set; }

        internal USBInterface(USBPipe inPipe, USBPipe outPipe)
        {
            InPipe = inPipe;
            OutPipe = outPipe;
        }
    }

    public class USBPipe
    {
        internal readonly Link Link;

        internal USBPipe(Link link) { Link = link; }

        public int Read(byte[] buffer) { return Read(buffer, 0, buffer.Length); }

        /// Blocks until length bytes have come from the board; throws once the device is disposed.
        public int Read(byte[] buffer, int offset, int length) { return Link.Read(buffer, offset, length); }

        public void Write(byte[] buffer) { Link.Write(buffer); }
    }

    /// The wire between host and board: each write is one command frame, the answers queue up to be read.
    internal class Link
    {
        readonly Board board;
        readonly Queue<byte> answers = new Queue<byte>();
        bool closed;

        internal Link(Board board) { this.board = board; }

        internal void Write(byte[] frame)
        {
            byte[] answer;
            lock (board) answer = board.Execute(frame);
            lock (answers)
            {
                if (closed) throw new ObjectDisposedException("USBDevice");
                foreach (byte b in answer) answers.Enqueue(b);
                Monitor.PulseAll(answers);
            }
        }

        internal int Read(byte[] buffer, int offset, int length)
        {
            lock (answers)
            {
                for (int i = 0; i < length; i++)
                {
                    while (answers.Count == 0 && !closed) Monitor.Wait(answers);
                    if (closed) throw new ObjectDisposedException("USBDevice");
                    buffer[offset + i] = answers.Dequeue();
                }
            }
            return length;
        }

        internal void Close()
        {
            lock (answers)
            {
                closed = true;
                Monitor.PulseAll(answers);
            }
        }
    }
}
