/*
 * Purchase dialog for lives or game items. On open it shows the shop panel and, by
 * ItemManager.Select_BuyShopType, either the life or boost section. SetBoost then records the item
 * type and fills icons, counts and prices from ItemManager.GameItemData. Buy buttons read a tier's
 * count and price, ask ItemManager.BuyItemAndLife to buy, and on success switch to the matching
 * confirmation panel. Closing returns the level to Playing during game play.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog_ItemShop:Dialog_Main
{
	/// <summary>
	/// One row of the tier list, wired up in the Inspector.
	/// </summary>
	[System.Serializable]
	public class C_BuyItem
	{
		public Image	icon;
		public Text		Count;
		public Text		Price;
	}

	/// <summary>
	/// SetBoost fills indices 0 to 3, so four entries must be assigned.
	/// </summary>
	public C_BuyItem[]	BuyItem;

	/// <summary>
	/// Set only by SetBoost, so the buy handlers use whatever the last open chose.
	/// </summary>
	private GameItemType	ItemtType;

	public Dialog_ItemShop ()
	{

	}

	protected override void Vi_Awake ()
	{
		SingletonMB <ItemManager>.Instance.TextInit();
	}

	protected override void Vi_Start ()
	{

	}

	protected override void Vi_Dialog_Open ()
	{
		transform.Find ("Image/Shop").gameObject.SetActive (true);
		transform.Find ("Image/GetLife").gameObject.SetActive (false);
		transform.Find ("Image/getBoost").gameObject.SetActive (false);

		// If the shop type is neither value, the section toggles and SetBoost are skipped and
		// ItemtType keeps its earlier value.
		if (ItemManager.Select_BuyShopType == ShopType.life) {
			transform.Find ("Image/Shop/ItemBoost").gameObject.SetActive (false);
			transform.Find ("Image/Shop/ItemLife").gameObject.SetActive (true);
			SetBoost (GameItemType.life);
		} else if (ItemManager.Select_BuyShopType == ShopType.GameItem) {
			transform.Find ("Image/Shop/ItemBoost").gameObject.SetActive (true);
			transform.Find ("Image/Shop/ItemLife").gameObject.SetActive (false);
			SetBoost (ItemManager.Select_BuyGameItemType);
		}
	}

	protected override void Vi_Dialog_Cloas ()
	{
	}

	protected override void Vi_Dialog_OpenAmEnd ()
	{
	}

	protected override void Vi_Dialog_CloasAmEnd ()
	{
	}

	public void		 SetBoost (GameItemType mType)
	{
		ItemtType = mType;
		// For an int-backed enum the hash code equals the underlying value, so it serves as the
		// row index into GameItemData.
		int	DataIndex = ItemtType.GetHashCode ();

		if (ItemManager.Select_BuyShopType == ShopType.GameItem) {
			transform.Find ("Image/Shop/ItemBoost/BoostDescription").GetComponent <Text>().text = SingletonMB <ItemManager>.Instance.DescriptionTextInit (DataIndex);

			// Four tiers share one icon, each showing its own count and price.
			for (int i = 0; i < 4; i++) {
				BuyItem [i].icon.sprite = SingletonMB <ItemManager>.Instance.GameItemData [DataIndex].IconImage;
				BuyItem [i].Count.text = "x" + SingletonMB <ItemManager>.Instance.GameItemData [DataIndex].GetCount [i];

				BuyItem [i].Price.text = "" + SingletonMB <ItemManager>.Instance.GameItemData [DataIndex].GamePrice [i];
			}
		} else {
			// Lives show only tier 0's price, which Call_BuyLife also uses.
			transform.Find ("Image/Shop/ItemLife/Button/Price").GetComponent <Text>().text = "" + SingletonMB <ItemManager>.Instance.GameItemData [DataIndex].GamePrice [0];
		}
	}

	public void		Call_BuyboostItem (int mTargetIndex)
	{
		// Buttons pass 1 to 4; after the decrement, button 2 reads GetCount[1] and GamePrice[1].
		mTargetIndex--;

		int DataIndex = ItemtType.GetHashCode ();
		int		mcount = SingletonMB <ItemManager>.Instance.GameItemData [DataIndex].GetCount [mTargetIndex];
		int		mprice = SingletonMB <ItemManager>.Instance.GameItemData [DataIndex].GamePrice [mTargetIndex];

		// The confirmation panel appears only when ItemManager reports success; otherwise the shop
		// stays shown.
		if (SingletonMB <ItemManager>.Instance.BuyItemAndLife (ItemtType, mcount, mprice)) {
			GetItem (DataIndex, mcount);
		}
	}

	public void		Call_BuyLife ()
	{
		int DataIndex = ItemtType.GetHashCode ();
		int mcount = SingletonMB <ItemManager>.Instance.GameItemData [DataIndex].GetCount [0];
		int mprice = SingletonMB <ItemManager>.Instance.GameItemData [DataIndex].GamePrice [0];

		if (SingletonMB <ItemManager>.Instance.BuyItemAndLife (ItemtType, mcount, mprice)) {
			GetLife ();
		}
	}

	private void	GetItem (int dataIndex, int mcount)
	{
		// The three panels are exclusive: exactly one stays active.
		transform.Find ("Image/Shop").gameObject.SetActive (false);
		transform.Find ("Image/GetLife").gameObject.SetActive (false);
		transform.Find ("Image/getBoost").gameObject.SetActive (true);

		Transform imageTransform = transform.Find ("Image/getBoost/Image/itemIcon").transform;
		Image imageSprite = imageTransform.GetComponent <Image>();
		imageSprite.sprite = SingletonMB <ItemManager>.Instance.GameItemData [dataIndex].IconImage;

		Text countText = transform.Find ("Image/getBoost/Image/itemCount").transform.GetComponent <Text>();
		countText.text = "x" + mcount;

		SingletonMB <AudioManager>.Instance._Play ("SE_dia");
	}

	private void	GetLife ()
	{
		transform.Find ("Image/Shop").gameObject.SetActive (false);
		transform.Find ("Image/GetLife").gameObject.SetActive (true);
		transform.Find ("Image/getBoost").gameObject.SetActive (false);

		SingletonMB <AudioManager>.Instance._Play ("SE_dia");
	}

	public void		Call_DialogCloas ()
	{
		// Only in game play is the level returned to Playing; elsewhere it just closes.
		if (GlobalData.GameMode == enGameMode.GamePlay)
			LevelManager.THIS.gameStatus = GameState.Playing;

		SingletonMB <AudioManager>.Instance._Play ("SE_button");
		Dialog_Cloas (true);
	}
}
