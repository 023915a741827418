// Stand-in for the phone: starts the app, opens the first page its manifest names, turns each line
// typed on standard input into a click, a touch gesture or the Back key, runs one frame after each,
// and prints the pages shown, the sounds played and the frames drawn.
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GuitarGame.Example
{
    public static class Program
    {
        // A new app with its frame on the first page that the manifest names, as the phone starts it.
        public static App Start()
        {
            App app = new App();
            // The manifest is read from a Properties folder beside the built program, so it must
            // be copied to the output directory; if it is missing, XElement.Load throws.
            XElement manifest = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "WMAppManifest.xml"));
            // Only the first DefaultTask element counts, and a leading slash is added to its
            // NavigationPage; the frame strips that slash again to find the embedded XAML resource
            // of the same name.
            app.RootFrame.Navigate(new Uri("/" + manifest.Descendants("DefaultTask").First().Attribute("NavigationPage").Value, UriKind.Relative));
            return app;
        }

        public static void Main()
        {
            PhoneApplicationFrame frame = Start().RootFrame;
            // The first page is printed here because its navigation happened inside Start, before
            // the Navigated handler below was attached; later pages, including those reached by
            // GoBack, print through that handler.
            Show((PhoneApplicationPage)frame.Content);
            frame.Navigated += (sender, e) => Show((PhoneApplicationPage)e.Content);
            // Counts the sound names already printed, so each pass prints only the entries added
            // to SoundEffect.Played since the last one.
            int played = 0;
            for (string line; (line = Console.ReadLine()) != null;)
            {
                // Splits at the first space only, so "click Play again" gives "click" and "Play
                // again", and "tap 100 50" gives "tap" and "100 50".
                string[] words = line.Split(' ', 2);
                switch (words[0])
                {
                    case "click":
                        // Only the first button whose Content equals the text is clicked; if none
                        // matches, nothing happens.
                        frame.Tree().OfType<Button>().FirstOrDefault(button => Equals(button.Content, words[1]))?.OnClick();
                        break;
                    case "tap":
                        // AddGesture drops any gesture type that has not been enabled, so a tap
                        // queues nothing until the game enables taps.
                        TouchPanel.AddGesture(new GestureSample(GestureType.Tap, Point(words[1]), default));
                        break;
                    case "drag":
                        TouchPanel.AddGesture(new GestureSample(GestureType.VerticalDrag, Point(words[1]), default));
                        break;
                    case "release":
                        TouchPanel.AddGesture(new GestureSample(GestureType.DragComplete, default, default));
                        break;
                    case "back":
                        // Back with nothing on the back stack ends the program instead of
                        // navigating.
                        if (!frame.CanGoBack)
                            return;
                        frame.GoBack();
                        break;
                    default:
                        Console.WriteLine("? click TEXT, tap X Y, drag X Y, release or back");
                        break;
                }
                // A frame runs after every line, even an unknown command; RunFrame returns false
                // when no timer has a Draw handler, and then nothing is printed.
                bool drawn = GameTimer.RunFrame();
                for (; played < SoundEffect.Played.Count; played++)
                    Console.WriteLine("sound " + SoundEffect.Played[played]);
                if (drawn)
                {
                    GraphicsDevice device = SharedGraphicsDeviceManager.Current.GraphicsDevice;
                    Console.WriteLine("frame: clear " + device.ClearColor);
                    // Each sprite has either a rectangle or a position, so the boxed rectangle is
                    // null exactly when the position was used.
                    foreach (SpriteDraw draw in device.Draws)
                        Console.WriteLine("  " + draw.Texture + " at " + ((object)draw.Rectangle ?? draw.Position) + " " + draw.Color);
                }
            }
        }

        static Vector2 Point(string text)
        {
            // Expects two numbers separated by one space, so "100 50" gives (100, 50); float.Parse
            // reads them in the current culture.
            float[] xy = text.Split(' ').Select(float.Parse).ToArray();
            return new Vector2(xy[0], xy[1]);
        }

        static void Show(PhoneApplicationPage page)
        {
            Console.WriteLine("page " + page.GetType().Name + " (" + page.Orientation + ")");
            foreach (UIElement element in page.Tree())
                if (element is TextBlock text)
                    Console.WriteLine("  " + text.Text);
                else if (element is Button button)
                    Console.WriteLine("  [" + button.Content + "]");
        }
    }
}
