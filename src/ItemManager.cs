/*
 * Handles coins, stored game items and purchases through PrefsManager, the shop dialogs and
 * analytics. Each coin or item change loads the stored value, adjusts it and saves it back, and an
 * optional flag lets callers defer writing to storage. BuyItemAndLife checks the coin balance
 * before granting anything, and Get_PurchaseItem maps store product IDs to coin and item grants
 * followed by one save. Static Boost fields hold per-game extras that GameItemInit clears.
 */
using UnityEngine;

/// <summary>
/// アイテム管理.
/// </summary>
public class ItemManager : SingletonMB<ItemManager>
{
	//ゲームでアイテムを使用する際の追加数を格納.
	public static int BoostColorfullBomb;
	public static int BoostPackage;
	public static int BoostStriped;

	public static GameItemType Select_BuyGameItemType;
	public static ShopType Select_BuyShopType;

	[SerializeField]
	public C_GameItemData[] GameItemData;
	[System.SerializableAttribute()]
	public class C_GameItemData
	{
		public string ItemTag;
		public GameItemType type;
		public Sprite IconImage;
		public int[] GetCount;		//プレゼント無料で入手できる数.
		public int[] GamePrice;	//購入時支払うコイン数.
	}



	[HideInInspector]
	public string[,] Text_ItemData;

	/// <summary>
	/// Indexes 0 to 5 are the coins for the item_01 to item_06 packs, and indexes 6 to 8 are the
	/// coins included in special01 to special03.
	/// </summary>
	private int[] P_purchasecoin = new int[]{ 
		10,42,90,//3種.
		240,400,800,//3種.
		21,55,140//3種.
	};

	/// <summary>
	/// コイン/ライフ/ブースター購入のアナリティクス処理.
	/// </summary>
	/// <param name='mtype'>Mtype.</param>
	/// <param name='DataName'>Data name.</param>
	/// <param name='Count'>Count.</param>
	public void AnalyticsEvent( GameItemType mtype, string DataName , int Count)
	{
		string fitemname = string.Empty;
		// Types not listed here send no analytics event.
		switch( mtype){
			case GameItemType.life:			fitemname = "ITEM_life";				break;
			case GameItemType.ExtraMoves:	fitemname = "ITEM_ExtraMoves";		break;
			case GameItemType.Stripes:		fitemname = "ITEM_Stripes";			break;
			case GameItemType.ExtraTime:	fitemname = "ITEM_ExtraTime";			break;
			case GameItemType.Bomb:		fitemname = "ITEM_Bomb";				break;
			case GameItemType.Colorful_bomb:fitemname = "ITEM_Colorful_bomb";	break;
			case GameItemType.Shovel:		fitemname = "ITEM_Shovel";			break;
			case GameItemType.Energy:		fitemname = "ITEM_Energy";			break;
			case GameItemType.Shuffle:		fitemname = "ITEM_Shuffle";			break;
		}
		if( string.Empty != fitemname ){
			AppMainManager.Instance.UnityAnalytics_CustomEvent(fitemname,DataName, Count);		//購入時のアナリティクス情報送信.
		}
	}

	public void TextInit()
	{
		if( null == Text_ItemData)
		{
			// Loads the description table only once; later calls reuse it.
			Text_ItemData = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad( "CSV/ItemDescription", false, false);
		}
	}

	/// <summary>
	/// Descriptions the text init.
	/// 配置ミスを防ぐ為テキストを動的に生成.
	/// </summary>
	/// <returns>The text init.</returns>
	/// <param name="mDataIndex">M data index.</param>
	public string DescriptionTextInit(int mDataIndex)
	{
		if( null == Text_ItemData)
		{
			Text_ItemData = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad( "CSV/ItemDescription", false, false);
		}
		// Finds the row whose first column is "Description_" plus the item's tag, then returns its
		// second column after the '@' replacement.
		int mi = MyLibrary_CSVLoad.MyCSVLoad._SearchGyou_ReturnIndex( Text_ItemData, 0, "Description_" + GameItemData[mDataIndex].ItemTag);
		return MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(Text_ItemData[mi,1] , '@');
	}


	public void GameItemInit()
	{
		BoostColorfullBomb = 0;
		BoostPackage = 0;
		BoostStriped = 0;
	}

