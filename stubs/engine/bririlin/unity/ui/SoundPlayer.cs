// Stand-in for the engine's audio output: volume and mute per channel (0 BGM, 1 sound effects),
// and Play, which starts a Sound (its state); no sound is made.
namespace bririlin.unity.ui
{
	public class SoundPlayer
	{
		private static SoundPlayer instance_;

		private int[] volume_ = new int[] { 255, 255 };
		private bool[] mute_ = new bool[2];

		public static SoundPlayer GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new SoundPlayer();
			}
			return instance_;
		}

		public void Play(Sound sound)
		{
			if (sound != null)
			{
				sound.Play();
			}
		}

		/// <summary>
		/// Volume 0..255 of channel ch.
		/// </summary>
		public void SetVolume(int ch, int volume)
		{
			volume_[ch] = volume;
		}

		public void SetMute(int ch, bool mute)
		{
			mute_[ch] = mute;
		}

		/// <summary>
		/// Applies the volume and mute set above to the output.
		/// </summary>
		public void ReflectVolumeAndMute()
		{
		}
	}
}
