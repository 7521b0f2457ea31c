/*
 * Holds one rule that maps a pair of gouseiType values to a resultType. GetGouseiHuman uses these
 * rules to build three new Humans from two parents. It reseeds SRandom from the two parents'
 * characterIndex_ values, sets levels and ranks, and records in the static _seikaku_kouho_list
 * which of the parents' seikaku each result does not yet have. GetNokoriSeikakuKouho reads those
 * lists by the same index as the returned vector, so it reflects only the most recent
 * GetGouseiHuman call. GetGouseiSeikouritsu gives a percentage for passing on one seikaku.
 */
using System;
using main;
using game;
using bririlin.unity.util;
using java.lang;
using java.util;


namespace data {
	public class GouseiCharacterData : BaseData {
		public static AppData apdat_;

		
		public int type1_;
		public int type2_;
		public int resultType_;
		
		
		public GouseiCharacterData() {
		}
		
		public GouseiCharacterData(String src) {
			Load(src);
		}
		
		public void NewGame() {
		}
		
		public void Load(String src) {
			
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}
			
			int i = 0;
			String[] s = StringUtil.Split(src, "\t");
			
			id_ = JInteger.ParseInt(s[i++]);
			type1_ = JInteger.ParseInt(s[i++]);
			type2_ = JInteger.ParseInt(s[i++]);
			resultType_ = JInteger.ParseInt(s[i++]);
			
			flag_ = JInteger.ParseInt(s[i++]);
			
		}
		
		
		public static Vector<Human> GetGouseiHuman(Human human1, Human human2) {
			
			int seed = human1.characterIndex_ + human2.characterIndex_;
			AppData apdat = AppData.GetInstance();

			// The seed is the sum of the two characterIndex_ values, so swapping the parents gives
			// the same seed.
			AppData.SetSrandomSeed(seed);
			
			Vector<Human> humanList = new Vector<Human>();

			// Example: pet levels 10 and 15 give 25/2 = 12, plus 2 makes 14, and 15 when both
			// parents share a gouseiType.
			int level = (human1.GetPetLevel() + human2.GetPetLevel()) / 2 + 2;
			if (human1.GetCharacter().gouseiType_ == human2.GetCharacter().gouseiType_) {
				level ++;
			}

			Human human;

			Human baseHuman;
			if (AppData.SRandom(2) == 0) {
				baseHuman = human1;
			}
			else {
				baseHuman = human2;
			}
			// First result: the character of one parent chosen by SRandom(2). Its level is clamped
			// between that parent's level and the player's job level.
			human = new Human(2, baseHuman.characterIndex_);
			human.petLevel_ = (SecureInt) AppData.Clamp((human1.GetPetLevel() + human2.GetPetLevel()) / 2 + AppData.SRandom2(4), baseHuman.GetPetLevel(), apdat_.GetMyHuman().GetJobLevel());
			
			humanList.AddElement(human);
			
			
			GouseiCharacterData gouseiData = null;
			// Takes the first rule whose type1_ matches human1 and whose type2_ matches human2, so
			// the parent order can select a different rule.
			for (int i = 0; i < apdat.gouseiCharacterData_.Length; i++) {
				if (apdat.gouseiCharacterData_[i].type1_ == human1.GetCharacter().gouseiType_ &&
					apdat.gouseiCharacterData_[i].type2_ == human2.GetCharacter().gouseiType_) {
					gouseiData = apdat.gouseiCharacterData_[i];
					break;
				}
			}
			
			
			Vector<Character> candidateList = new Vector<Character>();
			Character ch = null;
			for (int i = 0; i < apdat.characters_.Length; i++) {
				
				if (apdat.characters_[i] == null) {
					continue;
				}
				if (!apdat.characters_[i].IsNakamaOK()) {
					continue;
				}
				if (apdat.characters_[i].gouseiType_ != gouseiData.resultType_) {
					continue;
				}
				// ch is overwritten on each match, so the second result uses the last matching
				// character in characters_ order. If nothing matches, it falls back to human1's
				// character.
				ch = apdat.characters_[i];
				candidateList.AddElement(ch);
			}
			
			if (ch == null) {
				ch = human1.GetCharacter();
			}
			
			
			human = new Human(2, ch.id_);
			human.petLevel_ = (SecureInt) AppData.Clamp(level + AppData.SRandom2(4), 1, apdat_.GetMyHuman().GetJobLevel());
			humanList.AddElement(human);
			
			
			if (candidateList.Size() > 0) {
				
				// Third result: starting at a random candidate, walks the list cyclically and
				// stops at the first character not already in humanList. If every candidate is
				// already used, ch is left as the last one examined. With no candidates, ch is
				// still the second result's character.
				int firstIndex = AppData.SRandom(candidateList.Size());

				for (int i = 0; i < candidateList.Size(); i++) {
					int startIndex = (firstIndex + i) % candidateList.Size();
					
					ch = candidateList.ElementAt(startIndex);
					bool hit = true;
					for (int j = 0; j < humanList.Size(); j++) {
						Human hu = humanList.ElementAt(j);
						if (hu.GetCharacter() == ch) {
							hit = false;
							break;
						}
					}
					if (hit) {
						break;
					}
				}
				
			}
			human = new Human(2, ch.id_);
			human.petLevel_ = (SecureInt) AppData.Clamp(level + AppData.SRandom2(4), 1, apdat_.GetMyHuman().GetJobLevel());
			humanList.AddElement(human);
			
			
			// Builds the union of both parents' seikaku, human1's first, with duplicates dropped.
			Vector<TokutyouData> parentSeikaku = new Vector<TokutyouData>();
			for (int i = 0; i < human1.seikaku_.Length; i++) {
				if (parentSeikaku.Contains(human1.seikaku_[i])) {
					continue;
				}
				parentSeikaku.AddElement(human1.seikaku_[i]);
			}
			for (int i = 0; i < human2.seikaku_.Length; i++) {
				if (parentSeikaku.Contains(human2.seikaku_[i])) {
					continue;
				}
				parentSeikaku.AddElement(human2.seikaku_[i]);
			}
			
			// Cleared and rebuilt on each call, with one list per result in humanList order: the
			// parent seikaku that this result does not already have.
			_seikaku_kouho_list.RemoveAllElements();
			for (int i = 0; i < humanList.Size(); i++) {
				human = humanList.ElementAt(i);
				Vector<TokutyouData> kouho = new Vector<TokutyouData>();
				for (int j = 0; j < parentSeikaku.Size(); j++) {
					if (kouho.Contains(parentSeikaku.ElementAt(j))) {
						continue;
					}
					bool check = true;
					for (int k = 0; k < human.seikaku_.Length; k++) {
						if (human.seikaku_[k] == parentSeikaku.ElementAt(j)) {
							check = false;
							break;
						}
					}
					if (!check) {
						continue;
					}
					kouho.AddElement(parentSeikaku.ElementAt(j));
				}
				human.seikakuX_ = 0;
				human.seikakuY_ = -25;
				
				_seikaku_kouho_list.AddElement(kouho);
				
			}
			
			
			// ランク補正をかける
			int rank1 = human1.GetRank();
			int rank2 = human2.GetRank();
			// After this swap, rank1 is the lower parent rank and rank2 the higher one.
			if (human1.GetRank() > human2.GetRank()) {
				rank1 = human2.GetRank();
				rank2 = human1.GetRank();
			}
			for (int i = 0; i < humanList.Size(); i++) {
				Human hu = humanList.ElementAt(i);

				if (i == 0) {
					// The first result always gets the higher parent rank. The others get rank1
					// plus an SRandom draw, clamped to rank1..rank2.
					hu.petRank_ = (SecureInt) rank2;
				}
				else {
					if (rank2 == rank1) {
						hu.petRank_ = (SecureInt) rank2;
					}
					else {
						hu.petRank_ = (SecureInt) AppData.Clamp(rank1 + AppData.SRandom(rank2 - rank1), rank1, rank2);
					}
				}
			}
			
			return (humanList);
			
		}
		
		
		private static Vector<Vector<TokutyouData>> _seikaku_kouho_list = new Vector<Vector<TokutyouData>>();
		
