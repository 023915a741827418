/*
 * One string: a fixed rectangle drawn with a tinted texture, and a sound played when a drag
 * segment crosses its top edge, at most once per 10 ms.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace GuitarGame
{
	public class Line
	{
		int width, height;
		Vector2 position;
		Rectangle destinationRectangle;
		DateTime lastPlayTime;
		Color color;
		SoundEffect sound;
		
		Texture2D stringTexture;

		public Line()
		{
			
		}

		public void Initialize(Texture2D texture, Vector2 position, Color color, SoundEffect sound, int width = 400, int height = 10)
		{
			stringTexture = texture;
			this.color = color;
			this.sound = sound;
			this.position = position;
			lastPlayTime = DateTime.Now;
			this.width = width;
			this.height = height;
			destinationRectangle = new Rectangle((int)position.X, (int)position.Y, width, height);
		}

		public void playSound()
		{
			if (sound != null)
			{
				TimeSpan timeBetweenPlayes = (DateTime.Now - lastPlayTime);
				// lastPlayTime is also set in Initialize, so a play within 10 ms of setup is
				// skipped.
				if (timeBetweenPlayes > new TimeSpan(0,0,0,0,10))
				{
					sound.Play();
					lastPlayTime = DateTime.Now;
				}
			}
		}

		public void Draw(SpriteBatch spriteBatch)
		{
			spriteBatch.Draw(stringTexture, destinationRectangle, color);
		}

		public bool CheckCollision(Vector2 start, Vector2 end)
		{
			// Swapping makes start the upper point, so drags in either direction are tested alike.
			if(start.Y > end.Y)
			{
				Vector2 temp;
				temp = start;
				start = end;
				end = temp;
			}

			// Hit when the end point's X lies within the width and the line's top Y lies strictly
			// between the two Y values; height is not used.
			if ((position.X <= end.X && position.X + width >= end.X) && (position.Y > start.Y && (position.Y < end.Y)))
			{
				playSound();
			}

			return false;

		}

	}
}
