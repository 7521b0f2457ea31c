namespace main
{
	/// <summary>
	/// Layout of the int[] records in a map's effect list (AppData.AddEffect*, DrawEffect,
	/// UpdateEffect): kind, frame count, wait, position, then the kind's own values. For the
	/// damage numbers (Human.EFFECT_DAMAGE_*) the values are the shown total, the last hit, the
	/// number image, the human's id, and the state of the number.
	/// </summary>
	public class EffectManager
	{
		public enum NumberEffectIndex
		{
			KIND,
			FRAME,
			WAIT,
			X,
			Y,
			P0_VALUE,	// 表示する合計
			P1_VALUE,	// 今回の値
			NUM_IMAGE,
			HUMAN_ID,
			IS_PLAYER,
			GOOD,
			STATE,
			END,
		}

		public enum State
		{
			APPEAR,	// 飛び出し中
			MOVE,	// 飛び出し済み(加算された数字)
		}
	}
}
