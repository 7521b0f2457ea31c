/*
 * Draws numbers from a sheet of digit sprite frames, runs the integer-coded event scripts and
 * condition checks that drive game events, and writes saved state to streams and reads it back. A
 * script is an array of int lines, and the first element of each line is an opcode. ExecEvent
 * looks up an event's lines and ExecuteScript walks them, pushing forms through Push. When a line
 * opens a form, the remaining lines are parked in a DelayEvent keyed by GetDelayId, so
 * GetDelayScript can find the same array again. CheckTermScript tests condition lines against
 * saved counters and the scene, caching calendar fields until ResetCheckTermScript clears them,
 * and each Deserialize method must read exactly what its Serialize partner wrote, in the same
 * order.
 */
using System;
using java.io;
using java.lang;
using java.util;
using bririlin.common.cfg;
using bririlin.unity.form;
using bririlin.unity.ui;
using bririlin.unity.util;
using game;
using form;
using data;
using system.friend;

namespace main{
	/// <summary>
	/// ユーザー編集データを保存する
	/// battle_等を入れる
	/// </summary>
	public partial class AppData : SaveRecorder
	{
		//================================
		// 数字回り
		//================================

		public int DrawNumDotImage(Graphics g, int seb, string header, long value, string footer, int x, int y, int padding, int anchor){
			// Frame 10 gives the extra width added once to the total; frame 0 gives the width of
			// each digit slot and the height used for vertical anchoring, read from elements 4 and
			// 5 of the sprite entry.
			int width = resNum_.seb[seb].GetSprite(10, 0)[4];
			int width2 = resNum_.seb[seb].GetSprite(0, 0)[4];
			int height = resNum_.seb[seb].GetSprite(0, 0)[5];

			// Counts the decimal digits of value and keeps digitSub as the place value of the
			// leading digit; for example, 1234 gives digit 4 and digitSub 1000.
			int digit = 1;
			long digitSub = 1;
			long valueSub = value;
			while(valueSub/10 > 0){
				valueSub /= 10;
				digitSub *= 10;
				digit++;
			};
			// At least two digits are drawn so there is always a digit before the dot: a value of
			// 5 is drawn as 0 then 5, with digitSub 10.
			if(digit < 2){
				digit = 2;
				digitSub = 10;
			}

			// A non-empty header or footer each adds one slot whatever its length; the width is
			// slots times (width2+padding), minus the trailing padding, plus the frame-10 width.
			int length = 0;
			if(StringEx.Length(header)>0)
				length++;
			if(StringEx.Length(footer)>0)
				length++;
			length += digit;
			length = length * (width2+padding) - padding;
			length += width;

			// Flag 2 centres the number horizontally and flag 4 right-aligns it; flags 32 and 64
			// do the same vertically using the digit height.
			if(BitUtil.Check(anchor, 2)){
				x -= length/2;
			} else if(BitUtil.Check(anchor, 4)){
				x -= length;
			}
			if(BitUtil.Check(anchor, 32)){
				y -= height/2;
			} else if(BitUtil.Check(anchor, 64)){
				y -= height;
			}
			// basex is the anchored left edge, and it is what the method returns.
			int basex = x;

			//<-
			for(int i=0;i<StringEx.Length(header);i++){
				char c = StringEx.CharAt(header,i);
				if(c != ' ')
					resNum_.seb[seb].DrawFrame(g, x, y, resNum_.img, c-'0',-1);
				x += width2+padding;
			}
			//数値
			valueSub = value;
			// seppos is the index of the second-to-last digit, so the dot falls before the last
			// digit and the value reads with one decimal place: 1234 draws 123.4 and 5 draws 0.5.
			int seppos = digit-2;
			int dotx = 0;
			for(int i=0;i<digit;i++){
				// Each pass draws the leading digit, strips it with the modulo and moves digitSub
				// down one place.
				resNum_.seb[seb].DrawFrame(g, x, y, resNum_.img, (int)(valueSub/digitSub),-1);
				valueSub %= digitSub;
				digitSub /= 10;
				x += width2+padding;

				if(i==seppos){
					dotx = x;
					// Three extra pixels leave room for the dot, which is drawn after the loop at
					// dotx with frame 18.
					x += 3;
				}
			}
			resNum_.seb[seb].DrawFrame(g, dotx, y, resNum_.img, 18, -1);

			//->
			for(int i=0;i<StringEx.Length(footer);i++){
				char c = StringEx.CharAt(footer,i);
				if(c != ' ')
					resNum_.seb[seb].DrawFrame(g, x, y, resNum_.img, c-'0',-1);
				x += width2+padding;
			}

			return basex;
		}




