/*
 * Loads the adventure CSV tables from the resource folder and records, for each table, which
 * column holds each named field. Awake loads the shared common and character tables once, guarded
 * by InitCSVDataLoadFlg; TextCSVData_Load replaces the main text table with the file chosen by
 * index. After each load the matching Get_..._TagIndex method reads the tag names in row 1 and
 * stores their column positions, which other code uses to read values from CsvData. The static
 * Instance finds the object in the scene on first use.
 */
using UnityEngine;
using System;
//MyLibrary_CSVLoadを使用
using MyLibrary_CSVLoad;

//===================
// 複数のCSVデータ管理
//===================
public class AdventureData : MonoBehaviour
{
	/// <summary>
	/// Holds the common table; CsvData is indexed [row, column], and each Index_ field is a column
	/// position found from the tag row.
	/// </summary>
	[Serializable]
	public class ClassCommonData
	{
		//======================
		// テキストCSVデータ
		// string[ "行", "列"]
		//======================
		[HideInInspector]
		public string[,]	CsvData;
		
		//==================
		// テキストCSVパス
		//==================
		[SerializeField]
		public string		CsvPath;

		// 検索後、CSVデータのTag位置情報を格納
		[HideInInspector]
		public int	Index_Face;
		[HideInInspector]
		public int	Index_StandType;
		[HideInInspector]
		public int	Index_Background;
		[HideInInspector]
		public int	Index_SystemFlg;
	}

	/// <summary>
	/// Character table, with the same layout as the common table, plus name, position and Reverse
	/// columns for left, central and right.
	/// </summary>
	[Serializable]
	public class ClassCharaData
	{
		
		//======================
		// テキストCSVデータ
		// string[ "行", "列"]
		//======================
		[HideInInspector]
		public string[,]	CsvData;
		
		//==================
		// テキストCSVパス
		//==================
		[SerializeField]
		public string		CsvPath;
		
		// 検索後、CSVデータのTag位置情報を格納
		[HideInInspector]
		public int	Index_NameList;
		[HideInInspector]
		public int	Index_NameView;
		[HideInInspector]
		public int	Index_NameParameter;
		[HideInInspector]
		public int	Index_PositionLeft;
		[HideInInspector]
		public int	Index_ReverseLeft;
		[HideInInspector]
		public int	Index_PositionCentral;
		[HideInInspector]
		public int	Index_ReverseCentral;
		[HideInInspector]
		public int	Index_PositionRight;
		[HideInInspector]
		public int	Index_ReverseRight;
	}

	/// <summary>
	/// Main text table; CsvPath is an array so TextCSVData_Load can switch between several text
	/// files by index, and CsvData holds only the last one loaded.
	/// </summary>
	[Serializable]
	public class ClassMainText
	{
		//======================
		// テキストCSVデータ
		// string[ "行", "列"]
		//======================
		[HideInInspector]
		public string[,]	CsvData;
		
		//==================
		// テキストCSVパス
		//==================
		[SerializeField]
		public string[]		CsvPath;

		// 検索後、CSVデータのTag位置情報を格納
		[HideInInspector]
		public int	Index_Command;
		[HideInInspector]
		public int	Index_Name;
		[HideInInspector]
		public int	Index_Position;
		[HideInInspector]
		public int	Index_Face;
		[HideInInspector]
		public int	Index_StandType;
		[HideInInspector]
		public int	Index_Text;
		[HideInInspector]
		public int	Index_SystemFlg;
		[HideInInspector]
		public int	Index_TextSpeed;
		[HideInInspector]
		public int	Index_EventType;
		[HideInInspector]
		public int	Index_EffectType;
		[HideInInspector]
		public int	Index_Background;
		[HideInInspector]
		public int	Index_BGM;
		[HideInInspector]
		public int	Index_SE;
		[HideInInspector]
		public int	Index_Voice;
		[HideInInspector]
		public int	Index_English;
	}

	// タグ情報
	private	const	string	CommonData_Tag_Face = "Face";
	private	const	string	CommonData_Tag_StandType = "StandType";
	private	const	string	CommonData_Tag_Background = "Background";
	private	const	string	CommonData_Tag_SystemFlg = "SystemFlg";

	/// <summary>
	/// Row 1 cells must equal these strings exactly, case included, for a column to be found; the
	/// same rule holds for the other tag groups.
	/// </summary>
	private	const	string	CharaData_Tag_NameList = "Name_List";
	private	const	string	CharaData_Tag_NameView = "Name_View";
	private	const	string	CharaData_Tag_NameParameter = "Name_Parameter";
	private	const	string	CharaData_Tag_PositionLeft = "Position_Left_X";
	private	const	string	CharaData_Tag_ReverseLeft = "Reverse_Left";
	private	const	string	CharaData_Tag_PositionCentrale = "Position_Central_X";
	private	const	string	CharaData_Tag_ReverseCentral = "Reverse_Central";
	private	const	string	CharaData_Tag_PositionRight = "Position_Right_X";
	private	const	string	CharaData_Tag_ReverseRight = "Reverse_Right";

