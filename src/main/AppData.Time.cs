/*
 * Keeps the game clock and the town economy moving, and supplies drawing, text-formatting and
 * calendar helpers for the shared AppData. RefreshServerInfo reads the clock (ClockTime plus a
 * saved offset) and compares it with the last saved login. It passes the gap in seconds to
 * AddSecond as a boot catch-up, and calls ChangeDate when the calendar day has moved. Update calls
 * UpdateGameTime every frame, which passes AddSecond the whole seconds elapsed since
 * UpdateGamePlaySec set the start time. AddSecond advances friend rest times, stamina, building
 * income and production, and town-promotion timers. The calendar getters all use the zone id that
 * GetTimeZone stores in the system save on first use, and the drawing helpers return rectangles
 * taken from a shared ring of arrays.
 */
using System;
using bririlin.unity.ui;
using bririlin.unity.util;
using BririlinPlugin = bririlin.unity.native.BririlinPlugin;
using Property = bririlin.unity.util.Property;
using game;
using form;
using data;
using bririlin.common.cfg;
using java.util;
using JArray = java.lang.JArray;
using JString = java.lang.JString;

namespace main
{
    public partial class AppData : SaveRecorder
    {
        /// <summary>
        /// Draws four one-pixel outlines, each inset from the last, then fills a vertical gradient
        /// two pixels inside the outer edge. It returns the outer x, y, w and h cut to int.
        /// </summary>
        public int[] DrawWindow05(Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int edge_color3, int edge_color4, int top_color, int bottom_color)
        {
            DrawRect(g, x, y, w - 1, h - 1, edge_color1);
            DrawRect(g, x + 1, y + 1, w - 3, h - 3, edge_color2);
            DrawRect(g, x + 1, y + 1, w - 4, h - 4, edge_color3);
            DrawRect(g, x + 2, y + 2, w - 5, h - 5, edge_color4);
            DrawGradation(g, x + 2, y + 2, w - 5, h - 5, top_color, bottom_color, 0);
            // The returned array is a slot of the _srect ring, shared with DrawTitleBar01. It is
            // overwritten after _srect.Length more calls, so a caller that keeps the rectangle
            // past that point must copy it.
            _srect[_srectIndex][0] = (int)(x);
            _srect[_srectIndex][1] = (int)(y);
            _srect[_srectIndex][2] = (int)(w);
            _srect[_srectIndex][3] = (int)(h);
            int[] ret = _srect[_srectIndex];
            _srectIndex = (_srectIndex + 1) % _srect.Length;
            return ret;
        }

        /// <summary>
        /// 2次関数用の計算式を使い計算する
        /// </summary>
        /// <returns>The function.</returns>
        /// <param name="a">A.</param>
        /// <param name="x">The x coordinate.</param>
        /// <param name="p">P.</param>
        /// <param name="q">The q coordinate.</param>
        public static float QuadraticFunction(float a, float x, float p, float q)
        {
            // Vertex form a(x-p)^2+q, with its turning point at (p, q). For example, a=-1, p=2,
            // q=4 gives 4 at x=2 and 0 at x=0.
            return a * ((x - p) * (x - p)) + q;
        }

        /// <summary>
        /// 時間文字列を取得する
        /// </summary>
        /// <returns>The time string.</returns>
        /// <param name="second">秒単位の長さ</param>
        public string GetTimeString(long second)
        {
            // Splits a duration in seconds into days, hours, minutes and seconds. Hours are taken
            // mod 24 because the days hold the rest. For example, 90061 gives d=1, h=1, m=1, s=1.
            long d = second / 86400;
            long h = (second / 3600) % 24;
            long m = (second % 3600) / 60;
            long s = (second % 60);
            if (d > 0)
            {
                // Minutes and seconds are left-padded with '0' to two digits. The values go to
                // Language.LT as one tab-joined string, in the order of the <n> slots, so 90061
                // fills 1, 1, 01 and 01. Only the largest nonzero unit picks the template, and
                // smaller zero units are still shown.
                return Language.LT("<0>日<1>時間<2>分<3>秒", d + "\t" + h + "\t" + StringUtil.FormatString(JString.ValueOf(m), 2, '0') + "\t" + StringUtil.FormatString(JString.ValueOf(s), 2, '0'));
            }
            else if (h > 0)
            {
                return Language.LT("<0>時間<1>分<2>秒", h + "\t" + StringUtil.FormatString(JString.ValueOf(m), 2, '0') + "\t" + StringUtil.FormatString(JString.ValueOf(s), 2, '0'));
            }
            else if (m > 0)
            {
                return Language.LT("<0>分<1>秒", m + "\t" + StringUtil.FormatString(JString.ValueOf(s), 2, '0'));
            }
            else
            {
                return Language.LT("", s);
            }
        }

        /// <summary>
        /// 日、時間、分を取得する
        /// </summary>
        /// <returns>The minute string.</returns>
        /// <param name="second">Second.</param>
        public string GetMinuteString(long second)
        {
            // Same split as GetTimeString, but the seconds are dropped rather than rounded, so
            // 3659 seconds yields h=1 and m=0.
            long d = second / 86400;
            long h = (second / 3600) % 24;
            long m = (second % 3600) / 60;

            if (d > 0)
            {
                return Language.LT("<0>日<1>時間<2>分", d + "\t" + h + "\t" + StringUtil.FormatString(JString.ValueOf(m), 2, '0'));
            }
            else if (h > 0)
            {
                return Language.LT("<0>時間<1>分", h + "\t" + StringUtil.FormatString(JString.ValueOf(m), 2, '0'));
            }
            else
            {
                return Language.LT("", m);
            }
        }

        /// <summary>
        /// 時間文字列2
        /// </summary>
        /// <returns>The time string2.</returns>
        /// <param name="second">Second.</param>
        public string GetTimeString2(long second)
        {
            // Whole days are dropped because h is taken mod 24, so 90061 and 3661 both format as
            // 01:01:01. All three fields are padded to two digits.
            long h = (second / 3600) % 24;
            long m = (second % 3600) / 60;
            long s = (second % 60);
            return Language.LT("<0>:<1>:<2>", StringUtil.FormatString(JString.ValueOf(h), 2, '0') + "\t" + StringUtil.FormatString(JString.ValueOf(m), 2, '0') + "\t" + StringUtil.FormatString(JString.ValueOf(s), 2, '0'));
        }

