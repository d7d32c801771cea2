/*
 * Loads a level description from a text resource into shared fields and builds the goal icons for
 * it. LoadLevel resets per-level fields with InitData, reads the saved stage number and passes the
 * resource text to ProcessGameDataFromString, which fills the grid, limits, star scores and goal
 * lists. LoadDataFromLocal then copies each goal's required amount into ingrTarget_Count.
 * CreateCollectableTarget reads these fields to place goal icons under a given parent for either
 * the map or the game view, and istIngredientsGUIObjectDelete destroys the icons it made. Score
 * and Stars are static and are cleared on each load.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameControl : SingletonMB<GameControl> 
{
	// Limit of life.
	public int CapOfLife = 5;
	public static int openLevel = 0;
	public static float RestLifeTimer;
	public static string DateOfExit;
	public static System.DateTime today;
	public static System.DateTime DateOfRestLife;
	public static string timeForReps;
	private static int Lifes;
	public RewardedAdsType currentReward;
	public float TotalTimeForRestLifeHours;
	/// <summary>
	/// Defaults to 15 here, but the inspector value replaces it on a scene object.
	/// </summary>
	public float TotalTimeForRestLifeMin = 15f;//15 minutes
	public float TotalTimeForRestLifeSec = 60f;
	public int FirstGems = 20;
	public List<AdEvents> adsEvents = new List<AdEvents>();
	public int rewardedGems = 5;
	
	private int BoostExtraMoves;
	private int BoostPackages;
	private int BoostStripes;
	private int BoostExtraTime;
	private int BoostBomb;
	private int BoostColorful_bomb;
	private int BoostHand;
	private int BoostRandom_color;

	/// <summary>
	/// Inspector list of collectable goal kinds. A COLLECT ITEMS row in a level file picks entries
	/// from it by index to supply each goal's name and sprite.
	/// </summary>
	public List<CollectedIngredients> collectedIngredients = new List<CollectedIngredients>();

	[HideInInspector]
	public List<CollectedIngredients> ingrTarget = new List<CollectedIngredients>();
	[HideInInspector]
	public List<int> ingrTarget_Count = new List<int>();

	[HideInInspector]
	public int maxRows = 8;
	[HideInInspector]
	public int maxCols = 7;
	[HideInInspector]
	public int colorLimit = 4;
	[HideInInspector]
	public int star1 = 100;
	[HideInInspector]
	public int star2 = 500;
	[HideInInspector]
	public int star3 = 1500;

	[HideInInspector]
	public int Limit = 30;
	[HideInInspector]
	public CollectItems[] collectItems = new CollectItems[6];



	[HideInInspector]
	public SquareBlocks[] levelSquaresFile = new SquareBlocks[9 * 9];
    



	public int ShowRateEvery;
    public bool losingLifeEveryGame;
	private GameObject rate;
	public static Sprite profilePic;
	[HideInInspector]
	public bool levelLoaded = false;
	[HideInInspector]
	public int NumIngredients = 0;
	[HideInInspector]
	public Target target;
	[HideInInspector]
	public LIMIT limitType;
	[HideInInspector]
	public int cageHP;
	[HideInInspector]
	public int bombsCollect;
	[HideInInspector]
	public int bombTimer;
	[HideInInspector]
	public CollectStars starsTargetCount;
	[HideInInspector]
	public Square[] squaresArray;

    public Material[] Material_Item;

    [SerializeField]
    GameObject goItem;


    public Sprite[] ingrediendSprites;
	public Sprite blockSprite;
	public Sprite wireBlockSprite;
	public Sprite bombSprite;
	public Sprite starSprite;

	public string[] targetDiscriptions;

	[HideInInspector]
	public static int Score;
	[HideInInspector]
	public static int Stars;

	private int targetBlocks;
	/// <summary>
	/// Negative values are clamped to zero, so repeated decrements stop at 0 instead of going
	/// negative.
	/// </summary>
	public int TargetBlocks
	{
		get
		{
			return targetBlocks;
		}
		set
		{
			if (value < 0)
			{
				value = 0;
			}
			targetBlocks = value;
		}
	}
	private int targetCages;
	/// <summary>
	/// Clamped at zero in the same way as TargetBlocks.
	/// </summary>
	public int TargetCages
	{
		get
		{
			return targetCages;
		}
		set
		{
			if (value < 0)
			{
				value = 0;
			}
			targetCages = value;
		}
	}
	private int targetBombs;
	public int TargetBombs
	{
		get
		{
			return targetBombs;
		}
		set
		{
			if (targetBombs < 0)
			{
				targetBombs = 0;
			}
			targetBombs = value;
		}
	}

	[HideInInspector]
	public List<GameObject> listIngredientsGUIObjects = new List<GameObject>();



	// Use this for initialization
	void Start () 
	{
		// Registers the inspector-configured ad event list once, when this object starts.
		AdEvents.Subscribe(adsEvents);
	}

	/// <summary>
	/// Resets per-level goals, counters, limit type and scores to their defaults before a new level
	/// file is read.
	/// </summary>
	private void InitData()
	{
		ingrTarget.Clear ();
		ingrTarget = new List<CollectedIngredients> ();

		// Non-COLLECT levels start with one placeholder goal entry.
		if (target != Target.COLLECT) 
		{
			ingrTarget.Add (new CollectedIngredients ());
		}

		// Marks every item goal slot as unused, so slots not named by the next level's file stay
		// empty.
		for (int i = 0; i < collectItems.Length; i++)
		{
			collectItems[i] = CollectItems.None;
		}

		limitType = LIMIT.MOVES;
		TargetBlocks = 0;
		TargetCages = 0;
		TargetBombs = 0;
		cageHP = 0;
		bombsCollect = 0;
		bombTimer = 0;

		Score = 0;
		Stars = 0;
	}

	/// <summary>
	/// Destroys every goal icon that CreateCollectableTarget added and empties the list. Call this
	/// before building icons again, or old icons stay in the scene and in the list.
	/// </summary>
	public void istIngredientsGUIObjectDelete()
	{
		//remove the previous
		foreach (GameObject temp in listIngredientsGUIObjects){
			Destroy(temp);
		}
		listIngredientsGUIObjects.Clear ();
	}

	/// <summary>
	/// Loads the stage saved in preferences. A saved value of 0 is treated as stage 1, so a first
	/// run opens level 1.
	/// </summary>
	public void LoadLevel()
	{
		InitData();
		GlobalData.StageLevel = SingletonMB<PrefsManager>.Instance.Load_StageLevel();
		if( GlobalData.StageLevel == 0){		GlobalData.StageLevel = 1;		}
		LoadDataFromLocal(GlobalData.StageLevel);
    }

	/// <summary>
	/// levelLoaded is false while parsing and becomes true only after the goal counts are built, so
	/// other code can check it to see whether loading finished.
	/// </summary>
	public void LoadDataFromLocal(int currentLevel)
	{
		levelLoaded = false;

		// Expects a TextAsset at Resources/Levels/<level>, for example Levels/3 for stage 3.
		TextAsset ta = Resources.Load("Levels/" + currentLevel) as TextAsset;
		if(null == ta)	{		ta = Resources.Load("Levels/" + currentLevel) as TextAsset;	}
		ProcessGameDataFromString (ta.text);
		
		NumIngredients = ingrTarget.Count;
		
		ingrTarget_Count.Clear ();
		// One required amount is stored per goal icon. COLLECT and ITEMS store one amount per goal
		// entry, and every other listed mode stores a single amount. SCORE stores the numeric
		// value of the star-count goal.
		switch (target) 
		{
			case Target.COLLECT:
			case Target.ITEMS:
			for (int i = 0; i < ingrTarget.Count; i++) 
			{
				ingrTarget_Count.Add(ingrTarget[i].count);
			}
				break;
			case Target.BLOCKS:
				ingrTarget_Count.Add(TargetBlocks);
				break;
			case Target.CAGES:
				ingrTarget_Count.Add(cageHP);
				break;
			case Target.SCORE:
				ingrTarget_Count.Add((int)starsTargetCount);
				break;
			case Target.BOMBS:
				ingrTarget_Count.Add(bombsCollect);
				break;
		}
		
		levelLoaded = true;
	}
	
	
	/// <summary>
	/// Parses the level text line by line. Each line is matched by its leading keyword, and any
	/// line that matches no keyword is read as a grid row. The SIZE line must come before the grid
	/// rows, because it creates the cells the rows write into.
	/// </summary>
	private void ProcessGameDataFromString(string mapText)
	{
		// Splits on newline only and drops empty lines.
		string[] rows = mapText.Split(new[] {"\n"}, System.StringSplitOptions.RemoveEmptyEntries );
		
		ingrTarget = new List<CollectedIngredients>();
		
		int currentRow = 0;
		
		for (int k = 0; k < rows.Length; k++)
		{
			if (rows[k].StartsWith("MODE"))
			{
				string mode = rows[k].Replace("MODE", string.Empty).Trim();
				// The number after MODE is cast directly to the goal type.
				target = (Target)(int.Parse(mode));
			}
			else if (rows[k].StartsWith("SIZE ") == true)
			{
				string size = rows[k].Replace("SIZE", string.Empty).Trim();
				// Format is "SIZE cols/rows", for example "SIZE 7/8" gives 7 columns and 8 rows.
				string[] colsAndRows = size.Split(new[] {"/"}, System.StringSplitOptions.RemoveEmptyEntries);
				
				maxCols = int.Parse(colsAndRows[0]);
				maxRows = int.Parse(colsAndRows[1]);
				
				squaresArray = new Square[maxCols * maxRows];

				levelSquaresFile = new SquareBlocks[maxRows * maxCols];
				
				// Every cell starts empty with no obstacle. Grid rows then overwrite only the
				// cells they list.
				for(int l = 0; l < levelSquaresFile.Length; l++)
				{
					SquareBlocks cd = new SquareBlocks();
					cd.block = SquareTypes.EMPTY;
					cd.obstacle = SquareTypes.NONE;
					
					levelSquaresFile[l] = cd;
				}
			}
			else if (rows[k].StartsWith("LIMIT") == true)
			{
				string limit = rows[k].Replace("LIMIT", string.Empty).Trim();
				string[] typeAndLimit = limit.Split(new[] {"/"}, System.StringSplitOptions.RemoveEmptyEntries);
				
				// Format is "LIMIT type/amount", for example "LIMIT 0/30" gives limit type 0 with
				// an amount of 30.
				limitType = (LIMIT)(int.Parse(typeAndLimit[0]));
				Limit = int.Parse(typeAndLimit[1]);
			}
			else if (rows[k].StartsWith("COLOR LIMIT ") == true)
			{
				string color = rows[k].Replace("COLOR LIMIT", string.Empty).Trim();
				
				colorLimit = int.Parse(color);
			}
			else if (rows[k].StartsWith("STARS") == true)
			{
				string stars =  rows[k].Replace("STARS", string.Empty).Trim();
				string[] starScores = stars.Split(new[] {"/"}, System.StringSplitOptions.RemoveEmptyEntries);
				
				// Format is "STARS s1/s2/s3", giving the score needed for each of the three stars.
				star1 = int.Parse(starScores[0]);
				star2 = int.Parse(starScores[1]);
				star3 = int.Parse(starScores[2]);
			}
			else if (rows[k].StartsWith("COLLECT COUNT ") == true)
			{
				string elements = rows[k].Replace("COLLECT COUNT", string.Empty).Trim();
				string[] elementCount = elements.Split(new[] {"/"}, System.StringSplitOptions.RemoveEmptyEntries);
				
				for (int l = 0; l < elementCount.Length; l++) 
				{
					// For COLLECT levels, reading stops once the counts outnumber the inspector's
					// goal list, so extra counts are ignored.
					if(collectedIngredients.Count <= l && target == Target.COLLECT)
					{
						break;
					}
					
					if(target == Target.COLLECT)
					{
						// A copy, so the goal's count, name and sprite leave the inspector's list as it is.
						ingrTarget.Add(new CollectedIngredients { name = collectedIngredients[l].name, sprite = collectedIngredients[l].sprite, check = collectedIngredients[l].check });
					}
					else
					{
						// For other modes, each count gets a blank goal entry that only carries
						// the number.
						ingrTarget.Add(new CollectedIngredients());
					}
					
					ingrTarget[ingrTarget.Count - 1].count = int.Parse(elementCount[l]);
				}
			}
			else if (rows[k].StartsWith("COLLECT ITEMS ") == true)
			{
				string elements = rows[k].Replace("COLLECT ITEMS", string.Empty).Trim();
				string[] shapes = elements.Split(new[] {"/"}, System.StringSplitOptions.RemoveEmptyEntries);
				
				for(int l = 0; l < shapes.Length; l++)
				{
					if(target == Target.COLLECT)
					{
						// Relies on an earlier COLLECT COUNT line, because only goals already
						// created by counts get a shape. Each shape is an index into
						// collectedIngredients.
						if(ingrTarget.Count <= l)
						{
							break;
						}
						
						CollectedIngredients ingredient = collectedIngredients[int.Parse(shapes[l])];
						ingrTarget[l].check = true;
						ingrTarget[l].name = ingredient.name;
						ingrTarget[l].sprite = ingredient.sprite;
					}
					else if(target == Target.ITEMS)
					{
						// The shape index is stored plus one, and CreateCollectableTarget
						// subtracts one again when choosing the sprite. For example, shape 0 is
						// stored as 1.
						collectItems[l] = (CollectItems)(int.Parse(shapes[l]) + 1);
					}
				}
			}
			else if(rows[k].StartsWith("CAGE "))
			{
				string cage = rows[k].Replace("CAGE ", string.Empty).Trim();
				cageHP = int.Parse(cage);
			}
			else if(rows[k].StartsWith("BOMBS "))
			{
				// Format is "BOMBS count/timer".
				string bombs = rows[k].Replace("BOMBS ", string.Empty).Trim();
				string[] countAndTimer = bombs.Split(new[] {"/"}, System.StringSplitOptions.RemoveEmptyEntries);
				
				bombsCollect = int.Parse(countAndTimer[0]);
				bombTimer = int.Parse(countAndTimer[1]);
			}
			else if(rows[k].StartsWith("GETSTARS "))
			{
				string starsCount = rows[k].Replace("GETSTARS ", string.Empty).Trim();
				
				starsTargetCount = (CollectStars)(int.Parse(starsCount));
			}
			else
			{
				// Each token is two digits: the first sets the cell's block type and the second
				// its obstacle type. For example, "21" sets block 2 and obstacle 1. Tokens fill
				// the current row from column 0.
				string[] row = rows[k].Split(new[] {" "}, System.StringSplitOptions.RemoveEmptyEntries);

                for (int l = 0; l < row.Length; l++)
				{
					levelSquaresFile[currentRow * maxCols + l].block = (SquareTypes)(int.Parse(row[l][0].ToString()));
					levelSquaresFile[currentRow * maxCols + l].obstacle = (SquareTypes)(int.Parse(row[l][1].ToString()));
				}
				
				currentRow++;
			}
		}
		
		// Counts the blocks the player must clear: a single block adds 1 and a double block adds
		// 2. For example, 3 single and 2 double blocks give 7.
		TargetBlocks = 0;
		for (int i = 0; i < maxRows; i++)
		{
			for (int j = 0; j < maxCols; j++)
			{
				if(levelSquaresFile[i * maxCols + j].block == SquareTypes.BLOCK)
				{
					TargetBlocks++;
				}
				else if(levelSquaresFile[i * maxCols + j].block == SquareTypes.DOUBLEBLOCK)
				{
					TargetBlocks += 2;
				}
			}
		}
		
		// Counts cells whose obstacle is a wire block. This recount replaces any earlier value.
		TargetCages = 0;
		for (int i = 0; i < maxRows; i++)
		{
			for (int j = 0; j < maxCols; j++)
			{
				if(levelSquaresFile[i * maxCols + j].obstacle == SquareTypes.WIREBLOCK)
				{
					TargetCages++;
				}
			}
		}
	}
	

	/// <summary>
	/// Builds one goal icon per goal entry under parentTransform. ForMapFlg chooses between the map
	/// prefab and the in-game prefab.
	/// </summary>
	public void CreateCollectableTarget(GameObject parentTransform, Target tar, bool ForMapFlg = true)
	{
		// The tar argument is replaced by the loaded target, so both switches below follow the
		// current level.
		tar = target;
		string fName = string.Empty;
		int numElementsTheCollect = NumIngredients;

		if (ForMapFlg) 
		{	fName = "Prefabs/TargetIngr_Map";	}
		else 
		{	fName = "Prefabs/TargetIngr_Game";	}
		GameObject tempTargetFab = Resources.Load(fName)as GameObject;

		parentTransform.SetActive (true);
		RectTransform tTransform = parentTransform.GetComponent <RectTransform> ();

        // Copies the item sprites from goItem's Item component, so the ITEMS branch can reorder
        // the copy without changing the component's array.
        int icount = goItem.GetComponent<Item>().Sprite_items.Length;
        Sprite[] sa = new Sprite[icount];
        for(int i=0; icount > i; i++)
        {
            sa[i] = goItem.GetComponent<Item>().Sprite_items[i];
        }

		List<object> shapes = new List<object>();


		switch (tar) 
		{
			case Target.ITEMS:
				
				for (int m = 0; m < numElementsTheCollect; m++) 
				{
					shapes.Add (collectItems[m]);
				}

				// The clone keeps the original order while sa is overwritten in place. For
				// example, if the item goals are {2, None, 4}, sa[0] becomes sprite 1 and sa[1]
				// becomes sprite 3.
				Sprite[] tempIngredientSprites = (Sprite[])sa.Clone();

				int tempIndex = 0;
				for (int j = 0; j < collectItems.Length; j++) 
				{
					if (collectItems[j] != CollectItems.None) 
					{
						sa[tempIndex] = tempIngredientSprites[(int)(collectItems[j]) - 1];
						tempIndex++;
					}
				}
				break;
			case Target.COLLECT:
				sa = ingrediendSprites;
				
				for (int n = 0; n < numElementsTheCollect; n++)
				{
					shapes.Add(ingrTarget[n]);
				}
				break;
			case Target.BLOCKS:
				// These modes always show a single icon.
				numElementsTheCollect = 1;
				
				sa = new Sprite[]{ blockSprite };
				
				for (int n = 0; n < numElementsTheCollect; n++)
				{
					shapes.Add (Ingredients.Ingredient1);
				}
				ingrTarget.Add (new CollectedIngredients ());
				ingrTarget [0].count = TargetBlocks;
				break;
			case Target.CAGES:
				numElementsTheCollect = 1;
				
				sa = new Sprite[]{ wireBlockSprite };
				
				for (int n = 0; n < numElementsTheCollect; n++)
				{
					shapes.Add (Ingredients.Ingredient1);
				}
				ingrTarget.Add (new CollectedIngredients ());
				ingrTarget [0].count = TargetCages;
				break;
			case Target.BOMBS:
				numElementsTheCollect = 1;
				
				sa = new Sprite[]{ bombSprite };
				
				for (int n = 0; n < numElementsTheCollect; n++)
				{
					shapes.Add (Ingredients.Ingredient1);
				}
				
				ingrTarget.Add (new CollectedIngredients ());
				ingrTarget [0].count = 1;
				break;
			case Target.SCORE:
				numElementsTheCollect = 1;
				
				sa = new Sprite[]{ starSprite };
				
				for (int n = 0; n < numElementsTheCollect; n++)
				{
					shapes.Add (Ingredients.Ingredient1);
				}
				ingrTarget.Add (new CollectedIngredients ());
				ingrTarget [0].count = 1;
				break;
		}
		
		// Counts the entries that pass the same test as the creation loop below, so the width fits
		// the number of icons actually made.
		int posCounter = 0;

		for (int i = 0; i < numElementsTheCollect; i++)
		{
			if (shapes[i] != (object)Ingredients.None && (ingrTarget_Count [i] > 0))
			{
				posCounter++;
			}
		}

		float iconSpacing = 90f;
		// Works out to (n - 1) * 90 plus one prefab width. For example, 3 icons with a 100-wide
		// prefab give 180 + 150 - 50 = 280.
		tTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, (posCounter - 1) * iconSpacing + 	tempTargetFab.transform.GetComponent<RectTransform> ().rect.width / 2f * (posCounter) - tempTargetFab.transform.GetComponent<RectTransform> ().rect.width / 2f * (posCounter - 2));

		int w = 0;
		for (int i = 0; i < numElementsTheCollect; i++) 
		{
			if (shapes[i] != (object)Ingredients.None && (ingrTarget_Count [i] > 0)) 
			{
				GameObject tempGUIobj = Instantiate(tempTargetFab);
				tempGUIobj.name = "Ingr" + i;

				listIngredientsGUIObjects.Add(tempGUIobj);

				GameObject tempCounter = tempGUIobj.transform.Find ("CountIngr").gameObject;
				// The counter learns which goal index and total it tracks.
				tempCounter.GetComponent<Counter_> ().ingrTrackNumber = i;
				tempCounter.GetComponent<Counter_> ().totalCount = ingrTarget_Count [i];

				TargetGUI targetGUI = tempGUIobj.GetComponent<TargetGUI>();

				switch(tar)
				{
					case Target.ITEMS:
						targetGUI.SetSprite (sa[w]);

						if (ForMapFlg) 
						{
							//マップ用にプレファブ変更している為
							tempCounter.name = "MapTarget";
							targetGUI.SetDescription("お菓子の数："+ingrTarget_Count[i]);
						}
						break;
						
					case Target.SCORE:
						targetGUI.SetSprite (starSprite);
						if (ForMapFlg) 
						{
							//マップ用にプレファブ変更している為
							tempCounter.name = "MapTarget";
							targetGUI.SetDescription("目標スコア："+SingletonMB<GameControl>.Instance.star3);
						}
						break;
						
					case Target.BLOCKS:
						targetGUI.SetSprite(blockSprite);
						
						if (ForMapFlg) 
						{
							//マップ用にプレファブ変更している為
							tempCounter.name = "MapTarget";
							targetGUI.SetDescription("チョコパネルの数："+ingrTarget_Count[0]);
						}
						else 
						{
							// The counter object's name depends on the mode and on whether the
							// icon is for the map or the game view.
							tempCounter.name = "TargetBlocksCount";
						}
						break;
					case Target.CAGES:
						targetGUI.SetSprite(wireBlockSprite);
						
						if (ForMapFlg) 
						{
							//マップ用にプレファブ変更している為
							tempCounter.name = "MapTarget";
							targetGUI.SetDescription("アイスパネルの耐久値："+ingrTarget_Count[0]);
						}
						else 
						{
							tempCounter.name = "TargetCagessCount";
						}
						break;
					case Target.BOMBS:
						targetGUI.SetSprite(bombSprite);
						
						if (ForMapFlg) 
						{
							//マップ用にプレファブ変更している為
							tempCounter.name = "MapTarget";
							targetGUI.SetDescription("ボムの数："+ingrTarget_Count[0]);
						}
						else 
						{
							tempCounter.name = "TargetBombssCount";
						}
						break;
					
					case Target.COLLECT:
						//マップ用にプレファブ変更している為
						targetGUI.SetSprite (ingrTarget [i].sprite);
						
						if (ForMapFlg) 
						{
							tempCounter.name = "MapTarget";
							targetGUI.SetDescription("アイテムの数："+ingrTarget_Count[i]);
						}
						else 
						{
							tempCounter.name = "CountIngr";
						}
						break;
					default:
						if (ForMapFlg) 
						{
							//マップ用にプレファブ変更している為
							tempCounter.name = "MapTarget";
							targetGUI.SetDescription("アイテムの数："+ingrTarget_Count[i]);
						}
						break;
				}
				
				tempCounter = null;
				
				// Reparenting comes before the scale and position are set, so these values are
				// applied relative to the parent.
				tempGUIobj.transform.SetParent(parentTransform.transform);
				tempGUIobj.transform.localScale = Vector3.one;
				tempGUIobj.transform.localPosition = Vector3.zero;
				
				if (ForMapFlg) 
				{
					int elementPos_Y = 0;
					// Centers the row of icons inside the resized parent. With a 280-wide parent
					// and 100-wide icons, x is -90, 0 and 90 for w = 0, 1 and 2.
					tempGUIobj.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (w * iconSpacing - tTransform.rect.width / 2f + tempGUIobj.transform.GetComponent<RectTransform>().rect.width / 2f, elementPos_Y);
				}
				else 
				{
					int elementPos_Y = 0;
					// The game view lays icons out from the parent's origin at 90-unit steps
					// without centering.
					tempGUIobj.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (w * iconSpacing, elementPos_Y);
				}
				// w counts only the icons created, so sprites and positions stay packed when
				// entries are skipped.
				w++;
			}
		}
	}
}

/// <summary>
/// One grid cell with two layers: a block type and an obstacle type, both read from a two-digit
/// grid token.
/// </summary>
public class SquareBlocks 
{
	public SquareTypes block;
	public SquareTypes obstacle;
}
