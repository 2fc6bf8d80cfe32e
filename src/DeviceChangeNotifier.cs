using System.Windows.Forms;

namespace DriveDemo
{
    /// Raises DeviceNotify when Windows reports that a device came or went (WM_DEVICECHANGE).
    static class DeviceChangeNotifier
    {
        private const int WM_DEVICECHANGE = 0x0219;

        public delegate void DeviceNotifyDelegate(Message msg);
        public static event DeviceNotifyDelegate DeviceNotify;

        private static NotifyWindow window;

        public static void Start()
        {
            if (window != null) return;
            window = new NotifyWindow();
            window.CreateHandle(new CreateParams { Caption = "DeviceChangeNotifier" });
        }

        public static void Stop()
        {
            if (window == null) return;
            window.DestroyHandle();
            window = null;
        }

        /// A hidden top-level window: it receives the device change broadcasts.
        private class NotifyWindow : NativeWindow
        {
            protected override void WndProc(ref Message m)
            {
                if (m.Msg == WM_DEVICECHANGE && DeviceNotify != null)
                    DeviceNotify(m);
                base.WndProc(ref m);
            }
        }
    }
}
