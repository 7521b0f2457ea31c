/*
 * Holds one achievement-rank row parsed from a tab-separated line, plus static helpers that read
 * the current rank from the save data and apply that rank's storage limits. The static members all
 * work through the shared apdat_ reference, whose only assignment here is in Load, so at least one
 * row must be loaded before any helper is called. The current rank stored in the save ints is used
 * directly as an index into the rank table. AddItem and AddMoney check the limit before storing,
 * then set the before, after and frame counters used by the transfer effect.
 */
using System;
using java.io;
using java.lang;
using bririlin.unity.util;
using bririlin.unity;
using main;

namespace data
{
    /// <summary>
    /// 実績ランクデータ
    /// </summary>
    public class ZissekiRankData:BaseData
    {
        /// <summary>
        /// Shared by every instance and every static helper; filled lazily from AppData.GetInstance
        /// on the first Load.
        /// </summary>
        public static AppData apdat_;

        // ランク
        public int rank_ = 0;

        // 実績数
        public int termNum_ = 0;

        // 説明
        public string explain_ = "";

        // 起動するスクリプト
        public int[][] execScript_;

        // 倉庫制限金額
        public int soukoMoney_ = 0;

        // 倉庫制限数
        public int soukoItem_ = 0;

        public ZissekiRankData() { }
        public ZissekiRankData(string src)
        {
            Load(src);
        }

        /// <summary>
        /// Expects exactly this column order: id, rank, required count, text, script, money limit,
        /// item limit, flag. A line with fewer than eight fields runs past the end of the array.
        /// </summary>
        public void Load(string src)
        {
            // Sets the static reference on the first load only, so that later static calls can
            // reach the save data.
            if (apdat_ == null) apdat_ = AppData.GetInstance();
            int iP = 0;
            string[] data = StringUtil.Split(src, "\t");
            id_ = JInteger.ParseInt(data[iP++]);
            rank_ = JInteger.ParseInt(data[iP++]);
            termNum_ = JInteger.ParseInt(data[iP++]);
            explain_ = data[iP++];
            execScript_ = EventData.ReadScript(data[iP++]);
            soukoMoney_ = JInteger.ParseInt(data[iP++]);
            soukoItem_ = JInteger.ParseInt(data[iP++]);
            flag_ = JInteger.ParseInt(data[iP++]);
        }

        public void Serialize(OutputStream os)
        { }
        public void Deserialize(InputStream stream)
        { }

        /// <summary>
        /// 現在の実績ランクを取得する
        /// </summary>
        /// <returns>実績ランク</returns>
        public static int GetZissekiRank()
        {
            // The stored value is used as an index into the rank table by the other helpers, so
            // rank 0 is the first row.
            return (int)(apdat_.save_.ints[(int)SAVE_INT.ZISSEKI_RANK]);
        }

        /// <summary>
        /// 現在の実績ランクデータを取得する
        /// </summary>
        /// <returns>実績ランクデータ</returns>
        public static ZissekiRankData GetZissekiRankData()
        {
            return apdat_.zissekiRankData_[(int)(apdat_.save_.ints[(int)SAVE_INT.ZISSEKI_RANK])];
        }

        /// <summary>
        /// 最大の実績ランクか
        /// </summary>
        /// <returns>最大の実績ランクか</returns>
        public static bool IsMaxRank()
        {
            // With a table of 5 rows, the rank is maximal only when the stored value is 4.
            return GetZissekiRank() == apdat_.zissekiRankData_.Length - 1;
        }

        /// <summary>
        /// 所持の自信を取得する
        /// </summary>
        /// <returns>所持の自信</returns>
        public static int GetTotalZissekiNum()
        {
            // Counts cleared entries across every achievement type and skips empty slots in the
            // array.
            int s = 0;

            for(int i=0; i<apdat_.zissekiData_.Length; i++)
            {
                if (apdat_.zissekiData_[i] == null) continue;
                if (apdat_.zissekiData_[i].state_ == ZissekiData.STATE_CLEAR) s++;
            }

            return s;
        }

        /// <summary>
        /// 指定したタイプの達成済みの自信の数を取得する
        /// </summary>
        /// <param name="type">タイプ</param>
        /// <returns>達成済みの自信の数</returns>
        public static int GetTasseiNum(int type)
        {
            int s = 0;

            for (int i = 0; i < apdat_.zissekiData_.Length; i++)
            {
                if (apdat_.zissekiData_[i] == null) continue;
                if (apdat_.zissekiData_[i].type_ != type) continue;
                if (apdat_.zissekiData_[i].state_ == ZissekiData.STATE_CLEAR) s++;
            }

            return s;
        }

        /// <summary>
        /// 指定したタイプの発見済みの自信の数を取得する
        /// </summary>
        /// <param name="type">タイプ</param>
        /// <returns>発見済みの自信の数</returns>
        public static int GetFindNum(int type)
        {
            int s = 0;

            for (int i = 0; i < apdat_.zissekiData_.Length; i++)
            {
                if (apdat_.zissekiData_[i] == null) continue;
                if (apdat_.zissekiData_[i].type_ != type) continue;
                // Any state other than undiscovered counts, so cleared entries are included along
                // with entries that are found but not yet cleared.
                if (apdat_.zissekiData_[i].state_ != ZissekiData.STATE_UNFINDED) s++;
            }

            return s;
        }

        /// <summary>
        /// のこりの自信数を取得する
        /// </summary>
        /// <returns>残りの自信数</returns>
        public static int GetZissekiNumNokori()
        {
            int termNum = GetZissekiRankData().termNum_;
            // The result can be negative when more are cleared than required; for example, with a
            // requirement of 10 and 7 cleared, the result is 3.
            return termNum - GetTotalZissekiNum();
        }

