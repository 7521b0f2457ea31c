using System;

using bririlin.unity.ui;
using bririlin.unity.util;
using main;

namespace form
{
	using StringUtil = bririlin.unity.util.StringUtil;

	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Builds a TALK form from text the caller supplies; unlike MakeTalkHuman, it uses every
		/// tab-separated field as a page, sets nextIndex_ to -1 and records characterIndex rather
		/// than a human object.
		/// </summary>
		static public SubForm MakeTalkForm(int characterIndex, string text, string arg)
		{
			var inst = AppData.GetInstance();
			if(arg != null)
			{
				text = StringUtil.Replace(text, arg);
			}
			// Placeholders are filled only once save_ is loaded; before that they stay in the text
			// as written.
			if(inst.save_ != null)
			{
				text = StringUtil.Replace(text, "<name>", (string)inst.save_.strs[0]);
				text = StringUtil.Replace(text, "<myname>", system.friend.MyFriend.GetInstance().GetFriendName());
				// characterIndex indexes characters_ directly, so it must be in range whenever
				// save_ is set.
				text = StringUtil.Replace(text, "<charaname>", inst.characters_[characterIndex].name_);
				text = StringUtil.Replace(text, "<hisyoname>", inst.characters_[0].name_);
			}
			var subform = new SubForm();
			subform.talkArg_ = arg;
			subform.type_ = TYPE.TALK;
			subform.x_ = 0;
			subform.y_ = 0;
			subform.select_ = 0;
			subform.humanCharaIndex_ = characterIndex;
			subform.nextIndex_ = -1;
			// Pages are split on tabs, and the layout below is given the first page.
			subform.textAry_ = StringUtil.Split(text, "\t");
			subform.textIdx_ = 0;
			int[] sprite = AppData.GetInstance().resInterface_.seb[40].GetSprite(0, 1);
			subform.textLay_ = new TextLayout();
			// The text box takes its width and height from the fifth and sixth entries of this
			// sprite's data.
			subform.textLay_.SetSize(sprite[4], sprite[5]);
			subform.textLay_.SetSpeed(1000 * 3);
			subform.textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, MENU_SHOP_BUILD));
			subform.textLay_.SetLineSpace(4);
			// This needs at least one page, since textAry_[0] is read straight away.
			subform.textLay_.SetText(subform.textAry_[subform.textIdx_]);
			if(bririlin.common.cfg.Config.DEBUG)
			{
				// Runs only in debug builds.
				subform.textLay_.SetTextCheckSize(-1);
			}

			return subform;
		}

		/// <summary>
		/// Reads the text from talks_[msgId]; compared with MakeTalkForm, the placeholders are the
		/// same but charaname comes from the human at humanIndex.
		/// </summary>
		static public SubForm MakeTalkHuman(int msgId, int humanIndex, string arg)
		{
			var inst = AppData.GetInstance();
			var text = AppData.talks_[msgId];
			if(arg != null)
			{
				text = StringUtil.Replace(text, arg);
			}
			if(inst.save_ != null)
			{
				text = StringUtil.Replace(text, "<name>", (string)inst.save_.strs[0]);
				text = StringUtil.Replace(text, "<hisyoname>", inst.characters_[0].name_);
				text = StringUtil.Replace(text, "<charaname>", inst.GetHuman(humanIndex).GetName());
				text = StringUtil.Replace(text, "<myname>", system.friend.MyFriend.GetInstance().GetFriendName());
			}
			var talks = StringUtil.Split(text, "\t");
			var subform = new SubForm();
			subform.talkArg_ = arg;
			subform.type_ = TYPE.TALK;
			subform.x_ = 0;
			subform.y_ = 0;
			subform.select_ = 0;
			subform.human_ = inst.GetHuman(humanIndex);
			// Field 1 is the next index and field 0 is skipped, so "a\t5\tHi\tBye" gives
			// nextIndex_ 5 and the pages ["Hi","Bye"]. The text needs at least three fields with a
			// numeric second one; otherwise the parse or textAry_[0] throws.
			subform.nextIndex_ = int.Parse(talks[1]);
			subform.textAry_ = new string[talks.Length - 2];
			Array.Copy(talks, 2, subform.textAry_, 0, talks.Length - 2);
			subform.textIdx_ = 0;
			int[] sprite = AppData.GetInstance().resInterface_.seb[40].GetSprite(0, 1);
			subform.textLay_ = new TextLayout();
			subform.textLay_.SetSize(sprite[4], sprite[5]);
			subform.textLay_.SetSpeed(1000 * 3);
			subform.textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, MENU_SHOP_BUILD));
			subform.textLay_.SetLineSpace(4);
			subform.textLay_.SetText(subform.textAry_[subform.textIdx_]);
			return subform;
		}

		/// <summary>
		/// Each tab-separated entry is an "id&amp;text" pair, stored in the parallel arrays
		/// eventIds_ and eventTexts_; "3&amp;Hi\t1&amp;Go" gives ids [3,1] and texts ["Hi","Go"].
		/// </summary>
		static public SubForm MakeEvent(string var_event, string arg)
		{
			var inst = AppData.GetInstance();
			var_event = StringUtil.Replace(var_event, arg);
			if(inst.save_ != null)
			{
				var_event = StringUtil.Replace(var_event, "<name>", (string)inst.save_.strs[0]);
			}
			string[] events = StringUtil.Split(var_event, "\t");

			var subform = new SubForm();
			subform.eventIds_ = new int[events.Length];
			subform.eventTexts_ = new string[events.Length];
			for(int i=0; i<events.Length; i++)
			{
				string[] words = StringUtil.Split(events[i], "&", false, false, false);
				subform.eventIds_[i] = int.Parse(words[0]);
				// An entry with no '&' has no words[1], so this index throws.
				subform.eventTexts_[i] = words[1];
			}
			subform.type_ = TYPE.EVENT;
			subform.x_ = 0;
			subform.y_ = 0;
			subform.select_ = 0;
			subform.eventAnim_ = new int[4];

			var subsetumei = new SubFormSetumeiSub();
			// page_ is not assigned in this method, so the entry chosen is whichever one page_
			// indexes as it stands after construction.
			int eventid = subform.eventIds_[subform.page_];
			// When that event's id is 3, a SubFormSetumeiSub carrying its text is returned
			// instead, and the parsed subform is dropped.
			if(eventid==3)
			{
				subsetumei.SetText(subform.eventTexts_[subform.page_]);
				return subsetumei;
			}

			return subform;
		}

		static public SubForm MakeNews(int id, string arg)
		{
			var inst = AppData.GetInstance();
			string text = StringUtil.Replace(inst.newsTexts_[id], arg);
			if(inst.save_ != null)
			{
				text = StringUtil.Replace(text, "<name>", (string)inst.save_.strs[0]);
			}

			var subform = new SubForm();
			subform.type_ = TYPE.NEWS;
			subform.x_ = 0;
			subform.y_ = 0;
			subform.select_ = 0;
			subform.text_ = text;
			subform.textLay_ = new TextLayout(false, true);
			// The width is 158 for Japanese and 160 otherwise, and non-Japanese text also gets a
			// 10-point font and wider line spacing.
			subform.textLay_.SetSize(146 + (Jp() ? 12: 14), 106);
			if(!Jp())
			{
				subform.textLay_.SetLineSpace(8);
				subform.textLay_.SetFontSize(10);
			}
			else
			{
				subform.textLay_.SetLineSpace(6);
			}
			subform.textLay_.SetColor(Graphics.GetColorOfRGB(NEW_BUILDING_END_FRAME, 79, 75));
			subform.textLay_.SetText(text);
			// Flushing first lets GetHeight cover the whole laid-out text before pages are
			// counted.
			subform.textLay_.Flush();
			subform.page_ = 0;
			// The height is turned into 18-unit lines, and the line count is rounded up to groups
			// of six. A Japanese height of 300 gives 306/18 = 17 lines, and (17+5)/6 = 3 pages.
			subform.pagesNum_ = ((subform.textLay_.GetHeight() + (Jp() ? 6 : 8)) / 18 + 5) / 6;
			// text_ held the body until here; from now on it holds the title, and the body remains
			// only in textLay_.
			subform.text_ = inst.newsTitles_[id];

			return subform;
		}
	}
}