		/// <summary>
		/// Draws the value reached after frame of count steps from from_value toward to_value, with
		/// a frame-10 separator after every three digits counted from the right. Unlike
		/// DrawNumDotImage, it returns nothing and applies only the horizontal anchor flags.
		/// </summary>
		public void DrawNumAnimation(Graphics g, int seb, string header, long from_value, long to_value, string footer, int x, int y, int padding, int anchor, int frame, int count){
			// Clamping frame to count makes any frame past the end show to_value exactly.
			if(frame > count)
				frame = count;
			int width = resNum_.seb[seb].GetSprite(10, 0)[4];
			int width2 = resNum_.seb[seb].GetSprite(0, 0)[4];

			long diff_value = to_value - from_value;
			int digit = 1;
			int digitSub = 1;
			long valueSub = diff_value;
			float per = (float)frame/count;
			while(valueSub/10 > 0){
				valueSub /= 10;
				digitSub *= 10;
				digit++;
			};

			// With div at 1, draw_value works out to from_value plus the truncated share of the
			// difference: going from 100 to 1100, frame 5 of 10 draws 600.
			long div = 1;
			long draw_value = from_value + diff_value%div + (long)(diff_value*per)/div*div;
			digit = 1;
			digitSub = 1;
			valueSub = draw_value;
			while(valueSub/10 > 0){
				valueSub /= 10;
				digitSub *= 10;
				digit++;
			};

			int length = 0;
			if(StringEx.Length(header)>0)
				length++;
			if(StringEx.Length(footer)>0)
				length++;
			length += digit;
			length = length * (width2+padding) - padding;
			// One separator of frame-10 width is added for each full group of three digits after
			// the first: 4 to 6 digits add one, and 7 add two.
			length += width * ((digit-1)/3);

			if(BitUtil.Check(anchor, 2)){
				x -= length/2;
			} else if(BitUtil.Check(anchor, 4)){
				x -= length;
			}

			//<-
			for(int i=0;i<StringEx.Length(header);i++){
				char c = StringEx.CharAt(header,i);
				if(c != ' ')
					resNum_.seb[seb].DrawFrame(g, x, y, resNum_.img, c-'0',-1);
				x += width2+padding;
			}
			//数値
			valueSub = draw_value;
			// seppos is the digit index after which the first separator goes, then it steps by 3.
			// For 7 digits, 6/3*3 is 6, so seppos is 0 and 1234567 draws 1,234,567. For 3 digits
			// seppos is 2, the last digit, and the i < digit-1 test stops a trailing separator.
			int seppos = digit-(digit-1)/3*3 - 1;
			for(int i=0;i<digit;i++){
				resNum_.seb[seb].DrawFrame(g, x, y, resNum_.img, (int)(valueSub/digitSub),-1);
				valueSub %= digitSub;
				digitSub /= 10;
				x += width2+padding;

				if(i==seppos && i < digit-1){
					resNum_.seb[seb].DrawFrame(g, x, y, resNum_.img, 10,-1);
					seppos += 3;
					x += width+padding;
				}
			}

			//->
			for(int i=0;i<StringEx.Length(footer);i++){
				char c = StringEx.CharAt(footer,i);
				if(c != ' ')
					resNum_.seb[seb].DrawFrame(g, x, y, resNum_.img, c-'0',-1);
				x += width2+padding;
			}
		}

		/// <summary>
		/// Defaults are padding 0 and anchor 17, whose 2, 4, 32 and 64 bits are all clear, so x and
		/// y are used as given.
		/// </summary>
		public int DrawNumImage(Graphics g, int seb, string value, int x, int y){
			return DrawNumImage(g, seb, value, x, y, 0, 17);
		}
		public int DrawNumImage(Graphics g, int seb, string value, int x, int y, int padding){
			return DrawNumImage(g, seb, value, x, y, padding, 17);
		}

		/// <summary>
		/// Draws a string of digit characters as frames c-'0' and returns the drawn width:
		/// characters times (width+padding), minus one trailing padding. Three characters of width
		/// 8 with padding 2 give 28.
		/// </summary>
		public int DrawNumImage(Graphics g, int seb, string value, int x, int y, int padding, int anchor){
			int[] spr = resNum_.seb[seb].GetSprite(0, 0);
			int width = spr[4];
			int height = spr[5];


			int length = StringEx.Length(value) * (width+padding) - padding;

			if((anchor & 2) != 0){
				x -= length/2;
			} else if((anchor & 4) != 0){
				x -= length;
			}
			if((anchor & 32) != 0){
				y -= height/2;
			} else if((anchor & 64) != 0){
				y -= height;
			}

			for(int i=0;i<StringEx.Length(value);i++){
				char c = StringEx.CharAt(value,i);
				if(c != ' ')
					resNum_.seb[seb].DrawFrame(g, x, y, resNum_.img, c-'0',-1);
				x += width+padding;
			}

			return length;
		}

		/// <summary>
		/// スクリプトを実行する。
		/// </summary>
		/// <param name='id'>
		/// ID. 起動するスクリプトのID
		/// </param>
		/// <param name='args'>
		/// Args. スクリプト内でString型の引数が求められた時に使用される。
		/// </param>
		/// <param name='argi'>
		/// Argi. スクリプト内でint型の引数が求められた時に使用される。
		/// </param>
		public SubForm ExecEvent(int id, string args = null, int[] argi = null){
			// Runs the event with popup set to true.
			return ExecEvent(id, args, argi, true);
		}

