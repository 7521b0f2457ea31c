using System;
using java.util;
using bririlin.unity.ui;

namespace main
{
	/// <summary>
	/// Effect records and the screen effects' state. Every AddEffect method appends one int[]
	/// record to the given list (a map's effect_ or a human's effects_) in the layout
	/// DrawEffect and UpdateEffect read: [0] kind, [1] frame count, [2] wait before it starts,
	/// then the kind's own slots. Each returns the record it added.
	/// </summary>
	public partial class AppData : SaveRecorder
	{
		/// 建築エフェクト {グループ, フレーム, パラメータ番号, 増減}
		public Vector buildEffects_ = new Vector();
		/// 建築時のポップアップ　残りフレーム（-1で消す）と文言
		public int buildPopupFrame_ = -1;
		public string buildPopupText_;
		/// 撤去の煙 {x, y, フレーム}
		public Vector destructSmokes_ = new Vector();

		/// 倉庫に入ったお金の演出　前後の額、加算表示の額と残りフレーム
		public long effMoneyBefore_;
		public long effMoneyAfter_;
		public int effMoneyFrame_;
		public long effMoneyAddValue_;
		public int effMoneyAddValueFrame_;
		/// 倉庫に入ったアイテムの演出
		public int effItemBefore_;
		public int effItemAfter_;
		public int effItemFrame_;
		public int effItemAddValue_;
		public int effItemAddValueFrame_;

		private static int[] _addEffect(Vector effects, int[] effect)
		{
			effects.AddElement(effect);
			return effect;
		}

		/// <summary>
		/// Kind 20: resBattle_ animation seb at x, y, scale percent, after wait frames, lasting
		/// the seb's frame count. blend -1 draws normally, otherwise SetRenderMode(blend, alpha1,
		/// alpha2).
		/// </summary>
		public int[] AddEffectBattleAnimation(Vector effects, int seb, int x, int y, int scale, int wait, int blend, int alpha1, int alpha2)
		{
			if (seb < 0)
			{
				return null;
			}
			int frameMax = resBattle_.seb[seb].GetMaxFrame();
			return _addEffect(effects, new int[] { 20, 0, wait, seb, frameMax, x, y, scale, blend, alpha1, alpha2 });
		}

		public int[] AddEffectBattleAnimation(Vector effects, int seb, int x, int y, int wait)
		{
			return AddEffectBattleAnimation(effects, seb, x, y, 100, wait, -1, -1, -1);
		}

		/// <summary>
		/// Kind 5: resCom_ animation seb at x, y after wait frames, lasting the seb's frame count.
		/// </summary>
		public int[] AddEffectComAnimation(Vector effects, int seb, int x, int y, int wait)
		{
			int frameMax = resCom_.seb[seb].GetMaxFrame();
			return _addEffect(effects, new int[] { 5, 0, wait, seb, frameMax, x, y });
		}

		/// <summary>
		/// Kind 8: damage number value (the total shown; damage is this hit) in digit sheet seb,
		/// for human id. [9] marks the player's side (the other balloon), [10] a good element
		/// match, [11] is the state slot EffectManager reads.
		/// </summary>
		public int[] AddEffectDamage(Vector effects, int x, int y, int value, int damage, int seb, int id, bool player, bool good, int wait)
		{
			return _addEffect(effects, new int[] { 8, 0, wait, x, y, value, damage, seb, id, player ? 1 : 0, good ? 1 : 0, 0 });
		}

		/// <summary>
		/// Kind 7: critical damage, same slots as AddEffectDamage; the digits drop in and a good
		/// match adds the title filter.
		/// </summary>
		public int[] AddEffectDamageCritical(Vector effects, int x, int y, int value, int damage, int seb, int id, bool player, bool good, int wait)
		{
			return _addEffect(effects, new int[] { 7, 0, wait, x, y, value, damage, seb, id, player ? 1 : 0, good ? 1 : 0, 0 });
		}

		/// <summary>
		/// Kind 22: slip damage, a number in sheet seb rising 5 px.
		/// </summary>
		public int[] AddEffectDamageSlip(Vector effects, int x, int y, int damage, int seb)
		{
			return _addEffect(effects, new int[] { 22, 0, 0, x, y, damage, seb });
		}

		/// <summary>
		/// Kind 3: signed number (heal and the like) in sheet seb.
		/// </summary>
		public int[] AddEffectPlusMinusNum(Vector effects, int x, int y, int value, int seb, int wait = 0)
		{
			return _addEffect(effects, new int[] { 3, 0, wait, x, y, value, seb });
		}

		/// <summary>
		/// Kind 21: gauge rising from from_value to to_value out of max, beside item icon item
		/// (-1 shows the EXP gauge and the plus number instead); type 115 is the one drawn.
		/// </summary>
		public int[] AddEffectGaugeUp(Vector effects, int x, int y, int type, int from_value, int to_value, int max, int item, int wait)
		{
			return _addEffect(effects, new int[] { 21, 0, wait, x, y, type, from_value, to_value, max, item });
		}

		/// <summary>
		/// Kind 12: research point icon frame with "+mul".
		/// </summary>
		public int[] AddEffectGetResearchPoint(Vector effects, int x, int y, int icon, int mul, int wait)
		{
			return _addEffect(effects, new int[] { 12, 0, wait, x, y, icon, mul });
		}

		/// <summary>
		/// Kind 11: hopping coin and money value, with "+mul" when mul is not -1, lasting frames.
		/// </summary>
		public int[] AddEffectSurplus(Vector effects, int x, int y, int value, int mul, int frames, int wait)
		{
			return _addEffect(effects, new int[] { 11, 0, wait, x, y, value, mul, frames });
		}

		/// <summary>
		/// Kind 23: a heart flies from x, y to the friend point counter; finishing it grants the
		/// friend points (UpdateEffect).
		/// </summary>
		public int[] AddEffectSurechigai(Vector effects, int x, int y, int wait)
		{
			return _addEffect(effects, new int[] { 23, 0, wait, x, y });
		}
	}
}