		/// <summary>
		/// Index 0 to 2 matches the order of the last vector returned by GetGouseiHuman.
		/// </summary>
		public static Vector<TokutyouData> GetNokoriSeikakuKouho(int index) {
			return (_seikaku_kouho_list.ElementAt(index));
		}
		
		
		
		/**
		 * 性格の継承率を取得する
		 * @param human 性格持ち主
		 * @param oya 親 配列で持ってるHuman
		 * @param check チェックする性格
		 * @return
		 */
		public static int GetGouseiSeikouritsu(Human human, Vector oya, TokutyouData check, int num = 0) {
			
			// Starts at 90. num 2 lowers it by 10 and num 3 by 20, and any other num leaves it
			// unchanged.
			int base_ = 90;
			int kariWari = 0;
			if (num == 0) {
				kariWari = 0;
			}
			if (num == 1) {
				kariWari = 0;
			}
			if (num == 2) {
				kariWari = -10;
			}
			if (num == 3) {
				kariWari = -20;
			}
			base_ += kariWari;
			
			
			Human oya1 = (Human) oya.ElementAt(0);
			Human oya2 = (Human) oya.ElementAt(1);
			// Adds 10 for each parent whose character is the same as the one held by human.
			if (human.GetCharacter() == oya1.GetCharacter()) {
				base_ += 10;
			}
			if (human.GetCharacter() == oya2.GetCharacter()) {
				base_ += 10;
			}
			bool hit;
			hit = false;
			for (int j = 0; j < oya1.seikaku_.Length; j++) {
				if (oya1.seikaku_[j] == check) {
					hit = true;
					break;
				}
			}
			if (!hit) {
				// If either parent lacks the seikaku, returns at this point with no cap. For
				// example, num 0 and a match with one parent returns 100.
				return (base_);
			}
			
			hit = false;
			for (int j = 0; j < oya2.seikaku_.Length; j++) {
				if (oya2.seikaku_[j] == check) {
					hit = true;
					break;
				}
			}
			if (!hit) {
				return (base_);
			}
			
			// Only when both parents hold the seikaku: add 10 more and cap at 100. For example, 90
			// + 10 + 10 = 110 becomes 100.
			base_ += 10;
			return (AppData.ClampMax(base_, 100));
		}
		
	}
}