		/// <summary>
		/// Returns null for an id outside eventData_; otherwise returns the first form the event's
		/// script opened, or null if it opened none.
		/// </summary>
		public SubForm ExecEvent(int id, string args, int[] argi, bool popup){
			if(id < 0 || this.eventData_.Length <= id)
				return null;
			// A null args falls back to the saved string in save_.strs[0], so string substitution
			// inside the script always has a value.
			if(args == null){
				args = (string)save_.strs[0];
			}
			EventData eve = this.eventData_[id];

			// The run count is raised before the script runs, so CheckAlreadyEvent already reports
			// this event as run while its own lines execute.
			eventNum_[id] = ClampMax(eventNum_[id]+1, int.MaxValue);

			//Check script.
			if(Config.PRINT){
				if(eve.execsScript_ == null || eve.execsScript_.Length == 0)
					Log.Info("ID["+id+"] のイベントは存在しません");
			}

			return ExecuteScript(eve.execsScript_, popup, args, argi, 0);
		}



		/// <summary>
		/// Returns true once ExecEvent has been called for id at least once; an out-of-range id
		/// counts as never run.
		/// </summary>
		public bool CheckAlreadyEvent(int id){
			if(id < 0 || this.eventData_.Length <= id)return false;
			return eventNum_[id]>0;
		}
		/// <summary>
		/// スクリプトを実行する。
		/// </summary>
		/// <param name='args'>
		/// Args. スクリプト内でString型の引数が求められた時に使用される。
		/// </param>
		/// <param name='argi'>
		/// Argi. スクリプト内でint型の引数が求められた時に使用される。
		/// </param>
		public SubForm ExecuteScript(int[][] script, bool popup = true, string args = null, int[] argi = null, int line = 0){
			// Runs lines from index line onward until one opens a form or is a delay line. Either
			// way, the rest of the script is recorded as a DelayEvent that points at the next line
			// and is keyed by GetDelayId, so GetDelayScript can find this same array.
			if(script == null)
				return null;

			SubForm first = null;
			DelayEvent delayEvent;
			for(int i=line;i < script.Length;i++){
				int[] scr = script[i];
				int id = scr[0];

				// Opcode 5 parks the remaining lines: the DelayEvent records the next line index,
				// scr[1], save_.ints[8], args and argi, and an optional scr[2] sets hour_. No
				// later line runs now.
				if(id==5){
					//DelayEvent.
					delayEvent = new DelayEvent(GetDelayId(script), i+1, scr[1], -1, (int)this.save_.ints[8], args, argi);
					
					if(2 < scr.Length){
						delayEvent.hour_ = scr[2];
					}

					this.delayEvents_.AddElement(delayEvent);
					break;
				}
	
				first = ExecuteScript(scr, popup, args, argi, script);

				// When a line opens a form and lines remain, the form carries a DelayEvent for the
				// next line with 0 in the slot opcode 5 fills from scr[1], and the loop returns so
				// the rest waits on that form. A form opened by the last line is simply returned.
				if(first!=null && i+1 < script.Length){
					first.delayEvent_ = new DelayEvent(GetDelayId(script), i+1, 0, -1, (int)this.save_.ints[8], args, argi);
					return first;
				}
			}

			return first;

		}

		public SubForm ExecuteScript(int[] scr, bool popup, string args, int[] argi){
			return ExecuteScript(scr, popup, args, argi, (int[][])null);
		}


