// Stand-in for the phone's Microsoft.Phone assembly: pages with their orientations, the frame, and
// the application service whose lifetime events the app hooks.
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public enum SupportedPageOrientation
    {
        Portrait,
        Landscape,
        PortraitOrLandscape
    }

    public enum PageOrientation
    {
        None,
        Portrait,
        Landscape
    }

    public class PhoneApplicationPage : Page
    {
        public SupportedPageOrientation SupportedOrientations { get; set; }

        public PageOrientation Orientation { get; set; }
    }

    public class PhoneApplicationFrame : Frame
    {
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        /// <summary>
        /// Nothing in this stub raises these four events, whereas the phone raises Launching,
        /// Activated, Deactivated and Closing as the app's lifetime changes.
        /// </summary>
        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<ClosingEventArgs> Closing;
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }
}
