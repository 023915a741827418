/*
 * Runs the playing screen: ten horizontal strings are drawn with XNA through the shared graphics
 * device, and vertical drags across them play each string's sound. Arriving at the page loads
 * textures and sounds, builds the lines and starts the timer; leaving stops it and hands rendering
 * back to Silverlight. Each update turns successive drag positions into segments tested against
 * every line, and each draw renders the lines plus a marker at the drag point.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GuitarGame
{
	public partial class GamePage : PhoneApplicationPage
	{
        ContentManager contentManager;
        GameTimer timer;
        SpriteBatch spriteBatch;
		/// <summary>
		/// Last drag position seen; each new drag sample is tested as a segment from here to the
		/// new point.
		/// </summary>
		Vector2 beginDragPosition;
		Vector2 endDragPosition;
		/// <summary>
		/// True between the first VerticalDrag sample and DragComplete; it also decides whether the
		/// marker is drawn.
		/// </summary>
		bool isAlreadyDraged = false;

		Texture2D kulka;

		Line[] lines = new Line[10];

		public GamePage()
		{
			InitializeComponent();
            contentManager = (Application.Current as App).Content;
            TouchPanel.EnabledGestures = GestureType.Tap | GestureType.VerticalDrag | GestureType.Pinch | GestureType.Flick | GestureType.DragComplete;
            timer = new GameTimer();
            // 333333 ticks of 100 ns is about 33.3 ms, so Update and Draw run roughly 30 times a
            // second.
            timer.UpdateInterval = TimeSpan.FromTicks(333333);
            timer.Update += OnUpdate;
            timer.Draw += OnDraw;
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Sharing mode lets XNA draw to the screen while this page is shown; OnNavigatedFrom
            // switches it off again.
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(true);
            spriteBatch = new SpriteBatch(SharedGraphicsDeviceManager.Current.GraphicsDevice);
			Texture2D stringTexture =  contentManager.Load<Texture2D>("string");

			// Two columns of five rows: X 0 and 400 with the default width of 400 cover 0 to 800,
			// and rows step 80 pixels from Y 70 to 390.
			lines[0] = new Line();
			lines[0].Initialize(stringTexture, new Vector2(0, 70), Color.Gray, contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("5"));
			lines[1] = new Line();
			lines[1].Initialize(stringTexture, new Vector2(0, 150), Color.Gray, contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("6"));
			lines[2] = new Line();
			lines[2].Initialize(stringTexture, new Vector2(0, 230), Color.Gray, contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("7"));
			lines[3] = new Line();
			lines[3].Initialize(stringTexture, new Vector2(0, 310), Color.Gray, contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("8"));
			lines[4] = new Line();
			lines[4].Initialize(stringTexture, new Vector2(0, 390), Color.Gray, contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("9"));
			lines[5] = new Line();
			lines[5].Initialize(stringTexture, new Vector2(400, 70), Color.Gray, contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("1"));
			lines[6] = new Line();
			lines[6].Initialize(stringTexture, new Vector2(400, 150), Color.Gray, contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("2"));
			lines[7] = new Line();
			lines[7].Initialize(stringTexture, new Vector2(400, 230), Color.Gray, contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("3"));
			lines[8] = new Line();
			lines[8].Initialize(stringTexture, new Vector2(400, 310), Color.Gray, contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("4"));
			lines[9] = new Line();
			lines[9].Initialize(stringTexture, new Vector2(400, 390), Color.Gray, contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("10"));
			kulka = contentManager.Load<Texture2D>("kulka");

            // Started only after every line and texture is loaded, so the first Draw finds no null
            // entry in lines.
            timer.Start();

            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Stopped before the sprite batch is disposed so no later Draw uses it.
            timer.Stop();
            // The sprite batch is made again on the next visit, so this one is released here.
            spriteBatch.Dispose();
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(false);

            base.OnNavigatedFrom(e);
        }

		private void OnUpdate(object sender, GameTimerEventArgs e)
		{
			// Reads every pending gesture each tick; types with no branch here, such as Pinch and
			// Flick, are read and dropped.
			while (TouchPanel.IsGestureAvailable)
			{
				GestureSample gesture = TouchPanel.ReadGesture();

				if (gesture.GestureType.Equals(GestureType.Tap))
				{
					CheckTap(gesture);
				}
				else if (gesture.GestureType.Equals(GestureType.VerticalDrag) && !isAlreadyDraged)
				{
					beginDragPosition = gesture.Position;
					isAlreadyDraged = true;
				}
				else if (gesture.GestureType.Equals(GestureType.VerticalDrag) && isAlreadyDraged)
				{
					// Example: moving from Y 130 to Y 170 at X 50 crosses the line at Y 150 in the
					// left column and plays its sound; the end point becomes the next start.
					foreach (Line line in lines)
						line.CheckCollision(beginDragPosition, gesture.Position);
					beginDragPosition = gesture.Position;
				}
				else if (gesture.GestureType.Equals(GestureType.DragComplete) && isAlreadyDraged)
				{
					isAlreadyDraged = false;
				}
			}
		}

		private void CheckFlick(GestureSample gesture)
		{
			foreach (Line line in lines)
				line.CheckCollision(gesture.Position, gesture.Delta*(new Vector2(-1, 1)));
		}

		private void CheckTap(GestureSample gesture)
		{
			// A tap plays the first line's sound wherever it lands.
			lines[0].playSound();
		}


		private void OnDraw(object sender, GameTimerEventArgs e)
		{
			SharedGraphicsDeviceManager.Current.GraphicsDevice.Clear(Color.Black);

			spriteBatch.Begin();

			foreach (Line line in lines)
				line.Draw(spriteBatch);

			if (isAlreadyDraged)
				spriteBatch.Draw(kulka, beginDragPosition, Color.White);

			spriteBatch.End();
		} 
	}
}