		/// <summary>
		/// Runs one script line: scr[0] is the opcode and the rest are operands. Returns the form
		/// it pushed, or null when the opcode opens none or is not listed.
		/// </summary>
		public SubForm ExecuteScript(int[] scr, bool popup, string args, int[] argi, int[][] script){
			if(scr==null || scr.Length==0){
				return null;
			}

			SubForm subform = null;
			Human human = null;
			int id = scr[0];

			// The line is copied before argument substitution, so the stored script keeps its
			// placeholders for later runs.
			int[] newscr = new int[scr.Length];
			JSystem.Arraycopy(scr, 0, newscr, 0, newscr.Length);
			for(int i=1;i < newscr.Length;i++){
				// An operand at or below int.MinValue+99 refers to argi, and its offset from
				// int.MinValue is the index: int.MinValue+2 is replaced by argi[2].
				if(newscr[i] <= int.MinValue+99){
					int index = newscr[i] - int.MinValue;
					if(Config.DEBUG){
						if(argi == null){
							Dialog dialog = new Dialog(0, Language.LT("ｴﾗｰ"));
							dialog.SetText(Language.LT("スクリプトの実行に失敗しました。整数引数への参照が null です。"));
							dialog.Show();
						} else if(argi.Length <= index){
							Dialog dialog = new Dialog(0, Language.LT("ｴﾗｰ"));
							dialog.SetText(Language.LT("スクリプトの実行に失敗しました。整数引数への参照番号が範囲外です。<0>/<1>", index+"\t"+argi.Length));
							dialog.Show();
						}
					}
					newscr[i] = argi[index];
				}
			}
			scr = newscr;

			switch(id)
			{
				case 0://金
					// A negative amount is taken away with SubMoney; zero or a positive amount is
					// added with AddMoney.
					if(scr[1] < 0){
						SubMoney(-scr[1], 0);
					}else{
						AddMoney(scr[1], 2);
					}
					break;
				case 23:		subform=new SubForm(SubForm.TYPE.GET_MONEY); subform.value1_ = scr[1]; Push(subform);		break;
				case 1:			
					// Calls another event with the same args and argi; any form it opens becomes
					// this line's result, so the outer script waits on it too.
					subform = ExecEvent(scr[1], args, argi);
					break;//一般イベント呼び出し
				case 2:
					// If scr[2] is given, the talk form uses it directly. Otherwise, with no argi
					// it uses -1; with exactly one argi it talks to that human if GetHuman finds
					// one; with more argi nothing opens.
					if(scr.Length>2){
						subform = SubForm.MakeTalkForm(scr[1], args, scr[2]);
						Push(subform);
					}else{
						if(argi == null || (argi!=null && argi.Length == 0)){
							subform = SubForm.MakeTalkForm(scr[1], args, -1);
							Push(subform);
						} else if(argi.Length == 1){
							human = GetHuman(argi[0]);
							if(human!=null){
								subform = SubForm.MakeTalkHuman(scr[1], argi[0], args);
								Push(subform);
							}
						}
					}
					break;//会話?
				case 3:
					break;
				case 4://イベント通知
					// Extra operands index EventData.stringTable_: each entry gets args
					// substituted by StringUtil.Replace, and the entries are joined with tabs to
					// form the new args. Without extra operands, the first argi, if any, becomes
					// args as text. scr[1] picks the message from eventMsgs_.
					if(scr.Length>2){
						string str = "";
						for(int i=2;i < scr.Length;i++){
							if(i!=2)
								str += "\t";
							string es = EventData.stringTable_[scr[i]];
							str += StringUtil.Replace(es, args);
						}
						args = str;
					}else if(argi!=null && argi.Length>0){
						args = JString.ValueOf(argi[0]);
					}
					subform = SubForm.MakeEvent(eventMsgs_[scr[1]], args);
					Push(subform);
					break;
				case 6:			subform = SubForm.MakeWait(scr[1]); Push(subform);		break;
				case 7:			AddResearchPoint(scr[1]); subform=new SubForm(SubForm.TYPE.GET_RESEARCH_POINT2); subform.value0_ = scr[1]; Push(subform);		break;
				case 8:			AddFriendPoint(scr[1]); subform=new SubForm(SubForm.TYPE.GET_FRIEND_POINT); subform.value0_ = scr[1]; Push(subform);	break;
				case 9:			//アイテム入手
					subform=new SubForm(SubForm.TYPE.GET_ITEM); 
					subform.value1_ = scr[1];
					// The item count defaults to 1 when the line has no third element, and the
					// stock is added before the form is shown.
					if(scr.Length <= 2){
						subform.value2_ = 1;
					}else{
						subform.value2_ = scr[2];
					}
					itemData_[scr[1]].AddStock(subform.value2_);
					Push(subform);
					break;
				case 10:
					int modelIndex = scr[1];
					// Models with flag 64 add to a held count, scr[2] or 1. A notice opens when
					// the model is still in state 0, or, with value1_ set to 1, when it has flag
					// 64. That state test must run before ChangeState(1) below changes the state.
					if(chipModels_[modelIndex].Check(64)){
						if(scr.Length <= 2){
							haveChipModels_[modelIndex]++;
						} else{
							haveChipModels_[modelIndex]+=scr[2];
						}
					}
					if(chipModels_[modelIndex].state_ == 0){
						subform=new SubForm(SubForm.TYPE.NEW_BUILDING);
						subform.chipModel_ = chipModels_[modelIndex];
						Push(subform);
					}else if(chipModels_[modelIndex].Check(64)){
						subform=new SubForm(SubForm.TYPE.NEW_BUILDING);
						subform.chipModel_ = chipModels_[modelIndex];
						subform.value1_ = 1;
						Push(subform);
					}
					chipModels_[modelIndex].ChangeState(1);
					chipModels_[modelIndex].new_=true;
					break;//(city/build)
				case 11://コーデ
					int gtIndex = scr[1];
					
					subform=new SubForm(SubForm.TYPE.GET_HUKUSOU);
					subform.value1_ = scr[1];
					Push(subform);
					
					// Calls ChangeState(1) on each part that gatya entry scr[1] names; -1 means
					// the entry has no part of that kind.
					if(gatyaData_[gtIndex].body_!=-1)
						bodyData_[gatyaData_[gtIndex].body_].ChangeState(1);
					if(gatyaData_[gtIndex].head_!=-1)
						headData_[gatyaData_[gtIndex].head_].ChangeState(1);
					if(gatyaData_[gtIndex].boushi_!=-1)
						boushiData_[gatyaData_[gtIndex].boushi_].ChangeState(1);
					if(gatyaData_[gtIndex].shippo_!=-1)
						shippoData_[gatyaData_[gtIndex].shippo_].ChangeState(1);
					if(gatyaData_[gtIndex].hair_!=-1)
						hairData_[gatyaData_[gtIndex].hair_].ChangeState(1);

					break;
				case 12://キャラ発見
					characters_[scr[1]].ChangeState(1);
					
					subform = SubForm.MakeDialog(Language.LT("発見 ｷｬﾗｸﾀ"));
					subform.value1_ = scr[1];
					Push(subform);
					break;
				case 15:
					// With no argi, talks to the first human whose characterIndex_ equals scr[2],
					// and nothing opens if none matches; with argi, a talk form for argi[0] opens
					// instead.
					if(argi == null || (argi!=null && argi.Length == 0)){
						for(int i=0;i < humans_.Size();i++){
							Human h = humans_.ElementAt(i);
							if(h.characterIndex_==scr[2]){
								human=h;break;
							}
						}
						if(human!=null){
							subform =SubForm.MakeTalkHuman(scr[1], human.id_, args);
							Push(subform);
						}
					} else if(argi != null && argi.Length > 0){
						subform =SubForm.MakeTalkForm(scr[1], args, argi[0]);
						Push(subform);
					}
					break;
				case 16://game_over
					save_.ints[9] = (SecureInt)29;
					break;
				case 27://イベント進行
					save_.ints[25]++;
					break;
				case 25://コーデ帳
					subform=new SubForm(SubForm.TYPE.ZISSEKI);
					Push(subform);
					break;
				case 17://チケット入手
					subform = new SubForm(SubForm.TYPE.GET_TICKET);
					subform.value0_ = scr[1];
					Push(subform);
					AddMedal(scr[1], 0);
					break;
				case 28:
					subform = new SubForm(SubForm.TYPE.ZISSEKI_RANKUP);
					Push(subform);
					break;

			}
			return subform;
		}//スクリプト実行