	private	const	string	MainText_Tag_Command = "Command";
	private	const	string	MainText_Tag_Name = "Name";
	private	const	string	MainText_Tag_Position = "Position";
	private	const	string	MainText_Tag_Face = "Face";
	private	const	string	MainText_Tag_StandType = "StandType";
	private	const	string	MainText_Tag_Text = "Text";
	private	const	string	MainText_Tag_SystemFlg = "SystemFlg";
	private	const	string	MainText_Tag_TextSpeed = "TextSpeed";
	private	const	string	MainText_Tag_EventType = "EventType";
	private	const	string	MainText_Tag_EffectType = "EffectType";
	private	const	string	MainText_Tag_Background = "Background";
	private	const	string	MainText_Tag_BGM = "BGM";
	private	const	string	MainText_Tag_SE = "SE";
	private	const	string	MainText_Tag_Tag_Voice = "Voice";
	private	const	string	MainText_Tag_English = "English";

	/// <summary>
	/// Prefixed to every CsvPath, so with this default a CsvPath of "Chara" is loaded as
	/// "AdventureCsv/Chara".
	/// </summary>
	public string				ResourceSCVRootFolder = "AdventureCsv/";
	public ClassCommonData		C_CommonData = new ClassCommonData ();
	public ClassCharaData		C_CharaData = new ClassCharaData ();
	/// <summary>
	/// C_Text.CsvData stays null until TextCSVData_Load runs, so length and tag calls on MainText
	/// need that load first.
	/// </summary>
	public ClassMainText		C_Text = new ClassMainText ();

	//==================
	// シングルトン化
	//==================
	private static AdventureData myInstance;

	public static AdventureData Instance {
		get {
	        // Searched for while unset and cached once found; null is returned when none is active
	        // in the scene.
	        if (myInstance == null) {
	            myInstance = FindObjectOfType(typeof(AdventureData)) as AdventureData;
	        }

	        return myInstance;
	    }
	}

	//==================
	// CSV読み込み
	//==================
	private	bool		InitCSVDataLoadFlg = false;

	public void Awake ()
	{
		// The flag lets Awake, which is public, be called again without reloading the tables.
		if (!InitCSVDataLoadFlg) {
			AwakeCSVData_Load ();
		}
	}

	private	void AwakeCSVData_Load ()
	{
		//------------------------
		// 共有情報
		// int/float/string/bool を返す
		// MyCSVLoad.CSVLoad(ファイルパス, 1行目スキップ, 左右の空白を削除)
		//------------------
		this.C_CommonData.CsvData = MyCSVLoad.CSVLoad (ResourceSCVRootFolder + C_CommonData.CsvPath, false, false);

		// タグ情報取得
		Get_C_CommonDataTagIndex ();

		//------------------------
		// キャラデータ
		// int/float/string/bool を返す
		// MyCSVLoad.CSVLoad(ファイルパス, 1行目スキップ, 左右の空白を削除)
		//------------------
		this.C_CharaData.CsvData = MyCSVLoad.CSVLoad (ResourceSCVRootFolder + C_CharaData.CsvPath, false, false);

		// タグ情報取得
		Get_C_CharaDataTagIndex ();

		// Set only after both tables and their tag indices are loaded.
		InitCSVDataLoadFlg = true;
	}

	//=======================
	// テキストCSVデータ取得
	//=======================
	public	void TextCSVData_Load (int Index)
	{
		//------------------------
		// 全テキストデータ
		// int/float/string/bool を返す
		// MyCSVLoad.CSVLoad(ファイルパス, 1行目スキップ, 左右の空白を削除)
		//------------------
		this.C_Text.CsvData = MyCSVLoad.CSVLoad (ResourceSCVRootFolder + C_Text.CsvPath [Index], false, false);

		// タグ情報取得
		Get_C_TextTagIndex ();
	}

	//==================
	// 行数取得
	//==================
	public	int	CsvData_LenGyou (enumCsvDataList mEm)
	{
		// GetLength(0) is the row count, and the chosen table must already be loaded; an unlisted
		// enum value gives 0.
		switch (mEm) {
		case enumCsvDataList.CommonData:
			return this.C_CommonData.CsvData.GetLength (0);
		
		case enumCsvDataList.CharaData:
			return this.C_CharaData.CsvData.GetLength (0);
			
		case enumCsvDataList.MainText:
			return this.C_Text.CsvData.GetLength (0);
		}

		return 0;
	}

	//==================
	// 列数取得
	//==================
	public	int	CsvData_LenRetu (enumCsvDataList mEm)
	{
		// Same as the row count but with GetLength(1), the column count.
		switch (mEm) {
		case enumCsvDataList.CommonData:
			return this.C_CommonData.CsvData.GetLength (1);
		
		case enumCsvDataList.CharaData:
			return this.C_CharaData.CsvData.GetLength (1);
		
		case enumCsvDataList.MainText:
			return this.C_Text.CsvData.GetLength (1);
		}
		
		return 0;
	}