        /// <summary>
        /// アナリティクスを送る
        /// </summary>
        /// <param name="directory">Directory.</param>
        /// <param name="name">Name.</param>
        public static void SendAnalytics(String directory, String name)
        {
            // Any exception from building the path or from the tracker is caught and ignored, so a
            // failed page view never reaches the caller.
            try
            {
                // The path is language, then directory, then name. For example, English with
                // "menu" and "open" gives "en/menu/open", and "debug/en/menu/open" when
                // Config.DEBUG is set.
                String a = (Language.English() ? "en" : "ja") + "/" + directory + "/" + name;
                if (Config.DEBUG) a = "debug/" + a;
                analytics.AnalyticsTracker.TrackPageView(true, a);
            }
            catch (Exception)
            {

            }

        }

        public void ChangeResolution()
        {
        }

        /// <summary>
        /// レポートを加算する.
        /// 
        /// タイプ横軸は.
        /// 
        /// 0	日付.
        /// 1	週.
        /// 2	月.
        /// 
        /// インデックス縦軸は以下のとおり.
        /// 
        /// 0	外遊.
        /// 1	道路.
        /// 2	住宅地.
        /// 3	住宅ミッション.
        /// 4	施設.
        /// 5	施設ミッション.
        /// 6	借地.
        /// 7	借地ミッション.
        /// 8	お気に入り訪問.
        /// 9	探検.
        /// 10	番長.
        /// 11	プロポーズ成功.
        /// 12	プロポーズ失敗.
        /// 13	マス埋め達成.
        /// 14	マス埋め失敗.
        /// 15	タイトルに戻る.
        /// 16	町の案内起動.
        /// 
        /// <param name="type">タイプ</param>
        /// <param name="index">インデックス</param>
        /// <param name="add">Add.</param>
        public void AddReport(int type, int index, long add)
        {
            // Adds the amount to the same [type][index] cell in each of the three period tables of
            // recordReports_. NewRecordReports builds the second dimension with two rows and the
            // third with 17 entries, so type must be 0 or 1 and index 0 to 16.
            for (int i = 0; i < recordReports_.Length; i++)
            {
                recordReports_[i][type][index] += add;
            }
        }

        /// <summary>
        /// 建物の全体のパラメータ値を取得します
        /// </summary>
        /// <returns>The total building parameter.</returns>
        /// <param name="p">Index</param>
        public int GetTotalBuildingParam(int p)
        {
            // Each p from 0 to 3 has its own cache field, where int.MinValue means not computed
            // yet; ResetCacheNum is named as what clears these caches. Any other p is computed on
            // every call.
            if (p == 0 && _tmp_chipmodel_param0 != int.MinValue)
            {
                return _tmp_chipmodel_param0;
            }
            if (p == 1 && _tmp_chipmodel_param1 != int.MinValue)
            {
                return _tmp_chipmodel_param1;
            }
            if (p == 2 && _tmp_chipmodel_param2 != int.MinValue)
            {
                return _tmp_chipmodel_param2;
            }
            if (p == 3 && _tmp_chipmodel_param3 != int.MinValue)
            {
                return _tmp_chipmodel_param3;
            }
            // Sums parameter p over the buildings of the current town map. It skips buildings
            // under construction, buildings for which Check(524288) is false, buildings with
            // michiganai_ set, and buildings whose anchor cell fails CheckLot.
            int total = 0;
            Map map = scene_.GetCurrentTownMap();
            for (int i = 0; i < map.buildings_.Size(); i++)
            {
                Building building = map.buildings_.ElementAt(i);
                if (building.IsConstructing())
                {
                    continue;
                }
                if (!building.Check(524288))
                {
                    continue;
                }
                if (building.michiganai_)
                {
                    continue;
                }
                if (!map.CheckLot(building.xi_, building.yi_))
                {
                    continue;
                }
                total += building.GetParam(p);
            }
            if (p == 0 && _tmp_chipmodel_param0 != int.MinValue)
            {
                _tmp_chipmodel_param0 = total;
            }
            if (p == 1 && _tmp_chipmodel_param1 != int.MinValue)
            {
                _tmp_chipmodel_param1 = total;
            }
            if (p == 2 && _tmp_chipmodel_param2 != int.MinValue)
            {
                _tmp_chipmodel_param2 = total;
            }
            if (p == 3 && _tmp_chipmodel_param3 != int.MinValue)
            {
                _tmp_chipmodel_param3 = total;
            }
            return total;
        }

        /// <summary>
        /// 周辺の建物のパラメータ値を取得します
        /// </summary>
        /// <returns>The around building parameter.</returns>
        /// <param name="p">Index</param>
        /// <param name="map">Map</param>
        /// <param name="xi">The x coordinate</param>
        /// <param name="yi">The y coordinate</param>
        /// <param name="range">Range</param>
        public int GetAroundBuildingParam(int p, Map map, int xi, int yi, int range)
        {
            // _around_building_check is a scratch list shared with GetAroundBuildingNum and
            // cleared at the start of each call, so neither method may run inside the other.
            _around_building_check.RemoveAllElements();
            int total = 0;
            // The rectangle is read as inclusive bounds: x runs from rect[0] to rect[2] and y from
            // rect[1] to rect[3].
            int[] rect = GetAroundRect(map, xi, yi, range);
            for (int y = rect[1]; y <= rect[3]; y++)
            {
                for (int x = rect[0]; x <= rect[2]; x++)
                {
                    int tx = x;
                    int ty = y;
                    if (!map.CheckLot(tx, ty))
                    {
                        continue;
                    }
                    MapChip mapChip = map.mapchips_[ty][tx];
                    Building building = mapChip.GetBuilding(true);
                    if (building == null)
                    {
                        continue;
                    }
                    if (building.IsConstructing())
                    {
                        continue;
                    }
                    if (!building.Check(524288))
                    {
                        continue;
                    }
                    if (building.michiganai_)
                    {
                        continue;
                    }
                    // A building that covers several chips in the area is found once per chip; the
                    // check list makes it count only once.
                    if (_around_building_check.Contains(building))
                    {
                        continue;
                    }
                    total += building.GetParam(p);
                    _around_building_check.AddElement(building);
                }
            }
            return total;
        }

