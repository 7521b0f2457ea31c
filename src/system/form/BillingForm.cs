/*
 * Runs a purchase screen whose network work happens on a background JThread while the frame loop
 * polls the result. Init either applies a task at once (notice) or starts a load thread, then
 * builds list_. Update handles keys, selection and result dialogs. Draw renders either a notice
 * box or a price list centred in a 240x240 layout. Run and _update communicate only through
 * threadMode_, threadState_, bought_ and error_: Run moves the state from RUN to SUCCESS or
 * FAILURE, and _update handles that result once and then resets it to NONE.
 */
using System.Collections.Generic;
using bririlin.unity.io;
using bririlin.unity.ui;
using bririlin.unity.util;
using form;
using java.lang;
using surface;
using system.billing;
using system.billing.ui;

namespace system.form
{
	/// <summary>
	/// Purchases. type_ 2 is the ticket shop, 3 buys item_, 4 applies and shows the grant of a
	/// task, 8 loads the item list into MyBilling.kakinItem_ and closes. Unless skipUpdateSales_ is
	/// set, the shop and the item purchase load the item list (prices) first. result_ is 1 when
	/// something was bought (or the list loaded), -1 otherwise.
	/// </summary>
	public class BillingForm : MyFormBase, JRunnable
	{
		public const int FORMID_BILLING = 901;
		public const int TYPE_TICKET = 2;
		public const int TYPE_ITEM = 3;
		public const int TYPE_NOTICE = 4;
		public const int TYPE_LOAD = 8;

		/// <summary>
		/// The mode picks the work Run does; the state is written by Run on the worker thread and
		/// read and reset by _update.
		/// </summary>
		private const int THMODE_LOAD = 0;
		private const int THMODE_BUY = 1;
		private const int THSTATE_NONE = 0;
		private const int THSTATE_RUN = 1;
		private const int THSTATE_SUCCESS = 2;
		private const int THSTATE_FAILURE = 3;

		public int type_;
		public BillingItem item_;
		public bool skipUpdateSales_;
		private ApplyTask task_;
		private List<BillingItem> list_ = new List<BillingItem>();
		/// <summary>
		/// Index into list_, wrapped by the up and down keys and also set by touch through
		/// SetTouchValue.
		/// </summary>
		private int select_;
		private int loopCounter_;
		private JThread th_;
		private int threadMode_;
		private int threadState_;
		/// <summary>
		/// Holds what Purchase returned; false leads to the cancelled dialog rather than the thanks
		/// dialog.
		/// </summary>
		private bool bought_;
		private BillingItem buyItem_;
		private string error_;

		public BillingForm(int type) : base(FORMID_BILLING)
		{
			type_ = type;
		}

		public BillingForm(int type, ApplyTask task) : base(FORMID_BILLING)
		{
			type_ = type;
			task_ = task;
		}

		public override string ToString()
		{
			return "BillingForm:" + type_;
		}

		public override bool Init()
		{
			base.Init();
			if (type_ == TYPE_NOTICE)
			{
				// A notice applies its task synchronously and never starts a thread, and MakeList
				// leaves list_ empty for it.
				MyBilling.GetInstance().Provisioning(task_);
			}
			else if (type_ == TYPE_LOAD || !skipUpdateSales_)
			{
				ThreadStart(THMODE_LOAD);
			}
			// MakeList runs before any load thread finishes and is not called again in this class,
			// so list_ holds GetItems as it stands at this moment.
			MakeList();
			SetSoftlabel();
			return true;
		}

		/// <summary>
		/// The shop lists the ticket items; the item purchase lists item_ alone.
		/// </summary>
		private void MakeList()
		{
			list_ = new List<BillingItem>();
			if (type_ == TYPE_TICKET)
			{
				List<BillingItem> items = MyBilling.GetInstance().GetItems();
				for (int i = 0; i < items.Count; i++)
				{
					if (items[i].GetProvisionType().Equals(MyBilling.TICKET_PRODUCT))
					{
						list_.Add(items[i]);
					}
				}
			}
			else if (type_ == TYPE_ITEM && item_ != null)
			{
				list_.Add(item_);
			}
		}

		private void SetSoftlabel()
		{
			// While a request is running, both soft labels are blank.
			MyFormEditor.SoftLabel.SOFT soft1 = threadState_ == THSTATE_NONE ? MyFormEditor.SoftLabel.SOFT.MODORU : MyFormEditor.SoftLabel.SOFT.NONE;
			// The shop's left key opens the ticket history.
			MyFormEditor.SoftLabel.SOFT soft0 = threadState_ == THSTATE_NONE && type_ == TYPE_TICKET ? MyFormEditor.SoftLabel.SOFT.INFO : MyFormEditor.SoftLabel.SOFT.NONE;
			SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[soft0], MyFormEditor.SoftLabel.softLabels_[soft1], null, null);
		}

		public override bool Update()
		{
			base.Update();
			bool ret = _update();
			SetSoftlabel();
			return ret;
		}