	//==============
	// タグ情報を格納
	//==============
	private	void Get_C_CommonDataTagIndex ()
	{
		// 1行程度のセリフはタグがないので
		if (2 > C_CommonData.CsvData.GetLength (0)) {
			// Tags sit in row 1, so a table with fewer than two rows has none, and every index
			// keeps its current value.
			return;
		}

		//------------------------
		// 共有情報
		//------------------
		int len = Instance.CsvData_LenRetu (enumCsvDataList.CommonData);
		// Scans every column of row 1; a tag missing from it leaves its index unchanged, 0 unless
		// set before, and a tag found twice keeps the later column.
		int y_Refer = 1;

		for (int i = 0; i < len; i++) {
			// Example: for a row 1 of Face, StandType, Background, Index_Face is 0,
			// Index_StandType is 1 and Index_Background is 2.
			switch (C_CommonData.CsvData [y_Refer, i]) {
			case CommonData_Tag_Face:
				C_CommonData.Index_Face = i;
				break;
				
			case CommonData_Tag_StandType:
				C_CommonData.Index_StandType = i;
				break;
				
			case CommonData_Tag_Background:
				C_CommonData.Index_Background = i;
				break;
				
			case CommonData_Tag_SystemFlg:
				C_CommonData.Index_SystemFlg = i;
				break;
			}
		}
	}

	private	void Get_C_CharaDataTagIndex ()
	{
		// 1行程度のセリフはタグがないので
		if (2 > C_CharaData.CsvData.GetLength (0)) {
			return;
		}

		//------------------------
		// キャラデータ
		//------------------
		int len = Instance.CsvData_LenRetu (enumCsvDataList.CharaData);
		// Same scan as for the common table, over the character table's columns.
		int y_Refer = 1;

		for (int i = 0; i < len; i++) {
			switch (C_CharaData.CsvData [y_Refer, i]) {
			case CharaData_Tag_NameList:
				C_CharaData.Index_NameList = i;
				break;
				
			case CharaData_Tag_NameView:
				C_CharaData.Index_NameView = i;
				break;
				
			case CharaData_Tag_NameParameter:
				C_CharaData.Index_NameParameter = i;
				break;
				
			case CharaData_Tag_PositionLeft:
				C_CharaData.Index_PositionLeft = i;
				break;
				
			case CharaData_Tag_ReverseLeft:
				C_CharaData.Index_ReverseLeft = i;
				break;
				
			case CharaData_Tag_PositionCentrale:
				C_CharaData.Index_PositionCentral = i;
				break;
				
			case CharaData_Tag_ReverseCentral:
				C_CharaData.Index_ReverseCentral = i;
				break;
				
			case CharaData_Tag_PositionRight:
				C_CharaData.Index_PositionRight = i;
				break;
				
			case CharaData_Tag_ReverseRight:
				C_CharaData.Index_ReverseRight = i;
				break;
			}
		}
	}

	/// <summary>
	/// Public so callers can rescan the main text tags; since C_Text.CsvData is replaced on each
	/// load, an index not found in the new file keeps the value from the previous file.
	/// </summary>
	public	void Get_C_TextTagIndex ()
	{
		// 1行程度のセリフはタグがないので
		if (2 > C_Text.CsvData.GetLength (0)) {
			return;
		}

		//------------------------
		// テキストデータ
		//------------------
		int len = Instance.CsvData_LenRetu (enumCsvDataList.MainText);
		int y_Refer = 1;

		for (int i = 0; i < len; i++) {
			switch (C_Text.CsvData [y_Refer, i]) {
			case MainText_Tag_Command:
				C_Text.Index_Command = i;
				break;
				
			case MainText_Tag_Name:
				C_Text.Index_Name = i;
				break;
				
			case MainText_Tag_Position:
				C_Text.Index_Position = i;
				break;
				
			case MainText_Tag_Face:
				C_Text.Index_Face = i;
				break;
				
			case MainText_Tag_StandType:
				C_Text.Index_StandType = i;
				break;
				
			case MainText_Tag_Text:
				C_Text.Index_Text = i;
				break;
				
			case MainText_Tag_SystemFlg:
				C_Text.Index_SystemFlg = i;
				break;
				
			case MainText_Tag_TextSpeed:
				C_Text.Index_TextSpeed = i;
				break;
				
			case MainText_Tag_EventType:
				C_Text.Index_EventType = i;
				break;
				
			case MainText_Tag_EffectType:
				C_Text.Index_EffectType = i;
				break;
				
			case MainText_Tag_Background:
				C_Text.Index_Background = i;
				break;
				
			case MainText_Tag_BGM:
				C_Text.Index_BGM = i;
				break;
				
			case MainText_Tag_SE:
				C_Text.Index_SE = i;
				break;
				
			case MainText_Tag_Tag_Voice:
				C_Text.Index_Voice = i;
				break;
				
			case MainText_Tag_English:
				C_Text.Index_English = i;
				break;
			}
		}
	}
}