        /// <summary>
        /// 周辺の建物モデルの種類数を取得します
        /// </summary>
        /// <returns>The around building syurui number.</returns>
        /// <param name="map">Map</param>
        /// <param name="xi">The x coordinate</param>
        /// <param name="yi">The y coordinate</param>
        /// <param name="range">Range.</param>
        public int GetAroundBuildingSyuruiNum(Map map, int xi, int yi, int range)
        {
            // Counts the distinct building models in the area, with the same filters as
            // GetAroundBuildingNum. Two buildings of one model count as 1.
            _building_syurui_list.RemoveAllElements();
            int[] rect = GetAroundRect(map, xi, yi, range);
            for (int y = rect[1]; y <= rect[3]; y++)
            {
                for (int x = rect[0]; x <= rect[2]; x++)
                {
                    int tx = x;
                    int ty = y;
                    if (!map.CheckLot(tx, ty))
                    {
                        continue;
                    }
                    MapChip mapChip = map.mapchips_[ty][tx];
                    Building building = mapChip.GetBuilding(true);
                    if (building == null)
                    {
                        continue;
                    }
                    if (building.IsConstructing())
                    {
                        continue;
                    }
                    if (!building.Check(524288))
                    {
                        continue;
                    }
                    // Unlike GetAroundBuildingParam, this method skips buildings whose model type_
                    // is 16 and does not test michiganai_.
                    if (building.GetModel().type_ == 16)
                    {
                        continue;
                    }
                    if (_building_syurui_list.Contains(building.GetModel()))
                    {
                        continue;
                    }
                    _building_syurui_list.AddElement(building.GetModel());
                }
            }
            return _building_syurui_list.Size();
        }

        /// <summary>
        /// 周辺の建物の数を取得します
        /// </summary>
        /// <returns>The around building number.</returns>
        /// <param name="map">Map</param>
        /// <param name="xi">The x coordinate</param>
        /// <param name="yi">The y coordinate</param>
        /// <param name="range">Range.</param>
        public int GetAroundBuildingNum(Map map, int xi, int yi, int range)
        {
            // Counts distinct buildings rather than chips. For example, a building covering four
            // chips inside the range adds 1.
            _around_building_check.RemoveAllElements();
            int total = 0;
            int[] rect = GetAroundRect(map, xi, yi, range);
            for (int y = rect[1]; y <= rect[3]; y++)
            {
                for (int x = rect[0]; x <= rect[2]; x++)
                {
                    int tx = x;
                    int ty = y;
                    if (!map.CheckLot(tx, ty))
                    {
                        continue;
                    }
                    MapChip mapChip = map.mapchips_[ty][tx];
                    Building building = mapChip.GetBuilding(true);
                    if (building == null)
                    {
                        continue;
                    }
                    if (building.IsConstructing())
                    {
                        continue;
                    }
                    if (!building.Check(524288))
                    {
                        continue;
                    }
                    if (building.GetModel().type_ == 16)
                    {
                        continue;
                    }
                    if (_around_building_check.Contains(building))
                    {
                        continue;
                    }
                    total++;
                    _around_building_check.AddElement(building);
                }
            }
            return total;
        }

        /// <summary>
        /// 指定週間の時間を得ます(4週間で１ヶ月)
        /// </summary>
        /// <returns>The month frame.</returns>
        /// <param name="month">Month.</param>
        public static int GetMonthFrame(int month)
        {
            // Four week frames per month, so month 2 gives 4 × 360 × 2 = 2880.
            return GetWeekFrame(4) * month;
        }

        /// <summary>
        /// 指定週間の時間を得ます(1週間90日)
        /// </summary>
        /// <returns>The week frame.</returns>
        /// <param name="week">Week</param>
        public static int GetWeekFrame(int week)
        {
            return 360 * week;
        }


        /// <summary>
        /// 新着フラグを更新
        /// </summary>
        public void UpdateChipModelNew()
        {
            // First pass: clears new_ on every model in state 1, so the second pass alone decides
            // which of them are marked new.
            for (int i = 0; i < chipModels_.Length; i++)
            {
                if (chipModels_[i] == null)
                {
                    continue;
                }
                if (chipModels_[i].state_ != 1)
                {
                    continue;
                }
                chipModels_[i].new_ = false;
            }
            Map map = scene_.GetCurrentTownMap();
            for (int i = 0; i < chipModels_.Length; i++)
            {
                if (chipModels_[i] == null || chipModels_[i].state_ != 1)
                {
                    continue;
                }
                if (!chipModels_[i].Check(131072))
                {
                    continue;
                }
                ChipModel chipModel = chipModels_[i];
                // A model with a refId_ is handled through the model it refers to, so the flags
                // below are set on that referenced model.
                if (chipModel.refId_ != -1)
                {
                    chipModel = chipModels_[chipModel.refId_];
                }
                if (chipModel.id_ == 2)
                {
                    continue;
                }
                // For models with Check(64), the new flag follows the stock count: set when
                // haveChipModels_ holds one or more of that id, cleared at 0. haveChipModels_ must
                // be long enough for the id. A later step below can still set the flag.
                if (chipModel.Check(64) && haveChipModels_[chipModel.id_] == 0)
                {
                    chipModel.new_ = false;
                }
                if (chipModel.Check(64) && haveChipModels_[chipModel.id_] > 0)
                {
                    chipModel.new_ = true;
                }
                if (chipModel.type_ == 16)
                {
                    continue;
                }
                // Any model of type other than 16 is also marked new when no building on the
                // current town map has this model id or refers to it through refId_.
                bool exsist = false;
                for (int j = 0; j < map.buildings_.Size(); j++)
                {
                    Building building = map.buildings_.ElementAt(j);
                    if (building.GetModelId() == chipModel.id_ || building.GetModel().refId_ == chipModel.id_)
                    {
                        exsist = true;
                        break;
                    }
                }
                if (exsist == false)
                {
                    chipModel.new_ = true;
                }
            }
        }


