/*
 * A multi-page debug menu. Update runs _update one or more times per frame. _update applies key
 * input to the selected row of the current page, and Draw paints the same rows plus a
 * page-specific preview and on-screen touch buttons. Both get their rows from GetText, which
 * rebuilds every page's label and value strings on each call. _update finds the selected row by
 * bumping a counter once per row in the order GetText lists them, so each page's if-blocks and its
 * GetText array must keep the same order and count. Cursor, scroll, page and preview indices live
 * in fields shared by all three paths, and ChangePage resets the cursor state when the page
 * switches.
 */
using cfg;
using data;
using game;
using java.lang;
using java.util;
using bririlin.common.cfg;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using network;
using network.socket;
using system.panel;
using kfw.panel;
using surface;

namespace form
{
	/// <summary>
	/// Every preview index is kept in a field, so the chosen values survive page changes; only Init
	/// and ChangePage reset some of them.
	/// </summary>
	public class DebugForm : MyFormBase
	{
		private AppData apdat_;

		private Canvas canvas_;

		private FormManager formMan_;

		/// <summary>
		/// Status message drawn at the bottom of the screen while wait_ stays positive; the
		/// one-shot actions set it together with wait_ = 20.
		/// </summary>
		public string text_ = string.Empty;

		private string keyValue_ = string.Empty;

		/// <summary>
		/// Index of the highlighted row in the current page's GetText array; every page keeps it in
		/// 0..rows-1 by wrapping with that page's row count.
		/// </summary>
		private int select_;

		private int resource_;

		/// <summary>
		/// Index into GetText's outer array; PAGE_MAX bounds the page-row wrap, while GetText
		/// always builds all fifteen pages.
		/// </summary>
		private int page_;

		/// <summary>
		/// Animation counter advanced once per _update; previews take frame_ % GetMaxFrame() so
		/// each sprite loops over its own length.
		/// </summary>
		private int frame_;

		private int chara_;

		private int job_;

		private int battleBody_;

		private int acs_;

		private int gender_;

		public int eye_ = -1;

		public int mouth_ = -1;

		/// <summary>
		/// Direction index 0..3 shared by pages 1 to 4; it is added to a seb base index when
		/// drawing and indexes DIR_TEXT for the label.
		/// </summary>
		private int dir_ = 2;

		/// <summary>
		/// Number of pages the page row can reach: 1 under MyConfig.PTW, which keeps the menu on
		/// page 0, otherwise 15.
		/// </summary>
		private int PAGE_MAX = MyConfig.PTW ? 1 : 15;

		private bool alphaEnable_;

		private int chip_;

		private int hatake_;

		private int customer_;

		private int[] charaList_;

		private int[] charaList2_;

		private int[] bodyList_;

		/// <summary>
		/// Draws left for text_; Draw decrements it on every call, so a value of 20 shows the
		/// message for 20 draws.
		/// </summary>
		public int wait_;

		/// <summary>
		/// Effect list passed to apdat_.UpdateEffect at the end of each _update and to
		/// apdat_.DrawEffect in Draw.
		/// </summary>
		internal Vector effects_ = new Vector();

		private int body_ = 2;

		/// <summary>
		/// First row of the 15-row window; _update keeps select_ within scrollValue_..scrollValue_
		/// + 14.
		/// </summary>
		private int scrollValue_;

		private int select2_;

		private bool all_;

		private int keyWait_;

		private Vector ary1_;

		public int place_;

		/// <summary>
		/// Filled in Init with every non-null character whose Check(8) is true.
		/// </summary>
		internal Vector<Character> foots_;

		private int footIndex_;

		/// <summary>
		/// Atlas shown on page 7; it wraps over ImageAtlasManager's atlas count and only changes
		/// while that count is positive.
		/// </summary>
		private int atlasIndex_;

		/// <summary>
		/// x1_ through y2_ mirror usePos_ entries of the page-4 chip for the current direction; x2_
		/// and y2_ hold int.MaxValue when that direction has a single position.
		/// </summary>
		private int x1_;

		private int y1_;

		private int x2_;

		private int y2_;

		private int head_;

		private int hair_;

		private int boushi_;

		private int shippo_;

		private int buki_;

		private int tate_;

		/// <summary>
		/// Selects the seb index table DrawCharacter uses: 0 and 1 pick fixed tables, and any other
		/// value keeps the default twelve-entry table.
		/// </summary>
		private int sebPage_;

		private const int SEB_PAGE_MAX = 3;

		/// <summary>
		/// Character index previewed on page 3; it starts at 300, and the arrow keys move it only
		/// onto type_ 1 entries.
		/// </summary>
		private int enemy_ = 300;

		/// <summary>
		/// Index into the sorted enemyList_, shared by pages 10 and 12, so both pages edit the same
		/// enemy.
		/// </summary>
		private int enemylistindex_;

		private int equip_;

		/// <summary>
		/// Four direction labels; their count is the modulus for dir_ on pages 2 and 3.
		/// </summary>
		internal string[] DIR_TEXT = new string[4] { "上", "右", "下", "左" };

		private int chip2_;

		/// <summary>
		/// Static, so the chosen editor id carries over to later DebugForm instances; both
		/// form-editor rows on page 0 read and write it.
		/// </summary>
		private static SubFormEx.FORM_EDITOR formEditorId_;

		/// <summary>
		/// Text box for the page-12 dialog mock-up; Init sizes it from the interface sprite that
		/// DrawEnemy2 draws it into.
		/// </summary>
		private TextLayout textLay_;

		/// <summary>
		/// Skill whose sebEffect_ is animated on page 13; page 13 keeps it in 179..184.
		/// </summary>
		private int skill_;

		private string nettext_;

		private int effectCnt_;

		private int bgm_;

		private int se_;

		private int talk_;

		private int eventMsg_;

		private int news_;

		private int fukidashi_;

		/// <summary>
		/// Every type_ 1 character, ordered by sort_ ascending in Init; pages 10 and 12 index it
		/// with enemylistindex_.
		/// </summary>
		private Vector<Character> enemyList_ = new Vector<Character>();

		/// <summary>
		/// Equipment data whose Check(8) is false, ordered by sort_ ascending in Init; page 11
		/// indexes it with equip_.
		/// </summary>
		internal Vector<EquipData> equips_ = new Vector<EquipData>();

		private int nameIndex_;

		/// <summary>
		/// Chip models whose Check(32768) is true, rebuilt in Init and browsed on page 4 through
		/// chip2_.
		/// </summary>
		internal Vector<ChipModel> chips_ = new Vector<ChipModel>();

		/// <summary>
		/// Transport choice for page 14: 1 connects over UDP and 0 over TCP. It is read when the
		/// password callback fires, not when the row is confirmed.
		/// </summary>
		private int port_ = 1;

		/// <summary>
		/// Passed to the host lookup on page 14; the connection-target row reports it as the
		/// development target while true.
		/// </summary>
		private bool debug_ = true;

		public DebugForm()
			: base(5)
		{
		}

