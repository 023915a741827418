// Stand-in for XNA on the phone (Microsoft.Xna.Framework and its Silverlight interop): a frame loop
// that the host drives, content found beside the app, and a device, sprite batch and sound effect
// that keep what they were asked to do instead of drawing on a screen or playing on a speaker.
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public record struct Vector2(float X, float Y)
    {
        public static Vector2 operator *(Vector2 value1, Vector2 value2)
        {
            return new Vector2(value1.X * value2.X, value1.Y * value2.Y);
        }
    }

    public record struct Rectangle(int X, int Y, int Width, int Height);

    public readonly record struct Color(string Name)
    {
        public static Color Gray => new Color("Gray");

        public static Color White => new Color("White");

        public static Color Black => new Color("Black");

        public override string ToString() => Name;
    }

    public class GameTimerEventArgs : EventArgs
    {
    }

    public class GameTimer
    {
        internal static readonly List<GameTimer> Started = new List<GameTimer>();
        static DateTime lastFrame;

        public TimeSpan UpdateInterval { get; set; } = TimeSpan.FromTicks(333333);

        public event EventHandler<EventArgs> FrameAction;

        public event EventHandler<GameTimerEventArgs> Update;

        public event EventHandler<GameTimerEventArgs> Draw;

        public void Start()
        {
            if (!Started.Contains(this))
                Started.Add(this);
        }

        public void Stop()
        {
            Started.Remove(this);
        }

        // The host's frame loop: one frame on every started timer, no sooner than the shortest
        // UpdateInterval after the last one. Says whether the frame drew anything.
        public static bool RunFrame()
        {
            GameTimer[] timers = Started.ToArray();
            if (timers.Length == 0)
                return false;
            TimeSpan wait = lastFrame + timers.Min(timer => timer.UpdateInterval) - DateTime.Now;
            if (wait > TimeSpan.Zero)
                Thread.Sleep(wait);
            lastFrame = DateTime.Now;
            bool drawn = false;
            foreach (GameTimer timer in timers)
            {
                GameTimerEventArgs e = new GameTimerEventArgs();
                timer.FrameAction?.Invoke(timer, EventArgs.Empty);
                timer.Update?.Invoke(timer, e);
                drawn |= timer.Draw != null;
                timer.Draw?.Invoke(timer, e);
            }
            return drawn;
        }
    }

    public class SharedGraphicsDeviceManager : IGraphicsDeviceService
    {
        public SharedGraphicsDeviceManager()
        {
            Current = this;
        }

        public static SharedGraphicsDeviceManager Current { get; private set; }

        public GraphicsDevice GraphicsDevice { get; } = new GraphicsDevice();
    }

    public static class FrameworkDispatcher
    {
        internal static bool Updated;

        public static void Update()
        {
            Updated = true;
        }
    }
}

namespace Microsoft.Xna.Framework.Graphics
{
    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }
    }

    // One sprite drawn: its texture's asset name, its rectangle or position, and its colour.
    public record SpriteDraw(string Texture, Rectangle? Rectangle, Vector2? Position, Color Color);

    public class GraphicsDevice
    {
        public bool SharingMode { get; private set; }

        public Color ClearColor { get; private set; }

        // What was drawn since the last clear.
        public List<SpriteDraw> Draws { get; } = new List<SpriteDraw>();

        public void SetSharingMode(bool enabled)
        {
            SharingMode = enabled;
        }

        public void Clear(Color color)
        {
            ClearColor = color;
            Draws.Clear();
        }
    }

    public class Texture2D(GraphicsDevice graphicsDevice)
    {
        public GraphicsDevice GraphicsDevice { get; } = graphicsDevice;

        public string Name { get; set; }
    }

    public class SpriteBatch(GraphicsDevice graphicsDevice) : IDisposable
    {
        bool disposed;

        public void Begin()
        {
            ObjectDisposedException.ThrowIf(disposed, this);
        }

        public void Dispose()
        {
            disposed = true;
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            graphicsDevice.Draws.Add(new SpriteDraw(texture.Name, destinationRectangle, null, color));
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            graphicsDevice.Draws.Add(new SpriteDraw(texture.Name, null, position, color));
        }

        public void End()
        {
        }
    }
}

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException(string message) : Exception(message);

    public class ContentManager(IServiceProvider serviceProvider, string rootDirectory)
    {
        public string RootDirectory { get; } = rootDirectory;

        // Finds the asset's file under the root beside the app; a texture is made on the device
        // that the service provider hands out.
        public T Load<T>(string assetName)
        {
            string directory = Path.Combine(AppContext.BaseDirectory, RootDirectory);
            if (!Directory.Exists(directory) || Directory.GetFiles(directory, assetName + ".*").Length == 0)
                throw new ContentLoadException("Content not found: " + Path.Combine(RootDirectory, assetName));
            if (typeof(T) == typeof(Texture2D))
            {
                IGraphicsDeviceService service = (IGraphicsDeviceService)serviceProvider.GetService(typeof(IGraphicsDeviceService));
                return (T)(object)new Texture2D(service.GraphicsDevice) { Name = assetName };
            }
            return (T)(object)new SoundEffect(assetName);
        }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    public class SoundEffect(string name)
    {
        // The asset names of the sounds played, in order.
        public static List<string> Played { get; } = new List<string>();

        public string Name { get; } = name;

        public bool Play()
        {
            if (!FrameworkDispatcher.Updated)
                throw new InvalidOperationException("FrameworkDispatcher.Update has not been called.");
            Played.Add(Name);
            return true;
        }
    }
}

namespace Microsoft.Xna.Framework.Input.Touch
{
    [Flags]
    public enum GestureType
    {
        None = 0,
        Tap = 1,
        VerticalDrag = 2,
        Pinch = 4,
        Flick = 8,
        DragComplete = 16
    }

    public record struct GestureSample(GestureType GestureType, Vector2 Position, Vector2 Delta);

    public static class TouchPanel
    {
        internal static readonly Queue<GestureSample> Queue = new Queue<GestureSample>();

        public static GestureType EnabledGestures { get; set; }

        public static bool IsGestureAvailable => Queue.Count > 0;

        public static GestureSample ReadGesture()
        {
            return Queue.Dequeue();
        }

        // The host's touch screen: a sample of a gesture that isn't enabled is dropped.
        public static void AddGesture(GestureSample sample)
        {
            if ((EnabledGestures & sample.GestureType) != 0)
                Queue.Enqueue(sample);
        }
    }
}