        /// <summary>
        /// 住民のパラメータの合計値を取得する
        /// </summary>
        /// <returns>合計値.</returns>
        /// <param name="p">パラメータのインデックス</param>
        public int GetTotalResidentParam(int p)
        {
            // Sums over residents_, which the game form rebuilds each step. It counts only humans
            // of type_ 0 for which BitUtil.Check(flag_, 32) is false, and passes true as the
            // second argument of GetParam.
            int total = 0;
            for (int j = 0; j < residents_.Size(); j++)
            {
                Human human = residents_.ElementAt(j);
                if (human.type_ != 0)
                {
                    continue;
                }
                if (BitUtil.Check(human.flag_, 32))
                {
                    continue;
                }
                total += human.GetParam(p, true);
            }
            return total;
        }

		/// <summary>
		/// タイトルバー描画
		/// </summary>
		/// <returns>The title bar01.</returns>
		/// <param name="g">Gスクリーン</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="title">Title.</param>
		public int[] DrawTitleBar01(Graphics g, int x, int y, string title)
        {
            int img_no = 0;
            // Draws sprite 22 of the interface set as the bar, with image 0 at (x, y), then draws
            // the title in black 6 pixels lower when one is given.
            resInterface_.seb[22].DrawFrame(g, x, y, resInterface_.img, img_no, -1);
            g.SetColor(COLOR_BLACK);
            if (title != null)
            {
                g.DrawString(title, x, y + 6, 2);
            }
            // The returned rectangle is sprite data of the bar: offset from elements 6 and 7 added
            // to (x, y), and width and height from elements 4 and 5.
            int[] center = resInterface_.seb[22].GetSprite(0, 1);
            _srect[_srectIndex][0] = x + center[6];
            _srect[_srectIndex][1] = y + center[7];
            _srect[_srectIndex][2] = center[4];
            _srect[_srectIndex][3] = center[5];
            // Same ring slot reuse as DrawWindow05: the array is rewritten after _srect.Length
            // more calls.
            int[] ret = _srect[_srectIndex];
            _srectIndex = (_srectIndex + 1) % _srect.Length;
            return ret;
        }

        /// <summary>
        /// 描画・演算性能が劣るデバイスかどうか
        /// </summary>
        /// <returns><c>true</c>, if weak draw device was ised, <c>false</c> otherwise.</returns>
        public static bool IsWeakDrawDevice()
        {
            AppData a = GetInstance();
            // The native plugin's answer comes first. When it says no, a loaded save with ints[10]
            // equal to 0 also counts as weak; before any save is loaded, only the plugin decides.
            if (BririlinPlugin.IsWeakDrawDevice())
            {
                return true;
            }
            if (a.save_ != null)
            {
                if (a.save_.ints[10] == 0)
                {
                    return true;
                }
            }
            return false;
        }

		/// <summary>
		/// サーバー日時の取得
		/// 
		/// 通信処理.
		/// </summary>
		/// <returns><c>true</c>, if server info was refreshed, <c>false</c> otherwise.</returns>
		public bool RefreshServerInfo()
		{
			long time = -1;
			try
			{
				// Any failure to read the clock is logged in debug builds and turned into -1, and
				// the method then returns false without touching the saves.
				time = GetTimeMillis();
			}
			catch (Exception ex)
			{
				if (Config.DEBUG)
				{
					Log.Info(ex);
				}
				time = -1;
			}
			if (time == -1)
			{
				return false;
			}
			// 初回起動
			if (save_.lngs[3] == 0)
			{
				// First boot: save_.lngs[3] at 0 means no login time was ever stored. The current
				// time becomes the last login, and both system counters start at 1.
				Log.Info("@@ 秒数 a01 ");
				save_.lngs[3] = time;
				sysSave_.ints[22] = 1;
				sysSave_.ints[23] = 1;
				JCalendar calendar = JCalendar.GetInstance();
				calendar.SetTimeZone(GetTimeZone());

				if (Config.PRINT)
				{
					int year = GetYear(time);
					int month = GetMonth(time);
					int day = GetDate(time);
					int hour = GetHour(time);
					Log.Info("@@ 初回起動" + year + "/" + month + "/" + day + " " + hour);
				}
				// The first boot counts as the day's first login, so loginToday_ is set here too.
				loginToday_ = true;
			}
			else
			{
				JDate tm1 = new JDate();
				tm1.SetTime(time);
				int year1 = GetYear(time);
				int month1 = GetMonth(time);
				int day1 = GetDate(time);
				int hour1 = GetHour(time);
				Log.Info("@@ サーバー " + year1 + "/" + month1 + "/" + day1 + " " + hour1 + " " + GetMinute(time) + " " + GetSecond(time));
				JDate tm2 = new JDate();
				// The elapsed time is measured from the later of lngs[3] and lngs[4], so seconds
				// before a later stored time are not counted twice.
				long apptimeMillis = save_.lngs[3];
				if (save_.lngs[4] > apptimeMillis)
				{
					apptimeMillis = save_.lngs[4];
				}
				long apptimeMillis_bak = apptimeMillis;
				tm2.SetTime(apptimeMillis);
				int year2 = GetYear(apptimeMillis);
				int month2 = GetMonth(apptimeMillis);
				int day2 = GetDate(apptimeMillis);
				int hour2 = GetHour(apptimeMillis);
				// Milliseconds become whole seconds, cut down. For example, a gap of 7,200,500 ms
				// gives 7200 seconds, which AddSecond applies in one call with boot set.
				long secondDiff = (time - apptimeMillis) / 1000;
				Log.Info("@@ 秒数差" + secondDiff + " " + time + " " + apptimeMillis);
				AddSecond(secondDiff, true);
				// The day difference uses lngs[3] itself, not the later time picked above, so the
				// calendar day of the last login is what counts.
				apptimeMillis = save_.lngs[3];
				year2 = GetYear(apptimeMillis);
				month2 = GetMonth(apptimeMillis);
				day2 = GetDate(apptimeMillis);
				hour2 = GetHour(apptimeMillis);
				Log.Info("@@ 前回ログイン " + year2 + "/" + month2 + "/" + day2 + " " + hour2 + " " + GetMinute(apptimeMillis) + " " + GetSecond(apptimeMillis));
				JCalendar cal1 = JCalendar.GetInstance();
				cal1.SetTimeZone(GetTimeZone());
				// Both dates are set on one calendar that keeps the same time of day, so their
				// difference divides into whole days. For example, a last login on the 10th and
				// now the 12th gives 2.
				cal1.Set(year1, month1 - 1, day1);
				long time1 = cal1.GetTimeInMillis();
				cal1.Set(year2, month2 - 1, day2);
				long time2 = cal1.GetTimeInMillis();
				long timeDiff = (time1 - time2) / (1000 * 60 * 60 * 24);
				Log.Info("@@ 日数差" + timeDiff);
				// The current time becomes the last login only after the catch-up above has used
				// the old value.
				save_.lngs[3] = time;
				if (timeDiff > 0)
				{
					// ChangeDate runs once for any positive gap, whatever its size, and gets the
					// gap to update the consecutive-day counter.
					ChangeDate(timeDiff, time);
				}
				Log.Info("@@@@@ 通算ログイン日数" + sysSave_.ints[22]);
			}
			// Saves after both the first-boot and the returning-login paths. Only a failed clock
			// read returns before this point.
			OnSaveGame(true);
			return true;
		}

