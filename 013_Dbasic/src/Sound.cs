using System.Media;

namespace Dbasic
{
	/// <summary>
	/// Plays a .wav file.
	/// </summary>
	public class Sound
	{
		private string file;

		public Sound(string file)
		{
			this.file = file;
		}

		/// <summary>
		/// The file is loaded first, so a missing file fails here rather than on the thread that
		/// plays it. A machine without a sound device plays nothing.
		/// </summary>
		public void Play()
		{
			SoundPlayer player = new SoundPlayer(file);
			player.Load();
			player.Play();
		}
	}
}