        /// <summary>
        /// 指定ランクの実績ランクデータを取得する
        /// </summary>
        /// <param name="rank">ランク</param>
        /// <returns>指定ランクの実績ランクデータがあればデータ　なければnull。</returns>
        public static ZissekiRankData GetZissekiRankData(int rank)
        {
            // This matches on the rank_ field rather than the array index, and returns the first
            // match.
            for(int i=0; i<apdat_.zissekiRankData_.Length; i++)
            {
                if (apdat_.zissekiRankData_[i] == null) continue;

                if(apdat_.zissekiRankData_[i].rank_ == rank)
                {
                    return apdat_.zissekiRankData_[i];
                }
            }

            return null;
        }

        /// <summary>
        /// 倉庫の資金制限を取得する
        /// </summary>
        /// <returns>倉庫の資金制限</returns>
        public static int GetSoukoMoneyLimit()
        {
            return apdat_.zissekiRankData_[(int)(apdat_.save_.ints[(int) SAVE_INT.ZISSEKI_RANK])].soukoMoney_;
        }

        /// <summary>
        /// 倉庫のアイテム数の制限を取得する
        /// </summary>
        /// <returns>倉庫のアイテム数の制限</returns>
        public static int GetSoukoItemLimit()
        {
            return apdat_.zissekiRankData_[(int)(apdat_.save_.ints[(int)SAVE_INT.ZISSEKI_RANK])].soukoItem_;
        }

        /// <summary>
        /// 倉庫に入ってるアイテム数を取得する
        /// </summary>
        /// <returns>倉庫に入ってるアイテム数</returns>
        public static int GetSoukoItemCount()
        {
            return apdat_.itemSouko_.Size();
        }

        /// <summary>
        /// サバイバルでためた所持金を取得
        /// </summary>
        /// <returns>サバイバルでためた所持金</returns>
        public static long GetSoukoMoney()
        {
            return (long)apdat_.save_.lngs[(int)SAVE_LONG.MONEY];
        }

        // 倉庫にアイテムを入れる処理
        public static void AddItem(ItemData item, bool effect=true)
        {
            // A full storage drops the item silently; with an item limit of 0, storage is always
            // full.
            if (IsSoukoItemMantan())
            {
                return;
            }

            int num = 1; //　倉庫にはアイテム数1ずつしか増えないため

            // 譲渡の演出用
            if (effect)
            {
                apdat_.effItemBefore_ = apdat_.itemSouko_.Size();
                // While the add-value frame counter is still nonzero, added counts accumulate
                // instead of restarting, so two adds in quick succession show 2.
                if (apdat_.effItemAddValueFrame_ == 0) apdat_.effItemAddValue_ = num;
                else apdat_.effItemAddValue_ += num;
            }

            // 倉庫に追加
            apdat_.itemSouko_.AddElement(item);

            // 演出用
            if (effect)
            {
                apdat_.effItemAfter_ = apdat_.itemSouko_.Size();
                // Both effect timers restart at 20 frames on each add.
                apdat_.effItemFrame_ = 20;
                apdat_.effItemAddValueFrame_ = 20;
            }
        }

        public static void AddResearchPoint(int num)
        {
            apdat_.save_.ints[(int)SAVE_INT.RESEARCH_POINT] += num;
        }

        // 倉庫にお金を入れる処理
        public static void AddMoney(int money, bool effect = true)
        {
            // Clips the deposit to the space left under the current rank's limit: with 900 stored,
            // a limit of 1000 and 300 deposited, only 100 is added.
            long overMoney = (long)money;

            // 倉庫に入れすぎた場合は、減額する
            if (((long)apdat_.save_.lngs[(int)SAVE_LONG.MONEY]) + overMoney > GetSoukoMoneyLimit())
            {
                overMoney = GetSoukoMoneyLimit() - ((long)apdat_.save_.lngs[(int)SAVE_LONG.MONEY]);
            }
            // This also stops negative or zero deposits, and any deposit once the storage is at
            // its limit, so this path never lowers the stored money.
            if (overMoney <= 0) return; // 倉庫に入れる金額がなければスルー

            // 譲渡の演出用 5行
            if (effect)
            {
                apdat_.effMoneyBefore_ = (long)apdat_.save_.lngs[(int)SAVE_LONG.MONEY];
                // This accumulates the shown amount the same way AddItem does. It uses the clipped
                // amount, not the requested one.
                if (apdat_.effMoneyAddValueFrame_ == 0) apdat_.effMoneyAddValue_ = overMoney;
                else apdat_.effMoneyAddValue_ += overMoney;
            }

            // 譲渡
            apdat_.save_.lngs[(int)SAVE_LONG.MONEY] = AppData.Clamp(((long)apdat_.save_.lngs[(int)SAVE_LONG.MONEY]) + overMoney, 0, GetSoukoMoneyLimit());

            // 演出用 3行
            if (effect)
            {
                apdat_.effMoneyAfter_ = (long)apdat_.save_.lngs[(int)SAVE_LONG.MONEY];
                apdat_.effMoneyFrame_ = 20;
                apdat_.effMoneyAddValueFrame_ = 20;
            }
        }

        // 倉庫がまんたんかどうか
        public static bool IsSoukoItemMantan()
        {
            // Uses >= so the storage also counts as full if the count already exceeds a lower
            // limit from the current rank.
            return GetSoukoItemCount() >= GetSoukoItemLimit();
        }
    }
}
