/*
 * Describes a quest group parsed from a tab-separated row (id, name, type, term script, flag). It
 * answers questions about its quests by scanning the shared quest table for entries whose
 * questGroup_ equals this id. The type decides what is listed: normal groups show found quests,
 * bonus groups show quests only on days named in findTermScript_, and type-2 groups show all of
 * them. The static helpers read clock fields in the Asia/Tokyo zone, which GetTermHour uses for
 * the type-2 name. Serialize and Deserialize write and read nothing.
 */
using UnityEngine;
using System;
using java.lang;
using java.util;
using main;
using bririlin;
using bririlin.unity.util;
using java.io;

namespace data
{
    public class QuestGroupData : BaseData
    {
        public static AppData apdat_;//vm複数で使うときに分けます

        public string name_;
        public int type_;

        public int[][] findTermScript_;
        public const int FLAG_INIT_FIND = 1 << 0;

		public const int TYPE_0 = 0;//通常クエスト、通常
		public const int TYPE_1 = 1;//ボーナスクエスト
		public const int TYPE_2 = 2;//デイリークエスト※時間制限
        

///////////////////////////// class define
        // クエストタイプ
        public static readonly String[] TYPE_NAME = new String[]
        {
            Language.LT("通常クエスト",""),
            Language.LT("ﾎﾞｰﾅｽｸｴｽﾄ",""),
            Language.LT("ｵﾝﾗｲﾝ広場ｸｴｽﾄ","")
        };

///////////////////////////// static define
        // 日本のタイムゾーン
        static String JP_TIME_ZONE = "Asia/Tokyo";

        public QuestGroupData()
        {

        }
        public QuestGroupData(int id, string src)
        {
            id_ = id;

            ///////////////////////////// status

            Load(src);
        }
        public void NewGame()
        {
        }
        public void Load(string src)
        {
        if(apdat_ == null){
				apdat_ = AppData.GetInstance();
			}
            int dp = 0;
            string[] item = StringUtil.Split(src, "\t");
            id_ = JInteger.ParseInt(item[dp++]);
		    name_ = item[dp++];
		    type_ = JInteger.ParseInt(item[dp++]);
	        findTermScript_ = EventData.ReadScript(item[dp++]);
            flag_ = JInteger.ParseInt(item[dp++]);
        }
        public void Serialize(OutputStream os)
		{
		}
        public void Deserialize(InputStream stream)
		{
		}
///////////////////////////// status define
		public Vector<QuestData> GetQuestList(bool finded = true, long time = -1)
		{
			// A time of -1 means now. Type 2, and any other type, applies no filter beyond group
			// membership.
			if(time == -1){
				time = AppData.GetTimeMillis();
			}
	        Vector<QuestData> list = new Vector<QuestData>();
	        for(int i = 0; i < apdat_.questData_.Length; i++)
	        {
	            if(apdat_.questData_[i] == (QuestData)null)
				{
					continue;
				}
	            if(id_ != apdat_.questData_[i].questGroup_)
				{
					continue;
				}
	            if(type_ == TYPE_0)
				{
				    if(finded && apdat_.questData_[i].state_ != QuestData.STATE_FINDED)
					{
						continue;
					}					
				}
				else
				if(type_ == TYPE_1)
				{
				    if(!CheckDayOfWeek(time))
				   	{
						continue;
					}					
				}
				else
				if(type_ == TYPE_2)
				{
				}					
		
				list.AddElement(apdat_.questData_[i]);
	        }
	        return list;
	    }
		/// <summary>
		/// New検索
		/// </summary>
		/// <returns>The new.</returns>
		public bool IsNew()
		{
	        // True as soon as one found quest of the group still has its new mark; unfound quests
	        // are ignored.
	        for(int i = 0; i < apdat_.questData_.Length; i++)
	        {
	            if(apdat_.questData_[i] == (QuestData)null)
				{
					continue;
				}
	            if(id_ != apdat_.questData_[i].questGroup_)
				{
					continue;
				}
	            if(apdat_.questData_[i].state_ != QuestData.STATE_FINDED)
				{
					continue;
				}					

			    if(apdat_.questData_[i].new_)
				{
					return true;
				}
	        }
			return false;
		}
		/// <summary>
		/// 全クエストクリア判定
		/// </summary>
		/// <returns></returns>
		public bool IsClear()
		{
	        // A group with no quests counts as cleared, because the loop finds nothing to fail on.
	        for(int i = 0; i < apdat_.questData_.Length; i++)
	        {
	            if(apdat_.questData_[i] == (QuestData)null)
				{
					continue;
				}
	            if(id_ != apdat_.questData_[i].questGroup_)
				{
					continue;
				}
			    if(!apdat_.questData_[i].clear_)
				{
					return false;
				}
	        }
			return true;
		}
		public bool IsNormal()
		{
			return type_ == TYPE_0;
		}
		/// <summary>
		/// クリア速度
		/// </summary>
		/// <returns></returns>
		public bool IsBossSpeedUp()
		{
			// True for types 1 and 2, and for normal groups only above id 10; a normal group with
			// id 11 qualifies and one with id 10 does not. IsBossStageRankUp uses the same test.
			return type_ == TYPE_2 || type_ == TYPE_1 || (type_ == TYPE_0 && id_> 10)
			; 
		}
		/// <summary>
		/// ボスステージのランクアップ判定
		/// </summary>
		/// <returns></returns>
		
