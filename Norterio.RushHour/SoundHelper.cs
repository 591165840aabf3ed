/*
 * Plays two embedded WAV sounds, a click and an engine, through one shared instance created on
 * first use. Reading Instance builds the object and wraps each resource stream in its own
 * SoundPlayer, so later play calls reuse the loaded players.
 */
using System.Media;
using System.IO;
using System.Reflection;

namespace Norterio.RushHour
{
    public class SoundHelper
    {
        // Singletone
        private static readonly object padlock = new object();
        private static SoundHelper instance;
        
        private SoundPlayer player;
        private SoundPlayer playerEngine;

        public static SoundHelper Instance
        {
            get
            {
                // Creation and loading both happen under the lock, so concurrent first reads all
                // get one instance whose players are already set.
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
            player.Play();
        }

        public void PlayEngineSound()
        {
            playerEngine.Play();
        }

        private static Stream GetEmbeddedResourceStream()
        {
            // Formats to "Norterio.RushHour.sounds.click.wav"; GetManifestResourceStream yields
            // null when the assembly has no resource of that name.
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format("{0}.sounds.click.wav", "Norterio.RushHour"));
        }

        private void InitializeSound()
        {
            player = new SoundPlayer(GetEmbeddedResourceStream());
            playerEngine = new SoundPlayer(GetEmbeddedResourceStreamEngine());
        }

        private static Stream GetEmbeddedResourceStreamEngine()
        {
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format("{0}.sounds.engine.wav", "Norterio.RushHour"));
        }
    }
}