		private bool _update()
		{
			// The modulo keeps the counter from overflowing: at int.MaxValue - 1, adding one gives
			// int.MaxValue, which wraps to 0.
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
			// While the worker runs, input is ignored and the form only waits.
			if (threadState_ == THSTATE_RUN)
			{
				return true;
			}
			if (threadState_ == THSTATE_FAILURE)
			{
				// The state is reset first so the failure is handled only once; the form closes
				// with -1 and error_ is shown in a dialog on top.
				threadState_ = THSTATE_NONE;
				Pop(-1);
				formMan_.Push(MakeErrorDialog(error_, null));
				return true;
			}
			if (threadState_ == THSTATE_SUCCESS)
			{
				threadState_ = THSTATE_NONE;
				// A finished load for the shop or item screen falls through to normal input; only
				// TYPE_LOAD closes itself, with 1.
				if (threadMode_ == THMODE_LOAD)
				{
					if (type_ == TYPE_LOAD)
					{
						return Pop(1);
					}
				}
				else if (bought_)
				{
					formMan_.Push(SubForm.MakeDialog(BririlinText.LT("ご購入ありがとうございました")));
					// Setting result_ means that a later back press in the shop also reports the
					// purchase, while an item purchase closes at once.
					result_ = 1;
					if (type_ == TYPE_ITEM)
					{
						return Pop(1);
					}
				}
				else
				{
					formMan_.Push(SubForm.MakeDialog(BririlinText.LT("購入を中止しました")));
				}
			}
			// These screens have no list: the confirm key or back closes them, with 1 for a notice
			// and -1 for an empty item screen.
			if (type_ == TYPE_NOTICE || (type_ == TYPE_ITEM && item_ == null))
			{
				if (canvas_.CheckKeyPulse(0x100000) || apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU))
				{
					return Pop(type_ == TYPE_NOTICE ? 1 : -1);
				}
				return true;
			}
			if (type_ == TYPE_TICKET && apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.INFO))
			{
				return Push(new SubForm(SubForm.TYPE.TICKET_RIREKI));
			}
			int max = list_.Count;
			if (max > 0)
			{
				if (canvas_.CheckKeyRepeat(0x20000))
				{
					// Adding max before the modulo keeps the index non-negative: with select_ 0
					// and max 3, (0 - 1 + 3) % 3 = 2, which wraps to the last row.
					select_ = (select_ - 1 + max) % max;
				}
				else if (canvas_.CheckKeyRepeat(0x80000))
				{
					select_ = (select_ + 1) % max;
				}
				else if (canvas_.CheckKeyPulse(0x100000))
				{
					return Buy(list_[select_]);
				}
			}
			if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU))
			{
				// Reports 1 if anything was bought on this screen, and otherwise result_ as it
				// stood.
				return Pop(result_);
			}
			return true;
		}

		/// <summary>
		/// Tickets that would pass MyBilling.TICKET_MAX, or an item already provisioned, are not
		/// sold.
		/// </summary>
		private bool Buy(BillingItem item)
		{
			if (item.GetProvisionType().Equals(MyBilling.TICKET_PRODUCT))
			{
				// A purchase that would push the held ticket count past TICKET_MAX gets a dialog
				// instead.
				if (apdat_.GetMedal() + item.GetProvisionValue() > MyBilling.TICKET_MAX)
				{
					return Push(BririlinText.LT("これ以上チケットを持てません"));
				}
			}
			else if (item.CheckProvision(false))
			{
				return Push(BririlinText.LT("購入済みです"));
			}
			// The worker reads buyItem_ rather than taking a parameter, so it must be set before
			// the thread starts.
			buyItem_ = item;
			ThreadStart(THMODE_BUY);
			return true;
		}

		private void ThreadStart(int mode)
		{
			threadMode_ = mode;
			// The state is set to RUN before Start, so the next Update sees a running request even
			// if the thread has not begun yet. error_ is cleared so that no earlier message is
			// shown.
			threadState_ = THSTATE_RUN;
			error_ = null;
			th_ = new JThread(this);
			th_.Start();
		}

		public void Run()
		{
			try
			{
				MyBilling billing = MyBilling.GetInstance();
				if (threadMode_ == THMODE_LOAD)
				{
					billing.UpdateBillingItems(false);
					if (type_ == TYPE_LOAD)
					{
						// kakinItem_ is cleared and then refilled, so afterwards it mirrors
						// GetItems exactly.
						billing.kakinItem_.RemoveAllElements();
						List<BillingItem> items = billing.GetItems();
						for (int i = 0; i < items.Count; i++)
						{
							billing.kakinItem_.AddElement(items[i]);
						}
					}
				}
				else
				{
					bought_ = billing.Purchase(buyItem_);
				}
				// Reached only when no exception occurred; bought_ is already written, so _update
				// reads a final value once it sees SUCCESS.
				threadState_ = THSTATE_SUCCESS;
			}
			catch (System.Exception e)
			{
				if (bririlin.common.cfg.Config.PRINT)
				{
					Log.Info(e);
				}
				// The error dialog shows the text from Http.PopErrorText, not the exception
				// message.
				error_ = Http.PopErrorText();
				threadState_ = THSTATE_FAILURE;
			}
			finally
			{
				// th_ is dropped on both the success and the failure path.
				th_ = null;
			}
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			if (type_ == TYPE_LOAD)
			{
				ConnectForm.DrawConnect(g);
				return;
			}
			// Centres the 240x240 layout: with a game width of 320, the x origin is (320 - 240) /
			// 2 = 40.
			g.SetOrigin((view_.GetGameWidth() - 240) / 2, (view_.GetGameHeight() - 240) / 2);
			try
			{
				_draw(g);
			}
			finally
			{
				// The origin is restored even if drawing throws, so the connect indicator and soft
				// menu draw in screen coordinates.
				g.SetOrigin(0, 0);
			}
			if (threadState_ == THSTATE_RUN)
			{
				ConnectForm.DrawConnect(g);
			}
			if (apdat_.IsTopForm(this))
			{
				apdat_.DrawSoftMenu(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
			}
		}

		private void _draw(Graphics g)
		{
			if (type_ == TYPE_NOTICE || (type_ == TYPE_ITEM && item_ == null))
			{
				int[] w = DrawWindow(g, 200, 100, LT("お知らせ"), 8, 24, 21, 0);
				// With neither item_ nor task_ the screen says there is nothing to buy; otherwise
				// it names what was received.
				string text = item_ == null && task_ == null ? LT("購入できる商品はありません") : LT("<0>を受け取りました", NoticeName());
				TextLayout.Draw(g, text, w[WNDRET_BOX_LEFT] + 4, w[WNDRET_BOX_TOP] + 4, w[WNDRET_BOX_RIGHT] - w[WNDRET_BOX_LEFT] - 8, w[WNDRET_BOX_BOTTOM] - w[WNDRET_BOX_TOP] - 8, main.AppData.COLOR_BLACK, 0, 34);
				return;
			}
			int[] ret = DrawWindow(g, 226, 220, type_ == TYPE_TICKET ? LT("ﾁｹｯﾄ購入") : LT("購入"), 8, 24, 21, 0);
			int x0 = ret[WNDRET_BOX_LEFT];
			int y0 = ret[WNDRET_BOX_TOP] + 4;
			int w0 = ret[WNDRET_BOX_RIGHT] - x0;
			g.SetColor(60, 100, 200);
			g.DrawString(LT("所持ﾁｹｯﾄ <0>枚", (long)apdat_.GetMedal()), 240 / 2, y0, 2);
			y0 += 20;
			for (int i = 0; i < list_.Count; i++)
			{
				BillingItem item = list_[i];
				g.SetColor(30, 30, 30);
				g.DrawString(item.GetName(), x0 + 14, y0 + 4);
				// When an item has no price string, its button text is shown in its place.
				string price = item.GetPrice() != null ? item.GetPrice() : item.GetButtonText();
				g.DrawString(price, ret[WNDRET_BOX_RIGHT] - 6, y0 + 4, 4);
				if (threadState_ == THSTATE_NONE)
				{
					// Rows can be touched only while idle. Each row's value carries its index in
					// the low bits, so row 2 gives 0x20002; the high bits are what GetTouchValue
					// and SetTouchValue match on.
					GameView.AddTouch(g, MyFormEditor.Key.STATE.LIST, x0, y0, w0, 20, 0x20000 | i, bririlin.unity.surface.TouchOption.Create().ExtendValues((int)MyFormEditor.Key.ID.SELECT));
				}
				if (i == select_)
				{
					apdat_.resCom_.seb[0].Draw(g, x0 + 2, y0 + 10, apdat_.resCom_.img, -1);
				}
				y0 += 22;
			}
			if (type_ == TYPE_ITEM && item_ != null)
			{
				// The description fills the space left below the last row.
				TextLayout.Draw(g, item_.GetDescription(), x0 + 4, y0 + 4, w0 - 8, ret[WNDRET_BOX_BOTTOM] - y0 - 8, main.AppData.COLOR_BLACK, 0, 34);
			}
		}

		private string NoticeName()
		{
			// Preference order: the task's item name, then a ticket count from the task, then
			// item_'s name, and otherwise empty.
			if (task_ != null && task_.item_ != null)
			{
				return task_.item_.GetName();
			}
			if (task_ != null && SecureString.ToString(task_.provisionType_).Equals(MyBilling.TICKET_PRODUCT))
			{
				return LT("ﾁｹｯﾄ<0>枚", (long)task_.provisionValueI_.Get());
			}
			return item_ != null ? item_.GetName() : string.Empty;
		}

		public override int GetTouchValue(int type, int index)
		{
			// Masks off the low 16 bits, so 0x20002 becomes 0x20000 and any list row maps to the
			// selection; other types go to the base class.
			if ((type & (0xFFFF << 16)) == 0x20000)
			{
				return select_;
			}
			return base.GetTouchValue(type, index);
		}

		public override void SetTouchValue(int type, int value)
		{
			if ((type & (0xFFFF << 16)) == 0x20000)
			{
				select_ = value;
				return;
			}
			base.SetTouchValue(type, value);
		}
	}
}