		public bool IsBossStageRankUp()
		{
			return type_ == TYPE_2 || type_ == TYPE_1 || (type_ == TYPE_0 && id_> 10)
			; 
		}
		
		// JPタイムゾーンの時間を返す 0-23
		public static int GetHourJP()
		{
		    return GetHourJP(AppData.GetTimeMillis());
		}
		// JPタイムゾーンの時間を返す 0-23
		public static int GetHourJP(long time)
		{
	        // A new calendar set to Asia/Tokyo is made on each call, so the result does not depend
	        // on the device's zone.
	        JCalendar cal = JCalendar.GetInstance();
	        cal.SetTimeZone(JTimeZone.GetTimeZone(JP_TIME_ZONE));
		    JDate date = new JDate();
		    date.SetTime(time);
		    cal.SetTime(date);
		    return cal.Get(JCalendar.HOUR_OF_DAY);
		}
		// JPタイムゾーンの時間を返す 0-59
		public static int GetMinuteJP()
		{
		    return GetMinuteJP(AppData.GetTimeMillis());
		}
		// JPタイムゾーンの時間を返す 0-59
		public static int GetMinuteJP(long time)
		{
	        JCalendar cal = JCalendar.GetInstance();
	        cal.SetTimeZone(JTimeZone.GetTimeZone(JP_TIME_ZONE));
		    JDate date = new JDate();
		    date.SetTime(time);
		    cal.SetTime(date);
		    return cal.Get(JCalendar.MINUTE);
		}
		// JPタイムゾーンの時間を返す 0-59
		public static int GetSecondJP()
		{
		    return GetSecondJP(AppData.GetTimeMillis());
		}
		// JPタイムゾーンの時間を返す 0-59
		public static int GetSecondJP(long time)
		{
	        JCalendar cal = JCalendar.GetInstance();
	        cal.SetTimeZone(JTimeZone.GetTimeZone(JP_TIME_ZONE));
		    JDate date = new JDate();
		    date.SetTime(time);
		    cal.SetTime(date);
		    return cal.Get(JCalendar.SECOND);
		}
		// JPタイムゾーンの時間を返す 1-sun, 2-mon, ..., 7-sat
		public static int GetDayOfWeekJP()
		{
		    return GetDayOfWeekJP(AppData.GetTimeMillis());
		}
		public static int GetDayOfWeekJP(long time)
		{
	        JCalendar cal = JCalendar.GetInstance();
	        cal.SetTimeZone(JTimeZone.GetTimeZone(JP_TIME_ZONE));
		    JDate date = new JDate();
		    date.SetTime(time);
		    cal.SetTime(date);
		    return cal.Get(JCalendar.DAY_OF_WEEK);
		}
		// 指定曜日か判定する
		public bool CheckDayOfWeek(long time)
		{
			// True when any term row has 9 in element 1 and this day value in element 2. An empty
			// script gives false.
			int day = AppData.GetDayOfWeek(time);

			for(int j = 0; j < findTermScript_.Length; j++)
			{
				int[] script = findTermScript_[j];
				if(script[1] == 9){
					if(script[2] == day){
						return true;
					}
				}
			}
			return false;
		}
		// 指定日時を返す
		public int GetTermHour(long time)
		{
			// Returns element 3 of the first term row whose element 1 is 7 and whose element 2
			// equals the Tokyo day of week (1 for Sunday to 7 for Saturday), or -1 if no row
			// matches.
			int h = -1;
			int day = GetDayOfWeekJP(time);

			for(int j = 0; j < findTermScript_.Length; j++)
			{
				int[] script = findTermScript_[j];
				if(script[1] == 7){
					if(script[2] == day){
						return script[3];
					}
				}
			}
			return h;
		}
		public string GetName()
		{
			if(type_ != TYPE_2){
				return name_;
			}

            // The second argument joins hour h and h+1 with a tab; h = 20 gives 20, a tab and 21,
            // and no matching row gives -1 and 0.
            int h = GetTermHour(AppData.GetTimeMillis());
            return StringUtil.Replace(name_, h + "\t" + (h+1));
		}
    }
}