        /// <summary>
        /// 日付が変わった時の処理
        /// </summary>
        /// <param name="dayDiff">日数差</param>
        /// <param name="time">Time.</param>
        public void ChangeDate(long dayDiff, long time)
        {
            // Clears the cached week number so that it is worked out again for the new date.
            _week_of_year = int.MinValue;
            if (Config.DEBUG)
            {
                Log.Info("@@ changeDate " + dayDiff);
            }
            // sysSave_.ints[22] rises on every date change. ints[23] rises only when exactly one
            // day has passed and otherwise restarts at 1, so a gap of 2 days resets it.
            sysSave_.ints[22]++;
            if (dayDiff == 1)
            {
                sysSave_.ints[23] = sysSave_.ints[23] + 1;
            }
            else
            {
                sysSave_.ints[23] = 1;
            }
            loginToday_ = true;
            save_.ints[32] = 1;
            save_.ints[33] = 0;
            save_.ints[34] = 0;
            if (friendHistory_ != null)
            {
                // Walks the list backwards so that RemoveElementAt does not shift entries that
                // have not been checked yet. Only histories of type_ 0 are removed.
                for (int i = friendHistory_.Size() - 1; i >= 0; i--)
                {
                    FriendHistory history = friendHistory_.ElementAt(i);
                    if (history.type_ == 0)
                    {
                        friendHistory_.RemoveElementAt(i);
                        Log.Info("###### 履歴消した");
                    }
                }
            }
            save_.ints[72] = 0;
            for (int i = 0; i < chipModels_.Length; i++)
            {
                if (chipModels_[i] == null)
                {
                    continue;
                }
                // Every chip model's kounyuuNum_ returns to 0 on a new date.
                chipModels_[i].kounyuuNum_ = 0;
            }
            // Saves once the date-change resets are done.
            SaveGame();
        }

        /// <summary>
        /// ゲーム開始からの経過秒数を取得する
        /// </summary>
        /// <returns>経過秒数</returns>
        public long GetGamePlaySec()
        {
            // Returns -1 until UpdateGamePlaySec has set the start time.
            if (gameStartMillSecond_ == -1)
            {
                return -1;
            }
            // Whole seconds of clock time, including the saved offset, since the start.
            // UpdateGameTime relies on the difference between two of these values.
            return (GetTimeMillis() - gameStartMillSecond_) / 1000;
        }

        /// <summary>
        /// ゲーム開始時刻を設定する
        /// </summary>
        public void UpdateGamePlaySec()
        {
            if (gameStartMillSecond_ == -1)
            {
                // Sets the start only once. Later calls leave it unchanged, so elapsed time keeps
                // counting from the first call.
                gameStartMillSecond_ = GetTimeMillis();
                if (gameStartMillSecond_ == -1)
                {
                    // If the clock returns -1, the local calendar time is used as the start.
                    gameStartMillSecond_ = JCalendar.GetInstance().GetTime().GetTime();
                }
                // old and current begin at the same value, so the first UpdateGameTime adds only
                // the seconds that pass after this call.
                oldSecond_ = GetGamePlaySec();
                currentSecond_ = oldSecond_;
            }
        }

        public void Update(int frameCount)
        {
            // Time advances before the term-script check, which runs only once a save is loaded.
            UpdateGameTime(frameCount);
            if (save_ != null)
            {
                ResetCheckTermScript();
            }
        }

        /// <summary>
        /// 経過時間を進める
        /// </summary>
        /// <param name="frameCount">Frame count.</param>
        public void UpdateGameTime(int frameCount)
        {
            if (save_ == null)
            {
                return;
            }
            if (gameStartMillSecond_ == -1)
            {
                return;
            }
            // Both values are whole-second counts from the same start, so consecutive differences
            // add up to the full elapsed time with no fractions lost between frames.
            oldSecond_ = currentSecond_;
            currentSecond_ = GetGamePlaySec();
            long add = currentSecond_ - oldSecond_;
            // With DEBUG_FAST set and either key state held, real elapsed seconds are discarded.
            // The clock instead advances one second on frames where frameCount is 0, and the start
            // is moved back 1000 ms so the play-second count keeps pace.
            if (Config.DEBUG_FAST && (canvas_.CheckKeyState(16) || canvas_.CheckKeyState(32)))
            {
                add = 0;
                if (frameCount == 0)
                {
                    add = 1;
                    gameStartMillSecond_ -= 1000;
                }
            }
            // The seconds go to AddSecond with boot false, which affects the storehouse notice and
            // the counter in save_.lngs[7].
            AddSecond(add, false);
        }

