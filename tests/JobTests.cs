using System.Windows.Controls;
using System.Xml.Linq;
using GuitarGame;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

// The app's types share static state (Application.Current, the frame loop, the touch panel).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GuitarGame.Tests
{
    public class JobTests
    {
        // A new app with its frame on the first page that the manifest names, as the phone starts it.
        static App Launch()
        {
            App app = new App();
            XElement manifest = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "WMAppManifest.xml"));
            app.RootFrame.Navigate(new Uri("/" + manifest.Descendants("DefaultTask").First().Attribute("NavigationPage").Value, UriKind.Relative));
            return app;
        }

        [Fact]
        public void LaunchShowsTheMenuInPortrait()
        {
            App app = Launch();

            MainPage page = Assert.IsType<MainPage>(app.RootFrame.Content);
            Assert.Same(app.RootFrame, app.RootVisual);
            Assert.Equal(PageOrientation.Portrait, page.Orientation);
            Assert.Equal(new[] { "GUITAR GAME", "menu" }, page.Tree().OfType<TextBlock>().Select(text => text.Text));
            Assert.Equal("Play", Assert.Single(page.Tree().OfType<Button>()).Content);
            Assert.Same(SharedGraphicsDeviceManager.Current, app.Services.GetService(typeof(IGraphicsDeviceService)));
        }
    }
}
