// Stand-in for Silverlight's System.Windows on the phone: the members the app's code and XAML reach,
// a small XAML loader for Application.LoadComponent, and a frame that navigates between pages.
// It shows nothing on a screen.
using System.Collections;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input.Touch;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            // One app a process, as on the phone: a new app starts with the host's state fresh.
            Current = this;
            GameTimer.Started.Clear();
            TouchPanel.Queue.Clear();
            TouchPanel.EnabledGestures = GestureType.None;
            SoundEffect.Played.Clear();
            FrameworkDispatcher.Updated = false;
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        /// <summary>
        /// Objects added here are only kept; Silverlight also starts each one that implements
        /// IApplicationService.
        /// </summary>
        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        /// <summary>
        /// Nothing in this stub raises UnhandledException, whereas Silverlight raises it for an
        /// exception that no code catches.
        /// </summary>
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        // Builds on the component what the XAML embedded at "/<assembly>;component/<name>" declares.
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            Build(Xaml(Assembly.Load(parts[0]), parts[1]), component, component);
        }

        internal static XElement Xaml(Assembly assembly, string name)
        {
            return XElement.Load(assembly.GetManifestResourceStream(name) ?? throw new FileNotFoundException(name));
        }

        static void Build(XElement element, object target, object component)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                // x: and xmlns attributes, attached properties and markup extensions are skipped,
                // and so is what the stand-in's element doesn't have.
                string name = attribute.Name.LocalName;
                if (attribute.Name.Namespace != XNamespace.None || name.Contains('.') || attribute.Value.StartsWith('{'))
                    continue;
                PropertyInfo property = type.GetProperty(name);
                EventInfo handler = type.GetEvent(name);
                if (property != null)
                    property.SetValue(target, property.PropertyType.IsEnum
                        ? Enum.Parse(property.PropertyType, attribute.Value)
                        : Convert.ChangeType(attribute.Value, property.PropertyType));
                else if (handler != null)
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, attribute.Value));
            }
            foreach (XElement child in element.Elements())
            {
                string[] name = child.Name.LocalName.Split('.');
                if (name.Length == 2)
                {
                    // A property element fills the collection it names; the others are skipped.
                    if (type.GetProperty(name[1])?.GetValue(target) is IList list)
                        foreach (XElement item in child.Elements())
                            list.Add(Create(item, component));
                }
                else if (target is Panel panel)
                    panel.Children.Add((UIElement)Create(child, component));
                else
                    ((ContentControl)target).Content = Create(child, component);
            }
        }

        static object Create(XElement element, object component)
        {
            // The presentation namespace's elements are controls; a clr-namespace names its own.
            string space = element.Name.NamespaceName;
            space = space.StartsWith("clr-namespace:") ? space.Substring(14).Split(';')[0] : "System.Windows.Controls";
            object target = Activator.CreateInstance(typeof(Application).Assembly.GetType(space + "." + element.Name.LocalName, true));
            Build(element, target, component);
            return target;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class UIElement
    {
        // What the element holds, so the host can walk a page.
        public virtual IEnumerable<UIElement> Parts => [];

        public IEnumerable<UIElement> Tree()
        {
            return Parts.SelectMany(part => part.Tree()).Prepend(this);
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        /// <summary>
        /// Setting this only stores the flag here, whereas on the phone it shows frame-rate
        /// counters on the screen.
        /// </summary>
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Controls
{
    public class ContentControl : UIElement
    {
        public object Content { get; set; }

        public override IEnumerable<UIElement> Parts => Content is UIElement part ? [part] : [];
    }

    public class Panel : UIElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();

        public override IEnumerable<UIElement> Parts => Children;
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class TextBlock : UIElement
    {
        public string Text { get; set; }
    }

    public class Button : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        // The host's press of the button.
        public void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class Page : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(NavigationEventArgs e) => OnNavigatedTo(e);

        internal void NavigatedFrom(NavigationEventArgs e) => OnNavigatedFrom(e);
    }

    public class Frame : ContentControl
    {
        readonly Stack<Page> backStack = new Stack<Page>();

        public Frame()
        {
            NavigationService = new NavigationService(this);
        }

        public NavigationService NavigationService { get; }

        public bool CanGoBack => backStack.Count > 0;

        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        // Shows a new page of the class that the target XAML's x:Class names.
        public bool Navigate(Uri source)
        {
            // The page is shown and Navigated is raised before Navigate returns, unlike
            // Silverlight, where the frame finishes navigating asynchronously after the call.
            try
            {
                Assembly assembly = Application.Current.GetType().Assembly;
                XElement xaml = Application.Xaml(assembly, source.OriginalString.TrimStart('/'));
                Page page = (Page)Activator.CreateInstance(assembly.GetType((string)xaml.Attribute(xaml.GetNamespaceOfPrefix("x") + "Class"), true));
                if (Content is Page current)
                    backStack.Push(current);
                Show(page);
                return true;
            }
            catch (Exception exception)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs(exception));
                throw;
            }
        }

        public void GoBack()
        {
            Show(backStack.Pop());
        }

        void Show(Page page)
        {
            NavigationEventArgs e = new NavigationEventArgs(page);
            (Content as Page)?.NavigatedFrom(e);
            page.NavigationService = NavigationService;
            Content = page;
            page.NavigatedTo(e);
            Navigated?.Invoke(this, e);
        }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationService(Frame frame)
    {
        public bool Navigate(Uri source) => frame.Navigate(source);
    }

    public class NavigationEventArgs(object content) : EventArgs
    {
        public object Content { get; } = content;
    }

    public class NavigationFailedEventArgs(Exception exception) : EventArgs
    {
        public Exception Exception { get; } = exception;
    }
}

// Named only by the app's using directives.
namespace System.Windows.Ink
{
    internal class Stroke
    {
    }
}

namespace System.Windows.Media.Animation
{
    internal class Storyboard
    {
    }
}

namespace System.Windows.Shapes
{
    internal class Shape
    {
    }
}