        /// <summary>
        /// 経過秒数を加算し、スタミナ回復・施設の収入・町おこしの時間を進める
        /// </summary>
        /// <param name="add">加算する秒数</param>
        /// <param name="boot">起動時かどうか</param>
        public void AddSecond(long add, bool boot)
        {
            if (add > 0)
            {
                // Friend rest times count down backwards through the list so entries can be
                // removed in place. An entry is removed once its seconds go below 0; exactly 0
                // still waits one more step.
                for (int i = friendRecastTime_.Size() - 1; i >= 0; i--)
                {
                    FriendRecastTime recast = friendRecastTime_.ElementAt(i);
                    recast.AddSecond(add);
                    if (recast.second_ <= -1)
                    {
                        friendRecastTime_.RemoveElementAt(i);
                    }
                }
                for (int i = 0; i < humans_.Size(); i++)
                {
                    Human human = humans_.ElementAt(i);
                    // Stops at the first human that is not one of the player's characters, so
                    // stamina recovery relies on those characters being at the front of humans_.
                    if (!human.IsMyChara())
                    {
                        break;
                    }
                    if (GetStamina(human) >= GetStaminaMax())
                    {
                        continue;
                    }
                    long rest = add;
                    // Whole points first: one per GetStaminaRecoverySecond seconds, capped at the
                    // maximum. For example, add = 5000 gives 1 point.
                    long recover = rest / GetStaminaRecoverySecond();
                    if (recover > GetStaminaMax())
                    {
                        recover = GetStaminaMax();
                    }
                    if (recover > 0)
                    {
                        AddStamina(human, (int)recover);
                    }
                    if (GetStamina(human) < GetStaminaMax())
                    {
                        rest -= recover * GetStaminaRecoverySecond();
                        // staminaSecond_ counts down to the next point. Continuing the example:
                        // stamina 2 and staminaSecond_ 1000 become 3 after the whole points, rest
                        // is 1400, and 1400 > 1000 gives a fourth point with staminaSecond_ = 3600
                        // - 400 = 3200. A remainder of 800 would instead leave 200.
                        int remain = (int)(rest % GetStaminaRecoverySecond());
                        if (remain > (int)human.staminaSecond_ % GetStaminaRecoverySecond())
                        {
                            AddStamina(human, 1);
                            human.staminaSecond_ = ClampMin(GetStaminaRecoverySecond() - (remain - (int)human.staminaSecond_ % GetStaminaRecoverySecond()), 0);
                        }
                        else
                        {
                            human.staminaSecond_ = ClampMin((int)human.staminaSecond_ - remain, 0);
                        }
                    }
                    // Once stamina is full, no countdown is kept.
                    if (GetStamina(human) >= GetStaminaMax())
                    {
                        human.staminaSecond_ = 0;
                    }
                }
            }
            // Income and production run only for positive time and once event 34 has run.
            if (add > 0 && CheckAlreadyEvent(34))
            {
                // visitRate is a percentage bonus on visits: the town value 3, plus 50 while
                // promotion 2 is active.
                int visitRate = scene_.GetMachiTokutyouValue(3);
                if (scene_.IsEnableMachiOkoshi(2))
                {
                    visitRate += 50;
                }
                long money = 0;
                int count17 = 0;
                int count18 = 0;
                int count19 = 0;
                for (int i = 0; i < scene_.maps_.Size(); i++)
                {
                    Map map = scene_.maps_.ElementAt(i);
                    // Only maps whose data passes Check(4) and that are enabled take part, and
                    // only their buildings that stand on a lot and are finished.
                    if (!map.data_.Check(4))
                    {
                        continue;
                    }
                    if (!map.enable_)
                    {
                        continue;
                    }
                    for (int j = 0; j < map.buildings_.Size(); j++)
                    {
                        Building building = map.buildings_.ElementAt(j);
                        if (!map.CheckLot(building.xi_, building.yi_))
                        {
                            continue;
                        }
                        if (building.IsConstructing())
                        {
                            continue;
                        }
                        ChipModel model = building.GetModel();
                        building.second_ += add;
                        // Pays income for each hour boundary crossed by the building's timer. For
                        // example, second_ at 3000 plus add 1000 gives 4000, which crosses one
                        // boundary and pays once. A boot catch-up of 7200 from 0 pays twice.
                        if (building.second_ / 3600 != (building.second_ - add) / 3600)
                        {
                            int income = building.GetParam(0);
                            // Promotion 1 raises income by half, rounded down; promotion 0 then
                            // halves it with a floor of 1. With both active, 10 becomes 15 and
                            // then 7.
                            if (scene_.IsEnableMachiOkoshi(1))
                            {
                                income += income / 2;
                            }
                            if (scene_.IsEnableMachiOkoshi(0))
                            {
                                income /= 2;
                                if (income < 1)
                                {
                                    income = 1;
                                }
                            }
                            int hours = (int)(building.second_ / 3600 - (building.second_ - add) / 3600);
                            income *= hours;
                            money += income;
                        }
                        // Only the part of the hour not yet paid is kept, so the next call counts
                        // boundaries from there.
                        building.second_ = building.second_ % 3600;
                        if (model.item_ != -1)
                        {
                            // Ten visits per second, plus visitRate percent with at least 1
                            // whenever the rate is positive. For example, add 60 at rate 50 gives
                            // 600 + 300 = 900.
                            int visit = 10 * (int)add;
                            int bonus = 0;
                            if (visitRate > 0)
                            {
                                bonus = visit * visitRate / 100;
                                if (bonus < 1)
                                {
                                    bonus = 1;
                                }
                            }
                            visit += bonus;
                            building.visitNum_ += visit;
                            if (model.item_ != -1 && building.visitNum_ >= model.itemCount_)
                            {
                                // Each full itemCount_ of visits produces one batch of
                                // GetItemSeisanKosuu items, and the leftover visits carry over.
                                // Only item ids 17, 18 and 19 are collected.
                                int produced = building.visitNum_ / model.itemCount_;
                                building.visitNum_ %= model.itemCount_;
                                if (model.item_ == 17)
                                {
                                    count17 += produced * model.GetItemSeisanKosuu();
                                }
                                if (model.item_ == 18)
                                {
                                    count18 += produced * model.GetItemSeisanKosuu();
                                }
                                if (model.item_ == 19)
                                {
                                    count19 += produced * model.GetItemSeisanKosuu();
                                }
                            }
                        }
                    }
                }
                // All income from every map is added to the storehouse in one AddMoney call.
                if (money > 0)
                {
                    oshiraseSouko_ = true;
                    ZissekiRankData.AddMoney((int)money, false);
                }
                // Hands items out one of each kind per pass, checking before each add whether the
                // storehouse is full, and stops the moment it is. Counts left at that point are
                // not carried anywhere.
                while (count17 > 0 || count18 > 0 || count19 > 0)
                {
                    oshiraseSouko_ = true;
                    if (ZissekiRankData.IsSoukoItemMantan())
                    {
                        break;
                    }
                    if (count17 > 0)
                    {
                        ZissekiRankData.AddItem(itemData_[17], false);
                        count17--;
                    }
                    if (ZissekiRankData.IsSoukoItemMantan())
                    {
                        break;
                    }
                    if (count18 > 0)
                    {
                        ZissekiRankData.AddItem(itemData_[18], false);
                        count18--;
                    }
                    if (ZissekiRankData.IsSoukoItemMantan())
                    {
                        break;
                    }
                    if (count19 > 0)
                    {
                        ZissekiRankData.AddItem(itemData_[19], false);
                        count19--;
                    }
                }
                // The notice is dropped when both money and item count are under a quarter of
                // their limits. It is also dropped on every call where boot is false, so it can
                // only survive a boot catch-up.
                if (ZissekiRankData.GetSoukoMoney() < ZissekiRankData.GetSoukoMoneyLimit() / 4 && ZissekiRankData.GetSoukoItemCount() < ZissekiRankData.GetSoukoItemLimit() / 4)
                {
                    oshiraseSouko_ = false;
                }
                if (!boot)
                {
                    oshiraseSouko_ = false;
                }
            }
            if (add > 0)
            {
                // save_.lngs[7] counts only small steps of under 5 seconds from non-boot calls.
                // Catch-up gaps and larger jumps are left out.
                if (!boot && add < 5)
                {
                    save_.lngs[7] = save_.lngs[7] + add;
                }
                // Town-promotion timers run only while the game, lobby or battle form is on top. A
                // promotion ends at 0, but the end message is posted only in the game or lobby
                // form.
                if (IsTopForm(frmGame_) || IsTopForm(frmLobby_) || IsTopForm(frmBattle_))
                {
                    for (int i = machiokoshi_.Size() - 1; i >= 0; i--)
                    {
                        MachiOkoshi okoshi = machiokoshi_.ElementAt(i);
                        okoshi.second_ = ClampMin(okoshi.second_ - add, 0L);
                        if (okoshi.second_ <= 0)
                        {
                            machiokoshi_.RemoveElementAt(i);
                            if (IsTopForm(frmGame_) || IsTopForm(frmLobby_))
                            {
                                scene_.AddTextHistory(GetMyHuman().map_, Language.LT("町おこしが終了しました。", ""), null, -1, 0, -1, false, 0);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// スタミナが1回復するまでの秒数
        /// </summary>
        public int GetStaminaRecoverySecond()
        {
            return 3600;
        }

        public int GetStamina(Human human)
        {
            // With stamina switched off, every human reads as full, which also makes the recovery
            // loop in AddSecond skip them all.
            if (IsStaminaOff())
            {
                return GetStaminaMax();
            }
            return human.stamina_;
        }

        public int SetStamina(Human human, int value)
        {
            // Only the upper bound is enforced here, and the countdown is reset when this lands
            // exactly on the maximum.
            human.stamina_ = ClampMax(value, GetStaminaMax());
            if (human.stamina_ == GetStaminaMax())
            {
                human.staminaSecond_ = 0;
            }
            return human.stamina_;
        }

        public int AddStamina(Human human, int add)
        {
            // Clamped to 0 to 5. Reaching the maximum clears the countdown.
            human.stamina_ = Clamp((int)human.stamina_ + add, 0, GetStaminaMax());
            if (human.stamina_ == GetStaminaMax())
            {
                human.staminaSecond_ = 0;
            }
            return human.stamina_;
        }

        public int SubStamina(Human human, int sub)
        {
            if (IsStaminaOff())
            {
                return GetStamina(human);
            }
            human.stamina_ = Clamp(GetStamina(human) - sub, 0, GetStaminaMax());
            // Each point spent adds a full recovery period to the countdown, minus 1 second,
            // capped at 5 × 3600 - 1. For example, stamina 5 with staminaSecond_ 0 and sub 1
            // leaves stamina 4 and staminaSecond_ 3599.
            human.staminaSecond_ = Clamp((int)human.staminaSecond_ + sub * GetStaminaRecoverySecond() - 1, 0, GetStaminaMax() * GetStaminaRecoverySecond() - 1);
            return human.stamina_;
        }

        public int GetStaminaMax()
        {
            return 5;
        }

        /// <summary>
        /// ミリ秒を ミリ秒・秒・分・時・日 に分解する
        /// </summary>
        /// <returns>The time elements.</returns>
        /// <param name="time">Time.</param>
        public static int[] GetTimeElements(long time)
        {
            if (time < 0)
            {
                time = 0;
            }
            // Every call returns the same static array, so a second call overwrites the values of
            // the first.
            int[] result = getTimeElements_result;
            // A negative time is treated as 0. For example, 90061001 ms splits into 1 ms, 1 s, 1
            // min, 1 h and 1 day in elements 0 to 4.
            result[0] = (int)(time % 1000);
            time /= 1000;
            result[1] = (int)(time % 60);
            time /= 60;
            result[2] = (int)(time % 60);
            time /= 60;
            result[3] = (int)(time % 24);
            time /= 24;
            result[4] = (int)time;
            return result;
        }

        public static long GetTimeMillis()
        {
            return GetTimeMillis(true);
        }

        public static long GetTimeMillis(bool offset)
        {
            AppData app = GetInstance();
            long time = ClockTime.GetTime();
            // The saved offset in save_.lngs[1] is added only once a save is loaded and offset is
            // requested; otherwise the raw ClockTime value is returned.
            if (app.save_ != null && offset)
            {
                time += app.save_.lngs[1];
            }
            return time;
        }

        public static int GetYear()
        {
            return GetYear(GetTimeMillis());
        }

        public static int GetYear(long time)
        {
            // Every getter below builds a new calendar in the zone from GetTimeZone and reads one
            // java.util.Calendar field; field 1 is the year.
            JCalendar calendar = JCalendar.GetInstance();
            calendar.SetTimeZone(GetTimeZone());
            JDate date = new JDate();
            date.SetTime(time);
            calendar.SetTime(date);
            return calendar.Get(1);
        }

        public static int GetMonth()
        {
            return GetMonth(GetTimeMillis());
        }

        public static int GetMonth(long time)
        {
            JCalendar calendar = JCalendar.GetInstance();
            calendar.SetTimeZone(GetTimeZone());
            JDate date = new JDate();
            date.SetTime(time);
            calendar.SetTime(date);
            // The calendar's month field counts from 0, so 1 is added to give 1 to 12.
            return calendar.Get(2) + 1;
        }

        public static int GetWeekOfYear()
        {
            return GetWeekOfYear(GetTimeMillis());
        }

        public static int GetWeekOfYear(long time)
        {
            JCalendar calendar = JCalendar.GetInstance();
            calendar.SetTimeZone(GetTimeZone());
            JDate date = new JDate();
            date.SetTime(time);
            calendar.SetTime(date);
            // Field 6 is the day of the year of the given time.
            int dayOfYear = calendar.Get(6);
            date = new JDate();
            calendar.SetTime(date);
            calendar.Set(1, GetYear());
            calendar.Set(2, 0);
            calendar.Set(5, 1);
            // Reads the weekday of 1 January of GetYear(), numbered 1 for Sunday to 7 for
            // Saturday. It becomes an offset: Sunday 1 gives 2 and then 5, Monday gives 4, Friday
            // and Saturday give 0.
            int week = calendar.Get(7);
            week = (week + 1) % 7;
            week = (7 - week) % 7;
            // With a Sunday 1 January, the offset is 5, so day 4 gives (4+2)/7+1 = 1 and day 5
            // gives 2.
            return (dayOfYear + 7 - week) / 7 + 1;
        }

        public static int GetDate()
        {
            return GetDate(GetTimeMillis());
        }

        public static int GetDate(long time)
        {
            JCalendar calendar = JCalendar.GetInstance();
            calendar.SetTimeZone(GetTimeZone());
            JDate date = new JDate();
            date.SetTime(time);
            calendar.SetTime(date);
            // Field 5 is the day of the month, the same field GetDayOfMonth reads.
            return calendar.Get(5);
        }

        public static int GetHour()
        {
            return GetHour(GetTimeMillis());
        }

        public static int GetHour(long time)
        {
            JCalendar calendar = JCalendar.GetInstance();
            calendar.SetTimeZone(GetTimeZone());
            JDate date = new JDate();
            date.SetTime(time);
            calendar.SetTime(date);
            // Field 11 is the hour on the 24-hour clock.
            return calendar.Get(11);
        }

        public static int GetMinute()
        {
            return GetMinute(GetTimeMillis());
        }

        public static int GetMinute(long time)
        {
            JCalendar calendar = JCalendar.GetInstance();
            calendar.SetTimeZone(GetTimeZone());
            JDate date = new JDate();
            date.SetTime(time);
            calendar.SetTime(date);
            return calendar.Get(12);
        }

        public static int GetSecond()
        {
            return GetSecond(GetTimeMillis());
        }

        public static int GetSecond(long time)
        {
            JCalendar calendar = JCalendar.GetInstance();
            calendar.SetTimeZone(GetTimeZone());
            JDate date = new JDate();
            date.SetTime(time);
            calendar.SetTime(date);
            return calendar.Get(13);
        }

        public static int GetDayOfWeek()
        {
            return GetDayOfWeek(GetTimeMillis());
        }

        public static int GetDayOfWeek(long time)
        {
            JCalendar calendar = JCalendar.GetInstance();
            calendar.SetTimeZone(GetTimeZone());
            JDate date = new JDate();
            date.SetTime(time);
            calendar.SetTime(date);
            // Field 7 is the weekday, 1 for Sunday to 7 for Saturday.
            return calendar.Get(7);
        }

        public static int GetDayOfMonth()
        {
            return GetDayOfMonth(GetTimeMillis());
        }

        public static int GetDayOfMonth(long time)
        {
            JCalendar calendar = JCalendar.GetInstance();
            calendar.SetTimeZone(GetTimeZone());
            JDate date = new JDate();
            date.SetTime(time);
            calendar.SetTime(date);
            return calendar.Get(5);
        }

        /// <summary>
        /// タイムゾーンを取得する(未保存なら端末の設定を保存する)
        /// </summary>
        /// <returns>The time zone.</returns>
        public static JTimeZone GetTimeZone()
        {
            AppData app = GetInstance();
            // The first call stores the device's default zone id in sysSave_.strs[12]. Later calls
            // rebuild the zone from that id, so dates stay in the first zone even if the device
            // setting changes.
            if (app.sysSave_.strs[12] == null || bririlin.unity.util.StringEx.Length(app.sysSave_.strs[12]) <= 0)
            {
                JTimeZone zone = JTimeZone.GetDefault();
                app.sysSave_.strs[12] = zone.GetID();
                if (Config.DEBUG)
                {
                    Log.Info("---- time zone=" + app.sysSave_.strs[12] + " -----");
                }
                return zone;
            }
            return JTimeZone.GetTimeZone(app.sysSave_.strs[12]);
        }

		/// <summary>
		/// 対象のプログラムが入っているかどうか
		/// </summary>
		/// <returns><c>true</c>, if install appli was checked, <c>false</c> otherwise.</returns>
		/// <param name="package_name">Package name.</param>
		public static bool CheckInstallAppli(string package_name)
		{
            // A nonzero save_.ints[73] answers true without querying the device.
            if (GetInstance().save_.ints[73] != 0)
            {
                return true;
            }
			// The Android query runs through RunOnUiThread, and its boolean result is returned.
			bool v = (bool)IApplication.GetCurrentApp().RunOnUiThread(delegate {
                try
                {
					UnityEngine.AndroidJavaClass unityPlayer = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
					UnityEngine.AndroidJavaObject currentActivity = unityPlayer.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
					UnityEngine.AndroidJavaObject packageManager = currentActivity.Call<UnityEngine.AndroidJavaObject>("getPackageManager");
					// On Android, getApplicationInfo throws when no package has this name; the
					// catch turns that into false after logging it.
					UnityEngine.AndroidJavaObject activity = packageManager.Call<UnityEngine.AndroidJavaObject>("getApplicationInfo", package_name, 0);
					return true;
				}
				catch (Exception e)
				{
					Log.Info(e);
					return false;
				}}, true);
			return v;
		}
	}
}