	/// <summary>
	/// ライフアイテムを購入.
	/// 最大使用可能数を越えた場合ショップは開かない.
	/// </summary>
	public void Call_OpenLifeShop()
	{
		//ライフが最大使用数未満であるか.
		if(LIFEManager.MAX_LIFE > SingletonMB<PrefsManager>.Instance.Load_Life())
		{
			SingletonMB<AudioManager>.Instance._Play("SE_button");	
			// The shop opens only after the time check passes; otherwise an error dialog opens.
			if (NtpTimeManager.Instance.ALLCheckOK) 
			{
				Select_BuyShopType = ShopType.life;
				SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_ItemShop",true);
			}
			else 
			{
				SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_Error", true);
			}
			
		}
	}
	
	/// <summary>
	/// ゲームアイテムを購入.
	/// </summary>
	/// <param name="type">タイプ</param>
	public void Call_OpenGameItemShop(GameItemType type)
	{
		SingletonMB<AudioManager>.Instance._Play("SE_button");	
		Select_BuyGameItemType = type;
		Select_BuyShopType = ShopType.GameItem;
		SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_ItemShop",true);
	}



	/// <summary>
	/// ジェム.コイン.
	/// </summary>
	/// <param name="count">Count.</param>
	public void GemsCoin_Add( int count, bool OutSave = true)
	{
		// Passing OutSave false changes the stored value without writing it out, so a caller can
		// group several changes under one SAVE.
		int GemCoin = SingletonMB<PrefsManager>.Instance.Load_GameCoin();
		GemCoin += count;
		SingletonMB<PrefsManager>.Instance.Save_GameCoin(GemCoin);
		if( OutSave){
			SingletonMB<PrefsManager>.Instance.SAVE();
		}
	}

	/// <summary>
	/// コイン消費.
	/// </summary>
	/// <param name="count">Count.</param>
	public void GemsCoin_Spend( int count, bool OutSave = true)
	{
		int GemCoin = SingletonMB<PrefsManager>.Instance.Load_GameCoin();
		GemCoin -= count;
		SingletonMB<PrefsManager>.Instance.Save_GameCoin(GemCoin);
		if( OutSave){
			SingletonMB<PrefsManager>.Instance.SAVE();
		}
	}

	/// <summary>
	/// コインの消費と同時に伴うアイテムの加算.
	/// </summary>
	/// <returns><c>true</c>, if item was bought, <c>false</c> otherwise.</returns>
	/// <param name="mType">M type.</param>
	/// <param name="mCount">M count.</param>
	/// <param name="mPrice">M price.</param>
	public bool BuyItemAndLife(GameItemType mType,int mCount,int mPrice)
	{
		int GemCoin = SingletonMB<PrefsManager>.Instance.Load_GameCoin();
		// When the player cannot pay, the paid shop opens and nothing is spent or granted.
		if( mPrice > GemCoin)
		{
			SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_PaidShop", true);
			return false;
		}

		if( GameItemType.life == mType)
		{
			//LIFEを開く時点で最大であれば処理しない.
			if( SingletonMB<LIFEManager>.Instance.Lifes_MaxOver)
			{
				return false;
			}
			SingletonMB<LIFEManager>.Instance.Life_Add(mCount, true);
			GemsCoin_Spend(mPrice,true);
		}
		//Extra_time/Extra_movesは持ち物が存在出来ない.
		else if( (GameItemType.ExtraMoves == mType)||( GameItemType.ExtraTime == mType))
		{
			// These types only cost coins here; no count is stored.
			GemsCoin_Spend(mPrice,true);
		}
		else
		{
			GameItem_Add(mType,mCount);
			GemsCoin_Spend(mPrice,true);
		}

		AnalyticsEvent(mType,"BuyItem",mCount);		//購入時のアナリティクス情報送信
		return true;
	}

	/// <summary>
	/// ゲーム内で使用する持ち物の管理.
	/// </summary>
	/// <param name="mType">M type.</param>
	/// <param name="mCount">M count.</param>
	public void GameItem_Add(GameItemType mType,int mCount, bool OutSave = true)
	{
		int getItemCount = SingletonMB<PrefsManager>.Instance.Load_GameItem(mType);
		getItemCount += mCount;
		SingletonMB<PrefsManager>.Instance.Save_GameItem(mType,getItemCount);
		if( OutSave )
		{
			SingletonMB<PrefsManager>.Instance.SAVE();
		}
	}

