/*
 * Holds one chat line with speaker, position and visibility, counting Update calls as frames.
 */
namespace network {
	// ---------------------------------------
	public class ChatMessage
	{
		public game.Human	human_;			//発言者
		public string	text_;		//発言テキスト
		public float	x_;			//位置
		public float	y_;			//位置
		public int		frame_;		//経過フレーム

		public bool		visible_;		//表示/非表示
	
		//========================================
		// コンストラクタ
		public ChatMessage( game.Human human, string text, float x, float y) {
			human_ = human;
			text_  = text;
			x_     = x;
			y_     = y;
			frame_ = 0;
			visible_ = true;
		}
		
		//========================================
		public void Update() {
			// Counts 0 to int.MaxValue-1: from int.MaxValue-1 the modulo wraps to 0, avoiding
			// overflow.
			frame_ = (frame_ + 1) % int.MaxValue;
		}
	}
}