		public bool CheckTermScript(int[][] terms, int[] argi = null){
			// Every term must hold: checking stops at the first false one, and an empty array
			// counts as true.
			bool flag=true;
			for(int i=0;i<terms.Length;i++){
				flag=CheckTermScript(terms[i], argi);
				if(!flag)break;
			}
			
			return flag;
		}//CheckTermScriptArray

		public void ResetCacheNum(){
			// Sets each cached count to int.MinValue, the same value CheckTermScript treats as not
			// yet read for its calendar fields.
			_tmp_resident_num = int.MinValue;
			_tmp_find_chip_num = int.MinValue;
			_tmp_find_item_num = int.MinValue;
			_tmp_find_customer_num = int.MinValue;
			_tmp_find_building_num = int.MinValue;
			_tmp_chipmodel_param0 = int.MinValue;
			_tmp_chipmodel_param1 = int.MinValue;
			_tmp_chipmodel_param2 = int.MinValue;
			_tmp_chipmodel_param3 = int.MinValue;
		}
		public void ResetCheckTermScript(){
			// Clears the calendar cache so the next CheckTermScript reads the date and hour again;
			// until then, every check reuses the values read after the last reset.
			_tmp_year = int.MinValue;
			_tmp_month = int.MinValue;
			_tmp_day = int.MinValue;
			_tmp_week_of_year = int.MinValue;
			_tmp_youbi = int.MinValue;
			_tmp_hour = int.MinValue;
		}

