/*
 * Loads a looping background song and four sound effects, then plays the effects by index. The
 * constructor sets repeat and volume on the media player, load fills the effect array and starts
 * the song, and playSound needs load to have run first.
 */
using System;
namespace Diplomatie
{
    class Sound
    {
        Data D;
        Game1 G;
        Microsoft.Xna.Framework.Media.Song song;
        Microsoft.Xna.Framework.Media.MediaLibrary sampleMediaLibrary;
        public int songNum = 0;
        /// <summary>
        /// Index 0 holds attack, 1 eat, 2 birth and 3 clic, in the order load fills them.
        /// </summary>
        Microsoft.Xna.Framework.Audio.SoundEffect[] Fx;
        public Sound(Game1 G, Data D)
        {
            this.G = G;
            this.D = D;
            sampleMediaLibrary = new Microsoft.Xna.Framework.Media.MediaLibrary();
            Fx = new Microsoft.Xna.Framework.Audio.SoundEffect[4];

            Microsoft.Xna.Framework.Media.MediaPlayer.IsRepeating = true;
            Microsoft.Xna.Framework.Media.MediaPlayer.Volume = 0.75f;
        }

        internal void load(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            song = content.Load<Microsoft.Xna.Framework.Media.Song>("Sound/music_Rite_of_Passage");
            Fx[0] = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sound/attack");
            Fx[1] = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sound/eat");
            Fx[2] = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sound/birth");
            Fx[3] = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sound/clic");
            // If the song cannot start, the failure is only written to the console, and the
            // effects still work.
            try
            {
                Microsoft.Xna.Framework.Media.MediaPlayer.Play(song);
            }
            catch
            {
                Console.Write("MediaPlayer can't lauch a song\n");
            }
        }

        internal void playSound(int num)
        {
            // Sets the global master volume before each play: index 0 plays at 0.5, index 1 at
            // 0.25, and any other index at 1. A num outside 0 to 3 throws when Fx is indexed.
            if (num == 0) Microsoft.Xna.Framework.Audio.SoundEffect.MasterVolume = 0.5f;
            else if (num == 1) Microsoft.Xna.Framework.Audio.SoundEffect.MasterVolume = 0.25f;
            else Microsoft.Xna.Framework.Audio.SoundEffect.MasterVolume = 1f;
            Fx[num].Play();
        }
    }
}
