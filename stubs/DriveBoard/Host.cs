// STAND-IN: console host of the demo board model (Board.cs), not the project's own code.
//   mono DriveBoard.exe uart   binary protocol, 16-byte command frames (the Bluetooth serial link)
//   mono DriveBoard.exe hs     HSSI text protocol of the HV board: "UPLOAD <block>" -> NAME=VALUE lines
//   mono DriveBoard.exe ls     HSSI text protocol of the LV board: "LVDEMO <block>" -> NAME=VALUE lines
// It speaks on stdin/stdout; socat gives it a pty (stubs/links.sh).
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace DriveBoard
{
    static class Host
    {
        static readonly string[] HVNames = { "PHV_POUT", "PHV_SOUT" };

        static int Main(string[] args)
        {
            string mode = args.Length > 0 ? args[0] : "";
            Stream input = Console.OpenStandardInput();
            Stream output = Console.OpenStandardOutput();
            var board = new Board(true);

            if (mode == "uart")
            {
                byte[] frame = new byte[16];
                while (ReadFrame(input, frame))
                {
                    byte[] answer = board.Execute(frame);
                    output.Write(answer, 0, answer.Length);
                    output.Flush();
                }
                return 0;
            }
            if (mode != "hs" && mode != "ls")
            {
                Console.Error.WriteLine("usage: DriveBoard.exe uart|hs|ls");
                return 2;
            }

            string request = mode == "hs" ? "UPLOAD " : "LVDEMO ";
            var reader = new StreamReader(input, Encoding.ASCII);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (!line.StartsWith(request)) continue;
                Thread.Sleep(100 - Environment.TickCount % 100);   // answered at the next 100 ms data refresh
                var text = new StringBuilder();
                foreach (var v in board.Values())
                    if (mode == "ls" || Array.IndexOf(HVNames, v.Key) >= 0)
                        text.Append(v.Key).Append('=').Append(v.Value).Append('\n');
                text.Append('\n');
                byte[] bytes = Encoding.ASCII.GetBytes(text.ToString());
                output.Write(bytes, 0, bytes.Length);
                output.Flush();
            }
            return 0;
        }

        static bool ReadFrame(Stream input, byte[] frame)
        {
            for (int got = 0; got < frame.Length; )
            {
                int n = input.Read(frame, got, frame.Length - got);
                if (n <= 0) return false;
                got += n;
            }
            return true;
        }
    }
}
