// Stand-in for a sound clip of the engine's audio (a BGM or sound-effect resource that
// ResourceManager loads from a pack): it keeps its data, loop count, type and play state; it
// sounds nothing. A clip played once ends at once; a looping clip plays until stopped.
namespace bririlin.unity.ui
{
	public class Sound
	{
		public const int LOOP_INFINITE = -1;
		public const int STATE_STOP = 0;
		public const int STATE_PAUSE = 1;
		public const int STATE_PLAY = 2;

		private byte[] data_;
		private int loop_;
		private int soundType_;
		private int state_ = STATE_STOP;

		public Sound(byte[] data)
		{
			data_ = data;
		}

		public void SetLoop(int loop)
		{
			loop_ = loop;
		}

		public void SetSoundType(int soundType)
		{
			soundType_ = soundType;
		}

		public int GetState()
		{
			return state_;
		}

		/// <summary>
		/// Called by SoundPlayer.Play.
		/// </summary>
		public void Play()
		{
			state_ = loop_ == LOOP_INFINITE || loop_ > 0 ? STATE_PLAY : STATE_STOP;
		}

		public void Stop()
		{
			state_ = STATE_STOP;
		}
	}
}
