/*
 * Holds one player's round stats (hp, armour, hits, shots, combos, kills), owned equipment
 * indexes, ammo counts and money. resetGameInfo clears the round counters, and its no-argument
 * overload also reloads armour and ammo from ConstInstance.StoreItemData through getEquipmentInfo,
 * so EquipmentIndex must be set first. During play the update methods and applyDamage change the
 * counters. Afterwards updateEquipmentInfo writes armour and remaining ammo back into
 * StoreItemData and reports whether a restock is needed, and getResult packs eight stats into an
 * array. Slot 3 is the vest, and -1 marks an unowned slot.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class PlayerInfo
{
	public float hp;
	public float defent;
	public int kill;
	public int hitCount;
	public int totalShotCount;
	public int headShotCount;
	public int killMoney;
	public int killScore;
	public float totalHurt;
	public int hitItemCount;
	/// <summary>
	/// Both arrays are indexed by weapon slot 0 to 2, as in EquipmentIndex; getEquipmentInfo moves
	/// rounds from Total into Count.
	/// </summary>
	public int[] bulletCurrentCount = new int[3];
	public int[] bulletCurrentTotal = new int[3];
	public int[] weaponKills = new int[3];
	/// <summary>
	/// Static, so it is shared by every instance; it caps hp in updateHP and sets the refill and
	/// supply threshold.
	/// </summary>
	public static float MAX_HP = 100f;
	public int bestHitCombo;
	public int currentHitCombo;
	public int bestGunKillCombo;
	public int bestBombKillCombo;
	public int currentFlashedKillCombo;
	public int bestFlashedKillCombo;
	public int headShotKill;
	// 金錢比較基準值
	public int moneyDefaultValue = 0;
	// 玩家擁有的金額
	public int money;
	// 裝備比較基準值
	public string EquipmentDefaultValue = "0,0,0,-1";
	// 玩家擁有物品的項目0=Rifle, 1=SMG, 2=Glock, 3=Vest)
	public int[] EquipmentIndex = new int[] {0,0,0,-1};
	// 小夜教您物件使用比較基準值 
	public int showHelpCntDefaultValue = 3;
	// 小夜教您物件使用，目前剩餘可顯示次數
	public int showHelpCnt = 3;
	
	
	/// <summary>
	/// Fixed order: hurt, hits, kills, headshots, shots, score, money, item hits; totalHurt 12.5
	/// becomes 12, since Mathf.RoundToInt rounds halves to even.
	/// </summary>
	public virtual int[] getResult()
	{
		int[] result = new int[8];
		result[0] = Mathf.RoundToInt(totalHurt);
		result[1] = hitCount;
		result[2] = kill;
		result[3] = headShotCount;
		result[4] = totalShotCount;
		result[5] = killScore;
		result[6] = killMoney;
		result[7] = hitItemCount;
		return result;
	}
	
	public virtual void resetGameInfo()
	{
		hp = MAX_HP;
		// Armour and ammo come from the store data here, whereas the two-argument overload takes
		// armour as an argument and leaves the ammo arrays as they are.
		getEquipmentInfo();
		kill = 0;
		hitCount = 0;
		totalShotCount = 0;
		headShotCount = 0;
		totalHurt = 0;
		killMoney = 0;
		killScore = 0;
		hitItemCount = 0;
		weaponKills = new int[] {0,0,0};
		bestHitCombo = 0;	
		currentHitCombo = 0;
		bestGunKillCombo = 0;
		bestBombKillCombo = 0;
		currentFlashedKillCombo  = 0;
		bestFlashedKillCombo = 0;
		headShotKill = 0;
	}
	public virtual void resetGameInfo(float _hp, float _def)
	{
		hp = _hp;
		defent = _def;
		kill = 0;
		hitCount = 0;
		totalShotCount = 0;
		headShotCount = 0;
		totalHurt = 0;
		killMoney = 0;
		killScore = 0;
		hitItemCount = 0;
		weaponKills = new int[] {0,0,0};
		bestHitCombo = 0;
		currentHitCombo = 0;
		bestGunKillCombo = 0;
		bestBombKillCombo = 0;
		currentFlashedKillCombo  = 0;
		bestFlashedKillCombo = 0;
		headShotKill = 0;
	}	
	
	public virtual void updateHP(float _hp)
	{	    
		// Capped at MAX_HP only from above: hp 90 healed by 20 gives 100.
		hp = Mathf.Min(MAX_HP ,hp + _hp);
	}

	// 補充彈藥 addSupplyBullet
	public virtual void addSupplyBullet(int idx)
	{
		// Unowned slots are skipped; slot 2 adds the supply amount to its loaded count, the others
		// to their reserve, each capped at 999.
		if(EquipmentIndex[idx]>=0)
		{
			if(idx == 2)
				bulletCurrentCount[idx] = Mathf.Min(999,bulletCurrentCount[idx] + UnityBuiltins.parseInt(LevelData.ItemFullData[idx][EquipmentIndex[idx]][LevelData.ITEM_SUBITEM_SUPPLY]));
			else
				bulletCurrentTotal[idx] = Mathf.Min(999,bulletCurrentTotal[idx] + UnityBuiltins.parseInt(LevelData.ItemFullData[idx][EquipmentIndex[idx]][LevelData.ITEM_SUBITEM_SUPPLY]));
		}		
	}

	// 取得目前玩家已經購買的裝備數量與防彈衣防禦值
	// -----
	public virtual void getEquipmentInfo()
	{
		// Without a vest, armour is 0; otherwise it is the stored value in column 2 for the owned
		// vest.
		defent = EquipmentIndex[3] == -1 ? 0 : ConstInstance.StoreItemData[3][EquipmentIndex[3]][2];

		// New arrays, so counts left over from earlier rounds are discarded.
		bulletCurrentCount = new int[] {0,0,0} ;
		bulletCurrentTotal = new int[] {0,0,0} ;
		for (int i=0;i<3;i++)
		{
			if ( EquipmentIndex[i]!=-1 )
			{
				bulletCurrentTotal[i] = ConstInstance.StoreItemData[i][EquipmentIndex[i]][2];
				if(bulletCurrentTotal[i]!=0) // 庫存有東西 才能補充彈藥
				{
					// Loads up to the weapon's column-0 capacity from the stored amount: capacity
					// 30 with 100 stored loads 30 and leaves 70, while 20 stored loads 20 and
					// leaves 0; slot 1 keeps its full reserve.
					float addBulletCnt = Mathf.Min(
							LevelData.Weapons_Data_List[i][EquipmentIndex[i]][0]-bulletCurrentCount[i],
							bulletCurrentTotal[i]
					);
					bulletCurrentCount[i] = (int)(bulletCurrentCount[i] + addBulletCnt);
					// Pistol
					if(i != 1)
						bulletCurrentTotal[i] = (int)(bulletCurrentTotal[i] - addBulletCnt);
				}
			
			}
		}
	}

	// 更新目前玩家已經購買的裝備數量與防彈衣防禦值
	// -----
	public virtual bool updateEquipmentInfo()
	{
		bool isNeedSupplyStore = false;
		// Writes remaining armour back to the store and flags a restock when it is below the
		// item's bonus value.
		if(EquipmentIndex[3] != -1)
		{
			ConstInstance.StoreItemData[3][EquipmentIndex[3]][2] = (int)defent;
			if(defent < UnityBuiltins.parseInt(LevelData.ItemFullData[3][EquipmentIndex[3]][LevelData.ITEM_SUBITEM_BONUS]))
				isNeedSupplyStore = true;
		}
		for (int i=0;i<3;i++)
		{		
			// Slot 1 is skipped; for the others loaded plus reserve is stored, capped at the
			// limit, and anything under the limit (e.g. 30+70=100 of 120) flags a restock.
			if ( EquipmentIndex[i]!=-1 && i != 1)
			{
				ConstInstance.StoreItemData[i][EquipmentIndex[i]][2] = Mathf.Min(UnityBuiltins.parseInt(LevelData.ItemFullData[i][EquipmentIndex[i]][LevelData.ITEM_SUBITEM_LIMIT]),bulletCurrentTotal[i]+bulletCurrentCount[i]);
				if(ConstInstance.StoreItemData[i][EquipmentIndex[i]][2] < UnityBuiltins.parseInt(LevelData.ItemFullData[i][EquipmentIndex[i]][LevelData.ITEM_SUBITEM_LIMIT]))
					isNeedSupplyStore = true;
			}
		}
		
		return isNeedSupplyStore;
	}
	
	// 檢查哪些裝備需要補充
	// -----
	public virtual bool[] checkSupplyInfo()
	{
		bool[] supplyInfo = new bool[3];	
		for (int i=0;i<3;i++)
		{		
			if ( EquipmentIndex[i]!=-1 && i != 1)
			{
				if((bulletCurrentTotal[i]+bulletCurrentCount[i]) < UnityBuiltins.parseInt(LevelData.ItemFullData[i][EquipmentIndex[i]][LevelData.ITEM_SUBITEM_LIMIT]))
					supplyInfo[i] = true;
			}
		}
		// The result reuses indexes: [0] means hp below MAX_HP, [1] carries slot 0's ammo flag,
		// [2] slot 2's, and slot 1 is never checked.
		supplyInfo[1] = supplyInfo[0];
		supplyInfo[0] = hp < MAX_HP;
		return supplyInfo;
	}
	
	// 更新玩家金錢
	public virtual void updatePlayerMoney(int updateMoney)
	{
		if(Debug.isDebugBuild) // 如果目前的編譯模式是Debug時為true
			Debug.Log("PlayerInfo updatePlayerMoney() money = " + money + "+" + updateMoney);
		// No bounds check; a negative amount spends money.
		money += updateMoney;
	}
	
	// 修改小夜教您物件的顯示次數
	public virtual void updateShowHelpCnt()
	{
		if(Debug.isDebugBuild) // 如果目前的編譯模式是Debug時為true
			Debug.Log("PlayerInfo updateShowHelpCnt() showHelpCnt = " + showHelpCnt);
		showHelpCnt -= 1;
		// Clamped so repeated calls never go below zero.
		if(showHelpCnt<0)
			showHelpCnt = 0;
	}
	
	// 更新玩家kill記錄
	public virtual void updateKill()
	{
		kill++;
	}

	// 更新玩家射擊次數
	public virtual void updateShot()
	{
		totalShotCount++;
	}
	
	// 更新hit count 與和連成功數
	public virtual void updateHit(bool isHit)			
	{
		// Any miss resets the running combo, and the best combo only grows.
		if(isHit)
		{
			hitCount++;
			currentHitCombo++;
			if(currentHitCombo>bestHitCombo)
				bestHitCombo = currentHitCombo;
		}
		else
		{
			currentHitCombo = 0;
		}
	}
	
	// 更新 HeadShot count
	public virtual void updateheadShot()
	{
		headShotCount++;
	}
	
	// 更新託受損傷值
	public virtual bool applyDamage(float damage)
	{
		// Armour absorbs the blocked share: block 40 gives 0.4, so with armour 50 a hit of 30
		// costs armour 12 and hp 18; with armour 10, 10−12<0, so hp loses 20 and armour drops to
		// 0. Positive armour requires a valid vest index.
		if(defent>0)
		{	
			float fBulletproof = UnityBuiltins.parseInt(LevelData.ItemFullData[ 3 ][EquipmentIndex[3]][ LevelData.ITEM_SUBITEM_BLOCK]) ;
			fBulletproof /= 100 ;
			if(Debug.isDebugBuild) // 如果目前的編譯模式是Debug時為true
				Debug.Log("ConstInstance PlayerInfo applyDamage() block="+fBulletproof ) ;
			// When the blocked share would break the armour, the armour absorbs what it has left,
			// hp takes the rest (damage - armour) and the armour becomes 0.
			if(defent - (damage * fBulletproof) < 0)
			{
				hp = Mathf.Max(0 , hp - (damage - defent));
				defent = 0;
			}
			else
			{
				defent = Mathf.Max(0,defent - damage * fBulletproof);
				hp = Mathf.Max(0,hp - damage * (1-fBulletproof));
				
			} 		
		}
		else
		{
			hp = Mathf.Max(0,hp - damage);
		}			
		// Counts the full damage before any armour reduction.
		totalHurt += damage;
		// 主角HP數值不低於0.5時回傳true
		
		if(hp < 0.5f)
			return false;
		return true;
	}

}