		/// <summary>
		/// 引数に指定されたスクリプトの条件に符合するか調べる。
		/// </summary>
		/// <returns>
		/// The term script.
		/// </returns>
		/// <param name='terms'>
		/// Terms.
		/// </param>
		/// <param name='argi'>
		/// Argi.
		/// </param>
		public bool CheckTermScript(int[] terms, int[] argi){
			// Term layout: terms[0] equal to 1 inverts the result, terms[1] is the condition id,
			// and operands start at terms[2]. A condition either sets flag directly or sets value,
			// which is then tested against any remaining operands as an inclusive minimum and an
			// optional maximum.
			long value=0;
			// Each calendar field is fetched only while it still holds int.MinValue, so the values
			// stay fixed across calls.
			if(_tmp_year == int.MinValue){
				_tmp_year = GetYear();
			}
			if(_tmp_month == int.MinValue){
				_tmp_month = GetMonth();
			}
			if(_tmp_day == int.MinValue){
				_tmp_day = GetDate();
			}
			if(_tmp_week_of_year == int.MinValue){
				_tmp_week_of_year = GetWeekOfYear();
			}
			if(_tmp_youbi == int.MinValue){
				_tmp_youbi = GetDayOfWeek();
			}
			if(_tmp_hour == int.MinValue){
				_tmp_hour = GetHour();
			}

			value = 0;
			int id = terms[1];
			Map map = scene_.GetCurrentTownMap();
			Human human0 = GetMyHuman();

			try{
				int termIter = 2;

				bool flag=true;
				switch(id){
					case 0:			flag=false;		break;//この項目に意味はない
					case 1:			value=GetMoney();	break;//お金
					case 2:			flag=CheckAlreadyEvent(terms[termIter++]);	break;//指定したスクリプトが起動したか
					// The day counter in save_.ints[0] is made one-based here.
					case 3:			value=((int)save_.ints[0])+1;	break;//現在の日数
					case 4:			value=(int)save_.ints[1];	break;//現在の回数
					case 5:			flag=((int)save_.ints[2])==terms[termIter++];	break;//feel
					case 6:			value=((int)save_.ints[3])/3600;	break;//時間
				
					case 9:			int num = terms[termIter++];
									flag=(_tmp_week_of_year == num);	break;//週の何週目か
					// True on or after day day of month mon: for 3/15, the dates 4/1 and 3/20 pass
					// and 3/10 does not. Case 11 is the mirror: on or before.
					case 10:		flag=false;
									int mon = terms[termIter++];
									int day = terms[termIter++];
									if(_tmp_month > mon){
										flag=true;
									}else if(_tmp_month == mon){
										flag=(_tmp_day>=day);
									}
									break;
					case 11:		flag=false;
									int mon2 = terms[termIter++];
									int day2 = terms[termIter++];
									if(_tmp_month < mon2){
										flag=true;
									}else if(_tmp_month == mon2){
										flag=(_tmp_day<=day2);
									}
									break;
					case 13:		value=map.GetBuildingNum();	break;

					// With a bound following, the buy count is compared against it; with none, the
					// term only asks whether the item was bought at all.
					case 14:		int num2 = itemData_[terms[termIter++]].buyNum_;
									if(termIter < terms.Length){
										value = num2;
									}else{
									    flag = num2 > 0;
									}
									break;
					// Reads modelTable_ of the first map, not the current town map fetched above.
					case 15:		map = scene_.maps_.FirstElement();
									value = map.modelTable_[terms[termIter++]];    break;
					case 16:		value=GetResearchPoint();	break;
					case 18:		value=GetResidentNum();	break;
					case 19:		value=GetFindChipNum();	break;
					case 20:		value=GetFindItemNum();	break;
					case 21:		flag=GetMoney()<=terms[termIter++];	break;
					case 22:		flag=GetResearchPoint()<=terms[termIter++];	break;
					case 23:		flag=this.questData_[terms[termIter++]].clear_;	break;
					case 49:		flag=(battle_!=null && battle_.data_.id_==terms[termIter++]);	break;
					case 24:		flag=IsTopForm(frmGame_);	break;
					case 25:		flag=IsTopForm(frmLobby_);	break;
					case 26:		flag=IsTopForm(frmBattle_);	break;
					case 48:		flag=(!IsTopForm(frmBattle_));	break;
					case 27:
						// Each job's level, minus 1, is added to value.
						for(int i=0;i < human0.jobLevel_.Length;i++){
							value += human0.GetJobLevel(i) - 1;
						}
						break;
					case 28:
						// Counts skills tied to a job, meaning job_ is not -1, whose type_ is 0 or
						// 1.
						for(int i=0;i < this.skillData_.Length;i++){
							if(this.skillData_[i] == null)
								continue;
							if(this.skillData_[i].job_ == -1)
								continue;
							if(this.skillData_[i].type_!=0
								&& this.skillData_[i].type_!=1){
								continue;
							}
							value++;
						}
						break;
					case 29:
						// Counts humans of type_ 2 that have no owner or belong to the player's
						// human.
						for(int i=0;i < humans_.Size();i++){
							Human h = humans_.ElementAt(i);
							if(h.type_!=2)
								continue;
							if(h.owner_!=null && h.owner_!=human0)
								continue;
							value++;
						}
						break;
						
					case 30:
						// Over enabled maps without data flag 4, true when the friend total
						// exceeds the summed maximum; case 31 does the same for pets.
						int cap=0, caps=0;
						for(int i=0;i < scene_.maps_.Size();i++){
							Map m = scene_.maps_.ElementAt(i);
							
							if(m.data_.Check(4))
								continue;
							if(!m.enable_)
								continue;
							cap+=m.GetFriendNumMax();
							caps+=m.GetFriendNum();
						}
						flag=caps>cap;
						break;
					case 31:
						int captive=0, captives=0;
						for(int i=0;i < scene_.maps_.Size();i++){
							Map m = scene_.maps_.ElementAt(i);
							
							if(m.data_.Check(4))
								continue;
							if(!m.enable_)
								continue;
							captive+=m.GetPetNumMax();
							captives+=m.GetPetNum();
						}
						flag=captives>captive;
						break;

					case 40:
						value = (int)this.save_.ints[38];
						break;//家を建てた数
					case 41:
						value = this.scene_.GetBuildingNum();
						break;
					case 42:
						value = this.scene_.GetBuildParamAll(2);
						break;
					case 43:
						value = this.scene_.GetBuildParamAll(3);
						break;
					case 44:
						value = MyFriend.GetInstance().GetFriendNum();
						break;
					case 45:
						value = this.sysSave_.ints[22];
						break;
					case 50://指定したjobLevelの値比較
						value = (int)human0.jobLevel_[terms[termIter++]];
						break;
					case 51://自転車コーデ数
						value = Character.GetZitenNum();
						break;
					case 52://自転車装備数
						value = EquipData.GetZitenNum();
						break;
					case 53:
						value = (int)this.save_.ints[58];
						break;
					case 54:
						value = (int)this.save_.ints[59];
						break;
					case 55:
						value = (int)this.save_.ints[60];
						break;
					case 56:
						value = (int)this.save_.ints[61];
						break;
					case 57:
						value = (int)this.save_.ints[62];
						break;
					case 58:
						value = (int)this.save_.ints[63];
						break;
					case 59:
						value = (int)this.save_.ints[64];
						break;
					case 60:
						value = (int)this.save_.ints[65];
						break;
					case 61:
						value = (int)this.save_.ints[66];
						break;
					case 62:
						value = (int)this.save_.ints[67];
						break;
					case 66:
						flag = this.iraiData_[terms[termIter++]].tasseisumi_;
						break;//依頼
					case 39:
						int gatyaIndex = terms[termIter++];
						GatyaData gatyaData = this.gatyaData_[gatyaIndex];
						flag = gatyaData.state_ == 2;
						break;
					case 47:
						value = ZissekiRankData.GetZissekiRank();//ZissekiRankDataのランクチェック
						break;
				}
				// Range test on value: with [0,1,100,500], money of 300 passes and 600 fails; with
				// only a minimum, [0,1,100] passes at 100 or more. A condition that already set
				// flag false skips this test.
				if(flag && termIter < terms.Length){
					flag = (terms[termIter] <= value) && (!((terms.Length > termIter+1) && value > terms[termIter + 1]));
				}

				// So [1,1,100] holds while money is below 100.
				if(terms[0] == 1){
					flag = !flag;
				}

				if(!flag){
					return false;
				}
			}catch(System.Exception e){
				// An exception, such as an index outside a table, is logged, and the method then
				// falls through to return true.
				if(Config.PRINT){
					Log.Info("termId:"+id);
				}
				Log.Info(e);
			}

			return true;
		}//CheckTermScript

