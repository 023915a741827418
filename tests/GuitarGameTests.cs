/*
 * Drives the app through the same host entry points as the example program. Program.Start launches
 * it, Play presses the menu's Play button, and Touch queues gesture samples, runs one frame and
 * returns the sounds that frame played. Each test builds a new App first. The assertions read what
 * the stubs record: the frame's content, the device's clear colour and draw list, and
 * SoundEffect.Played.
 */
using System.Windows.Controls;
using GuitarGame;
using GuitarGame.Example;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

// The app's types share static state (Application.Current, the frame loop, the touch panel).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GuitarGame.Tests
{
    public class GuitarGameTests
    {
        /// <summary>
        /// Sound names, in order, of the five left-hand strings when a drag at x 100 crosses them
        /// from top to bottom.
        /// </summary>
        static readonly string[] LeftColumn = { "5", "6", "7", "8", "9" };
        /// <summary>
        /// Ends a drag, after which the marker is no longer drawn and the next drag starts a new
        /// stroke.
        /// </summary>
        static readonly GestureSample Release = new GestureSample(GestureType.DragComplete, default, default);

        static GraphicsDevice Device => SharedGraphicsDeviceManager.Current.GraphicsDevice;

        static App Play(App app)
        {
            // Single throws unless the page holds exactly one button labelled Play.
            app.RootFrame.Tree().OfType<Button>().Single(button => Equals(button.Content, "Play")).OnClick();
            // Line ignores a play within 10 ms of its Initialize.
            Thread.Sleep(20);
            return app;
        }

        static GestureSample Drag(float x, float y)
        {
            return new GestureSample(GestureType.VerticalDrag, new Vector2(x, y), default);
        }

        // Queues the samples, runs one frame and gives the sounds it played.
        static List<string> Touch(params GestureSample[] samples)
        {
            foreach (GestureSample sample in samples)
                TouchPanel.AddGesture(sample);
            // Only the sounds added during this frame are returned; for example, 5 sounds before
            // and 10 after give the last 5.
            int played = SoundEffect.Played.Count;
            GameTimer.RunFrame();
            return SoundEffect.Played.Skip(played).ToList();
        }

        [Fact]
        public void LaunchShowsTheMenuInPortrait()
        {
            App app = Program.Start();

            MainPage page = Assert.IsType<MainPage>(app.RootFrame.Content);
            Assert.Same(app.RootFrame, app.RootVisual);
            Assert.Equal(PageOrientation.Portrait, page.Orientation);
            // Text blocks come in tree order, so the title must come before the subtitle in the
            // page.
            Assert.Equal(new[] { "GUITAR GAME", "menu" }, page.Tree().OfType<TextBlock>().Select(text => text.Text));
            Assert.Equal("Play", Assert.Single(page.Tree().OfType<Button>()).Content);
            // The content manager asks this service for the device its textures are made on.
            Assert.Same(SharedGraphicsDeviceManager.Current, app.Services.GetService(typeof(IGraphicsDeviceService)));
        }

        [Fact]
        public void PlayOpensTheGameInLandscapeWithItsTimerRunning()
        {
            App app = Play(Program.Start());

            Assert.Equal(PageOrientation.Landscape, Assert.IsType<GamePage>(app.RootFrame.Content).Orientation);
            Assert.True(Device.SharingMode);
            // True means that some started timer has a Draw handler.
            Assert.True(GameTimer.RunFrame());
        }

        [Fact]
        public void FramesDrawTheStringsAndTheMarkerOnlyWhileDragging()
        {
            Play(Program.Start());
            // Ten expected strings: two halves, 400 wide, at x 0 and x 400, each with rows at y
            // 70, 150, 230, 310 and 390.
            SpriteDraw[] strings = new[] { 0, 400 }.SelectMany(x => new[] { 70, 150, 230, 310, 390 }
                .Select(y => new SpriteDraw("string", new Rectangle(x, y, 400, 10), null, Color.Gray))).ToArray();

            Touch(Drag(100, 50));
            Assert.Equal(Color.Black, Device.ClearColor);
            // The marker is drawn after the strings, at the drag point, so the order of the draw
            // list matters.
            Assert.Equal(strings.Append(new SpriteDraw("kulka", null, new Vector2(100, 50), Color.White)), Device.Draws);
            Touch(Release);
            Assert.Equal(strings, Device.Draws);
        }

        [Fact]
        public void DownwardDragPlaysTheColumnItCrosses()
        {
            Play(Program.Start());

            // The first drag only sets the starting point; going from y 50 to y 400 then crosses
            // all five left-hand strings in one frame.
            Assert.Empty(Touch(Drag(100, 50)));
            Assert.Equal(LeftColumn, Touch(Drag(100, 400)));
            // Release ends the stroke, so the jump to x 500 starts a new one instead of crossing
            // the strings between the two points.
            Assert.Empty(Touch(Release, Drag(500, 50)));
            Assert.Equal(new[] { "1", "2", "3", "4", "10" }, Touch(Drag(500, 400)));
        }

        [Fact]
        public void TapPlaysTheFirstString()
        {
            Play(Program.Start());

            Assert.Equal(new[] { "5" }, Touch(new GestureSample(GestureType.Tap, new Vector2(300, 300), default)));
        }

        [Fact]
        public void BackStopsTheGameAndShowsTheMenu()
        {
            App app = Play(Program.Start());

            // Leaving the game must stop its timer and end sharing mode; pressing Play again must
            // give a game that still plays.
            app.RootFrame.GoBack();
            Assert.IsType<MainPage>(app.RootFrame.Content);
            Assert.False(Device.SharingMode);
            Assert.False(GameTimer.RunFrame());
            Play(app);
            Touch(Drag(100, 50));
            Assert.Equal(LeftColumn, Touch(Drag(100, 400)));
        }

        [Fact]
        public void ServiceProviderRejectsBadRegistrationsAndUnknownTypes()
        {
            AppServiceProvider services = new AppServiceProvider();

            // A registration needs a non-null type, a non-null service that is an instance of that
            // type, and no existing entry for the type; an unknown type throws instead of giving
            // null.
            Assert.Throws<ArgumentNullException>(() => services.AddService(null, "a"));
            Assert.Throws<ArgumentNullException>(() => services.AddService(typeof(string), null));
            Assert.Throws<ArgumentException>(() => services.AddService(typeof(int), "a"));
            services.AddService(typeof(string), "a");
            Assert.Throws<ArgumentException>(() => services.AddService(typeof(string), "b"));
            Assert.Throws<KeyNotFoundException>(() => services.GetService(typeof(int)));
            services.RemoveService(typeof(string));
            Assert.Throws<KeyNotFoundException>(() => services.GetService(typeof(string)));
        }

        [Fact]
        public void LinePlaysOnlyWhenASegmentCrossesItsTopEdgeWithinItsSpan()
        {
            App app = new App();
            // SoundEffect.Play throws unless FrameworkDispatcher.Update has run since the App was
            // created.
            FrameworkDispatcher.Update();
            Line line = new Line();
            line.Initialize(null, new Vector2(0, 70), Color.Gray, app.Content.Load<SoundEffect>("5"));
            Thread.Sleep(20);

            // Neither of these segments plays: the first crosses y 70 at x 260, and the second
            // only reaches the edge.
            line.CheckCollision(new Vector2(100, 50), new Vector2(500, 100));
            line.CheckCollision(new Vector2(100, 50), new Vector2(100, 70));
            Assert.Empty(SoundEffect.Played);
            line.CheckCollision(new Vector2(100, 100), new Vector2(100, 50));
            Assert.Equal(new[] { "5" }, SoundEffect.Played);
        }

        [Fact]
        public void OnlyDragSamplesMoveTheStroke()
        {
            Play(Program.Start());
            // These samples carry positions and deltas that would cross the strings if they were
            // read as drags.
            GestureSample flick = new GestureSample(GestureType.Flick, new Vector2(100, 400), new Vector2(0, 350));
            GestureSample pinch = new GestureSample(GestureType.Pinch, new Vector2(100, 400), default);

            Assert.Empty(Touch(Release, flick, pinch));
            // Only the ten strings are drawn; no marker is drawn.
            Assert.Equal(10, Device.Draws.Count);
            Assert.Empty(Touch(Drag(100, 50), flick, pinch));
            Assert.Equal(LeftColumn, Touch(Drag(100, 400)));
            Assert.Empty(Touch(Release, Drag(100, 50)));
        }
    }
}
