/*
 * Holds tuning values, the loaded character's parameters and sprites, and the player's progress.
 * loadData reads each saved array from PlayerPrefs under the field name plus the index, then
 * recomputes friendlyLevel from the loaded points. Each save method writes the field and its
 * PlayerPrefs key together, so a later loadData returns the same values. Character and ending
 * sprites are loaded from Resources by paths built from the stage or ending index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Game-wide tuning values, the current character's data (filled by EventChat.LoadCharacterData),
/// and the progress saved in PlayerPrefs.
/// </summary>
public class Data : Singleton<Data> {

	//ステージ 0/3/6, 1/4/7, 2/5/8 がそれぞれ同じキャラ
	public enum GameType {
		chara1, chara2, chara3,
		chara4, chara5, chara6,
		chara7, chara8, chara9
	}

	public enum RankData { S, A, B, C, D }

	public enum EventType { none, success, failed, clear, gameover }

	public enum TutorialType { tutorial }

	public class ChatData {
		public ArrayList	success;
		public ArrayList	failed;
		//ランク順 S..D
		public string[]		clear;
		public ArrayList	gameover;
	}

	public class CharacterData {
		public ChatData	chatData = new ChatData();
		public int		firstHeart;
		public int		maxHeart;
		public int		headUpMin;
		public int		headUpMax;
		//プレイ中に少しずつ増える
		public float	decreaseHeart;
		public int		decreaseFirstHeart;
		public int		decreaseAddHeart;
		//この回数以下のタッチでクリアしたらそのランク
		public int		sRankCount;
		public int		aRankCount;
		public int		bRankCount;
		public int		cRankCount;
		public int		dRankCount;
	}

	public CharacterData characterData = new CharacterData();

	//調整値
	public int			successPoint	= 8;
	public int			failedPoint		= 10;
	public float		touchMagni		= 0.1f;
	//添字 = コンボ数、超えたら最後の値
	public List<float>	comboBonusMagni	= new List<float> { 1f, 1f, 1.2f, 1.5f, 2f };
	public float		heartSpeed		= 0.5f;
	public float		showMaxTime		= 1.5f;
	public float		waitmaxTime		= 1.0f;
	public float		startWaittime	= 1.5f;
	//ランク S..D ごとの親密度（キャラのファイルで上書き）
	public int[]		friendlyPoint	= { 20, 15, 10, 6, 3 };
	//キャラごと、親密度レベルごとに必要なポイント
	public int[,]		friendlyUpPoint	= { { 30, 40, 50 }, { 30, 40, 50 }, { 30, 40, 50 } };

	//セーブデータ
	//ステージごとの最高ランク 0..4、未プレイは -1
	public int[]		clearData		= { -1, -1, -1, -1, -1, -1, -1, -1, -1 };
	/// <summary>
	/// One slot per character, matching the three rows of friendlyUpPoint.
	/// </summary>
	public int[]		friendly		= new int[3];
	public int[]		friendlyLevel	= new int[3];
	public bool[]		newData			= new bool[11];
	public bool[]		showAlbumData	= new bool[6];
	/// <summary>
	/// Sized by the TutorialType enum, so a new tutorial value gets its own flag.
	/// </summary>
	public bool[]		tutorialData	= new bool[System.Enum.GetValues(typeof(TutorialType)).Length];
	public int			isShowAlbumAnim;

	//シーンで設定する画像
	public Sprite		voidGraphic;
	public Sprite[]		profileImage		= new Sprite[9];
	public Sprite[]		endingButtonGraphic	= new Sprite[3];

	//LoadCharacterSprite で読み込むキャラ画像
	public Sprite		normalCharacter;
	public Sprite		odorokiCharacter;
	public Sprite		sekimenCharacter;
	public Sprite		failedOdorokiCharacter;
	public Sprite		failedSekimenCharacter;

	public string[]		endingTextFileName = { "ending1", "ending2", "ending3" };

	public void loadData() {
		for(int i = 0; i < clearData.Length; i++) {
			// -1 is the unplayed default, and saveData relies on it.
			clearData[i] = PlayerPrefs.GetInt("clearData" + i, -1);
		}
		for(int i = 0; i < friendly.Length; i++) {
			friendly[i] = PlayerPrefs.GetInt("friendly" + i, 0);
		}
		for(int i = 0; i < newData.Length; i++) {
			// Flags are stored as ints, and any stored value other than 1 reads as false.
			newData[i] = PlayerPrefs.GetInt("newData" + i, 0) == 1;
		}
		for(int i = 0; i < showAlbumData.Length; i++) {
			showAlbumData[i] = PlayerPrefs.GetInt("showAlbumData" + i, 0) == 1;
		}
		for(int i = 0; i < tutorialData.Length; i++) {
			tutorialData[i] = PlayerPrefs.GetInt("tutorialData" + i, 0) == 1;
		}
		isShowAlbumAnim = PlayerPrefs.GetInt("isShowAlbumAnim", 0);
		// Levels are derived here, after loading, so they match the loaded points.
		SetFriendly();
	}

	/// <summary>
	/// Keeps the better (lower) rank, or the first one.
	/// </summary>
	public void saveData(GameType type, int rank) {
		int i = (int)type;
		// Lower numbers are better ranks, S being 0. From -1, rank 2 is stored; a later 3 is
		// ignored; a later 0 replaces it. PlayerPrefs is written only when the value changes.
		if(clearData[i] < 0 || rank < clearData[i]) {
			clearData[i] = rank;
			PlayerPrefs.SetInt("clearData" + i, rank);
		}
	}

	public int GetRank(int i) {
		return clearData[i];
	}

	/// <summary>
	/// friendlyLevel = how many of the character's three cumulative thresholds friendly has reached.
	/// </summary>
	public void SetFriendly() {
		// Thresholds add up per level. With friendly 75 and {30, 40, 50} they are 30, 70 and 120,
		// so the level is 2; 29 gives 0, and 120 or more gives 3.
		for(int c = 0; c < 3; c++) {
			int threshold = 0;
			friendlyLevel[c] = 0;
			for(int j = 0; j < 3; j++) {
				threshold += friendlyUpPoint[c, j];
				if(friendly[c] >= threshold) {
					friendlyLevel[c] = j + 1;
				}
			}
		}
	}

	public void SaveFriendly(int chara, int add) {
		// friendlyLevel is not updated here; it changes only when SetFriendly runs.
		SaveFriendlyValue(chara, friendly[chara] + add);
	}

	public void SaveFriendlyValue(int chara, int value) {
		friendly[chara] = value;
		PlayerPrefs.SetInt("friendly" + chara, value);
	}

	public void saveNew(int index, bool value) {
		newData[index] = value;
		PlayerPrefs.SetInt("newData" + index, value ? 1 : 0);
	}

	public void saveShowAlbum(int index, bool value) {
		showAlbumData[index] = value;
		PlayerPrefs.SetInt("showAlbumData" + index, value ? 1 : 0);
	}

	public void saveTutorial(TutorialType type) {
		tutorialData[(int)type] = true;
		PlayerPrefs.SetInt("tutorialData" + (int)type, 1);
	}

	public void saveIsShowAlbumAnim() {
		isShowAlbumAnim = 1;
		PlayerPrefs.SetInt("isShowAlbumAnim", 1);
	}

	public void LoadCharacterSprite(int gameType) {
		// For example, gameType 3 loads "GraphicData/f_character/cha_3_normal" and the four other
		// faces with the same prefix.
		string path = "GraphicData/f_character/cha_" + gameType;
		normalCharacter			= Resources.Load<Sprite>(path + "_normal");
		odorokiCharacter		= Resources.Load<Sprite>(path + "_odoroki");
		sekimenCharacter		= Resources.Load<Sprite>(path + "_sekimen");
		failedOdorokiCharacter	= Resources.Load<Sprite>(path + "_failed_odoroki");
		failedSekimenCharacter	= Resources.Load<Sprite>(path + "_failed_sekimen");
	}

	public Sprite LoadSprite(string path) {
		return Resources.Load<Sprite>(path);
	}

	public Sprite LoadEndingImage(int endtype) {
		// endtype indexes endingTextFileName, so 1 loads "GraphicData/g_ending/ending2".
		return Resources.Load<Sprite>("GraphicData/g_ending/" + endingTextFileName[endtype]);
	}
}