        /// <summary>
        /// Finds the table that owns this script array, by reference, and encodes it. Events keep
        /// their index, rank data adds 4000, characters 5000 and items 6000; quest find, clear and
        /// pre-boss scripts add 7000, 8000 and 9000. Tables are searched in that order, the first
        /// match wins, and -1 means no table holds the array.
        /// </summary>
        public int GetDelayId(int[][] script){
			for(int i=0;i < eventData_.Length;i++){
				if(eventData_[i] == null)
					continue;
				if(script == eventData_[i].execsScript_){
					return i;
				}
			}
			for(int i=0;i < characters_.Length;i++){
				if(characters_[i] == null)
					continue;
				if(script == characters_[i].execScript_){
					return 5000 + i;
				}
			}
			for(int i=0;i < itemData_.Length;i++){
				if(itemData_[i] == null)
					continue;
				if(script == itemData_[i].itemScript_){
					return 6000 + i;
				}
			}
			for(int i=0;i < questData_.Length;i++){
				if(questData_[i] == null)
					continue;
				if(script == questData_[i].findExecScript_){
					return 7000 + i;
				}
				if(script == questData_[i].clearScript_){
					return 8000 + i;
				}
				if(script == questData_[i].preBossScript_){
					return 9000 + i;
				}
			}
			for(int i=0;i < zissekiRankData_.Length;i++){
				if(zissekiRankData_[i] == null)
					continue;
				if(script == zissekiRankData_[i].execScript_){
					return 4000 + i;
				}
			}
			if(Config.PRINT){
				Log.Info("getDelayId:-1");
			}
			return -1;
        }
        public int[][] GetDelayScript(int delayId){
            // Reverses GetDelayId: the range picks the table and delayId%1000 gives the index, so
            // 8012 yields questData_[12].clearScript_. The round trip holds only for indexes below
            // 1000.
            int id = delayId%1000;
            if(delayId < 1000){//event.
				return this.eventData_[id].execsScript_;
            }else if(delayId < 5000){//ランクアップ
				return this.zissekiRankData_[id].execScript_;
            }else if(delayId < 6000){
				return this.characters_[id].execScript_;
            }else if(delayId < 7000){
				return this.itemData_[id].itemScript_;
            }else if(delayId < 8000){//依頼
				return this.questData_[id].findExecScript_;
			}else if(delayId < 9000){//依頼
				return this.questData_[id].clearScript_;
            }else if(delayId < 10000){//依頼
				return this.questData_[id].preBossScript_;
            }
            return null;
        }

		public bool Push(FormBase form){
			// Pushes form above whichever form FormManager currently shows and returns
			// FormManager's result.
			FormManager formManager = FormManager.GetInstance();
			return formManager.Push(formManager.GetCurrentForm(), form);
		}

		public void SerializeHumans(OutputStream os, Vector humans){
			// Writes -1 for a null list, otherwise the count followed by each human's own
			// serialization; DeserializeHumans reads the same layout.
			if(humans == null){
				StreamUtil.WriteInt(os, -1);
				return;
			}
			StreamUtil.WriteInt(os, humans.Size());
			for(int i=0;i<humans.Size();i++){
				Human human = (Human)humans.ElementAt(i);
				human.Serialize(os);
			}
		}
		public Vector<Human> DeserializeHumans(InputStream stream){
			int num = StreamUtil.ReadInt(stream);
			if(num == -1)
				return null;
			Vector<Human> vec = new Vector<Human>();
			// Every Human is created before any of them reads its data, so all entries exist while
			// each Deserialize runs.
			for(int i=0;i < num;i++){
				Human human = new Human();
				vec.AddElement(human);
			}
			for(int i=0;i < vec.Size();i++){
				Human human = vec.ElementAt(i);
				human.Deserialize(stream);
			}
			return vec;
		}

