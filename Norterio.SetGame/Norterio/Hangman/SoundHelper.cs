/*
 * Lazily creates one shared SoundHelper under a lock and, on first use, loads the embedded
 * click.wav resource into a SoundPlayer for PlayClickSound to play.
 */
using System;
using System.Windows.Forms;
using Norterio.Common.Drawing;
using System.Media;
using System.Reflection;
using System.IO;

namespace Norterio.Hangman
{
	public class SoundHelper
	{
		private static readonly object padlock = new object();
		private static SoundHelper instance;
		private System.Media.SoundPlayer player;

		public static SoundHelper Instance
		{
			get
			{
				lock (padlock)
				{
					if (instance == null)
					{
						instance = new SoundHelper();
						instance.InitializeSound();
					}
					return instance;
				}
			}
		}

		public void PlayClickSound()
		{
			// SoundPlayer.Play plays asynchronously, so the click does not hold up the button
			// handler that triggers it.
			player.Play();
		}

		private static Stream GetEmbeddedResourceStream()
		{
			var assembly = Assembly.GetExecutingAssembly();
			return assembly.GetManifestResourceStream(String.Format("{0}.sounds.click.wav", "Norterio.SetGame"));
		}

		private void InitializeSound()
		{
			player = new SoundPlayer(GetEmbeddedResourceStream());
		}
	}
}
