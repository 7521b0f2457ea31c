/*
 * Extends Human with checks of whether equipment and skills fit the character's job data, sums and
 * lookups of per-kind effect values and skills, a count and cyclic drawing of active battle
 * states, and searches of skill info and shortcuts. Effect values and skills come from seikaku_
 * when the character's type_ is 1, otherwise from buki_ and tate_. GetJyoutaiIjyouNum and
 * DrawJyoutaiIjyou walk the same ordered list of state checks. Most lookups go through the shared
 * apdat_, including the player's own Human from GetMyHuman.
 */
using bririlin.unity;
using bririlin.unity.m3d4.util3d;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using game;

namespace game
{
public partial class Human {
	private void ClearMoveScript () {
		// Walks backwards so that removing an entry does not shift entries not yet visited;
		// entries whose first int is 0, 1 or 2 are dropped and all others kept.
		for ( int i = script_.Size() - 1; i >= 0; i-- ) {
			int[] script = ( int[] )script_.ElementAt( i );
			if ( script[0] == 0 || script[0] == 1 || script[0] == 2 )
				script_.RemoveElementAt( i );
		}
	}
	private void UpdateAttackUniqueId () {
		// The modulo wraps the seed to 0 instead of reaching int.MaxValue, e.g. a seed of
		// int.MaxValue - 1 becomes 0; the current and old ids are then set equal.
		attackUniqueIdSeed_ = ( attackUniqueIdSeed_ + 1 ) % int.MaxValue;
		attackUniqueId_ = attackUniqueIdSeed_;
		attackUniqueIdOld_ = attackUniqueId_;	
	}
	public bool IsEquipOK ( Equip equip ) {
		if ( equip == null )
			return false;
		// Equipment of type_ 1 skips the job check; anything else is judged by its bukiType_.
		if ( equip.equipData_.type_ == 1 )// 防具
			return true;
		return IsEquipOK( equip.equipData_.bukiType_ );
	}
	/// <summary>
	/// True only when the job's bukiType_ list contains the value; with no job data every type is
	/// refused.
	/// </summary>
	public bool IsEquipOK ( int bukitype ) {
		if ( GetJobData() != null ) {
			data.JobData job = GetJobData();
			for ( int i = 0; i < job.bukiType_.Length; i++ ) {
				if ( job.bukiType_[i] == bukitype )
					return true;			
			}
		}
		return false;
	}
	/// <summary>
	/// Passes only when the main or sub job id equals skill.job_, and only for type_ 1, or type_ 0
	/// with bukiType_ -1; every other skill gets false.
	/// </summary>
	public bool IsEquipSkillOK ( data.SkillData skill ) {
		if ( skill == null )
			return false;
		if ( skill.type_ == 1 ) {
			if ( GetJobData() != null && GetJobData().id_ == skill.job_ )
				return true;
			if ( GetJobSubData() != null && GetJobSubData().id_ == skill.job_ )
				return true;
		}
		if ( skill.type_ == 0 && skill.bukiType_ == -1 ) {
			if ( GetJobData() != null && GetJobData().id_ == skill.job_ )
				return true;			
			if ( GetJobSubData() != null && GetJobSubData().id_ == skill.job_ )
				return true;
		}
		return false;
	}
	/// <summary>
	/// Sums the value over all seikaku_ entries for type_ 1 characters, otherwise over buki_ and
	/// tate_. When friend_ is set and onlineFriendId_ is -1, each item's level is capped at the
	/// player's own matching item level, or at 1 if the player has none; e.g. a friend level 30
	/// against the player's level 12 is counted at 12.
	/// </summary>
	public int GetTokutyouKoukaValue ( int koukatype ) {
		int value = 0;
		if ( GetCharacter().type_ == 1 ) {
			for ( int i = 0; i < seikaku_.Length; i++ ) {
				value += seikaku_[i].GetKoukaValue( koukatype );
			}
		}
		else {
			if ( buki_ != null ) {
				if ( friend_ != null && onlineFriendId_ == -1 ) {
					int level = buki_.GetLevel();
					int charaLvMax = 1;
					if ( apdat_.GetMyHuman().buki_ != null ) 
						charaLvMax = apdat_.GetMyHuman().buki_.GetLevel();
					if ( buki_.GetLevel() > charaLvMax )
						level = charaLvMax;
					value += buki_.GetTokutyouKoukaValue( koukatype, level );
				}
				else {
					value += buki_.GetTokutyouKoukaValue( koukatype );	
				}
			}
			if ( tate_ != null ) {
				if ( friend_ != null && onlineFriendId_ == -1 ) {
					int level = tate_.GetLevel();
					int charaLvMax = 1;
					if ( apdat_.GetMyHuman().tate_ != null ) 
						charaLvMax = apdat_.GetMyHuman().tate_.GetLevel();
					if ( tate_.GetLevel() > charaLvMax )
						level = charaLvMax;
					value += tate_.GetTokutyouKoukaValue( koukatype, level );
				}
				else {
					value += tate_.GetTokutyouKoukaValue( koukatype );
				}
			}
		}
		return value;
	}
	/// <summary>
	/// Returns the first seikaku_ entry with a positive value and a skill_ other than -1, or
	/// buki_'s skill, falling back to tate_ only when buki_ gives null; null when nothing matches.
	/// </summary>
	public data.SkillData GetTokutyouSkillData ( int koukatype ) {
		data.SkillData skill = null;
		if ( GetCharacter().type_ == 1 ) {
			for ( int i = 0; i < seikaku_.Length; i++ ) {
				if ( seikaku_[i].GetKoukaValue( koukatype ) > 0 && seikaku_[i].skill_ != -1 ) {
					skill = apdat_.skillData_[seikaku_[i].skill_];
					break;
				}
			}
		}
		else {
			if ( buki_ != null ) {
				skill = buki_.GetTokutyouSkillData( koukatype );
			}
			if ( skill == null && tate_ != null ) {
				skill = tate_.GetTokutyouSkillData( koukatype );
			}
		}
		return skill;
	}
	/// <summary>
	/// Counts the active states among nine checks, which must match DrawJyoutaiIjyou in order and
	/// membership, or some cycle slots draw nothing or some states are never shown.
	/// </summary>
	public int GetJyoutaiIjyouNum () {
		int n = 0;
		if ( CheckBattleParamBonus( SCR_FLAG_ON ) ) n++;
		if ( CheckBattleParamBonus( SCR_FLAG_OFF ) ) n++;
		if ( CheckBattleParamBonus( 10 ) ) n++;
		if ( CheckBattleParamBonus( 11 ) ) n++;
		if ( CheckBattleParamBonus( 12 ) ) n++;
		if ( CheckBattleParamBonus( 15 ) ) n++;
		if ( CheckBattleParamBonus( 16 ) ) n++;
		if ( CheckBattleParamBonus( SCR_SCRIPT_BIND ) ) n++;
		if ( CheckBattleParamBonus( SCR_RETURN_EXIT ) ) n++;
		return n;
	}
	/// <summary>
	/// Four entries, each holding two (x, y) int pairs.
	/// </summary>
	public static readonly int[][][] PET_OFFSET = new int[][][] {
		new int[][] { new int[] { -10, 10 }, new int[] { 10, 20 } },
		new int[][] { new int[] { -10, -10 }, new int[] { -20, 10 } },
		new int[][] { new int[] { -10, -10 }, new int[] { 10, -20 } },
		new int[][] { new int[] { 10, -10 }, new int[] { 20, 10 } }
	};
	/// <summary>
	/// Four entries, each holding six (x, y) int pairs.
	/// </summary>
	public static readonly int[][][] FRIEND_OFFSET = new int[][][] {
		new int[][] { new int[] { 24, 24 }, new int[] { 0, 48 }, new int[] { -24, 24 }, new int[] { 0, 24 }, new int[] { 24, 0 }, new int[] { -24, 0 } },
		new int[][] { new int[] { -24, 24 }, new int[] { -48, 0 }, new int[] { -24, -24 }, new int[] { -24, 0 }, new int[] { 0, 24 }, new int[] { 0, -24 } },
		new int[][] { new int[] { 24, -24 }, new int[] { 0, -48 }, new int[] { -24, -24 }, new int[] { 0, -24 }, new int[] { 24, 0 }, new int[] { -24, 0 } },
		new int[][] { new int[] { 24, 24 }, new int[] { 48, 0 }, new int[] { 24, -24 }, new int[] { 24, 0 }, new int[] { 0, 24 }, new int[] { 0, -24 } }
	};
	/// <summary>
	/// Eighteen unit-length (x, y) pairs spaced 20 degrees apart around the circle, starting at (1,
	/// 0).
	/// </summary>
	public static readonly float[][] KOUGEKI_OFFSET2 = new float[][] {
		new float[] { 1f, 0f },
		new float[] { 0.9396926f, 0.3420202f },
		new float[] { 0.7660444f, 0.6427876f },
		new float[] { 0.5f, 0.8660254f },
		new float[] { 0.1736482f, 0.9848077f },
		new float[] { -0.1736482f, 0.9848077f },
		new float[] { -0.5f, 0.8660254f },
		new float[] { -0.7660444f, 0.6427876f },
		new float[] { -0.9396926f, 0.3420202f },
		new float[] { -1f, 0f },
		new float[] { -0.9396926f, -0.3420202f },
		new float[] { -0.7660444f, -0.6427876f },
		new float[] { -0.5f, -0.8660254f },
		new float[] { -0.1736482f, -0.9848077f },
		new float[] { 0.1736482f, -0.9848077f },
		new float[] { 0.5f, -0.8660254f },
		new float[] { 0.7660444f, -0.6427876f },
		new float[] { 0.9396926f, -0.3420202f }
	};
	/// <summary>
	/// Four (x, y) int pairs.
	/// </summary>
	public static readonly int[][] DAMAGE_POS = new int[][] {
		new int[] { 0, 0 },
		new int[] { -10, 10 },
		new int[] { 10, 5 },
		new int[] { -5, 0 }
	};
	public void DrawJyoutaiIjyou ( Graphics g, int x, int y, int scale ) {
		int n = GetJyoutaiIjyouNum();
		if ( n == 0 )
			return;
		int i = 0;
		// Each active state is shown for 16 counter ticks in turn; e.g. with 3 active states and
		// drawCounter_ 40, 40 / 16 = 2 and 2 % 3 = 2, so the third active state is drawn.
		int index = apdat_.drawCounter_ / 16 % n;
		// i counts only the states found active, so it matches index when the wanted state is
		// reached; each state draws its own frame of seb[47].
		if ( CheckBattleParamBonus( SCR_FLAG_ON ) ) {
			if ( index == i ) {
				apdat_.DrawSebScale2( g, x, y, apdat_.resBattle_.seb[47], 2, scale );
				return;
			}
			i++;
		}
		if ( CheckBattleParamBonus( SCR_FLAG_OFF ) ) {
			if ( index == i ) {
				apdat_.DrawSebScale2( g, x, y, apdat_.resBattle_.seb[47], 1, scale );
				return;
			}
			i++;
		}
		if ( CheckBattleParamBonus( 10 ) ) {
			if ( index == i ) {
				apdat_.DrawSebScale2( g, x, y, apdat_.resBattle_.seb[47], 8, scale );
				return;
			}
			i++;
		}
		if ( CheckBattleParamBonus( 11 ) ) {
			if ( index == i ) {
				apdat_.DrawSebScale2( g, x, y, apdat_.resBattle_.seb[47], 6, scale );
				return;
			}
			i++;
		}
		if ( CheckBattleParamBonus( 12 ) ) {
			if ( index == i ) {
				apdat_.DrawSebScale2( g, x, y, apdat_.resBattle_.seb[47], 3, scale );
				return;
			}
			i++;
		}
		if ( CheckBattleParamBonus( 15 ) ) {
			if ( index == i ) {
				apdat_.DrawSebScale2( g, x, y, apdat_.resBattle_.seb[47], 4, scale );
				return;
			}
			i++;
		}
		if ( CheckBattleParamBonus( 16 ) ) {
			if ( index == i ) {
				apdat_.DrawSebScale2( g, x, y, apdat_.resBattle_.seb[47], 5, scale );
				return;
			}
			i++;
		}
		if ( CheckBattleParamBonus( SCR_SCRIPT_BIND ) ) {
			if ( index == i ) {
				apdat_.DrawSebScale2( g, x, y, apdat_.resBattle_.seb[47], 0, scale );
				return;
			}
			i++;
		}
		if ( CheckBattleParamBonus( SCR_RETURN_EXIT ) ) {
			if ( index == i ) {
				apdat_.DrawSebScale2( g, x, y, apdat_.resBattle_.seb[47], 7, scale );
				return;
			}
			i++;
		}
	}
	/// <summary>
	/// Matches by reference, not by content; null when no entry holds this skill.
	/// </summary>
	public SkillInfo GetSkillInfo ( data.SkillData skill ) {
		for ( int i = 0; i < skillInfo_.Size(); i++ ) {
			SkillInfo info = skillInfo_.ElementAt( i );
			if ( info.skillData_ == skill ) {
				return info;
			}
		}
		return null;
	}
	public bool IsMyChara () {
		return BitUtil.Check( flag_, FLAG_MY_CHARA );
	}
	public ShortcutCommand[] GetShortutCommand () {
		// The row is chosen by the saved value at ints[31], which must be a valid index into
		// shortcut_.
		return shortcut_[apdat_.save_.ints[31]];
	}
	public bool HaveMigawari () {
		// Other humans report the stored questHaveMigawari_; the player needs stock above 0 and an
		// enabled type_ 1 shortcut, in any row, that refers to the same item object.
		if ( this != apdat_.GetMyHuman() ) {
			return questHaveMigawari_;
		}
		else {
			data.ItemData item = data.ItemData.GetMiagawariItemData();
			if ( item.GetStock() <= 0 )
				return false;
			for ( int i = 0; i < shortcut_.Length; i++ ) {
				for ( int j = 0; j < shortcut_[i].Length; j++ ) {
					if ( shortcut_[i][j] == null ) {
						continue;
					}
					if ( shortcut_[i][j].type_ != 1 ) {
						continue;
					}
					if ( !shortcut_[i][j].enable_ ) {
						continue;
					}
					data.ItemData itemData = shortcut_[i][j].GetItemData();
					if ( itemData == item )
						return true;
				}
			}
			return false;
		}
	}
	/// <summary>
	/// These static containers and the vector are shared by every Human instance.
	/// </summary>
	private static java.util.Vector<Building> _blist = new java.util.Vector<Building>();
	private static java.util.Vector<Building> _arround_building = new java.util.Vector<Building>();
	private static Vector3D _vec = new Vector3D();
	private static java.util.Vector _way = new java.util.Vector();
	private static java.util.Vector _lines = new java.util.Vector();
	public static int MOVE_START_COUNT = 0;
}
}