		public void SerializeEffectRoom(OutputStream os, Vector vec){
			// Layout: an int count, then for each entry a length byte and each value as a short.
			// Values pass through sbyte first, so only -128 to 127 survive: 200 is written as -56.
			StreamUtil.WriteInt(os, vec.Size());
			for(int i=0;i<vec.Size();i++){
				int[] eff = (int[])vec.ElementAt(i);
				int length = eff.Length;
				StreamUtil.WriteByte(os, (sbyte)length);
				for(int j=0;j < length;j++){
					StreamUtil.WriteShort(os, (short)(sbyte)eff[j]);
				}
			}
		}

		public Vector DeseralizeEffectRoom(InputStream stream){
			Vector vec = new Vector();
			int length = StreamUtil.ReadInt(stream);
			for(int i=0;i < length;i++){
			int rlength = (int)StreamUtil.ReadByte(stream);
				int[] effs = new int[rlength];
				for(int j=0;j < rlength;j++){
					effs[j] = (int)StreamUtil.ReadShort(stream);
				}
				vec.AddElement(effs);
			}
			return vec;
		}

		public void SerializeMapGroupRefs(OutputStream os, int[][] refs){
			// Uses the same layout and byte limits as the effect room data, here for map group
			// references.
			StreamUtil.WriteInt(os, refs.Length);
			for(int i=0;i<refs.Length;i++){
				int[] gps = refs[i];
				int length = gps.Length;
				StreamUtil.WriteByte(os, (sbyte)length);
				for(int j=0;j < length;j++){
					StreamUtil.WriteShort(os, (short)(sbyte)gps[j]);
				}
			}
		}
		public int[][] DeserailizeMapGroupoRefs(InputStream stream){
			int[][] refs = null;
			int length = StreamUtil.ReadInt(stream);
			refs = new int[length][];
			for(int i=0;i < length;i++){
			int rlength = (int)StreamUtil.ReadByte(stream);
				refs[i] = new int[rlength];
				for(int j=0;j < rlength;j++){
					refs[i][j] = (int)StreamUtil.ReadShort(stream);
				}
			}
			return refs;
		}

		public void SerializeScripts(OutputStream os, Vector scripts){
			// Script lines keep full int precision: a count, then each line's length followed by
			// its ints.
			StreamUtil.WriteInt(os, scripts.Size());
			for(int i=0;i<scripts.Size();i++){
				int[] script = (int[])scripts.ElementAt(i);
				StreamUtil.WriteInt(os, script.Length);
				for(int j=0;j < script.Length;j++){
					StreamUtil.WriteInt(os, script[j]);
				}
			}
		}
		public Vector<int[]> DeserializeScripts(InputStream stream){
			Vector<int[]> vec = new Vector<int[]>();
			int num = StreamUtil.ReadInt(stream);
			for(int i=0;i < num;i++){
				int[] script = new int[StreamUtil.ReadInt(stream)];
				for(int j=0;j < script.Length;j++){
					script[j] = StreamUtil.ReadInt(stream);
				}
				vec.AddElement(script);
			}
			return vec;
		}

		public void SerializeStock(OutputStream os, int[] stock){
			// Sparse layout: -1 for null, otherwise the number of positive entries followed by
			// pairs of an index byte and a count short. Zero and negative counts are not written.
			if(stock == null){
				StreamUtil.WriteInt(os, -1);
				return;
			}
			int length=0;
			for(int i=0;i < stock.Length;i++){
				if(stock[i] > 0)
					length++;
			}
			StreamUtil.WriteInt(os, length);
			for(int i=0;i < stock.Length;i++){
				if(stock[i] > 0){
					StreamUtil.WriteByte(os, (sbyte)i);
					StreamUtil.WriteShort(os, (short)stock[i]);
				}
			}
		}
		public int[] DeserializeStock(InputStream stream){
			int num = StreamUtil.ReadInt(stream);
			if(num == -1)
				return null;
			// Entries not listed stay 0, and the array is sized to itemData_ whatever length the
			// writer used.
			int[] stock = new int[itemData_.Length];
			for(int i=0;i < num;i++){
				int index = (int)StreamUtil.ReadByte(stream);
				stock[index] = (int)StreamUtil.ReadShort(stream);
			}
			return stock;
		}

			public void SerializeLicneseStock(OutputStream os, int[] stock){
			// Writes the same sparse layout as SerializeStock.
			if(stock == null){
				StreamUtil.WriteInt(os, -1);
				return;
			}
			int length=0;
			for(int i=0;i < stock.Length;i++){
				if(stock[i] > 0)
					length++;
			}
			StreamUtil.WriteInt(os, length);
			for(int i=0;i < stock.Length;i++){
				if(stock[i] > 0){
					StreamUtil.WriteByte(os, (sbyte)i);
					StreamUtil.WriteShort(os, (short)stock[i]);
				}
			}
		}

		/**
		* IntegerのVectorをint[]に変換する
		* @param ary ベクトル
		* @return int型配列
		*/
		public int[] IntegerVectorToIntAry(Vector ary)
		{
			// Each element must be a JInteger; the elements are unboxed with IntValue, in order.
			int[] res = new int[ary.Size()];
			for ( int i = 0;i < res.Length;i++ )
			{
				res[ i ] = ((JInteger)ary.ElementAt( i )).IntValue();
			}
			return res;
		}
	}

}