		public override bool Init()
		{
			base.Init();
			apdat_ = AppData.GetInstance();
			canvas_ = bririlin.unity.ui.Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();
			canvas_.DecideKeyState();
			// The left soft key gets no action and the right one gets MODORU; _update pops the
			// form when MODORU is pushed.
			base.SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.NONE], MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.MODORU]);
			page_ = 0;
			// chips_ is rebuilt from scratch and keeps, in array order, only the non-null chip
			// models whose Check(32768) is true.
			chips_ = new Vector<ChipModel>();
			for (int i = 0; i < apdat_.chipModels_.Length; i++)
			{
				if (apdat_.chipModels_[i] != null && apdat_.chipModels_[i].Check(32768))
				{
					chips_.AddElement(apdat_.chipModels_[i]);
				}
			}
			// chara_ becomes the first non-null character with type_ 0 and talk_ -1; when there is
			// none it keeps its value, which is 0 on a new form. DrawCharacter and DrawChip2 draw
			// this character.
			for (int j = 0; j < apdat_.characters_.Length; j++)
			{
				if (apdat_.characters_[j] != null && apdat_.characters_[j].type_ == 0 && apdat_.characters_[j].talk_ == -1)
				{
					chara_ = j;
					break;
				}
			}
			// Insertion sort by sort_: each type_ 1 character goes in front of the first element
			// with a strictly larger sort_, otherwise at the end. Equal keys keep array order,
			// e.g. sort_ values 5, 3, 5 give 3, then the first 5, then the second 5.
			enemyList_ = new Vector<Character>();
			for (int k = 0; k < apdat_.characters_.Length; k++)
			{
				if (apdat_.characters_[k] == null || apdat_.characters_[k].type_ != 1)
				{
					continue;
				}
				bool flag = false;
				for (int l = 0; l < enemyList_.Size(); l++)
				{
					Character elementAt = enemyList_.ElementAt(l);
					if (apdat_.characters_[k].sort_ < elementAt.sort_)
					{
						enemyList_.InsertElementAt(apdat_.characters_[k], l);
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					enemyList_.AddElement(apdat_.characters_[k]);
				}
			}
			foots_ = new Vector<Character>();
			for (int m = 0; m < apdat_.characters_.Length; m++)
			{
				if (apdat_.characters_[m] != null && apdat_.characters_[m].Check(8))
				{
					foots_.AddElement(apdat_.characters_[m]);
				}
			}
			// Steps customer_ forward with wrap until it lands on a non-null character with
			// Check(8). The first step moves off its current value, so from 0 on a 10-entry array
			// it tries 1 to 9 and then 0; with no match, the Length steps bring it back to where
			// it began.
			for (int n = 0; n < apdat_.characters_.Length; n++)
			{
				customer_ = (customer_ + 1 + apdat_.characters_.Length) % apdat_.characters_.Length;
				if (apdat_.characters_[customer_] != null && apdat_.characters_[customer_].Check(8))
				{
					break;
				}
			}
			// The same stable sort by sort_ as enemyList_, applied to equipment data whose
			// Check(8) is false.
			equips_ = new Vector<EquipData>();
			for (int num = 0; num < apdat_.equipData_.Length; num++)
			{
				if (apdat_.equipData_[num] == null || apdat_.equipData_[num].Check(8))
				{
					continue;
				}
				bool flag2 = false;
				for (int num2 = 0; num2 < equips_.Size(); num2++)
				{
					EquipData elementAt2 = equips_.ElementAt(num2);
					if (apdat_.equipData_[num].sort_ < elementAt2.sort_)
					{
						equips_.InsertElementAt(apdat_.equipData_[num], num2);
						flag2 = true;
						break;
					}
				}
				if (!flag2)
				{
					equips_.AddElement(apdat_.equipData_[num]);
				}
			}
			// Layer 1 of interface seb 40 is the text area DrawEnemy2 uses; entries 4 and 5 of the
			// sprite size the layout to it.
			int[] sprite = AppData.GetInstance().resInterface_.seb[40].GetSprite(0, 1);
			textLay_ = new TextLayout();
			textLay_.SetSize(sprite[4], sprite[5]);
			textLay_.SetSpeed(3000);
			textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
			textLay_.SetLineSpace(4);
			// Placeholder text for the dialog mock-up; Flush follows SetText before the first
			// draw.
			textLay_.SetText("かいわのてきすと\nかいわのてきすと\nかいわのてきすと\nかいわのてきすと\n");
			textLay_.Flush();
			// Starts at the low end of the 179..184 range that page 13 cycles through.
			skill_ = 179;
			return true;
		}

		public override bool Update()
		{
			base.Update();
			// Keeps an open network connection serviced while this menu is up: the controller
			// updates every frame and sends a NOP whenever CheckNOPMillsecond reports one is due.
			if (NetController.GetInstance().IsConnectionActive())
			{
				NetController instance = NetController.GetInstance();
				instance.Update();
				if (instance.CheckNOPMillsecond())
				{
					instance.ConnectNOP();
				}
			}
			// num is how many times _update runs this frame; with Config.DEBUG_FAST set, held keys
			// can raise it above 1.
			int num = 1;
			if (Config.DEBUG_FAST && canvas_.CheckKeyState(16))
			{
				num = 20;
				if (canvas_.CheckKeyState(32))
				{
					num *= 20;
				}
			}
			if (Config.DEBUG_FAST && canvas_.CheckKeyState(32))
			{
				num = 4;
				if (canvas_.CheckKeyState(32))
				{
					num *= 2;
				}
			}
			// With DEBUG_FAST set and key 128 held, frames where the base update_ count is not a
			// multiple of 20 return early, so the menu advances on only one frame in twenty.
			if (Config.DEBUG_FAST && canvas_.CheckKeyState(128) && update_ % 20 != 0)
			{
				return true;
			}
			JSystem.CurrentTimeMillis();
			// The first pass always runs; each extra pass runs only while Active() reports true.
			for (int i = 0; i < num; i++)
			{
				if (i == 0 || Active())
				{
					_update();
				}
			}
			return true;
		}

		/// <summary>
		/// Runs one step of the menu. It reads the page's row count, applies up/down wrapping and
		/// scrolling, then walks the page's rows with num2 so that only the block whose index
		/// equals select_ reacts. The key codes 65536 and 262144 lower and raise a value, 1048576
		/// confirms, and 131072 and 524288 move the cursor. Some confirm actions return Push's
		/// result at once, which skips the soft-key check and effect update for that frame.
		/// </summary>
		public bool _update()
		{
			base.Update();
			// Here GetText is used only for its page lengths: num is the current page's row count,
			// and num2 is the index of the row being matched.
			string[][][] text = GetText();
			int num = text[page_].Length;
			int num2 = 0;
			// Wraps before it can overflow: at int.MaxValue - 1 the sum becomes int.MaxValue and
			// the modulus gives 0, so frame_ stays non-negative.
			frame_ = (frame_ + 1) % int.MaxValue;
			if (page_ == 0)
			{
				// Up and down wrap through the rows: with page 0's 38 rows, stepping up from row 0
				// gives (0 - 1 + 38) % 38 = 37.
				if (canvas_.CheckKeyRepeat(131072))
				{
					select_ = (select_ - 1 + num) % num;
				}
				if (canvas_.CheckKeyRepeat(524288))
				{
					select_ = (select_ + 1 + num) % num;
				}
				// Keeps the cursor inside the 15 visible rows: moving to row 20 with scrollValue_
				// 0 sets it to 6, showing rows 6 to 20, and wrapping to row 37 sets it to 23.
				if (select_ >= scrollValue_ + 15)
				{
					scrollValue_ = select_ - 14;
				}
				if (select_ < scrollValue_)
				{
					scrollValue_ = select_;
				}
				// Row 0 changes the page on every page. ChangePage sets select_ back to 0, so the
				// cursor stays on this row and repeated presses keep flipping pages.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						// Wraps with PAGE_MAX: stepping left from page 0 of 15 goes to page 14.
						ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
					}
				}
				if (select_ == num2++)
				{
					// Money row: each step moves lngs[0] by 100000, clamped to 0..long.MaxValue,
					// so 50000 stepped down becomes 0. The value is read through a long cast and
					// wrapped back into SecureLong.
					if (canvas_.CheckKeyRepeat(65536))
					{
						apdat_.save_.lngs[0] = (SecureLong)AppData.Clamp((long)apdat_.save_.lngs[0] - 100000L, 0L, long.MaxValue);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						apdat_.save_.lngs[0] = (SecureLong)AppData.Clamp((long)apdat_.save_.lngs[0] + 100000L, 0L, long.MaxValue);
					}
				}
				if (select_ == num2++)
				{
					// The medal, research point and friend point rows change by 10000 per step
					// through AppData's add and subtract methods.
					if (canvas_.CheckKeyRepeat(65536))
					{
						apdat_.SubMedal(10000);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						apdat_.AddMedal(10000, 0);
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						apdat_.SubResearchPoint(10000);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						apdat_.AddResearchPoint(10000);
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						apdat_.SubFriendPoint(10000);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						apdat_.AddFriendPoint(10000);
					}
				}
				// Fills the player human's stamina to GetStaminaMax() and shows the status message
				// for 20 draws.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					apdat_.SetStamina(apdat_.GetMyHuman(), apdat_.GetStaminaMax());
					text_ = "スタミナ回復";
					wait_ = 20;
				}
				// Flips sysSave_.ints[21] between 0 and 1, since (v - 1 + 2) % 2 and (v + 1 + 2) %
				// 2 both swap 0 and 1. The view and surface layout refresh below runs on every
				// frame this row is selected, not only after a key press.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						apdat_.sysSave_.ints[21] = (apdat_.sysSave_.ints[21] - 1 + 2) % 2;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						apdat_.sysSave_.ints[21] = (apdat_.sysSave_.ints[21] + 1 + 2) % 2;
					}
					canvas_.UpdateAdMobView();
					canvas_.GetSurfaceManager().AdjustSurfaceLayout();
				}
				// sysSave_.ints[24] here and save_.ints[11] on the next row flip the same way;
				// after one step, any non-negative start lands on 0 or 1.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						apdat_.sysSave_.ints[24] = (apdat_.sysSave_.ints[24] + 2 - 1) % 2;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						apdat_.sysSave_.ints[24] = (apdat_.sysSave_.ints[24] + 2 + 1) % 2;
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						apdat_.save_.ints[11] = (SecureInt)(((int)apdat_.save_.ints[11] + 2 - 1) % 2);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						apdat_.save_.ints[11] = (SecureInt)(((int)apdat_.save_.ints[11] + 2 + 1) % 2);
					}
				}
				// Opens the time-advance dialog; this push has no return, so the rest of _update
				// still runs this frame.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					SubForm subForm = new SubForm(SubForm.TYPE.DEBUG_TIMEADVANCE);
					Push(subForm);
				}
				// Cycles the player's job_ over every jobData_ index with wrap, including indices
				// whose entry is null.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						apdat_.GetMyHuman().job_ = (apdat_.GetMyHuman().job_ - 1 + apdat_.jobData_.Length) % apdat_.jobData_.Length;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						apdat_.GetMyHuman().job_ = (apdat_.GetMyHuman().job_ + 1 + apdat_.jobData_.Length) % apdat_.jobData_.Length;
					}
				}
				// fukidashi_ wraps over AppData.FUKIDASHI_TEXT; Draw shows the chosen text in a
				// balloon beside row 6 of page 0.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						fukidashi_ = (fukidashi_ - 1 + AppData.FUKIDASHI_TEXT.Length) % AppData.FUKIDASHI_TEXT.Length;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						fukidashi_ = (fukidashi_ + 1 + AppData.FUKIDASHI_TEXT.Length) % AppData.FUKIDASHI_TEXT.Length;
					}
				}
				// Marks every quest active and cleared, moves every zisseki entry to state 2, and
				// sets kikonashi_ to 5 on every non-null entry of the five clothing arrays.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					for (int i = 0; i < apdat_.questData_.Length; i++)
					{
						if (apdat_.questData_[i] != null)
						{
							apdat_.questData_[i].ChangeState(1);
							apdat_.questData_[i].clear_ = true;
						}
					}
					for (int j = 0; j < apdat_.zissekiData_.Length; j++)
					{
						if (apdat_.zissekiData_[j] != null)
						{
							apdat_.zissekiData_[j].ChangeState(2);
						}
					}
					for (int k = 0; k < apdat_.bodyData_.Length; k++)
					{
						if (apdat_.bodyData_[k] != null)
						{
							apdat_.bodyData_[k].kikonashi_ = 5;
						}
					}
					for (int l = 0; l < apdat_.boushiData_.Length; l++)
					{
						if (apdat_.boushiData_[l] != null)
						{
							apdat_.boushiData_[l].kikonashi_ = 5;
						}
					}
					for (int m = 0; m < apdat_.headData_.Length; m++)
					{
						if (apdat_.headData_[m] != null)
						{
							apdat_.headData_[m].kikonashi_ = 5;
						}
					}
					for (int n = 0; n < apdat_.hairData_.Length; n++)
					{
						if (apdat_.hairData_[n] != null)
						{
							apdat_.hairData_[n].kikonashi_ = 5;
						}
					}
					for (int num3 = 0; num3 < apdat_.shippoData_.Length; num3++)
					{
						if (apdat_.shippoData_[num3] != null)
						{
							apdat_.shippoData_[num3].kikonashi_ = 5;
						}
					}
					text_ = "ｸｴｽﾄALL";
					wait_ = 20;
				}
				// For each human that passes IsMyChara, every non-null job is raised to the level
				// cap and its skill points set to the cap. Next, every owned equip is raised to
				// its cap and gets jyougenkihou_ set. Every type_ 2 human then gets pet rank 7 and
				// the maximum pet level.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					for (int num4 = 0; num4 < apdat_.humans_.Size(); num4++)
					{
						Human human = apdat_.humans_.ElementAt(num4);
						for (int num5 = 0; num5 < apdat_.jobData_.Length; num5++)
						{
							if (apdat_.jobData_[num5] == null)
							{
								continue;
							}
							// The IsMyChara test sits inside the job loop, so a human that fails
							// it is still visited once per job but left unchanged.
							if (human.IsMyChara())
							{
								human.AddLv(apdat_.jobData_[num5], JobData.GetLevelMax());
								human.jobSkillPoint_[num5] = (SecureInt)JobData.GetLevelMax();
								// jobSub_ is set only once: after the first job index that differs
								// from job_ is stored, the field is no longer -1.
								if (human.jobSub_ == -1 && human.job_ != num5)
								{
									human.jobSub_ = num5;
								}
							}
						}
					}
					for (int num6 = 0; num6 < apdat_.equips_.Size(); num6++)
					{
						Equip equip = apdat_.equips_.ElementAt(num6);
						equip.jyougenkihou_ = true;
						equip.AddLv(equip.GetLevelMax());
					}
					for (int num7 = 0; num7 < apdat_.humans_.Size(); num7++)
					{
						Human human2 = apdat_.humans_.ElementAt(num7);
						if (human2.type_ == 2)
						{
							human2.petRank_ = (SecureInt)7;
							human2.AddPetLv(Character.GetLevelMax());
						}
					}
					text_ = "ﾚﾍﾞﾙMAX";
					wait_ = 20;
				}
				// Enables every SkillInfo held by the player human.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Human myHuman = apdat_.GetMyHuman();
					for (int num8 = 0; num8 < myHuman.skillInfo_.Size(); num8++)
					{
						SkillInfo skillInfo = myHuman.skillInfo_.ElementAt(num8);
						skillInfo.Enable();
					}
					text_ = "ｽｷﾙALL";
					wait_ = 20;
				}
				// Adds one new Equip for each equipment data whose Check(8) is true; every further
				// press adds more copies.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					for (int num9 = 0; num9 < apdat_.equipData_.Length; num9++)
					{
						if (apdat_.equipData_[num9] != null && apdat_.equipData_[num9].Check(8))
						{
							Equip equip2 = new Equip(apdat_.equipData_[num9], -1);
							apdat_.AddEquip(equip2);
						}
					}
					text_ = "デバッグ装備";
					wait_ = 20;
				}
				// Adds one Equip for each equipment data whose Check(8) is false, and after adding
				// it raises the equip by 1 + AppData.Random(10) levels.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					for (int num10 = 0; num10 < apdat_.equipData_.Length; num10++)
					{
						if (apdat_.equipData_[num10] != null && !apdat_.equipData_[num10].Check(8))
						{
							Equip equip3 = new Equip(apdat_.equipData_[num10], -1);
							apdat_.AddEquip(equip3);
							equip3.AddLv(1 + AppData.Random(10));
						}
					}
					text_ = "装備ALL";
					wait_ = 20;
				}
				// For each type_ 1 character that passes IsNakamaOK, a type 2 Human is created on
				// the player's home map, centred in its view, given a random pet level and added
				// to humans_. It joins pets_ while the player has fewer than 2 pets. Every type_ 1
				// character gets taoshita_ raised by one, recruitable or not, and each press adds
				// a fresh set of monsters.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					for (int num11 = 0; num11 < apdat_.characters_.Length; num11++)
					{
						if (apdat_.characters_[num11] != null && apdat_.characters_[num11].type_ == 1)
						{
							if (apdat_.characters_[num11].IsNakamaOK())
							{
								Human human3 = new Human(2, num11);
								human3.owner_ = apdat_.GetMyHuman();
								human3.map_ = apdat_.GetMyHuman().mapHome_;
								human3.mapHome_ = apdat_.GetMyHuman().mapHome_;
								// Centre of the home map's view: viewX_ + viewW_ / 2 and viewY_ +
								// viewH_ / 2, so a view at x 100 with width 240 gives x 220.
								human3.x_ = human3.map_.viewX_ + human3.map_.viewW_ / 2;
								human3.y_ = human3.map_.viewY_ + human3.map_.viewH_ / 2;
								human3.ChangeState(0);
								human3.AddPetLv(1 + AppData.Random(50));
								apdat_.humans_.AddElement(human3);
								if (apdat_.GetMyHuman().pets_.Size() < 2)
								{
									apdat_.GetMyHuman().pets_.Add(human3);
								}
							}
							apdat_.characters_[num11].taoshita_++;
						}
					}
					text_ = "ﾓﾝｽﾀｰALL";
					wait_ = 20;
				}
				// For chip models with Check(131072), state goes to 1 unless the model references
				// another model (refId_ != -1) whose state_ is already 1. Models with Check(64)
				// get a held count of 99. Models without Check(134217728) gain 495
				// kikonashiNokori_, which adds up on every press.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					for (int num12 = 0; num12 < apdat_.chipModels_.Length; num12++)
					{
						if (apdat_.chipModels_[num12] == null || !apdat_.chipModels_[num12].Check(131072))
						{
							continue;
						}
						if (apdat_.chipModels_[num12].refId_ == -1 || apdat_.chipModels_[apdat_.chipModels_[num12].refId_].state_ != 1)
						{
							apdat_.chipModels_[num12].ChangeState(1);
						}
						if (apdat_.chipModels_[num12].Check(64))
						{
							apdat_.haveChipModels_[num12] = 99;
						}
						if (!apdat_.chipModels_[num12].Check(134217728))
						{
							apdat_.chipModels_[num12].kikonashiNokori_ += 495;
						}
					}
					text_ = "建物ALL";
					wait_ = 20;
				}
				// Items whose Check(8) is false move to state 1 and are stocked by their haveMax_,
				// and those with Check(2) also get purchase_ set. save_.ints[25] then becomes 6,
				// one below the 7 that the page-5 row writes.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					for (int num13 = 0; num13 < apdat_.itemData_.Length; num13++)
					{
						if (apdat_.itemData_[num13] == null || apdat_.itemData_[num13].Check(8))
						{
							continue;
						}
						apdat_.itemData_[num13].ChangeState(1);
						apdat_.itemData_[num13].AddStock(apdat_.itemData_[num13].haveMax_);
						if (apdat_.itemData_[num13].Check(2))
						{
							apdat_.itemData_[num13].purchase_ = true;
						}
					}
					apdat_.save_.ints[25] = (SecureInt)6;
					text_ = "ｱｲﾃﾑALL";
					wait_ = 20;
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					for (int num14 = 0; num14 < apdat_.jobData_.Length; num14++)
					{
						if (apdat_.jobData_[num14] != null)
						{
							apdat_.jobData_[num14].ChangeState(1);
						}
					}
					text_ = "職業ALL";
					wait_ = 20;
				}
				// Only requests still in state 0 move to state 1; requests in any other state keep
				// it.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					for (int num15 = 0; num15 < apdat_.iraiData_.Length; num15++)
					{
						if (apdat_.iraiData_[num15] != null && apdat_.iraiData_[num15].state_ == 0)
						{
							apdat_.iraiData_[num15].ChangeState(1);
						}
					}
					text_ = "依頼ALL";
					wait_ = 20;
				}
				// Moves every non-null entry of the five clothing arrays to state 1 without
				// touching kikonashi_.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					for (int num16 = 0; num16 < apdat_.bodyData_.Length; num16++)
					{
						if (apdat_.bodyData_[num16] != null)
						{
							apdat_.bodyData_[num16].ChangeState(1);
						}
					}
					for (int num17 = 0; num17 < apdat_.boushiData_.Length; num17++)
					{
						if (apdat_.boushiData_[num17] != null)
						{
							apdat_.boushiData_[num17].ChangeState(1);
						}
					}
					for (int num18 = 0; num18 < apdat_.headData_.Length; num18++)
					{
						if (apdat_.headData_[num18] != null)
						{
							apdat_.headData_[num18].ChangeState(1);
						}
					}
					for (int num19 = 0; num19 < apdat_.hairData_.Length; num19++)
					{
						if (apdat_.hairData_[num19] != null)
						{
							apdat_.hairData_[num19].ChangeState(1);
						}
					}
					for (int num20 = 0; num20 < apdat_.shippoData_.Length; num20++)
					{
						if (apdat_.shippoData_[num20] != null)
						{
							apdat_.shippoData_[num20].ChangeState(1);
						}
					}
					text_ = "服装ALL";
					wait_ = 20;
				}
				// Sets every eventNum_ entry to 1, activates and clears every quest, and puts
				// zisseki entries in state 2 and machiTokutyou entries in state 1. Clothing gets
				// kikonashi_ 5 only where state_ is already 1, unlike the quest row above. Finally
				// save_.ints 35 and 39 are set to 1 and 24.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					for (int num21 = 0; num21 < apdat_.eventNum_.Length; num21++)
					{
						apdat_.eventNum_[num21] = 1;
					}
					for (int num22 = 0; num22 < apdat_.questData_.Length; num22++)
					{
						if (apdat_.questData_[num22] != null)
						{
							apdat_.questData_[num22].ChangeState(1);
							apdat_.questData_[num22].clear_ = true;
						}
					}
					for (int num23 = 0; num23 < apdat_.zissekiData_.Length; num23++)
					{
						if (apdat_.zissekiData_[num23] != null)
						{
							apdat_.zissekiData_[num23].ChangeState(2);
						}
					}
					for (int num24 = 0; num24 < apdat_.machiTokutyouData_.Length; num24++)
					{
						if (apdat_.machiTokutyouData_[num24] != null)
						{
							apdat_.machiTokutyouData_[num24].ChangeState(1);
						}
					}
					for (int num25 = 0; num25 < apdat_.bodyData_.Length; num25++)
					{
						if (apdat_.bodyData_[num25] != null && apdat_.bodyData_[num25].state_ == 1)
						{
							apdat_.bodyData_[num25].kikonashi_ = 5;
						}
					}
					for (int num26 = 0; num26 < apdat_.boushiData_.Length; num26++)
					{
						if (apdat_.boushiData_[num26] != null && apdat_.boushiData_[num26].state_ == 1)
						{
							apdat_.boushiData_[num26].kikonashi_ = 5;
						}
					}
					for (int num27 = 0; num27 < apdat_.headData_.Length; num27++)
					{
						if (apdat_.headData_[num27] != null && apdat_.headData_[num27].state_ == 1)
						{
							apdat_.headData_[num27].kikonashi_ = 5;
						}
					}
					for (int num28 = 0; num28 < apdat_.hairData_.Length; num28++)
					{
						if (apdat_.hairData_[num28] != null && apdat_.hairData_[num28].state_ == 1)
						{
							apdat_.hairData_[num28].kikonashi_ = 5;
						}
					}
					for (int num29 = 0; num29 < apdat_.shippoData_.Length; num29++)
					{
						if (apdat_.shippoData_[num29] != null && apdat_.shippoData_[num29].state_ == 1)
						{
							apdat_.shippoData_[num29].kikonashi_ = 5;
						}
					}
					apdat_.save_.ints[35] = (SecureInt)1;
					apdat_.save_.ints[39] = (SecureInt)24;
					text_ = "ｲﾍﾞﾝﾄOFF";
					wait_ = 20;
				}
				// Runs each AppData.MENU_EVENT entry that CheckAlreadyEvent does not report as
				// done, so a second press skips the ones already executed.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					for (int num30 = 0; num30 < AppData.MENU_EVENT.Length; num30++)
					{
						if (!apdat_.CheckAlreadyEvent(AppData.MENU_EVENT[num30]))
						{
							apdat_.ExecEvent(AppData.MENU_EVENT[num30]);
						}
					}
					text_ = "ﾒﾆｭｰALL";
					wait_ = 20;
				}
				// Either horizontal key flips MyConfig.AUTO_RUN; the row shows its current value.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						MyConfig.AUTO_RUN = ((!MyConfig.AUTO_RUN) ? true : false);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						MyConfig.AUTO_RUN = ((!MyConfig.AUTO_RUN) ? true : false);
					}
				}
				// This row and the next one write 9999 into save_.ints 69 and 68.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					apdat_.save_.ints[69] = (SecureInt)9999;
					text_ = "モンスターボックス拡張";
					wait_ = 20;
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					apdat_.save_.ints[68] = (SecureInt)9999;
					text_ = "アイテムボックス拡張";
					wait_ = 20;
				}
				// The BGM index clamps at both ends rather than wrapping: down from 0 stays 0 and
				// up from the last entry stays there. Confirm stops every BGM and SE whose
				// GetState() is 2, then plays the chosen BGM; AppData.BGM maps the index to a
				// sound slot.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						bgm_ = ((bgm_ - 1 < 0) ? 0 : (bgm_ - 1));
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						bgm_ = ((bgm_ + 1 >= AppData.BGM.Length) ? (AppData.BGM.Length - 1) : (bgm_ + 1));
					}
					if (canvas_.CheckKeyRepeat(1048576))
					{
						for (int num31 = 0; num31 < AppData.BGM.Length; num31++)
						{
							if (apdat_.resSound_.sound[AppData.BGM[num31]].GetState() == 2)
							{
								apdat_.resSound_.sound[AppData.BGM[num31]].Stop();
							}
						}
						for (int num32 = 0; num32 < AppData.SE.Length; num32++)
						{
							if (apdat_.resSound_.sound[AppData.SE[num32]].GetState() == 2)
							{
								apdat_.resSound_.sound[AppData.SE[num32]].Stop();
							}
						}
						apdat_.PlayBgm(AppData.BGM[bgm_]);
					}
				}
				// The SE row works like the BGM row: it clamps se_ to AppData.SE and stops all
				// playing sounds before PlaySe.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						se_ = ((se_ - 1 < 0) ? 0 : (se_ - 1));
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						se_ = ((se_ + 1 >= AppData.SE.Length) ? (AppData.SE.Length - 1) : (se_ + 1));
					}
					if (canvas_.CheckKeyRepeat(1048576))
					{
						for (int num33 = 0; num33 < AppData.BGM.Length; num33++)
						{
							if (apdat_.resSound_.sound[AppData.BGM[num33]].GetState() == 2)
							{
								apdat_.resSound_.sound[AppData.BGM[num33]].Stop();
							}
						}
						for (int num34 = 0; num34 < AppData.SE.Length; num34++)
						{
							if (apdat_.resSound_.sound[AppData.SE[num34]].GetState() == 2)
							{
								apdat_.resSound_.sound[AppData.SE[num34]].Stop();
							}
						}
						apdat_.PlaySe(AppData.SE[se_]);
					}
				}
				// talk_ wraps over AppData.talks_. Confirm opens the talk form only for a non-null
				// entry and returns Push's result, which ends this _update early.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						talk_ = (talk_ - 1 + AppData.talks_.Length) % AppData.talks_.Length;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						talk_ = (talk_ + 1 + AppData.talks_.Length) % AppData.talks_.Length;
					}
					if (canvas_.CheckKeyRepeat(1048576) && AppData.talks_[talk_] != null)
					{
						SubForm subForm2 = SubForm.MakeTalkForm(talk_, null);
						return Push(subForm2);
					}
				}
				// The event message and news rows follow the same pattern, indexing
				// apdat_.eventMsgs_ and apdat_.newsTexts_ and opening MakeEvent or MakeNews.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						eventMsg_ = (eventMsg_ - 1 + apdat_.eventMsgs_.Length) % apdat_.eventMsgs_.Length;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						eventMsg_ = (eventMsg_ + 1 + apdat_.eventMsgs_.Length) % apdat_.eventMsgs_.Length;
					}
					if (canvas_.CheckKeyRepeat(1048576) && apdat_.eventMsgs_[eventMsg_] != null)
					{
						SubForm subForm3 = SubForm.MakeEvent(apdat_.eventMsgs_[eventMsg_], null);
						return Push(subForm3);
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						news_ = (news_ - 1 + apdat_.newsTexts_.Length) % apdat_.newsTexts_.Length;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						news_ = (news_ + 1 + apdat_.newsTexts_.Length) % apdat_.newsTexts_.Length;
					}
					if (canvas_.CheckKeyRepeat(1048576) && apdat_.newsTexts_[news_] != null)
					{
						SubForm subForm4 = SubForm.MakeNews(news_, null);
						return Push(subForm4);
					}
				}
				// Shares formEditorId_ with the next row. Confirm builds the editor through
				// SubFormEx.MakeFormEditor and pushes it only when the result is non-null.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						int num35 = (int)(formEditorId_ - 1);
						formEditorId_ = (SubFormEx.FORM_EDITOR)num35;
						if (num35 < 0)
						{
							formEditorId_ = SubFormEx.FORM_EDITOR.Title;
						}
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						int num36 = (int)(formEditorId_ + 1);
						formEditorId_ = (SubFormEx.FORM_EDITOR)num36;
						if (num36 >= 12)
						{
							formEditorId_ = SubFormEx.FORM_EDITOR.Itemippai;
						}
					}
					if (canvas_.CheckKeyRepeat(1048576))
					{
						SubFormEx subFormEx = SubFormEx.MakeFormEditor(formEditorId_);
						if (subFormEx != null)
						{
							return Push(subFormEx);
						}
					}
				}
				// Steps the id in the same way as the previous row, but builds the form through
				// SubFormExSub.MakeFormEditor.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						int num37 = (int)(formEditorId_ - 1);
						formEditorId_ = (SubFormEx.FORM_EDITOR)num37;
						if (num37 < 0)
						{
							formEditorId_ = SubFormEx.FORM_EDITOR.Title;
						}
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						int num38 = (int)(formEditorId_ + 1);
						formEditorId_ = (SubFormEx.FORM_EDITOR)num38;
						if (num38 >= 12)
						{
							formEditorId_ = SubFormEx.FORM_EDITOR.Itemippai;
						}
					}
					if (canvas_.CheckKeyRepeat(1048576))
					{
						SubFormEx subFormEx2 = SubFormExSub.MakeFormEditor(formEditorId_);
						if (subFormEx2 != null)
						{
							return Push(subFormEx2);
						}
					}
				}
				// This row (weapon) and the next (shield) change zokusei_ within 0..5 using mod 6,
				// and only when that slot holds an equip.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536) && apdat_.GetMyHuman().buki_ != null)
					{
						apdat_.GetMyHuman().buki_.zokusei_ = (SecureInt)(((int)apdat_.GetMyHuman().buki_.zokusei_ + 1 + 6) % 6);
					}
					if (canvas_.CheckKeyRepeat(262144) && apdat_.GetMyHuman().buki_ != null)
					{
						apdat_.GetMyHuman().buki_.zokusei_ = (SecureInt)(((int)apdat_.GetMyHuman().buki_.zokusei_ - 1 + 6) % 6);
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536) && apdat_.GetMyHuman().tate_ != null)
					{
						apdat_.GetMyHuman().tate_.zokusei_ = (SecureInt)(((int)apdat_.GetMyHuman().tate_.zokusei_ + 1 + 6) % 6);
					}
					if (canvas_.CheckKeyRepeat(262144) && apdat_.GetMyHuman().tate_ != null)
					{
						apdat_.GetMyHuman().tate_.zokusei_ = (SecureInt)(((int)apdat_.GetMyHuman().tate_.zokusei_ - 1 + 6) % 6);
					}
				}
				// Sets enable_ on every map in the scene's town map list.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					for (int num39 = 0; num39 < apdat_.scene_.GetTownMapList().Size(); num39++)
					{
						Map map = apdat_.scene_.GetTownMapList().ElementAt(num39);
						map.enable_ = true;
					}
				}
			}
			else if (page_ == 1)
			{
				if (canvas_.CheckKeyRepeat(131072))
				{
					select_ = (select_ - 1 + num) % num;
				}
				if (canvas_.CheckKeyRepeat(524288))
				{
					select_ = (select_ + 1 + num) % num;
				}
				if (select_ >= scrollValue_ + 15)
				{
					scrollValue_ = select_ - 14;
				}
				if (select_ < scrollValue_)
				{
					scrollValue_ = select_;
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
					}
				}
				// Steps chip_ to the next non-null chip model with wrap, trying at most Length
				// entries, then resets dir_ to that model's frame_ % 4.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						for (int num40 = 0; num40 < apdat_.chipModels_.Length; num40++)
						{
							chip_ = (chip_ - 1 + apdat_.chipModels_.Length) % apdat_.chipModels_.Length;
							if (apdat_.chipModels_[chip_] != null)
							{
								break;
							}
						}
						dir_ = apdat_.chipModels_[chip_].frame_ % 4;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						for (int num41 = 0; num41 < apdat_.chipModels_.Length; num41++)
						{
							chip_ = (chip_ + 1 + apdat_.chipModels_.Length) % apdat_.chipModels_.Length;
							if (apdat_.chipModels_[chip_] != null)
							{
								break;
							}
						}
						dir_ = apdat_.chipModels_[chip_].frame_ % 4;
					}
				}
				// Rotates dir_ until rotateFlag_ has bit 1 << dir_ set. For example, with dir_ 2
				// and only bits 0 and 2 set, right goes to 3 (clear), then to 0 (set) and stops.
				// With no bits set, the four steps bring dir_ back to its start.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						for (int num42 = 0; num42 < 4; num42++)
						{
							dir_ = (dir_ - 1 + 4) % 4;
							if (BitUtil.Check(apdat_.chipModels_[chip_].rotateFlag_, 1 << dir_))
							{
								break;
							}
						}
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						for (int num43 = 0; num43 < 4; num43++)
						{
							dir_ = (dir_ + 1 + 4) % 4;
							if (BitUtil.Check(apdat_.chipModels_[chip_].rotateFlag_, 1 << dir_))
							{
								break;
							}
						}
					}
				}
			}
			else if (page_ == 2)
			{
				if (canvas_.CheckKeyRepeat(131072))
				{
					select_ = (select_ - 1 + num) % num;
				}
				if (canvas_.CheckKeyRepeat(524288))
				{
					select_ = (select_ + 1 + num) % num;
				}
				if (select_ >= scrollValue_ + 15)
				{
					scrollValue_ = select_ - 14;
				}
				if (select_ < scrollValue_)
				{
					scrollValue_ = select_;
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
					}
				}
				// Chooses which seb table DrawCharacter uses; SEB_PAGE_MAX is the modulus.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						sebPage_ = (sebPage_ - 1) % SEB_PAGE_MAX;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						sebPage_ = (sebPage_ + 1) % SEB_PAGE_MAX;
					}
				}
				// The body, head, hair, hat and tail rows each step their index with wrap to the
				// next non-null entry of their data array, stopping after one full lap.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						for (int num44 = 0; num44 < apdat_.bodyData_.Length; num44++)
						{
							body_ = (body_ - 1 + apdat_.bodyData_.Length) % apdat_.bodyData_.Length;
							if (apdat_.bodyData_[body_] != null)
							{
								break;
							}
						}
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						for (int num45 = 0; num45 < apdat_.bodyData_.Length; num45++)
						{
							body_ = (body_ + 1 + apdat_.bodyData_.Length) % apdat_.bodyData_.Length;
							if (apdat_.bodyData_[body_] != null)
							{
								break;
							}
						}
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						for (int num46 = 0; num46 < apdat_.headData_.Length; num46++)
						{
							head_ = (head_ - 1 + apdat_.headData_.Length) % apdat_.headData_.Length;
							if (apdat_.headData_[head_] != null)
							{
								break;
							}
						}
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						for (int num47 = 0; num47 < apdat_.headData_.Length; num47++)
						{
							head_ = (head_ + 1 + apdat_.headData_.Length) % apdat_.headData_.Length;
							if (apdat_.headData_[head_] != null)
							{
								break;
							}
						}
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						for (int num48 = 0; num48 < apdat_.hairData_.Length; num48++)
						{
							hair_ = (hair_ - 1 + apdat_.hairData_.Length) % apdat_.hairData_.Length;
							if (apdat_.hairData_[hair_] != null)
							{
								break;
							}
						}
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						for (int num49 = 0; num49 < apdat_.hairData_.Length; num49++)
						{
							hair_ = (hair_ + 1 + apdat_.hairData_.Length) % apdat_.hairData_.Length;
							if (apdat_.hairData_[hair_] != null)
							{
								break;
							}
						}
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						for (int num50 = 0; num50 < apdat_.boushiData_.Length; num50++)
						{
							boushi_ = (boushi_ - 1 + apdat_.boushiData_.Length) % apdat_.boushiData_.Length;
							if (apdat_.boushiData_[boushi_] != null)
							{
								break;
							}
						}
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						for (int num51 = 0; num51 < apdat_.boushiData_.Length; num51++)
						{
							boushi_ = (boushi_ + 1 + apdat_.boushiData_.Length) % apdat_.boushiData_.Length;
							if (apdat_.boushiData_[boushi_] != null)
							{
								break;
							}
						}
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						for (int num52 = 0; num52 < apdat_.shippoData_.Length; num52++)
						{
							shippo_ = (shippo_ - 1 + apdat_.shippoData_.Length) % apdat_.shippoData_.Length;
							if (apdat_.shippoData_[shippo_] != null)
							{
								break;
							}
						}
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						for (int num53 = 0; num53 < apdat_.shippoData_.Length; num53++)
						{
							shippo_ = (shippo_ + 1 + apdat_.shippoData_.Length) % apdat_.shippoData_.Length;
							if (apdat_.shippoData_[shippo_] != null)
							{
								break;
							}
						}
					}
				}
				// The weapon and shield rows step through equipData_ and stop only on entries with
				// type_ 0 or type_ 1 respectively.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						for (int num54 = 0; num54 < apdat_.equipData_.Length; num54++)
						{
							buki_ = (buki_ - 1 + apdat_.equipData_.Length) % apdat_.equipData_.Length;
							if (apdat_.equipData_[buki_] != null && apdat_.equipData_[buki_].type_ == 0)
							{
								break;
							}
						}
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						for (int num55 = 0; num55 < apdat_.equipData_.Length; num55++)
						{
							buki_ = (buki_ + 1 + apdat_.equipData_.Length) % apdat_.equipData_.Length;
							if (apdat_.equipData_[buki_] != null && apdat_.equipData_[buki_].type_ == 0)
							{
								break;
							}
						}
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						for (int num56 = 0; num56 < apdat_.equipData_.Length; num56++)
						{
							tate_ = (tate_ - 1 + apdat_.equipData_.Length) % apdat_.equipData_.Length;
							if (apdat_.equipData_[tate_] != null && apdat_.equipData_[tate_].type_ == 1)
							{
								break;
							}
						}
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						for (int num57 = 0; num57 < apdat_.equipData_.Length; num57++)
						{
							tate_ = (tate_ + 1 + apdat_.equipData_.Length) % apdat_.equipData_.Length;
							if (apdat_.equipData_[tate_] != null && apdat_.equipData_[tate_].type_ == 1)
							{
								break;
							}
						}
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						dir_ = (dir_ - 1 + DIR_TEXT.Length) % DIR_TEXT.Length;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						dir_ = (dir_ + 1 + DIR_TEXT.Length) % DIR_TEXT.Length;
					}
				}
				// Four rows tune AppData's effect alpha values, wrapping in 0..255: 0 stepped down
				// gives (0 - 1 + 256) % 256 = 255.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						AppData.EFFECT1_ALPHA_SRC = (AppData.EFFECT1_ALPHA_SRC - 1 + 256) % 256;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						AppData.EFFECT1_ALPHA_SRC = (AppData.EFFECT1_ALPHA_SRC + 1 + 256) % 256;
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						AppData.EFFECT1_ALPHA_DST = (AppData.EFFECT1_ALPHA_DST - 1 + 256) % 256;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						AppData.EFFECT1_ALPHA_DST = (AppData.EFFECT1_ALPHA_DST + 1 + 256) % 256;
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						AppData.EFFECT2_ALPHA_SRC = (AppData.EFFECT2_ALPHA_SRC - 1 + 256) % 256;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						AppData.EFFECT2_ALPHA_SRC = (AppData.EFFECT2_ALPHA_SRC + 1 + 256) % 256;
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						AppData.EFFECT2_ALPHA_DST = (AppData.EFFECT2_ALPHA_DST - 1 + 256) % 256;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						AppData.EFFECT2_ALPHA_DST = (AppData.EFFECT2_ALPHA_DST + 1 + 256) % 256;
					}
				}
				// The last three rows flip MyConfig display switches on confirm; DrawCharacter
				// checks HYOUZI_ENSYUTU before drawing the effect layer.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					MyConfig.HYOUZI_BUKI = !MyConfig.HYOUZI_BUKI;
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					MyConfig.HYOUZI_TATE = !MyConfig.HYOUZI_TATE;
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					MyConfig.HYOUZI_ENSYUTU = !MyConfig.HYOUZI_ENSYUTU;
				}
			}
			else if (page_ == 3)
			{
				if (canvas_.CheckKeyRepeat(131072))
				{
					select_ = (select_ - 1 + num) % num;
				}
				if (canvas_.CheckKeyRepeat(524288))
				{
					select_ = (select_ + 1 + num) % num;
				}
				if (select_ >= scrollValue_ + 15)
				{
					scrollValue_ = select_ - 14;
				}
				if (select_ < scrollValue_)
				{
					scrollValue_ = select_;
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
					}
				}
				// Steps enemy_ with wrap to the next non-null type_ 1 character; DrawEnemy draws
				// that index.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						for (int num58 = 0; num58 < apdat_.characters_.Length; num58++)
						{
							enemy_ = (enemy_ - 1 + apdat_.characters_.Length) % apdat_.characters_.Length;
							if (apdat_.characters_[enemy_] != null && apdat_.characters_[enemy_].type_ == 1)
							{
								break;
							}
						}
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						for (int num59 = 0; num59 < apdat_.characters_.Length; num59++)
						{
							enemy_ = (enemy_ + 1 + apdat_.characters_.Length) % apdat_.characters_.Length;
							if (apdat_.characters_[enemy_] != null && apdat_.characters_[enemy_].type_ == 1)
							{
								break;
							}
						}
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						dir_ = (dir_ - 1 + DIR_TEXT.Length) % DIR_TEXT.Length;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						dir_ = (dir_ + 1 + DIR_TEXT.Length) % DIR_TEXT.Length;
					}
				}
			}
			else if (page_ == 4)
			{
				if (canvas_.CheckKeyRepeat(131072))
				{
					select_ = (select_ - 1 + num) % num;
				}
				if (canvas_.CheckKeyRepeat(524288))
				{
					select_ = (select_ + 1 + num) % num;
				}
				if (select_ >= scrollValue_ + 15)
				{
					scrollValue_ = select_ - 14;
				}
				if (select_ < scrollValue_)
				{
					scrollValue_ = select_;
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
					}
				}
				// Snapshot of dir_ before this frame's input.
				int num60 = dir_;
				if (select_ == num2++)
				{
					// chip2_ wraps over chips_, dir_ is reset from the new model's frame_ % 4, and
					// num60 becomes -1.
					if (canvas_.CheckKeyRepeat(65536))
					{
						chip2_ = (chip2_ - 1 + chips_.Size()) % chips_.Size();
						ChipModel chipModel = chips_.ElementAt(chip2_);
						dir_ = chipModel.frame_ % 4;
						num60 = -1;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						chip2_ = (chip2_ + 1 + chips_.Size()) % chips_.Size();
						ChipModel chipModel2 = chips_.ElementAt(chip2_);
						dir_ = chipModel2.frame_ % 4;
						num60 = -1;
					}
				}
				// -1 never equals a direction from frame_ % 4, so the cached positions are
				// reloaded after a chip change even when the new model faces the same way.
				if (num60 != dir_)
				{
					ChipModel chipModel3 = chips_.ElementAt(chip2_);
					// Position 0 of the current direction is always read. x2_ and y2_ stay
					// int.MaxValue when the model has only one position. The x2 and y2 rows
					// write to usePos_[dir_][1] only when that position exists.
					x1_ = chipModel3.usePos_[dir_][0][0];
					y1_ = chipModel3.usePos_[dir_][0][1];
					x2_ = int.MaxValue;
					y2_ = int.MaxValue;
					if (chipModel3.usePos_[dir_].Length > 1)
					{
						x2_ = chipModel3.usePos_[dir_][1][0];
						y2_ = chipModel3.usePos_[dir_][1][1];
					}
				}
				// Each step changes both the cached value and the model's usePos_ array, so the
				// edit lands in the chip model's own position data.
				if (select_ == num2++)
				{
					ChipModel chipModel4 = chips_.ElementAt(chip2_);
					if (canvas_.CheckKeyRepeat(65536))
					{
						x1_--;
						chipModel4.usePos_[dir_][0][0]--;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						x1_++;
						chipModel4.usePos_[dir_][0][0]++;
					}
				}
				if (select_ == num2++)
				{
					ChipModel chipModel5 = chips_.ElementAt(chip2_);
					if (canvas_.CheckKeyRepeat(65536))
					{
						y1_--;
						chipModel5.usePos_[dir_][0][1]--;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						y1_++;
						chipModel5.usePos_[dir_][0][1]++;
					}
				}
				if (select_ == num2++)
				{
					ChipModel chipModel6 = chips_.ElementAt(chip2_);
					if (canvas_.CheckKeyRepeat(65536) && chipModel6.usePos_[dir_].Length > 1)
					{
						x2_--;
						chipModel6.usePos_[dir_][1][0]--;
					}
					if (canvas_.CheckKeyRepeat(262144) && chipModel6.usePos_[dir_].Length > 1)
					{
						x2_++;
						chipModel6.usePos_[dir_][1][0]++;
					}
				}
				if (select_ == num2++)
				{
					ChipModel chipModel7 = chips_.ElementAt(chip2_);
					if (canvas_.CheckKeyRepeat(65536) && chipModel7.usePos_[dir_].Length > 1)
					{
						y2_--;
						chipModel7.usePos_[dir_][1][1]--;
					}
					if (canvas_.CheckKeyRepeat(262144) && chipModel7.usePos_[dir_].Length > 1)
					{
						y2_++;
						chipModel7.usePos_[dir_][1][1]++;
					}
				}
			}
			else if (page_ == 5)
			{
				if (canvas_.CheckKeyRepeat(131072))
				{
					select_ = (select_ - 1 + num) % num;
				}
				if (canvas_.CheckKeyRepeat(524288))
				{
					select_ = (select_ + 1 + num) % num;
				}
				if (select_ >= scrollValue_ + 15)
				{
					scrollValue_ = select_ - 14;
				}
				if (select_ < scrollValue_)
				{
					scrollValue_ = select_;
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
					}
				}
				// Writes 7 to save_.ints[25]; later presses write the same value again.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					apdat_.save_.ints[25] = (SecureInt)7;
					text_ = "ｱｲﾃﾑｼｮｯﾌﾟ最大";
					wait_ = 20;
				}
				// Sets buyNum_ to 100 on every non-null item.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					for (int num61 = 0; num61 < apdat_.itemData_.Length; num61++)
					{
						if (apdat_.itemData_[num61] != null)
						{
							apdat_.itemData_[num61].buyNum_ = 100;
						}
					}
					text_ = "ｱｲﾃﾑ購入数最大";
					wait_ = 20;
				}
			}
			else if (page_ == 6)
			{
				if (canvas_.CheckKeyRepeat(131072))
				{
					select_ = (select_ - 1 + num) % num;
				}
				if (canvas_.CheckKeyRepeat(524288))
				{
					select_ = (select_ + 1 + num) % num;
				}
				if (select_ >= scrollValue_ + 15)
				{
					scrollValue_ = select_ - 14;
				}
				if (select_ < scrollValue_)
				{
					scrollValue_ = select_;
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
					}
				}
				// Flips GameFormBase.ENABLE_FRAME_SKIP and shows the new value in the status line.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					GameFormBase.ENABLE_FRAME_SKIP = !GameFormBase.ENABLE_FRAME_SKIP;
					text_ = "ﾌﾚｰﾑｽｷｯﾌﾟ" + GameFormBase.ENABLE_FRAME_SKIP;
					wait_ = 20;
				}
			}
			else if (page_ == 7)
			{
				if (canvas_.CheckKeyRepeat(131072))
				{
					select_ = (select_ - 1 + num) % num;
				}
				if (canvas_.CheckKeyRepeat(524288))
				{
					select_ = (select_ + 1 + num) % num;
				}
				if (select_ >= scrollValue_ + 15)
				{
					scrollValue_ = select_ - 14;
				}
				if (select_ < scrollValue_)
				{
					scrollValue_ = select_;
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
					}
				}
				// Not gated by select_, so the horizontal keys step atlasIndex_ whatever row is
				// selected; with row 0 selected, the same press also changes the page.
				ImageAtlasManager instance = ImageAtlasManager.GetInstance();
				if (instance.GetAtlasCount() > 0)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						atlasIndex_ = (atlasIndex_ - 1 + instance.GetAtlasCount()) % instance.GetAtlasCount();
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						atlasIndex_ = (atlasIndex_ + 1 + instance.GetAtlasCount()) % instance.GetAtlasCount();
					}
				}
			}
			else if (page_ == 8)
			{
				if (canvas_.CheckKeyRepeat(131072))
				{
					select_ = (select_ - 1 + num) % num;
				}
				if (canvas_.CheckKeyRepeat(524288))
				{
					select_ = (select_ + 1 + num) % num;
				}
				if (select_ >= scrollValue_ + 15)
				{
					scrollValue_ = select_ - 14;
				}
				if (select_ < scrollValue_)
				{
					scrollValue_ = select_;
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
					}
				}
				// Rows 1 to 22 each open a sub-form of a fixed type on confirm. Pushes without
				// return let the remaining rows of this frame run, while those with return end
				// _update at once.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Push(new SubForm(SubForm.TYPE.SHOP_ITEM));
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Push(new SubForm(SubForm.TYPE.SHOP_BUILDING));
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Push(new SubForm(SubForm.TYPE.SHOP_BUKI));
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Push(new SubForm(SubForm.TYPE.SHOP_BOUGU));
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Push(new SubForm(SubForm.TYPE.PET_GOUSEI1));
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Push(new SubForm(SubForm.TYPE.SOUBI_KYOUKA_MENU));
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Push(new SubForm(SubForm.TYPE.SHOP_SKILL_MENU));
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Push(new SubForm(SubForm.TYPE.URANAI));
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Push(new SubForm(SubForm.TYPE.SHOP_FRIEND_MENU));
				}
				// Chip model 23 is handed to the new-building dialog before it is pushed.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					SubForm subForm5 = new SubForm(SubForm.TYPE.NEW_BUILDING);
					subForm5.chipModel_ = apdat_.chipModels_[23];
					return Push(subForm5);
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					// value0_ and value1_ are filled in before the push, so the dialog opens with
					// them already set.
					SubForm subForm6 = new SubForm(SubForm.TYPE.GET_TICKET);
					subForm6.value0_ = 9999;
					return Push(subForm6);
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					SubForm subForm7 = new SubForm(SubForm.TYPE.GET_FRIEND_POINT);
					subForm7.value0_ = 9999;
					return Push(subForm7);
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					SubForm subForm8 = new SubForm(SubForm.TYPE.FRIEND_SHINSEI_KYOKA_SAREMASHITA);
					return Push(subForm8);
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					SubForm subForm9 = new SubForm(SubForm.TYPE.ZISSEKI_RANKUP);
					return Push(subForm9);
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					SubForm subForm10 = new SubForm(SubForm.TYPE.GET_ITEM);
					subForm10.value1_ = 4;
					return Push(subForm10);
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					SubForm subForm11 = new SubForm(SubForm.TYPE.GET_HUKUSOU);
					subForm11.value1_ = 166;
					return Push(subForm11);
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					SubForm subForm12 = new SubForm(SubForm.TYPE.NEW_MACHI_TOKUTYOU);
					return Push(subForm12);
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					SubForm subForm13 = new SubForm(SubForm.TYPE.MONSTER_ZITEN_LIST);
					return Push(subForm13);
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					SubForm subForm14 = new SubForm(SubForm.TYPE.FRIEND_BONUS);
					return Push(subForm14);
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Push(new SubForm(SubForm.TYPE.SHOP_HUKU));
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Push(new SubForm(SubForm.TYPE.LOGIN_BONUS));
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					SubForm subForm15 = new SubForm(SubForm.TYPE.GET_RESEARCH_POINT);
					subForm15.value0_ = 9999;
					return Push(subForm15);
				}
			}
			else if (page_ == 9)
			{
				if (canvas_.CheckKeyRepeat(131072))
				{
					select_ = (select_ - 1 + num) % num;
				}
				if (canvas_.CheckKeyRepeat(524288))
				{
					select_ = (select_ + 1 + num) % num;
				}
				if (select_ >= scrollValue_ + 15)
				{
					scrollValue_ = select_ - 14;
				}
				if (select_ < scrollValue_)
				{
					scrollValue_ = select_;
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
					}
				}
				// save_.ints[44] wraps in 0..3 and indexes Battle.WEATHER_TEXT for the label.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						apdat_.save_.ints[44] = (SecureInt)(((int)apdat_.save_.ints[44] - 1 + 4) % 4);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						apdat_.save_.ints[44] = (SecureInt)(((int)apdat_.save_.ints[44] + 1 + 4) % 4);
					}
				}
				// Each of the nine status rows applies one skill from 153 to 161 to everyone
				// returned by GetPlayerList(true) and GetEnemyList(true). Every row passes
				// skillData_[156].koukaFrame_ as the third argument, whichever skill it applies.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Vector<Human> playerList = apdat_.battle_.GetPlayerList(true);
					for (int num62 = 0; num62 < playerList.Size(); num62++)
					{
						Human human = playerList.ElementAt(num62);
						human.AddSkillKouka(apdat_.skillData_[153], null, apdat_.skillData_[156].koukaFrame_);
					}
					playerList = apdat_.battle_.GetEnemyList(true);
					for (int num63 = 0; num63 < playerList.Size(); num63++)
					{
						Human human2 = playerList.ElementAt(num63);
						human2.AddSkillKouka(apdat_.skillData_[153], null, apdat_.skillData_[156].koukaFrame_);
					}
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Vector<Human> playerList2 = apdat_.battle_.GetPlayerList(true);
					for (int num64 = 0; num64 < playerList2.Size(); num64++)
					{
						Human human3 = playerList2.ElementAt(num64);
						human3.AddSkillKouka(apdat_.skillData_[154], null, apdat_.skillData_[156].koukaFrame_);
					}
					playerList2 = apdat_.battle_.GetEnemyList(true);
					for (int num65 = 0; num65 < playerList2.Size(); num65++)
					{
						Human human4 = playerList2.ElementAt(num65);
						human4.AddSkillKouka(apdat_.skillData_[154], null, apdat_.skillData_[156].koukaFrame_);
					}
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Vector<Human> playerList3 = apdat_.battle_.GetPlayerList(true);
					for (int num66 = 0; num66 < playerList3.Size(); num66++)
					{
						Human human5 = playerList3.ElementAt(num66);
						human5.AddSkillKouka(apdat_.skillData_[155], null, apdat_.skillData_[156].koukaFrame_);
					}
					playerList3 = apdat_.battle_.GetEnemyList(true);
					for (int num67 = 0; num67 < playerList3.Size(); num67++)
					{
						Human human6 = playerList3.ElementAt(num67);
						human6.AddSkillKouka(apdat_.skillData_[155], null, apdat_.skillData_[156].koukaFrame_);
					}
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Vector<Human> playerList4 = apdat_.battle_.GetPlayerList(true);
					for (int num68 = 0; num68 < playerList4.Size(); num68++)
					{
						Human human7 = playerList4.ElementAt(num68);
						human7.AddSkillKouka(apdat_.skillData_[156], null, apdat_.skillData_[156].koukaFrame_);
					}
					playerList4 = apdat_.battle_.GetEnemyList(true);
					for (int num69 = 0; num69 < playerList4.Size(); num69++)
					{
						Human human8 = playerList4.ElementAt(num69);
						human8.AddSkillKouka(apdat_.skillData_[156], null, apdat_.skillData_[156].koukaFrame_);
					}
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Vector<Human> playerList5 = apdat_.battle_.GetPlayerList(true);
					for (int num70 = 0; num70 < playerList5.Size(); num70++)
					{
						Human human9 = playerList5.ElementAt(num70);
						human9.AddSkillKouka(apdat_.skillData_[157], null, apdat_.skillData_[156].koukaFrame_);
					}
					playerList5 = apdat_.battle_.GetEnemyList(true);
					for (int num71 = 0; num71 < playerList5.Size(); num71++)
					{
						Human human10 = playerList5.ElementAt(num71);
						human10.AddSkillKouka(apdat_.skillData_[157], null, apdat_.skillData_[156].koukaFrame_);
					}
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Vector<Human> playerList6 = apdat_.battle_.GetPlayerList(true);
					for (int num72 = 0; num72 < playerList6.Size(); num72++)
					{
						Human human11 = playerList6.ElementAt(num72);
						human11.AddSkillKouka(apdat_.skillData_[158], null, apdat_.skillData_[156].koukaFrame_);
					}
					playerList6 = apdat_.battle_.GetEnemyList(true);
					for (int num73 = 0; num73 < playerList6.Size(); num73++)
					{
						Human human12 = playerList6.ElementAt(num73);
						human12.AddSkillKouka(apdat_.skillData_[158], null, apdat_.skillData_[156].koukaFrame_);
					}
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Vector<Human> playerList7 = apdat_.battle_.GetPlayerList(true);
					for (int num74 = 0; num74 < playerList7.Size(); num74++)
					{
						Human human13 = playerList7.ElementAt(num74);
						human13.AddSkillKouka(apdat_.skillData_[159], null, apdat_.skillData_[156].koukaFrame_);
					}
					playerList7 = apdat_.battle_.GetEnemyList(true);
					for (int num75 = 0; num75 < playerList7.Size(); num75++)
					{
						Human human14 = playerList7.ElementAt(num75);
						human14.AddSkillKouka(apdat_.skillData_[159], null, apdat_.skillData_[156].koukaFrame_);
					}
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Vector<Human> playerList8 = apdat_.battle_.GetPlayerList(true);
					for (int num76 = 0; num76 < playerList8.Size(); num76++)
					{
						Human human15 = playerList8.ElementAt(num76);
						human15.AddSkillKouka(apdat_.skillData_[160], null, apdat_.skillData_[156].koukaFrame_);
					}
					playerList8 = apdat_.battle_.GetEnemyList(true);
					for (int num77 = 0; num77 < playerList8.Size(); num77++)
					{
						Human human16 = playerList8.ElementAt(num77);
						human16.AddSkillKouka(apdat_.skillData_[160], null, apdat_.skillData_[156].koukaFrame_);
					}
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					Vector<Human> playerList9 = apdat_.battle_.GetPlayerList(true);
					for (int num78 = 0; num78 < playerList9.Size(); num78++)
					{
						Human human17 = playerList9.ElementAt(num78);
						human17.AddSkillKouka(apdat_.skillData_[161], null, apdat_.skillData_[156].koukaFrame_);
					}
					playerList9 = apdat_.battle_.GetEnemyList(true);
					for (int num79 = 0; num79 < playerList9.Size(); num79++)
					{
						Human human18 = playerList9.ElementAt(num79);
						human18.AddSkillKouka(apdat_.skillData_[161], null, apdat_.skillData_[156].koukaFrame_);
					}
				}
			}
			else if (page_ == 10)
			{
				if (canvas_.CheckKeyRepeat(131072))
				{
					select_ = (select_ - 1 + num) % num;
				}
				if (canvas_.CheckKeyRepeat(524288))
				{
					select_ = (select_ + 1 + num) % num;
				}
				if (select_ >= scrollValue_ + 15)
				{
					scrollValue_ = select_ - 14;
				}
				if (select_ < scrollValue_)
				{
					scrollValue_ = select_;
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
					}
				}
				// enemylistindex_ wraps over the sorted enemyList_. The character below is read
				// after this row, so edits made in the same frame go to the newly selected enemy.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						enemylistindex_ = (enemylistindex_ - 1 + enemyList_.Size()) % enemyList_.Size();
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						enemylistindex_ = (enemylistindex_ + 1 + enemyList_.Size()) % enemyList_.Size();
					}
				}
				Character character = enemyList_.ElementAt(enemylistindex_);
				// The offset rows add or subtract 1 per step with no bounds; DrawEnemyPopup
				// applies each of these values to one of its mock-ups.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						character.offY_--;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						character.offY_++;
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						character.popupOffY_--;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						character.popupOffY_++;
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						character.targetWindowOffY_--;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						character.targetWindowOffY_++;
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						character.hpBarOffY_--;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						character.hpBarOffY_++;
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						character.windowOffY_--;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						character.windowOffY_++;
					}
				}
			}
			else if (page_ == 11)
			{
				if (canvas_.CheckKeyRepeat(131072))
				{
					select_ = (select_ - 1 + num) % num;
				}
				if (canvas_.CheckKeyRepeat(524288))
				{
					select_ = (select_ + 1 + num) % num;
				}
				if (select_ >= scrollValue_ + 15)
				{
					scrollValue_ = select_ - 14;
				}
				if (select_ < scrollValue_)
				{
					scrollValue_ = select_;
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
					}
				}
				// equip_ wraps over equips_; equipData is read after this row, so the offset rows
				// below edit the newly selected entry.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						equip_ = (equip_ - 1 + equips_.Size()) % equips_.Size();
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						equip_ = (equip_ + 1 + equips_.Size()) % equips_.Size();
					}
				}
				EquipData equipData = equips_.ElementAt(equip_);
				// The four offset rows change the shared EquipData fields by 1 per step with no
				// bounds; DrawEquip shows the result.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						equipData.offX_--;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						equipData.offX_++;
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						equipData.offY_--;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						equipData.offY_++;
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						equipData.offX2_--;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						equipData.offX2_++;
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						equipData.offY2_--;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						equipData.offY2_++;
					}
				}
			}
			else if (page_ == 12)
			{
				if (canvas_.CheckKeyRepeat(131072))
				{
					select_ = (select_ - 1 + num) % num;
				}
				if (canvas_.CheckKeyRepeat(524288))
				{
					select_ = (select_ + 1 + num) % num;
				}
				if (select_ >= scrollValue_ + 15)
				{
					scrollValue_ = select_ - 14;
				}
				if (select_ < scrollValue_)
				{
					scrollValue_ = select_;
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
					}
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						enemylistindex_ = (enemylistindex_ - 1 + enemyList_.Size()) % enemyList_.Size();
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						enemylistindex_ = (enemylistindex_ + 1 + enemyList_.Size()) % enemyList_.Size();
					}
				}
				Character character2 = enemyList_.ElementAt(enemylistindex_);
				// talkY_ changes by 1 per step; DrawEnemy2 adds it only for characters whose talk_
				// is -1.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						character2.talkY_--;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						character2.talkY_++;
					}
				}
			}
			else if (page_ == 13)
			{
				if (canvas_.CheckKeyRepeat(131072))
				{
					select_ = (select_ - 1 + num) % num;
				}
				if (canvas_.CheckKeyRepeat(524288))
				{
					select_ = (select_ + 1 + num) % num;
				}
				if (select_ >= scrollValue_ + 15)
				{
					scrollValue_ = select_ - 14;
				}
				if (select_ < scrollValue_)
				{
					scrollValue_ = select_;
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
					}
				}
				// skill_ cycles through 179..184: left from 179 wraps to 184, right from 184 wraps
				// to 179, and other steps move by one inside AppData.Clamp's range.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						if (skill_ == 179)
						{
							skill_ = 184;
						}
						else
						{
							skill_ = AppData.Clamp(skill_ - 1, 179, 184);
						}
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						if (skill_ == 184)
						{
							skill_ = 179;
						}
						else
						{
							skill_ = AppData.Clamp(skill_ + 1, 179, 184);
						}
					}
				}
			}
			else if (page_ == 14)
			{
				if (canvas_.CheckKeyRepeat(131072))
				{
					select_ = (select_ - 1 + num) % num;
				}
				if (canvas_.CheckKeyRepeat(524288))
				{
					select_ = (select_ + 1 + num) % num;
				}
				if (select_ >= scrollValue_ + 15)
				{
					scrollValue_ = select_ - 14;
				}
				if (select_ < scrollValue_)
				{
					scrollValue_ = select_;
				}
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
					}
				}
				// Either horizontal key flips debug_, which picks the host list that the connect
				// row asks for.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						debug_ = !debug_;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						debug_ = !debug_;
					}
				}
				// port_ flips between 0 and 1; the label shows 0 as TCP and 1 as UDP.
				if (select_ == num2++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						port_ = (port_ - 1 + 2) % 2;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						port_ = (port_ + 1 + 2) % 2;
					}
				}
				// Stops any active connection, then asks for a password in an InputPanel. The
				// callback looks up host and port through MyFriend for the current debug_, parses
				// the port with JInteger.ValueOf, and starts UDP when port_ is 1, otherwise TCP,
				// passing the entered text. debug_ and port_ are read inside the callback, so
				// changes made before it fires take effect.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576))
				{
					if (NetController.GetInstance().IsConnectionActive())
					{
						NetController.GetInstance().Stop();
					}
					nettext_ = string.Empty;
					InputPanel inputPanel = new InputPanel("パスワード", nettext_, 9, 1, "パスワード");
					inputPanel.Show(canvas_, ((string ret) =>
					{
						if (port_ == 1)
						{
							// The lookup result holds the host in element 0 and the port text in
							// element 1.
							string[] array3 = system.friend.MyFriend.GetInstance().CgiGetHostUDP(debug_);
							NetController.GetInstance().StartUDP(array3[0], (int)JInteger.ValueOf(array3[1]), ret);
						}
						else
						{
							string[] array4 = system.friend.MyFriend.GetInstance().CgiGetHostTCP(debug_);
							NetController.GetInstance().StartTCP(array4[0], (int)JInteger.ValueOf(array4[1]), ret);
						}
					}));
				}
				// This row and the rows below act only while a connection is active.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576) && NetController.GetInstance().IsConnectionActive())
				{
					NetController.GetInstance().Stop();
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576) && NetController.GetInstance().IsConnectionActive())
				{
					// Command 202 carries one text flag; Commit is called before the command is
					// sent reliably.
					Command command = Command.MakeCommand(202);
					command.AddString("-s");
					command.Commit();
					NetController.GetInstance().SendReliableCommand(command);
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576) && NetController.GetInstance().IsConnectionActive())
				{
					Command command2 = Command.MakeCommand(202);
					command2.AddString("-m");
					command2.Commit();
					NetController.GetInstance().SendReliableCommand(command2);
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576) && NetController.GetInstance().IsConnectionActive())
				{
					Command command3 = Command.MakeCommand(202);
					command3.AddString("-r");
					command3.Commit();
					NetController.GetInstance().SendReliableCommand(command3);
				}
				// Version row: ReadyInputText is called before the panel is shown. In the
				// callback, a suspended connection is resumed with ConnectRequestResume before the
				// -v command with the entered text is sent.
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576) && NetController.GetInstance().IsConnectionActive())
				{
					if (NetController.GetInstance().IsConnectionActive())
					{
						NetController.GetInstance().ReadyInputText();
					}
					nettext_ = string.Empty;
					InputPanel inputPanel2 = new InputPanel("バージョン", nettext_, 9, 0, "バージョン");
					inputPanel2.Show(canvas_, ((string ret) =>
					{
						if (NetController.GetInstance().IsConnectionActive() && NetController.GetInstance().Suspend)
						{
							NetController.GetInstance().ConnectRequestResume();
						}
						Command command5 = Command.MakeCommand(202);
						command5.AddString("-v " + ret);
						command5.Commit();
						NetController.GetInstance().SendReliableCommand(command5);
					}));
				}
				if (select_ == num2++ && canvas_.CheckKeyRepeat(1048576) && NetController.GetInstance().IsConnectionActive())
				{
					Command command4 = Command.MakeCommand(202);
					command4.AddString("-t");
					command4.Commit();
					NetController.GetInstance().SendReliableCommand(command4);
				}
			}
			// Pop's result becomes _update's return value, so the effect update below is skipped
			// on the frame the form closes.
			if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU))
			{
				return formMan_.Pop();
			}
			// Effects advance once per _update, so DEBUG_FAST repeats also speed them up.
			apdat_.UpdateEffect(int.MaxValue, effects_);
			return true;
		}

		/// <summary>
		/// Builds every page's rows anew on each call, laid out as [page][row][label, value]. All
		/// fifteen pages are evaluated every time, so every expression here must be valid whatever
		/// page is showing, including enemyList_.ElementAt(enemylistindex_) and
		/// equips_.ElementAt(equip_). The row order of each page is the order _update matches with
		/// num2.
		/// </summary>
		internal string[][][] GetText()
		{
			return new string[15][][]
			{
				new string[38][]
				{
					new string[2]
					{
						" page" + (page_ + 1) + "/" + PAGE_MAX,
						"左右ｷｰでページ送り"
					},
					new string[2]
					{
						"資金",
						AppData.CommaSeparate(apdat_.GetMoney()) + " 円"
					},
					new string[2]
					{
						"ﾁｹｯﾄ",
						AppData.CommaSeparate(apdat_.GetMedal()) + " 枚"
					},
					new string[2]
					{
						"ﾊｰﾄ",
						AppData.CommaSeparate(apdat_.GetResearchPoint()) + " 個"
					},
					new string[2]
					{
						"ﾌﾚﾝﾄﾞPt",
						AppData.CommaSeparate(apdat_.GetFriendPoint()) + " 個"
					},
					new string[2]
					{
						"ｽﾀﾐﾅ回復",
						string.Empty
					},
					new string[2]
					{
						"月額テスト",
						string.Empty + (apdat_.sysSave_.ints[21] != 0)
					},
					new string[2]
					{
						"ｵｰﾄｾｰﾌﾞ",
						apdat_.IsAutoSaveEnable() ? "ON" : "OFF"
					},
					new string[2]
					{
						"ｹﾞｰﾑｽﾋﾟｰﾄﾞ",
						(((int)apdat_.save_.ints[11] == 0) ? "普通" : "高速")
					},
					new string[2]
					{
						"時間調整DLG",
						string.Empty
					},
					new string[2]
					{
						"職業",
						string.Empty + apdat_.GetMyHuman().GetJobData().name_
					},
					new string[2]
					{
						"吹き出し",
						string.Empty + fukidashi_
					},
					new string[2]
					{
						"ｸｴｽﾄALL",
						string.Empty
					},
					new string[2]
					{
						"ﾚﾍﾞﾙMAX",
						string.Empty
					},
					new string[2]
					{
						"ｽｷﾙALL",
						string.Empty
					},
					new string[2]
					{
						"デバッグ装備",
						string.Empty
					},
					new string[2]
					{
						"装備ALL",
						string.Empty
					},
					new string[2]
					{
						"ﾓﾝｽﾀｰALL",
						string.Empty
					},
					new string[2]
					{
						"建物ALL",
						string.Empty
					},
					new string[2]
					{
						"ｱｲﾃﾑALL",
						string.Empty
					},
					new string[2]
					{
						"職業ALL",
						string.Empty
					},
					new string[2]
					{
						"依頼ALL",
						string.Empty
					},
					new string[2]
					{
						"服装ALL",
						string.Empty
					},
					new string[2]
					{
						"ｲﾍﾞﾝﾄALLOFF",
						string.Empty
					},
					new string[2]
					{
						"ﾒﾆｭｰALL",
						string.Empty
					},
					new string[2]
					{
						"ｵｰﾄ",
						string.Empty + MyConfig.AUTO_RUN
					},
					new string[2]
					{
						"モンスターボックス拡張",
						string.Empty
					},
					new string[2]
					{
						"アイテムボックス拡張",
						string.Empty
					},
					new string[2]
					{
						"BGM " + (bgm_ + 1) + "/" + AppData.BGM.Length,
						apdat_.resSound_.list_[2][AppData.BGM[bgm_]]
					},
					new string[2]
					{
						"SE " + (se_ + 1) + "/" + AppData.SE.Length,
						apdat_.resSound_.list_[2][AppData.SE[se_]]
					},
					new string[2]
					{
						"会話",
						talk_ + 1 + "/" + AppData.talks_.Length
					},
					new string[2]
					{
						"ｲﾍﾞﾝﾄﾒｯｾｰｼﾞ",
						eventMsg_ + 1 + "/" + apdat_.eventMsgs_.Length
					},
					new string[2]
					{
						"ﾆｭｰｽ",
						news_ + 1 + "/" + apdat_.newsTexts_.Length
					},
					new string[2]
					{
						"ﾃﾞ:ﾌｫｰﾑｴﾃﾞｨﾀ表示",
						formEditorId_.ToString()
					},
					new string[2]
					{
						"ﾌﾟ:ﾌｫｰﾑｴﾃﾞｨﾀ表示",
						formEditorId_.ToString()
					},
					new string[2]
					{
						"武器の属性変更",
						string.Empty + ((apdat_.GetMyHuman().buki_ == null) ? "装備してない" : Battle.ZOKUSEI_TEXT[(int)apdat_.GetMyHuman().buki_.zokusei_])
					},
					new string[2]
					{
						"防具の属性変更",
						string.Empty + ((apdat_.GetMyHuman().tate_ == null) ? "装備してない" : Battle.ZOKUSEI_TEXT[(int)apdat_.GetMyHuman().tate_.zokusei_])
					},
					new string[2]
					{
						"ﾏｯﾌﾟALL",
						string.Empty
					}
				},
				new string[3][]
				{
					new string[2]
					{
						" page" + (page_ + 1) + "/" + PAGE_MAX,
						"左右ｷｰでページ送り"
					},
					new string[2]
					{
						"ﾏｯﾌﾟﾁｯﾌﾟ",
						apdat_.chipModels_[chip_].name_ + "(" + chip_ + "/" + apdat_.chipModels_.Length + ")"
					},
					new string[2]
					{
						"向き",
						DIR_TEXT[dir_]
					}
				},
				new string[17][]
				{
					new string[2]
					{
						" page" + (page_ + 1) + "/" + PAGE_MAX,
						"左右ｷｰでページ送り"
					},
					new string[2]
					{
						"他のSEB ",
						sebPage_ + 1 + "/" + SEB_PAGE_MAX
					},
					new string[2]
					{
						"体 ",
						body_ + "/" + apdat_.bodyData_.Length + " " + ((body_ != -1 && apdat_.bodyData_[body_] != null) ? apdat_.bodyData_[body_].name_ : string.Empty)
					},
					new string[2]
					{
						"顔 ",
						string.Empty + head_ + "/" + apdat_.headData_.Length + " " + ((head_ != -1 && apdat_.headData_[head_] != null) ? apdat_.headData_[head_].name_ : string.Empty)
					},
					new string[2]
					{
						"髪 ",
						string.Empty + hair_ + "/" + apdat_.hairData_.Length + " " + ((hair_ != -1 && apdat_.hairData_[hair_] != null) ? apdat_.hairData_[hair_].name_ : string.Empty)
					},
					new string[2]
					{
						"帽子 ",
						string.Empty + boushi_ + "/" + apdat_.boushiData_.Length + " " + ((boushi_ != -1 && apdat_.boushiData_[boushi_] != null) ? apdat_.boushiData_[boushi_].name_ : string.Empty)
					},
					new string[2]
					{
						"しっぽ ",
						string.Empty + shippo_ + "/" + apdat_.shippoData_.Length + " " + ((shippo_ != -1 && apdat_.shippoData_[shippo_] != null) ? apdat_.shippoData_[shippo_].name_ : string.Empty)
					},
					new string[2]
					{
						"武器 ",
						string.Empty + buki_ + "/" + apdat_.equipData_.Length
					},
					new string[2]
					{
						"盾 ",
						string.Empty + tate_ + "/" + apdat_.equipData_.Length
					},
					new string[2]
					{
						"向き",
						DIR_TEXT[dir_]
					},
					new string[2]
					{
						"描画元α",
						string.Empty + AppData.EFFECT1_ALPHA_SRC
					},
					new string[2]
					{
						"描画先α",
						string.Empty + AppData.EFFECT1_ALPHA_DST
					},
					new string[2]
					{
						"手前描画元α",
						string.Empty + AppData.EFFECT2_ALPHA_SRC
					},
					new string[2]
					{
						"手前描画先α",
						string.Empty + AppData.EFFECT2_ALPHA_DST
					},
					new string[2]
					{
						"武器表示",
						string.Empty + MyConfig.HYOUZI_BUKI
					},
					new string[2]
					{
						"防具表示",
						string.Empty + MyConfig.HYOUZI_TATE
					},
					new string[2]
					{
						"演出表示",
						string.Empty + MyConfig.HYOUZI_ENSYUTU
					}
				},
				new string[3][]
				{
					new string[2]
					{
						" page" + (page_ + 1) + "/" + PAGE_MAX,
						"左右ｷｰでページ送り"
					},
					new string[2]
					{
						"敵",
						string.Empty + (enemy_ + 1) + "/" + apdat_.characters_.Length
					},
					new string[2]
					{
						"向き",
						DIR_TEXT[dir_]
					}
				},
				new string[2][]
				{
					new string[2]
					{
						" page" + (page_ + 1) + "/" + PAGE_MAX,
						"左右ｷｰでページ送り"
					},
					new string[2]
					{
						"ﾏｯﾌﾟﾁｯﾌﾟ",
						(chips_.Size() > 0) ? (chips_.ElementAt(chip2_).name_ + "(" + chip2_ + "/" + chips_.Size() + ")") : "0"
					}
				},
				new string[3][]
				{
					new string[2]
					{
						" page" + (page_ + 1) + "/" + PAGE_MAX,
						"左右ｷｰでページ送り"
					},
					new string[2]
					{
						"ｱｲﾃﾑｼｮｯﾌﾟ最大",
						"決定ｷｰ"
					},
					new string[2]
					{
						"ｱｲﾃﾑ購入数最大",
						"決定ｷｰ"
					}
				},
				new string[2][]
				{
					new string[2]
					{
						" page" + (page_ + 1) + "/" + PAGE_MAX,
						"左右ｷｰでページ送り"
					},
					new string[2]
					{
						"ﾌﾚｰﾑｽｷｯﾌﾟ",
						string.Empty + GameFormBase.ENABLE_FRAME_SKIP
					}
				},
				new string[2][]
				{
					new string[2]
					{
						" page" + (page_ + 1) + "/" + PAGE_MAX,
						"左右ｷｰでページ送り"
					},
					new string[2]
					{
						"ｲﾒｰｼﾞｱﾄﾗｽ",
						string.Empty + atlasIndex_
					}
				},
				new string[23][]
				{
					new string[2]
					{
						" page" + (page_ + 1) + "/" + PAGE_MAX,
						"左右ｷｰでページ送り"
					},
					new string[2]
					{
						"アイテムショップ",
						"決定ｷｰ"
					},
					new string[2]
					{
						"施設ショップ",
						"決定ｷｰ"
					},
					new string[2]
					{
						"武器屋",
						"決定ｷｰ"
					},
					new string[2]
					{
						"防具屋",
						"決定ｷｰ"
					},
					new string[2]
					{
						"ペット合成屋",
						"決定ｷｰ"
					},
					new string[2]
					{
						"装備強化",
						"決定ｷｰ"
					},
					new string[2]
					{
						"スキルショップ",
						"決定ｷｰ"
					},
					new string[2]
					{
						"占い屋",
						"決定ｷｰ"
					},
					new string[2]
					{
						"フレンドショップ",
						"決定ｷｰ"
					},
					new string[2]
					{
						"新規施設",
						"決定ｷｰ"
					},
					new string[2]
					{
						"ﾁｹｯﾄGET",
						"決定ｷｰ"
					},
					new string[2]
					{
						"フレンドポイントGET",
						"決定ｷｰ"
					},
					new string[2]
					{
						"フレンド申請許可された",
						"決定ｷｰ"
					},
					new string[2]
					{
						"実績ﾗﾝｸｱｯﾌﾟ",
						"決定ｷｰ"
					},
					new string[2]
					{
						"ｱｲﾃﾑGET",
						"決定ｷｰ"
					},
					new string[2]
					{
						"服装GET",
						"決定ｷｰ"
					},
					new string[2]
					{
						"町の特徴発見",
						"決定ｷｰ"
					},
					new string[2]
					{
						"モンスター辞典",
						"決定ｷｰ"
					},
					new string[2]
					{
						"フレンド利用されました",
						"決定ｷｰ"
					},
					new string[2]
					{
						"服屋ショップ",
						"決定ｷｰ"
					},
					new string[2]
					{
						"ログインボーナス",
						"決定ｷｰ"
					},
					new string[2]
					{
						"ハートGET",
						"決定ｷｰ"
					}
				},
				new string[11][]
				{
					new string[2]
					{
						" page" + (page_ + 1) + "/" + PAGE_MAX,
						"左右ｷｰでページ送り"
					},
					new string[2]
					{
						"天気",
						string.Empty + Battle.WEATHER_TEXT[(int)apdat_.save_.ints[44]]
					},
					new string[2]
					{
						"全員 おびえる",
						"決定ｷｰ"
					},
					new string[2]
					{
						"全員 やる気ダウン",
						"決定ｷｰ"
					},
					new string[2]
					{
						"全員 昇天",
						"決定ｷｰ"
					},
					new string[2]
					{
						"全員 凍結",
						"決定ｷｰ"
					},
					new string[2]
					{
						"全員 麻痺",
						"決定ｷｰ"
					},
					new string[2]
					{
						"全員 毒",
						"決定ｷｰ"
					},
					new string[2]
					{
						"全員 くらやみ",
						"決定ｷｰ"
					},
					new string[2]
					{
						"全員 いかり",
						"決定ｷｰ"
					},
					new string[2]
					{
						"全員 やけど",
						"決定ｷｰ"
					}
				},
				new string[7][]
				{
					new string[2]
					{
						" page" + (page_ + 1) + "/" + PAGE_MAX,
						"左右ｷｰでページ送り"
					},
					new string[2]
					{
						"敵",
						string.Empty + (enemylistindex_ + 1) + "/" + enemyList_.Size() + " " + enemyList_.ElementAt(enemylistindex_).GetName()
					},
					new string[2]
					{
						"オフセットY",
						string.Empty + enemyList_.ElementAt(enemylistindex_).offY_
					},
					new string[2]
					{
						"ポップアップY",
						string.Empty + enemyList_.ElementAt(enemylistindex_).popupOffY_
					},
					new string[2]
					{
						"ターゲットY",
						string.Empty + enemyList_.ElementAt(enemylistindex_).targetWindowOffY_
					},
					new string[2]
					{
						"HPバーY",
						string.Empty + enemyList_.ElementAt(enemylistindex_).hpBarOffY_
					},
					new string[2]
					{
						"ウィンドウY",
						string.Empty + enemyList_.ElementAt(enemylistindex_).windowOffY_
					}
				},
				new string[6][]
				{
					new string[2]
					{
						" page" + (page_ + 1) + "/" + PAGE_MAX,
						"左右ｷｰでページ送り"
					},
					new string[2]
					{
						"装備",
						string.Empty + (equip_ + 1) + "/" + equips_.Size() + " " + equips_.ElementAt(equip_).name_
					},
					new string[2]
					{
						"オフセットX",
						string.Empty + equips_.ElementAt(equip_).offX_
					},
					new string[2]
					{
						"オフセットY",
						string.Empty + equips_.ElementAt(equip_).offY_
					},
					new string[2]
					{
						"オフセット大X",
						string.Empty + equips_.ElementAt(equip_).offX2_
					},
					new string[2]
					{
						"オフセット大Y",
						string.Empty + equips_.ElementAt(equip_).offY2_
					}
				},
				new string[3][]
				{
					new string[2]
					{
						" page" + (page_ + 1) + "/" + PAGE_MAX,
						"左右ｷｰでページ送り"
					},
					new string[2]
					{
						"敵",
						string.Empty + (enemylistindex_ + 1) + "/" + enemyList_.Size() + " " + enemyList_.ElementAt(enemylistindex_).GetName()
					},
					new string[2]
					{
						"会話ｳｨﾝﾄﾞｳY",
						string.Empty + enemyList_.ElementAt(enemylistindex_).talkY_
					}
				},
				new string[2][]
				{
					new string[2]
					{
						" page" + (page_ + 1) + "/" + PAGE_MAX,
						"左右ｷｰでページ送り"
					},
					new string[2]
					{
						"ｽｷﾙ",
						string.Empty + skill_
					}
				},
				new string[10][]
				{
					new string[2]
					{
						" page" + (page_ + 1) + "/" + PAGE_MAX,
						"左右ｷｰでページ送り"
					},
					new string[2]
					{
						"接続先:" + ((!debug_) ? "本番" : "開発"),
						string.Empty
					},
					new string[2]
					{
						"接続方法:" + ((port_ == 0) ? "TCP" : "UDP"),
						string.Empty
					},
					new string[2]
					{
						"接続:" + NetController.GetInstance().IsConnectionActive(),
						"決定キー"
					},
					new string[2]
					{
						"切断:",
						"決定キー"
					},
					new string[2]
					{
						"状態確認:-s",
						"決定キー"
					},
					new string[2]
					{
						"ﾒﾝﾃﾅﾝｽﾓｰﾄ開始ﾞ-m",
						string.Empty
					},
					new string[2]
					{
						"ﾒﾝﾃﾅﾝｽﾓｰﾄ終了:-r",
						string.Empty
					},
					new string[2]
					{
						"ﾊﾞｰｼﾞｮﾝ変更:-v 999",
						string.Empty
					},
					new string[2]
					{
						"ｴﾗｰﾄﾚｰｽのON/OFF切り替え:-t",
						string.Empty
					}
				}
			};
		}

		/// <summary>
		/// Paints the background, scroll bar, page preview, on-screen buttons, the 15 visible rows
		/// from scrollValue_, effects, the status line and the soft menu, in that order. Later
		/// calls paint over earlier ones, so page 7's grey fill covers the background, scroll bar
		/// and earlier previews but not the rows and buttons drawn after it.
		/// </summary>
		public override void Draw(Graphics g)
		{
			base.Draw(g);
			g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
			g.SetColor(Graphics.GetColorOfRGB(12, 106, 122));
			g.FillRect(0f, 0f, view_.GetGameWidth(), view_.GetGameHeight());
			// Only the current page's rows are used; array.Length - 1 is passed as the scroll
			// range, with 15 rows visible.
			string[][] array = GetText()[page_];
			apdat_.DrawVerticalScroll(g, 232, 1, 3, 238, scrollValue_, array.Length - 1, 15);
			if (page_ == 1)
			{
				DrawChip(g);
			}
			if (page_ == 2)
			{
				DrawCharacter(g, 24, 197);
			}
			if (page_ == 3)
			{
				DrawEnemy(g, 40, 142);
			}
			if (page_ == 12)
			{
				DrawEnemy2(g);
			}
			if (page_ == 10)
			{
				DrawEnemyPopup(g, 40, 142);
			}
			if (page_ == 11)
			{
				DrawEquip(g, 40, 142);
			}
			if (page_ == 4)
			{
				DrawChip2(g);
			}
			if (page_ == 13)
			{
				// The skill effect preview loops frame_ over the seb's frame count, anchored at
				// (120, 220).
				Seb seb = apdat_.resBattle_.seb[apdat_.skillData_[skill_].sebEffect_];
				seb.DrawFrame(g, 120f, 220f, apdat_.resBattle_.img, frame_ % seb.GetMaxFrame());
			}
			// Joins the controller's system responses with blank lines between them and draws them
			// in a 230-wide area starting at y 110.
			if (page_ == 14 && NetController.GetInstance().GetSystemResponseText() != null)
			{
				Vector<string> systemResponseText = NetController.GetInstance().GetSystemResponseText();
				string text = string.Empty;
				for (int i = 0; i < systemResponseText.Size(); i++)
				{
					text = text + systemResponseText.ElementAt(i) + "\n\n";
				}
				g.PushFont(10);
				TextLayout.Draw(g, text, 5f, 110f, 230f, 1024f, AppData.COLOR_WHITE, 1, 1);
				g.PopFont();
			}
			// Page 7 shows the chosen image atlas over a grey fill, with a line of usage figures
			// below it.
			if (page_ == 7)
			{
				g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
				g.FillRect(0f, 0f, view_.GetGameWidth(), view_.GetGameHeight());
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				ImageAtlasManager instance = ImageAtlasManager.GetInstance();
				if (instance.GetAtlasCount() > 0)
				{
					ImageAtlas atlas = instance.GetAtlas(atlasIndex_);
					if (atlas != null)
					{
						Image image = atlas.GetImage();
						int num = 240;
						int num2 = 240;
						if (image.GetWidth() > image.GetHeight())
						{
							num = num * image.GetHeight() / image.GetWidth();
						}
						if (image.GetWidth() < image.GetHeight())
						{
							num = num * image.GetWidth() / image.GetHeight();
						}
						// Checkerboard backdrop of 8-pixel cells starting at y 30. num6 starts at
						// the row number and grows by one per cell, so neighbouring cells
						// alternate: row 0 starts white and row 1 (j = 8) starts light grey.
						int num3 = 0;
						int num4 = 30;
						int num5 = 8;
						int num6 = 0;
						for (int j = 0; j < num2; j += num5)
						{
							num6 = j / num5;
							int num7 = 0;
							while (num7 < num)
							{
								int num8 = num3 + num7;
								int num9 = num4 + j;
								if (num6 % 2 == 0)
								{
									g.SetColor(255, 255, 255);
								}
								else
								{
									g.SetColor(240, 240, 240);
								}
								g.FillRect(num8, num9, num5, num5);
								num7 += num5;
								num6++;
							}
						}
						// The atlas image is scaled into num by num2 pixels at (0, 30), over the
						// checkerboard.
						g.DrawScaledImage(image, num3, num4, num, num2, 0, 0, image.GetWidth(), image.GetHeight());
						int num10;
						int num11;
						int num12;
						int num13;
						int num14;
						// GetAtlasInfo fills five values. The text shows num11 * 100 / num10 as a
						// percentage, so 250 of 1000 shows 25, then num14 against num13, adding
						// the difference when num14 is less than num13.
						atlas.GetAtlasInfo(out num10, out num11, out num12, out num13, out num14);
						g.SetColor(255, 255, 255);
						g.DrawString(string.Concat("pixel[", Format(num11 * 100 / num10, 3), "%] images[", num14, "/", num13, "枚] ", (num14 < num13) ? (" over[" + (num13 - num14) + "枚]") : string.Empty), 1, view_.GetGameHeight() - 30 - 40 - 50 - 1, 64);
					}
				}
			}
			// Each on-screen button is a red box from AppData.FillRect, and the rectangle it
			// returns is reused for the label and for GameView.AddTouch; the arrow buttons pass
			// the codes 16, 17, 19 and 18.
			int[] array2 = AppData.FillRect(g, view_.GetGameWidth() - 120, view_.GetGameHeight() - 35, 60f, 30f, AppData.COLOR_RED);
			TextLayout.Draw(g, "決定", array2[0], array2[1], array2[2], array2[3], AppData.COLOR_BLACK, 0, 34);
			GameView.AddTouch(g, MyFormEditor.Key.STATE.KEYPRESS, array2[0], array2[1], array2[2], array2[3]);
			array2 = AppData.FillRect(g, 20f, (float)view_.GetGameHeight() - 35f - 40f, 30f, 30f, AppData.COLOR_RED);
			TextLayout.Draw(g, "←", array2[0], array2[1], array2[2], array2[3], AppData.COLOR_BLACK, 0, 34);
			GameView.AddTouch(g, MyFormEditor.Key.STATE.KEYPRESS, array2[0], array2[1], array2[2], array2[3], 16);
			array2 = AppData.FillRect(g, 60f, (float)view_.GetGameHeight() - 35f - 40f, 30f, 30f, AppData.COLOR_RED);
			TextLayout.Draw(g, "↑", array2[0], array2[1], array2[2], array2[3], AppData.COLOR_BLACK, 0, 34);
			GameView.AddTouch(g, MyFormEditor.Key.STATE.KEYPRESS, array2[0], array2[1], array2[2], array2[3], 17);
			array2 = AppData.FillRect(g, 100f, (float)view_.GetGameHeight() - 35f - 40f, 30f, 30f, AppData.COLOR_RED);
			TextLayout.Draw(g, "↓", array2[0], array2[1], array2[2], array2[3], AppData.COLOR_BLACK, 0, 34);
			GameView.AddTouch(g, MyFormEditor.Key.STATE.KEYPRESS, array2[0], array2[1], array2[2], array2[3], 19);
			array2 = AppData.FillRect(g, 140f, (float)view_.GetGameHeight() - 35f - 40f, 30f, 30f, AppData.COLOR_RED);
			TextLayout.Draw(g, "→", array2[0], array2[1], array2[2], array2[3], AppData.COLOR_BLACK, 0, 34);
			GameView.AddTouch(g, MyFormEditor.Key.STATE.KEYPRESS, array2[0], array2[1], array2[2], array2[3], 18);
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			// Rows are drawn 10 pixels apart from y 10, with the label at x 20 and the value at x
			// 120. Window slots past the end of the page are skipped, and the selected row gets a
			// marker at x 5.
			for (int k = 0; k < 15; k++)
			{
				int num15 = scrollValue_ + k;
				if (num15 >= array.Length)
				{
					continue;
				}
				AppData.DrawString(g, array[num15][0], 20f, 10 + k * 10, AppData.COLOR_WHITE, 1, 10);
				AppData.DrawString(g, array[num15][1], 120f, 10 + k * 10, AppData.COLOR_WHITE, 1, 10);
				if (select_ == num15)
				{
					AppData.DrawString(g, "○", 5f, 10 + k * 10, AppData.COLOR_WHITE, 1, 10);
				}
				// On page 0 the balloon is drawn beside row index 6 whenever that row is inside
				// the scrolled window, whatever row is selected.
				if (page_ == 0 && num15 == 6)
				{
					new Balloon(AppData.FUKIDASHI_TEXT[fukidashi_], -15972869).Draw(g, 200f, 10 + k * 10);
				}
			}
			apdat_.DrawEffect(g, 0, 0, effects_);
			// Post-decrement: with wait_ at 20 the message shows on 20 draws, after which wait_
			// keeps falling below zero and nothing is shown.
			if (wait_-- > 0)
			{
				g.SetColor(Graphics.GetColorOfRGB(0, 255, 255));
				g.DrawString(text_, 2f, view_.GetGameHeight() - 14);
			}
			apdat_.DrawSoftMenu(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
		}

		/// <summary>
		/// Draws chara_ in the chosen outfit as a grid of 50-pixel cells, four per row and 240 / 50
		/// = 4 rows. Each cell uses one seb base index from the selected table plus dir_. Cells
		/// past the table's end stay empty, so the nine-entry table fills rows 0 and 1 and one cell
		/// of row 2.
		/// </summary>
		public void DrawCharacter(Graphics g, int left, int top)
		{
			int num = 50;
			int num2 = 50;
			int x = 0;
			int y = 0;
			x = left;
			y = top + num2 * 0;
			int num3 = dir_;
			// Default table, used when sebPage_ is neither 0 nor 1.
			int[] array = new int[12] { 0, 44, 4, 16, 8, 12, 136, 12, 24, 20, 28, 32 };
			if (sebPage_ == 0)
			{
				array = new int[9] { 52, 80, 84, 88, 92, 96, 100, 104, 108 };
			}
			else if (sebPage_ == 1)
			{
				array = new int[8] { 36, 40, 48, 60, 64, 68, 72, 76 };
			}
			ResourceManager res = apdat_.resBody_;
			Character chara = apdat_.characters_[chara_];
			for (int i = 0; i < 240 / num2; i++)
			{
				y = top + num2 * i;
				for (int j = 0; j < 4; j++)
				{
					int num4 = i * 4 + j;
					if (num4 >= array.Length)
					{
						break;
					}
					x = left + num * j;
					// An index of -1 for any outfit part passes null for that part.
					BodyData body = (body_ == -1) ? null : apdat_.bodyData_[body_];
					HeadData head = (head_ == -1) ? null : apdat_.headData_[head_];
					HairData hair = (hair_ == -1) ? null : apdat_.hairData_[hair_];
					BoushiData boushi = (boushi_ == -1) ? null : apdat_.boushiData_[boushi_];
					ShippoData shippo = (shippo_ == -1) ? null : apdat_.shippoData_[shippo_];
					EquipData bukiEquip = (buki_ == -1) ? null : apdat_.equipData_[buki_];
					EquipData tateEquip = (tate_ == -1) ? null : apdat_.equipData_[tate_];
					int num5 = array[num4];
					// When a weapon is chosen, base 36 becomes the weapon type's body seb and 40
					// its magic seb. Because this substitution comes first, the effect test below
					// sees the substituted value.
					if (bukiEquip != null && num5 == 36)
					{
						num5 = EquipData.BUKI_BODY_SEB[bukiEquip.bukiType_];
					}
					if (bukiEquip != null && num5 == 40)
					{
						num5 = EquipData.MAHOU_BODY_SEB[bukiEquip.bukiType_];
					}
					Seb seb = res.seb[num5 + num3];
					int num6 = seb.GetMaxFrame();
					// With HYOUZI_ENSYUTU on, bases 40 and 76 first draw a character effect, at
					// zoom 200 for physique 2 or 3 and 100 otherwise, and the body is drawn over
					// it.
					if (MyConfig.HYOUZI_ENSYUTU && (num5 == 40 || num5 == 76))
					{
						int num7 = 20;
						int zoom = 100;
						if (chara.physique_ == 2 || chara.physique_ == 3)
						{
							zoom = 200;
						}
						apdat_.DrawCharacterEffect00(g, chara.id_, x, y, num5 + num3, frame_ % num6, 0, zoom, num7);
					}
					apdat_.DrawCharacter(g, chara.id_, x, y, num5 + num3, frame_ % num6, 0, body, head, hair, boushi, shippo, bukiEquip, tateEquip);
				}
			}
		}

		/// <summary>
		/// Draws enemy_ in a 3 by 3 grid of 80-pixel cells (240 / 80 = 3 rows), one per base index
		/// of the nine-entry table plus dir_, so every cell is filled. Bases 40 and 76 get the
		/// character effect underneath, and this method does not check the display switch for it.
		/// </summary>
		public void DrawEnemy(Graphics g, int left, int top)
		{
			int num = 80;
			int num2 = 80;
			int x = 0;
			int y = 0;
			x = left;
			y = top + num2 * 0;
			int num3 = dir_;
			int[] array = new int[9] { 0, 36, 40, 48, 8, 136, 24, 20, 28 };
			ResourceManager resBody_ = apdat_.resBody_;
			Character character = apdat_.characters_[enemy_];
			for (int i = 0; i < 240 / num2; i++)
			{
				y = top + num2 * i;
				for (int j = 0; j < 3; j++)
				{
					int num4 = i * 3 + j;
					if (num4 >= array.Length)
					{
						break;
					}
					x = left + num * j;
					Seb seb = resBody_.seb[array[num4] + num3];
					int num5 = seb.GetMaxFrame();
					if (array[num4] == 40 || array[num4] == 76)
					{
						int num6 = 20;
						int zoom = 100;
						if (character.physique_ == 2 || character.physique_ == 3)
						{
							zoom = 200;
						}
						apdat_.DrawCharacterEffect00(g, character.id_, x, y, array[num4] + num3, frame_ % num5, 0, zoom, num6);
					}
					character.Draw(g, x, y, array[num4] + num3, frame_ % num5, 100);
				}
			}
		}

		/// <summary>
		/// Mock-up of the dialog window for the selected enemy. Interface seb 40 is placed at half
		/// the width and centred vertically by its bounding height; layer 0 anchors the portrait
		/// and name, and layer 1 the text box.
		/// </summary>
		public void DrawEnemy2(Graphics g)
		{
			ResourceManager resBody_ = apdat_.resBody_;
			Character character = enemyList_.ElementAt(enemylistindex_);
			int width = view_.GetGameWidth();
			int height = view_.GetGameHeight();
			int num = apdat_.resInterface_.seb[40].GetBoundingRect()[3];
			apdat_.resInterface_.seb[40].DrawFrame(g, width / 2, (height - num) / 2, apdat_.resInterface_.img, 0);
			int[] sprite = apdat_.resInterface_.seb[40].GetSprite(0, 0);
			int x = width / 2 + sprite[6];
			int num2 = (height - num) / 2 + sprite[7];
			sprite = apdat_.resInterface_.seb[40].GetSprite(0, 1);
			textLay_.Draw(g, width / 2 + sprite[6], (height - num) / 2 + sprite[7]);
			// The end marker from resCom_ seb 8 appears at the text box's bottom-right corner only
			// once textLay_ reports the text finished.
			if (textLay_.IsEnd())
			{
				apdat_.resCom_.seb[8].Draw(g, width / 2 + sprite[6] + sprite[4], (height - num) / 2 + sprite[7] + sprite[5], apdat_.resCom_.img);
			}
			g.SetColor(Graphics.GetColorOfRGB(28, 61, 25));
			// Falls back to character 0 when the list entry is null.
			if (character == null)
			{
				character = apdat_.characters_[0];
			}
			g.DrawString(MyFormBase.LF("11,,"), character.GetName(), x + 134, num2 + num - 16 - 7, 66);
			// Only talk_ -1 uses the clip, talkY_ and the character's own scale; every other talk_
			// value is drawn at scale 100 at the base position.
			if (character.talk_ == -2)
			{
				character.Draw(g, x + 38, num2 + num - 16, 10, 0, 100);
			}
			else if (character.talk_ != -1)
			{
				character.Draw(g, x + 38, num2 + num - 16, 10, 0, 100);
			}
			else
			{
				g.ClipRect(x, num2, width, num - 12);
				character.Draw(g, x + 38, num2 + num - 16 + character.talkY_, 10, 0, character.GetScale());
				g.PopClip();
			}
		}

		/// <summary>
		/// Stacks mock-ups of the places an enemy appears, each applying one offset edited on page
		/// 10: a battle marker (offY_), two popup rows (popupOffY_), a target window
		/// (targetWindowOffY_), two HP bars (hpBarOffY_), and a window icon and card (windowOffY_).
		/// The y cursor moves down from top by 20, 20, 20 and 60, so a top of 142 gives 162, 182,
		/// 202 and 262.
		/// </summary>
		public void DrawEnemyPopup(Graphics g, int left, int top)
		{
			int num = 0;
			int num2 = top;
			ResourceManager resBody_ = apdat_.resBody_;
			Character character = enemyList_.ElementAt(enemylistindex_);
			g.SetColor(AppData.COLOR_RED);
			g.DrawLine(0f, num2, 240f, num2);
			character.Draw(g, 50, num2, 10, 0, character.GetScale());
			// The last layer of body seb 10 supplies sprite[7], the y offset at which the marker
			// is drawn before offY_ is added.
			int[] sprite = apdat_.resBody_.seb[10].GetSprite(0, apdat_.resBody_.seb[10].GetLayersNum() - 1);
			apdat_.resBattle_.seb[11].DrawFrame(g, 50f, num2 + sprite[7] + character.offY_, apdat_.resBattle_.img);
			num2 += 20;
			// Each popup row is clipped to a 14-pixel band starting two pixels below its y, so the
			// character icon is cut to the row.
			g.ClipRect(0f, num2 + 2, 240f, 14f);
			apdat_.resInterface_.seb[109].DrawFrame(g, num, num2, apdat_.resInterface_.img);
			g.PushFont(10);
			TextLayout.Draw(g, "ポップアップの内容", num + 16, num2, 150f, 18f, AppData.COLOR_WHITE, 0, 33);
			g.PopFont();
			character.Draw(g, num + 191 - 13, num2 + 15 + character.popupOffY_, 10, 0, 100, false);
			g.PopClip();
			num2 += 20;
			g.ClipRect(0f, num2 + 2, 240f, 14f);
			apdat_.resInterface_.seb[109].DrawFrame(g, num, num2, apdat_.resInterface_.img, 1);
			g.PushFont(10);
			TextLayout.Draw(g, "ポップアップの内容", num + 30, num2, 150f, 18f, AppData.COLOR_WHITE, 0, 33);
			g.PopFont();
			character.Draw(g, num + 13, num2 + 15 + character.popupOffY_, 10, 0, 100, false);
			g.PopClip();
			num2 += 20;
			g.SetColor(AppData.COLOR_RED);
			g.DrawLine(0f, num2 - 1, 240f, num2 - 1);
			apdat_.resBattle_.seb[49].DrawFrame(g, 240f, num2, apdat_.resBattle_.img);
			g.ClipRect(0f, num2, 240f, 37f);
			character.Draw(g, 216, num2 + 28 + character.targetWindowOffY_, 10, 0, character.GetScale(), false);
			g.PopClip();
			apdat_.DrawLevelMini(g, 99, -1, 216, num2 + 28, 2);
			int x = 2;
			int num3 = num2;
			// Two HP bars 27 pixels apart. The lower one is drawn first, then num3 moves back up
			// for the upper one, and each image clip ends at that bar's y + 17.
			num3 += 27;
			apdat_.resBattle_.seb[1].DrawFrame(g, x, num3, apdat_.resBattle_.img);
			g.PushImageClip(0f, 0f, 240f, num3 + 17);
			int scale = 10;
			character.Draw(g, x + 8, num3 + 17 + character.hpBarOffY_, 10, 0, 100, false);
			g.PopImageClip();
			int num4 = x + 14;
			int num5 = num3 + 3;
			apdat_.resBattle_.seb[3].DrawFrame(g, num4, num5, apdat_.resBattle_.img, 0, 0);
			num5 = num3 + 10;
			apdat_.resBattle_.seb[5].DrawFrame(g, num4, num5, apdat_.resBattle_.img, 0, 0);
			num3 -= 27;
			apdat_.resBattle_.seb[1].DrawFrame(g, x, num3, apdat_.resBattle_.img);
			g.PushImageClip(0f, 0f, 240f, num3 + 17);
			character.Draw(g, x + 8, num3 + 17 + character.hpBarOffY_, 10, 0, 100, false);
			g.PopImageClip();
			num4 = x + 14;
			num5 = num3 + 3;
			apdat_.resBattle_.seb[3].DrawFrame(g, num4, num5, apdat_.resBattle_.img, 0, 0);
			num5 = num3 + 10;
			apdat_.resBattle_.seb[5].DrawFrame(g, num4, num5, apdat_.resBattle_.img, 0, 0);
			num2 += 60;
			g.SetColor(AppData.COLOR_RED);
			g.DrawLine(0f, num2 - 1, 240f, num2 - 1);
			g.SetColor(193, 170, 142);
			g.DrawRect2(num, num2, 38f, 38f);
			g.ClipRect(num + 1, num2 + 1, 36f, 36f);
			apdat_.resInterface_.seb[97].DrawFrame(g, num, num2, apdat_.resInterface_.img);
			character.Draw(g, num + 19, num2 + 38 - 6 + character.windowOffY_, 10, 0, character.GetScale(), false);
			g.PopClip();
			// The frame, attribute and level marks go on the icon only when the character's scale
			// is 100 or less.
			if (character.GetScale() <= 100)
			{
				apdat_.resCom_.seb[34].DrawFrame(g, num + 1, num2 + 1, apdat_.resCom_.img, 1);
				apdat_.resCom_.seb[236].DrawFrame(g, num + 1, num2 + 38 - 10 - 1, apdat_.resCom_.img, (int)character.zokusei_);
				apdat_.DrawLevelMini(g, 99, -1, num + 38 - 1, num2 + 38 - 1, 68, -1);
			}
			// The card is a 75 by 44 box with a 25-tall name strip whose top overlaps the box's
			// bottom edge by one pixel; the name is centred in the strip.
			int[] array = AppData.FillRect2(g, 80f, num2, 75f, 44f, Graphics.GetColorOfRGB(193, 170, 142), Graphics.GetColorOfRGB(255, 255, 255));
			apdat_.resInterface_.seb[96].DrawFrame(g, array[0] + 1, array[1] + 1, apdat_.resInterface_.img);
			int[] array2 = AppData.FillRect2(g, array[0], array[1] + array[3] - 1, array[2], 25f, Graphics.GetColorOfRGB(193, 170, 142), Graphics.GetColorOfRGB(255, 255, 255));
			g.PushImageClip(array[0] + 2, array[1] + 2, array[2] - 4, array[3] - 4);
			character.Draw(g, array[0] + array[2] / 2, array[1] + array[3] - 6 + character.windowOffY_, 10, 0, 100);
			g.PopImageClip();
			apdat_.resCom_.seb[34].DrawFrame(g, array[0] + 1, array[1] + 1, apdat_.resCom_.img, 1);
			apdat_.resCom_.seb[236].DrawFrame(g, array[0] + 1, array[1] + array[3] - 10 - 1, apdat_.resCom_.img, (int)character.zokusei_);
			apdat_.DrawLevelMini(g, 99, -1, array[0] + array[2] - 1, array[1] + array[3] - 1, 68, -1);
			g.PushFont(10);
			g.SetColor(AppData.COLOR_BLACK);
			g.DrawString(character.name_, array2[0] + array2[2] / 2, array2[1] + 2, 2);
			g.PopFont();
		}

		/// <summary>
		/// Draws the page-1 chip model anchored at (60, 160).
		/// </summary>
		public void DrawChip(Graphics g)
		{
			int num = 60;
			int num2 = 160;
			apdat_.DrawChipModel(g, apdat_.chipModels_[chip_], num, num2);
		}

		/// <summary>
		/// Previews equips_[equip_] twice: as the small icon panel at (left, top) and, 50 pixels
		/// lower, as the larger card with a 16-tall header and a 38-tall body overlapping by one
		/// pixel. Weapons (type_ 0) sit at offset (7, 8) in the icon and also get their weapon-type
		/// mark; other types sit at (9, 9).
		/// </summary>
		public void DrawEquip(Graphics g, int left, int top)
		{
			int num = left;
			int num2 = top;
			int[] array = DrawPanel(g, num, num2, 38f, 38f);
			EquipData equipData = equips_.ElementAt(equip_);
			if (equipData.type_ == 0)
			{
				equipData.Draw(g, array[0] + 7, array[1] + 8);
			}
			else
			{
				equipData.Draw(g, array[0] + 9, array[1] + 9);
			}
			apdat_.resInterface_.seb[104].DrawFrame(g, array[0] + 1, array[1] + 27, apdat_.resInterface_.img);
			apdat_.resCom_.seb[34].DrawFrame(g, array[0] + 1, array[1] + 1, apdat_.resCom_.img, equipData.rank_);
			apdat_.resCom_.seb[236].DrawFrame(g, array[0] + 1, array[1] + array[3] - 10 - 1, apdat_.resCom_.img, 2);
			if (equipData.type_ == 0)
			{
				apdat_.DrawSebScale2(g, array[0] + array[2] - 1 - 7.5f, array[1] + 1, apdat_.resCom_.seb[201], equipData.bukiType_, 50, null, null, null);
			}
			apdat_.DrawLevelMini(g, 99, -1, array[0] + array[2] - 1, array[1] + array[3] - 1, 68, -1);
			num2 += 50;
			int num3 = 71;
			int num4 = 16;
			int num5 = 38;
			int[] array2 = AppData.FillRect2(g, num, num2, num3, num4, Graphics.GetColorOfRGB(193, 170, 142), Graphics.GetColorOfRGB(66, 134, 80));
			int[] array3 = AppData.FillRect2(g, num, num2 + num4 - 1, num3, num5, Graphics.GetColorOfRGB(193, 170, 142), Graphics.GetColorOfRGB(255, 255, 255));
			apdat_.resInterface_.seb[97].DrawFrame(g, array3[0], array3[1], apdat_.resInterface_.img, 2);
			equipData.Draw2(g, array3[0] + 1 + 10, array3[1] + 1);
			if (equipData.type_ == 0)
			{
				apdat_.DrawSebScale2(g, array3[0] + 1, array3[1] + 1, apdat_.resCom_.seb[201], equipData.bukiType_, 50, null, null, null);
			}
			apdat_.resCom_.seb[34].DrawFrame(g, array3[0] + array3[2] - 11, array3[1] + 2, apdat_.resCom_.img, 6);
			apdat_.resCom_.seb[236].DrawFrame(g, array3[0] + array3[2] - 11, array3[1] + 14, apdat_.resCom_.img, 2);
			apdat_.DrawLevelMini(g, 99, -1, array3[0] + array3[2] - 1, array3[1] + array3[3] - 1, 68, -1);
		}

		/// <summary>
		/// Draws a bordered panel, 38 by 38 by default, clipped one pixel inside the border, and
		/// returns its rectangle truncated to ints as x, y, w, h so callers can place content in
		/// it.
		/// </summary>
		public int[] DrawPanel(Graphics g, float x, float y, float w = 38f, float h = 38f)
		{
			g.SetColor(193, 170, 142);
			g.DrawRect2(x, y, w, h);
			g.ClipRect(x + 1f, y + 1f, w - 2f, h - 2f);
			apdat_.resInterface_.seb[97].DrawFrame(g, x, y, apdat_.resInterface_.img);
			g.PopClip();
			int[] array = new int[4];
			array[0] = (int)x;
			array[1] = (int)y;
			array[2] = (int)w;
			array[3] = (int)h;
			return array;
		}

		/// <summary>
		/// Draws the page-4 chip model at (180, 200), then a figure in the chosen outfit at each
		/// position in row chipModel.frame_ of usePos_, offset from that anchor. The local frame_
		/// hides the field, so this.frame_ drives the animation.
		/// </summary>
		public void DrawChip2(Graphics g)
		{
			int num = 180;
			int num2 = 200;
			ChipModel chipModel = chips_.ElementAt(chip2_);
			apdat_.DrawChipModel(g, chipModel, num, num2);
			ResourceManager resBody_ = apdat_.resBody_;
			Character chara = apdat_.characters_[chara_];
			Human human = apdat_.GetMyHuman();
			BodyData body = (body_ == -1) ? null : apdat_.bodyData_[body_];
			HeadData head = (head_ == -1) ? null : apdat_.headData_[head_];
			HairData hair = (hair_ == -1) ? null : apdat_.hairData_[hair_];
			BoushiData boushi = (boushi_ == -1) ? null : apdat_.boushiData_[boushi_];
			ShippoData shippo = (shippo_ == -1) ? null : apdat_.shippoData_[shippo_];
			EquipData bukiEquip = (buki_ == -1) ? null : apdat_.equipData_[buki_];
			EquipData tateEquip = (tate_ == -1) ? null : apdat_.equipData_[tate_];
			int frame_ = chipModel.frame_;
			int num3 = chipModel.dir_;
			// A model dir_ of -1 is drawn facing direction 0.
			if (chipModel.dir_ == -1)
			{
				num3 = 0;
			}
			for (int i = 0; i < chipModel.usePos_[frame_].Length; i++)
			{
				// With no visit animation (empty array or first entry -1) the figure uses base seb
				// 8 plus the direction. Otherwise it uses the visit animation's sebHuman_ plus the
				// direction and passes along its icon.
				if (chipModel.visitAnime_.Length == 0 || chipModel.visitAnime_[0] == -1)
				{
					int num4 = 8 + num3;
					apdat_.DrawCharacter(g, 100, num + chipModel.usePos_[frame_][i][0], num2 + chipModel.usePos_[frame_][i][1], num4, this.frame_ % resBody_.seb[num4].GetMaxFrame(), 0, body, head, hair, boushi, shippo, bukiEquip, tateEquip);
					continue;
				}
				VisitAnimeData visitAnimeData = apdat_.visitAnimeData_[chipModel.visitAnime_[0]];
				int num5 = visitAnimeData.sebHuman_ + num3;
				apdat_.DrawCharacter(g, 100, num + chipModel.usePos_[frame_][i][0], num2 + chipModel.usePos_[frame_][i][1], num5, this.frame_ % resBody_.seb[num5].GetMaxFrame(), 0, body, head, hair, boushi, shippo, bukiEquip, tateEquip, visitAnimeData.icon_);
			}
		}

		public override bool Resume()
		{
			base.Resume();
			return true;
		}

		public override bool Finish()
		{
			base.Finish();
			return true;
		}

		/// <summary>
		/// Resets cursor state along with the page. select_ and scrollValue_ go to 0 because pages
		/// differ in row count, which keeps select_ inside the new page, and chip_ goes back to 0.
		/// The soft labels are set again as in Init.
		/// </summary>
		public void ChangePage(int page)
		{
			base.SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.NONE], MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.MODORU]);
			page_ = page;
			select_ = 0;
			scrollValue_ = 0;
			select2_ = 0;
			eye_ = -1;
			mouth_ = -1;
			chip_ = 0;
		}
	}
}
