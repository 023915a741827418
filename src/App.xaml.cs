/*
 * Sets up the phone application and the XNA pieces it shares with the game page. The constructor
 * hooks the unhandled exception handler and builds the navigation frame. It then creates a
 * type-keyed service provider that holds the graphics device service, a content manager that reads
 * from "Content", and a timer that pumps the XNA framework dispatcher every frame. The frame
 * becomes the visible root only after its first navigation.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Collections.Generic;

namespace GuitarGame
{
    /// <summary>
    /// Minimal service container that maps each service type to exactly one instance; the content
    /// manager asks it for the graphics device service.
    /// </summary>
    public class AppServiceProvider : IServiceProvider
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void AddService(Type serviceType, object service)
        {
            if (serviceType == null) throw new ArgumentNullException("serviceType");
            if (service == null) throw new ArgumentNullException("service");
            // Rejects an instance that cannot be used as the requested type, so a cast of the
            // GetService result to that type succeeds.
            if (!serviceType.IsAssignableFrom(service.GetType()))
                throw new ArgumentException("service does not match the specified serviceType");
            // Dictionary.Add throws ArgumentException when the type is already registered, so a
            // type can be added only once until removed.
            services.Add(serviceType, service);
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == null) throw new ArgumentNullException("serviceType");
            // An unregistered type throws KeyNotFoundException here instead of returning null.
            return services[serviceType];
        }

        public void RemoveService(Type serviceType)
        {
            if (serviceType == null) throw new ArgumentNullException("serviceType");
            services.Remove(serviceType);
        }
    }

    public partial class App : Application
    {
        public PhoneApplicationFrame RootFrame { get; private set; }

        public Microsoft.Xna.Framework.Content.ContentManager Content { get; private set; }

        public Microsoft.Xna.Framework.GameTimer FrameworkDispatcherTimer { get; private set; }

        public AppServiceProvider Services { get; private set; }

        private bool phoneApplicationInitialized = false;

        public App()
        {
            // Hooked before any initialization so failures during setup reach the handler.
            UnhandledException += Application_UnhandledException;
            InitializeComponent();
            InitializePhoneApplication();
            InitializeXnaApplication();
            // While debugging, the frame rate counter is shown and idle detection is off so the
            // screen does not lock.
            if (Debugger.IsAttached)
            {
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        private void RootFrame_NavigationFailed(object sender, System.Windows.Navigation.NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        private void InitializePhoneApplication()
        {
            // Guard makes repeated calls do nothing, so only one frame is created.
            if (phoneApplicationInitialized)
                return;
            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;
            phoneApplicationInitialized = true;
        }

        private void CompleteInitializePhoneApplication(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // The frame becomes the visual root only after its first page has navigated, and the
            // handler then unsubscribes so it runs once.
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        private void InitializeXnaApplication()
        {
            Services = new AppServiceProvider();
            // Each lifetime object that provides a graphics device service is registered; a second
            // one would make AddService throw on the duplicate type.
            foreach (object obj in ApplicationLifetimeObjects)
                if (obj is Microsoft.Xna.Framework.Graphics.IGraphicsDeviceService)
                    Services.AddService(typeof(Microsoft.Xna.Framework.Graphics.IGraphicsDeviceService), obj);
            Content = new Microsoft.Xna.Framework.Content.ContentManager(Services, "Content");

            // XNA audio such as SoundEffect playback needs FrameworkDispatcher.Update called
            // regularly, which this timer does on every frame for the app's whole life.
            FrameworkDispatcherTimer = new Microsoft.Xna.Framework.GameTimer();
            FrameworkDispatcherTimer.FrameAction += FrameworkDispatcherFrameAction;
            FrameworkDispatcherTimer.Start();
        }

        private void FrameworkDispatcherFrameAction(object sender, EventArgs e)
        {
            Microsoft.Xna.Framework.FrameworkDispatcher.Update();
        }
    }
}