	/// <summary>
	/// アイテム消費.
	/// </summary>
	/// <param name="mType">M type.</param>
	public void DeleteGameItem(GameItemType mType, bool OutSave = true)
	{
		// Subtracts one and clamps at zero, so the stored count never goes negative from this
		// call.
		int getItemCount = SingletonMB<PrefsManager>.Instance.Load_GameItem(mType);
		getItemCount--;
		if( 0 > getItemCount)
		{
			getItemCount = 0;
		}
		SingletonMB<PrefsManager>.Instance.Save_GameItem(mType,getItemCount);
		if( OutSave )
		{
			SingletonMB<PrefsManager>.Instance.SAVE();
		}
		AnalyticsEvent(mType,"DeleteItem",1);
	}

	/// <summary>
	/// Purchases the coin.
	/// </summary>
	/// <returns>The coin.</returns>
	/// <param name="mindex">Mindex.</param>
	public int PurchaseCoin(int mindex)
	{
		// Valid indexes are 0 to 8; any other value throws IndexOutOfRangeException.
		return P_purchasecoin[mindex];
	}

	/// <summary>
	/// Gets the purchase item.
	/// </summary>
	/// <param name="ItemID">Item I.</param>
	public void Get_PurchaseItem(string ItemID)
	{
		// Each grant is made without saving, so the whole pack is written by the single SAVE after
		// the chain. An unknown ID grants nothing but still saves.
		if( "special01" == ItemID)
		{
			GemsCoin_Add(P_purchasecoin[6],false);
			GameItem_Add(GameItemType.Shovel,1,false);
			GameItem_Add(GameItemType.Shuffle,1,false);
			GameItem_Add(GameItemType.Colorful_bomb,1,false);
			// Stores a 1 under the pack's key to record that the pack was bought.
			SingletonMB<PrefsManager>.Instance.Save_CustomInt(GlobalData.SaveKey_special01,1);
		}
		else if( "special02" == ItemID)
		{
			GemsCoin_Add(P_purchasecoin[7],false);
			GameItem_Add(GameItemType.Energy,1,false);
			GameItem_Add(GameItemType.Bomb,1,false);
			GameItem_Add(GameItemType.Stripes,1,false);
			SingletonMB<PrefsManager>.Instance.Save_CustomInt(GlobalData.SaveKey_special02,1);
		}
		else if( "special03" == ItemID)
		{
			GemsCoin_Add(P_purchasecoin[8],false);
			GameItem_Add(GameItemType.Shovel,1,false);
			GameItem_Add(GameItemType.Shuffle,1,false);
			GameItem_Add(GameItemType.Colorful_bomb,1,false);
			GameItem_Add(GameItemType.Energy,1,false);
			GameItem_Add(GameItemType.Bomb,1,false);
			GameItem_Add(GameItemType.Stripes,1,false);
			SingletonMB<PrefsManager>.Instance.Save_CustomInt(GlobalData.SaveKey_special03,1);
		}
		else if( "item_01" == ItemID)
		{
			GemsCoin_Add(P_purchasecoin[0],false);
		}
		else if( "item_02" == ItemID)
		{
			GemsCoin_Add(P_purchasecoin[1],false);
		}
		else if( "item_03" == ItemID)
		{
			GemsCoin_Add(P_purchasecoin[2],false);
		}
		else if( "item_04" == ItemID)
		{
			GemsCoin_Add(P_purchasecoin[3],false);
		}
		else if( "item_05" == ItemID)
		{
			GemsCoin_Add(P_purchasecoin[4],false);
		}
		else if( "item_06" == ItemID)
		{
			GemsCoin_Add(P_purchasecoin[5],false);
		}
		else if( "remove_ads" == ItemID)
		{
			AdsManager.instance.Set_AdsView(1);		//アドルトメント表示不可
			AdsViewSeting.Instance.Ads_SceneRefresh();
		}
		SingletonMB<PrefsManager>.Instance.SAVE();

		// Any exception while finding the open dialog is logged and not rethrown, so the grant
		// saved above is kept.
		try{
			//エラー回避しつつ、ダイアログ開いていればアイテムが反映している事をPaidShopに伝達.
			if( null != SingletonMB<Dialog_Manager>.Instance.Get_showDialog().GetComponent<Dialog_PaidShop>()){
				SingletonMB<Dialog_Manager>.Instance.Get_showDialog().GetComponent<Dialog_PaidShop>().Call_GetItemView();
			}
		}catch(System.Exception e){
			Debug.Log( "ERROR Call_GetItemView >> " + e);
		}
	}

}
