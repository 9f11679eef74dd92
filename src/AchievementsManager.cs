/*
 * Tracks progress for fifteen achievements and stores them as space-separated lines in the file at
 * Managers.Progress.FileAchiPath. Each achievement is an AAchievement with a counter, a target, a
 * completed flag and a reward-pending flag. Start sets the targets with Init, then reads the file.
 * Gameplay calls the Add methods, which update counters and, once a target is met, call Complete,
 * which rewrites the whole file and may show a popup. SetIsCollect later pays the reward from
 * GetAchiReward, clears the pending flag and saves. Load, save and reset must keep the same line
 * order, because lines match achievements only by position.
 */
using System.IO;
using UnityEngine;

// хранит текущий прогресс по ачивкам, хранит награды за них
// должен обновлять свои св-ва при условии выполнения

public class AchievementsManager : Singleton<AchievementsManager> {
	/// <summary>
	/// When true, each completion also logs the achievement name, and ResetAchiProgress can log its
	/// warning. With false, as set here, those log calls are skipped.
	/// </summary>
	private bool isDebug = false;

	/// <summary>
	/// When true, every completion in the Add methods calls ShowMessage to show the unlock popup.
	/// </summary>
	private bool isPopup = true;
	/// <summary>
	/// Used both to join fields when saving and to split them when loading. Changing it alone would
	/// stop existing space-separated files from splitting into fields, and bool.Parse would then
	/// throw on the whole line.
	/// </summary>
	private char SEP = ' ';

	#region Ачивки
	/// <summary>
	/// One achievement's state. Only isComplete, current and needToCollected are written to the
	/// save file. Targets come from Init alone, so a changed target also applies to old saves.
	/// </summary>
	public class AAchievement {
		private bool _isComplete;                              // из этого свойства мы берем только выполненные ачивки
		private bool _needToCollected;                        // если ачивка выполнена, но еще не получил на нее бонус - то true
		private int _current = 0;                                  // пользователь должен попытаться повторить текущее значение
		/// <summary>
		/// Default 1 is replaced for all fifteen achievements in Init.
		/// </summary>
		private int _target = 1;                                   // пользователь должен попытаться превысить целевое значение

		public bool isComplete {
			get { return _isComplete; }
			set { _isComplete = value; }
		}      // из этого свойства мы берем только выполненные ачивки
		public bool needToCollected {
			get { return _needToCollected; }
			set { _needToCollected = value; }         // если ачивка выполнена, но ее награда еще не взята - то true
		}
		public int target {
			get { return _target; }
			set { _target = value; }
		}                               // пользователь должен попытаться превысить целевое значение
		public int current {
			get { return _current; }
			set { _current = value; }
		}                               // пользователь должен попытаться повторить текущее значение
		/// <summary>
		/// Marks the achievement done with its reward waiting, then saves the whole file at once,
		/// so the completion is on disk without waiting for another save. Every Add method checks
		/// isComplete first, so after this call the counter no longer changes.
		/// </summary>
		public void Complete() {
			isComplete = true;
			needToCollected = true;
			// Saves through Managers.Achievements, since AAchievement holds no reference to the
			// manager that owns it.
			Managers.Achievements.SaveAchiProgress();
		}
	}

	/// <summary>
	/// Each field is created once with the manager. LoadAchiProgress and ResetAchiProgress write
	/// into these same objects rather than replacing them.
	/// </summary>
	public AAchievement CarCollector = new AAchievement();
	public AAchievement RookieStuntman = new AAchievement();
	public AAchievement SemiProStuntman = new AAchievement();
	public AAchievement StuntMaster = new AAchievement();
	public AAchievement RichMan = new AAchievement();
	public AAchievement FatCat = new AAchievement();
	public AAchievement Tycoon = new AAchievement();

	public AAchievement Persistent = new AAchievement();
	public AAchievement Racer = new AAchievement();
	public AAchievement Lightning = new AAchievement();
	public AAchievement Champion = new AAchievement();
	public AAchievement StarCollector = new AAchievement();

	public AAchievement DoubleFlip = new AAchievement();
	public AAchievement TripleFlip = new AAchievement();
	public AAchievement QuadrupleFlip = new AAchievement();
	#endregion

	/// <summary>
	/// Stored as the first line of the save file. No method here sets it to true; only
	/// LoadAchiProgress assigns it, from the file.
	/// </summary>
	private bool _isUnwatchedAchi = false;               // есть ли новые завершенные достижения, которые игрок еще не видел
	public bool IsUnwatchedAchi {
		get { return _isUnwatchedAchi; }
		set { _isUnwatchedAchi = value; }
	}

	/// <summary>
	/// Targets are never saved, so this is their only source. It must run before any Add method
	/// compares a counter with its target.
	/// </summary>
	private void Init() {
		CarCollector.target = 3;
		RookieStuntman.target = 20;
		SemiProStuntman.target = 50;
		StuntMaster.target = 100;

		// These three are compared with a coin total passed to AddCoin, not with a count of calls.
		RichMan.target = 1000;
		FatCat.target = 25000;
		Tycoon.target = 50000;

		Persistent.target = 10;
		Racer.target = 3;
		Lightning.target = 6;
		Champion.target = 12;
		StarCollector.target = 30;

		// For the flip trio the target is an exact countInAir value, tested with == in
		// AddFlip(int).
		DoubleFlip.target = 2;
		TripleFlip.target = 3;
		QuadrupleFlip.target = 4;
	}

	/// <summary>
	/// Cached reference to the scene's AchievementsView, filled on first read of view.
	/// </summary>
	private AchievementsView _achievementsView;
	public AchievementsView view {
		get {
			// If the scene has no AchievementsView, the field stays null and the search runs again
			// on the next read.
			if(_achievementsView == null) _achievementsView = FindObjectOfType(typeof(AchievementsView)) as AchievementsView;
			return _achievementsView;
		}
		set {
			_achievementsView = value;
		}
	}

	/// <summary>
	/// Unity calls Start once before the first Update. Init runs first so the targets exist; the
	/// load then fills only flags and counters.
	/// </summary>
	void Start() {
		Init();
		LoadAchiProgress();
	}

	public void LoadAchiProgress() {
		// With no file, each achievement keeps its in-memory state, which on first start is
		// current 0 with both flags false.
		if(!File.Exists(Managers.Progress.FileAchiPath))  return;		// if this is not exists

		using StreamReader sr = new StreamReader(Managers.Progress.FileAchiPath);

		// 1-я строка: есть ли непросмотренные ачивки
		string line = sr.ReadLine();                                // чтобы считать строку, вызовите метод ReadLine()
		// A shorter file stops loading at its first missing line. The using declaration closes the
		// reader on that return, and achievements after that point keep their current values.
		if(line == null) return;
		// Nothing here catches parse errors. bool.Parse or int.Parse throw FormatException on a
		// bad field, and a line with no space leaves splitLine[1] out of range.
		string[] splitLine = line.Split(SEP);
		// bool.Parse ignores case and surrounding whitespace, so the "True" and "False" written by
		// bool's ToString read back correctly.
		IsUnwatchedAchi = bool.Parse(splitLine[0]);

		// 2-я строка: Achi CarCollector
		line = sr.ReadLine();
		if(line == null) return;
		splitLine = line.Split(SEP);
		// Example: "True 3 True" gives isComplete true, current 3 and a pending reward; "True 3"
		// gives the same with no pending reward.
		CarCollector.isComplete = bool.Parse(splitLine[0]);
		CarCollector.current = int.Parse(splitLine[1]);
		// The third field is optional because SaveAchiProgress writes it only when needToCollected
		// is true, so a missing field means false.
		CarCollector.needToCollected = splitLine.Length >= 3 ? bool.Parse(splitLine[2]) : false;

		// 3-я строка: Achi RookieStuntman
		line = sr.ReadLine();
		if(line == null) return;
		splitLine = line.Split(SEP);
		RookieStuntman.isComplete = bool.Parse(splitLine[0]);
		RookieStuntman.current = int.Parse(splitLine[1]);
		RookieStuntman.needToCollected = splitLine.Length >= 3 ? bool.Parse(splitLine[2]) : false;

		// 4-я строка: Achi SemiProStuntman
		line = sr.ReadLine();
		if(line == null) return;
		splitLine = line.Split(SEP);
		SemiProStuntman.isComplete = bool.Parse(splitLine[0]);
		SemiProStuntman.current = int.Parse(splitLine[1]);
		SemiProStuntman.needToCollected = splitLine.Length >= 3 ? bool.Parse(splitLine[2]) : false;

		// 5-я строка: Achi StuntMaster
		line = sr.ReadLine();
		if(line == null) return;
		splitLine = line.Split(SEP);
		StuntMaster.isComplete = bool.Parse(splitLine[0]);
		StuntMaster.current = int.Parse(splitLine[1]);
		StuntMaster.needToCollected = splitLine.Length >= 3 ? bool.Parse(splitLine[2]) : false;
		
		// 6-я строка: Achi RichMan
		line = sr.ReadLine();
		if(line == null) return;
		splitLine = line.Split(SEP);
		RichMan.isComplete = bool.Parse(splitLine[0]);
		RichMan.current = int.Parse(splitLine[1]);
		RichMan.needToCollected = splitLine.Length >= 3 ? bool.Parse(splitLine[2]) : false;

		// 7-я строка: Achi FatCat
		line = sr.ReadLine();
		if(line == null) return;
		splitLine = line.Split(SEP);
		FatCat.isComplete = bool.Parse(splitLine[0]);
		FatCat.current = int.Parse(splitLine[1]);
		FatCat.needToCollected = splitLine.Length >= 3 ? bool.Parse(splitLine[2]) : false;

		// 8-я строка: Achi Tycoon
		line = sr.ReadLine();
		if(line == null) return;
		splitLine = line.Split(SEP);
		Tycoon.isComplete = bool.Parse(splitLine[0]);
		Tycoon.current = int.Parse(splitLine[1]);
		Tycoon.needToCollected = splitLine.Length >= 3 ? bool.Parse(splitLine[2]) : false;

		// 9-я строка: Achi Persistent
		line = sr.ReadLine();
		if(line == null) return;
		splitLine = line.Split(SEP);
		Persistent.isComplete = bool.Parse(splitLine[0]);
		Persistent.current = int.Parse(splitLine[1]);
		Persistent.needToCollected = splitLine.Length >= 3 ? bool.Parse(splitLine[2]) : false;

		// 10-я строка: Achi Racer
		line = sr.ReadLine();
		if(line == null) return;
		splitLine = line.Split(SEP);
		Racer.isComplete = bool.Parse(splitLine[0]);
		Racer.current = int.Parse(splitLine[1]);
		Racer.needToCollected = splitLine.Length >= 3 ? bool.Parse(splitLine[2]) : false;

		// 11-я строка: Achi Lightning
		line = sr.ReadLine();
		if(line == null) return;
		splitLine = line.Split(SEP);
		Lightning.isComplete = bool.Parse(splitLine[0]);
		Lightning.current = int.Parse(splitLine[1]);
		Lightning.needToCollected = splitLine.Length >= 3 ? bool.Parse(splitLine[2]) : false;

		// 12-я строка: Achi Champion
		line = sr.ReadLine();
		if(line == null) return;
		splitLine = line.Split(SEP);
		Champion.isComplete = bool.Parse(splitLine[0]);
		Champion.current = int.Parse(splitLine[1]);
		Champion.needToCollected = splitLine.Length >= 3 ? bool.Parse(splitLine[2]) : false;

		// 13-я строка: Achi StarCollector
		line = sr.ReadLine();
		if(line == null) return;
		splitLine = line.Split(SEP);
		StarCollector.isComplete = bool.Parse(splitLine[0]);
		StarCollector.current = int.Parse(splitLine[1]);
		StarCollector.needToCollected = splitLine.Length >= 3 ? bool.Parse(splitLine[2]) : false;

		// 14-я строка: Achi DoubleFlip
		line = sr.ReadLine();
		if(line == null) return;
		splitLine = line.Split(SEP);
		DoubleFlip.isComplete = bool.Parse(splitLine[0]);
		DoubleFlip.current = int.Parse(splitLine[1]);
		DoubleFlip.needToCollected = splitLine.Length >= 3 ? bool.Parse(splitLine[2]) : false;

		// 15-я строка: Achi TripleFlip
		line = sr.ReadLine();
		if(line == null) return;
		splitLine = line.Split(SEP);
		TripleFlip.isComplete = bool.Parse(splitLine[0]);
		TripleFlip.current = int.Parse(splitLine[1]);
		TripleFlip.needToCollected = splitLine.Length >= 3 ? bool.Parse(splitLine[2]) : false;

		// 16-я строка: Achi QuadrupleFlip
		line = sr.ReadLine();
		if(line == null) return;
		splitLine = line.Split(SEP);
		QuadrupleFlip.isComplete = bool.Parse(splitLine[0]);
		QuadrupleFlip.current = int.Parse(splitLine[1]);
		QuadrupleFlip.needToCollected = splitLine.Length >= 3 ? bool.Parse(splitLine[2]) : false;

		// Reached only after all sixteen lines are read; any lines beyond the sixteenth are
		// ignored.
		sr.Close();
	}

	/// <summary>
	/// Rebuilds the file from scratch, one line per value, in the order LoadAchiProgress reads.
	/// Example: CarCollector at 2 of 3 is written "False 2", and after completion with its reward
	/// pending, "True 3 True". It runs from every Complete and every SetIsCollect, rewriting all
	/// sixteen lines each time.
	/// </summary>
	public void SaveAchiProgress() {
		if(File.Exists(Managers.Progress.FileAchiPath)) File.Delete(Managers.Progress.FileAchiPath);

		StreamWriter sw = new StreamWriter(Managers.Progress.FileAchiPath);
		if(sw == null) {
			Debug.LogWarning("Warning! StreamWriter == null");
			return;
		}
		// 1-я строка: есть ли непросмотренные ачивки
		sw.WriteLine(string.Format("{0}", IsUnwatchedAchi));
		// 2-я строка - achi CarCollector
		sw.WriteLine(string.Format("{0}" + SEP + "{1}" + (CarCollector.needToCollected ? (SEP + "True") : string.Empty), CarCollector.isComplete, CarCollector.current));
		// 3-я строка - achi RookieStuntman
		sw.WriteLine(string.Format("{0}" + SEP + "{1}" + (RookieStuntman.needToCollected ? (SEP + "True") : string.Empty), RookieStuntman.isComplete, RookieStuntman.current));
		// 4-я строка - achi SemiProStuntman
		sw.WriteLine(string.Format("{0}" + SEP + "{1}" + (SemiProStuntman.needToCollected ? (SEP + "True") : string.Empty), SemiProStuntman.isComplete, SemiProStuntman.current));
		// 5-я строка - achi StuntMaster
		sw.WriteLine(string.Format("{0}" + SEP + "{1}" + (StuntMaster.needToCollected ? (SEP + "True") : string.Empty), StuntMaster.isComplete, StuntMaster.current));
		// 6-я строка - achi RichMan
		sw.WriteLine(string.Format("{0}" + SEP + "{1}" + (RichMan.needToCollected ? (SEP + "True") : string.Empty), RichMan.isComplete, RichMan.current));
		// 7-я строка - achi FatCat
		sw.WriteLine(string.Format("{0}" + SEP + "{1}" + (FatCat.needToCollected ? (SEP + "True") : string.Empty), FatCat.isComplete, FatCat.current));
		// 8-я строка - achi Tycoon
		sw.WriteLine(string.Format("{0}" + SEP + "{1}" + (Tycoon.needToCollected ? (SEP + "True") : string.Empty), Tycoon.isComplete, Tycoon.current));
		// 9-я строка - achi Persistent
		sw.WriteLine(string.Format("{0}" + SEP + "{1}" + (Persistent.needToCollected ? (SEP + "True") : string.Empty), Persistent.isComplete, Persistent.current));
		// 10-я строка - achi Racer
		sw.WriteLine(string.Format("{0}" + SEP + "{1}" + (Racer.needToCollected ? (SEP + "True") : string.Empty), Racer.isComplete, Racer.current));
		// 11-я строка - achi Lightning
		sw.WriteLine(string.Format("{0}" + SEP + "{1}" + (Lightning.needToCollected ? (SEP + "True") : string.Empty), Lightning.isComplete, Lightning.current));
		// 12-я строка - achi Champion
		sw.WriteLine(string.Format("{0}" + SEP + "{1}" + (Champion.needToCollected ? (SEP + "True") : string.Empty), Champion.isComplete, Champion.current));
		// 13-я строка - achi StarCollector
		sw.WriteLine(string.Format("{0}" + SEP + "{1}" + (StarCollector.needToCollected ? (SEP + "True") : string.Empty), StarCollector.isComplete, StarCollector.current));
		// 14-я строка - achi DoubleFlip
		sw.WriteLine(string.Format("{0}" + SEP + "{1}" + (DoubleFlip.needToCollected ? (SEP + "True") : string.Empty), DoubleFlip.isComplete, DoubleFlip.current));
		// 15-я строка - achi TripleFlip
		sw.WriteLine(string.Format("{0}" + SEP + "{1}" + (TripleFlip.needToCollected ? (SEP + "True") : string.Empty), TripleFlip.isComplete, TripleFlip.current));
		// 16-я строка - achi QuadrupleFlip
		sw.WriteLine(string.Format("{0}" + SEP + "{1}" + (QuadrupleFlip.needToCollected ? (SEP + "True") : string.Empty), QuadrupleFlip.isComplete, QuadrupleFlip.current));

		// Close flushes the buffered lines; until then the new file may be empty or partial.
		sw.Close();
	}
	
	/// <summary>
	/// Writes the unwatched flag as False and fifteen lines of "False 0", then reloads. Every
	/// achievement ends with isComplete false, current 0 and no pending reward, while the targets
	/// from Init stay.
	/// </summary>
	public void ResetAchiProgress() {
		if(File.Exists(Managers.Progress.FileAchiPath)) File.Delete(Managers.Progress.FileAchiPath);

		StreamWriter sw = new StreamWriter(Managers.Progress.FileAchiPath);
		if(sw == null) {
			if(isDebug) Debug.LogWarning("Warning! StreamWriter == null");
			return;
		}
		// 1-я строка: есть ли непросмотренные ачивки
		string s = "False";
		sw.WriteLine(s);
		// последующие строки - achi-и
		for(int i = 1; i <= 15; i++) {				// записываем информацию о 15-и первых ачивках
			s = "False" + SEP + "0";
			sw.WriteLine(s);
		}
		sw.Close();
		
		// The reload is what resets the in-memory objects; writing the file alone does not touch
		// them.
		LoadAchiProgress();
	}

	#region GetCollectedByName() : bool & SetIsCollect(string name)

	/// <summary>
	/// Maps an achievement name to its pending-reward flag. Names must match the field names
	/// exactly, case included, and any other name returns false.
	/// </summary>
	public bool GetCollectedByName(string name) {
		bool needToCollected = false;
		switch(name) {
		case "CarCollector": needToCollected = CarCollector.needToCollected; break;
		case "RookieStuntman": needToCollected = RookieStuntman.needToCollected; break;
		case "SemiProStuntman": needToCollected = SemiProStuntman.needToCollected; break;
		case "StuntMaster": needToCollected = StuntMaster.needToCollected; break;
		case "RichMan": needToCollected = RichMan.needToCollected; break;
		case "FatCat": needToCollected = FatCat.needToCollected; break;
		case "Tycoon": needToCollected = Tycoon.needToCollected; break;
		case "Persistent": needToCollected = Persistent.needToCollected; break;
		case "Racer": needToCollected = Racer.needToCollected; break;
		case "Lightning": needToCollected = Lightning.needToCollected; break;
		case "Champion": needToCollected = Champion.needToCollected; break;
		case "StarCollector": needToCollected = StarCollector.needToCollected; break;
		case "DoubleFlip": needToCollected = DoubleFlip.needToCollected; break;
		case "TripleFlip": needToCollected = TripleFlip.needToCollected; break;
		case "QuadrupleFlip": needToCollected = QuadrupleFlip.needToCollected; break;
		}

		return needToCollected;
	}

	/// <summary>
	/// For a known name, adds its reward to Managers.Progress.Coins and clears the pending flag,
	/// whatever the flag held before. An unknown name adds nothing, yet the saves, view refresh,
	/// sound and label update below still run.
	/// </summary>
	public void SetIsCollect(string name) {            // устанавливает, что ачивка получена
		switch(name) {
		case "CarCollector":
			Managers.Progress.Coins += GetAchiReward(name);
			CarCollector.needToCollected = false;			
			break;
		case "RookieStuntman":
			Managers.Progress.Coins += GetAchiReward(name);
			RookieStuntman.needToCollected = false;
			break;
		case "SemiProStuntman":
			Managers.Progress.Coins += GetAchiReward(name);
			SemiProStuntman.needToCollected = false;
			break;
		case "StuntMaster":
			Managers.Progress.Coins += GetAchiReward(name);
			StuntMaster.needToCollected = false;
			break;
		case "RichMan":
			Managers.Progress.Coins += GetAchiReward(name);
			RichMan.needToCollected = false;
			break;
		case "FatCat":
			Managers.Progress.Coins += GetAchiReward(name);
			FatCat.needToCollected = false;
			break;
		case "Tycoon":
			Managers.Progress.Coins += GetAchiReward(name);
			Tycoon.needToCollected = false;
			break;
		case "Persistent":
			Managers.Progress.Coins += GetAchiReward(name);
			Persistent.needToCollected = false;
			break;
		case "Racer":
			Managers.Progress.Coins += GetAchiReward(name);
			Racer.needToCollected = false;
			break;
		case "Lightning":
			Managers.Progress.Coins += GetAchiReward(name);
			Lightning.needToCollected = false;
			break;
		case "Champion":
			Managers.Progress.Coins += GetAchiReward(name);
			Champion.needToCollected = false;
			break;
		case "StarCollector":
			Managers.Progress.Coins += GetAchiReward(name);
			StarCollector.needToCollected = false;
			break;
		case "DoubleFlip":
			Managers.Progress.Coins += GetAchiReward(name);
			DoubleFlip.needToCollected = false;
			break;
		case "TripleFlip":
			Managers.Progress.Coins += GetAchiReward(name);
			TripleFlip.needToCollected = false;
			break;
		case "QuadrupleFlip":
			Managers.Progress.Coins += GetAchiReward(name);
			QuadrupleFlip.needToCollected = false;
			break;
		}
		// Both saves follow the change, so the paid coins and the cleared flag reach disk
		// together: the achievement file first, then the shop progress.
		SaveAchiProgress();							// сохранить
		Managers.Progress.SaveShopProgress();

		// Goes through the lazy view property, so an AchievementsView must exist in the scene at
		// this point.
		view.RefreshAchivs();
		Managers.Audio.Play("shopBuy");
		// The label shows the coin total after the reward has been added.
		view.coinsLabel.text = Managers.Progress.Coins.ToString();
	}
	/// <summary>
	/// Each known name reads its own entry in Managers.GameOps.AchiRewards, and any other name
	/// returns the fixed value 123.
	/// </summary>
	public int GetAchiReward(string name) {				// возвращает значение награды за полученную ачивку
		switch(name) {
		case "CarCollector": return Managers.GameOps.AchiRewards.CarCollector;
		case "RookieStuntman": return Managers.GameOps.AchiRewards.RookieStuntman;
		case "SemiProStuntman": return Managers.GameOps.AchiRewards.SemiProStuntman;
		case "StuntMaster": return Managers.GameOps.AchiRewards.StuntMaster;
		case "RichMan": return Managers.GameOps.AchiRewards.RichMan;
		case "FatCat": return Managers.GameOps.AchiRewards.FatCat;
		case "Tycoon": return Managers.GameOps.AchiRewards.Tycoon;
		case "Persistent": return Managers.GameOps.AchiRewards.Persistent;
		case "Racer": return Managers.GameOps.AchiRewards.Racer;
		case "Lightning": return Managers.GameOps.AchiRewards.Lightning;
		case "Champion": return Managers.GameOps.AchiRewards.Champion;
		case "StarCollector": return Managers.GameOps.AchiRewards.StarCollector;
		case "DoubleFlip": return Managers.GameOps.AchiRewards.DoubleFlip;
		case "TripleFlip": return Managers.GameOps.AchiRewards.TripleFlip;
		case "QuadrupleFlip": return Managers.GameOps.AchiRewards.QuadrupleFlip;
		}

		return 123;
	}

	/// <summary>
	/// || stops at the first of the fifteen achievements with an unpaid reward and returns true. It
	/// returns false only when none has one.
	/// </summary>
	public bool HaveNeedToCollect() {        // определить, есть ли вообще сейчас недавно завершенные ачивки, которые есть что забрать
		return CarCollector.needToCollected || RookieStuntman.needToCollected || SemiProStuntman.needToCollected || StuntMaster.needToCollected || RichMan.needToCollected || FatCat.needToCollected || Tycoon.needToCollected || Persistent.needToCollected || Racer.needToCollected || Lightning.needToCollected || Champion.needToCollected || StarCollector.needToCollected || DoubleFlip.needToCollected || TripleFlip.needToCollected || QuadrupleFlip.needToCollected;
	}
	#endregion

	/***************/
	#region Выполнить функции

	public void AddCar() {               // коллекционер
		// если данного предмета еще не достигли, то добавить его в список собранного
		if(CarCollector.isComplete) return;

		// обновляем прогресс
		CarCollector.current++;
		// Example with target 3: the first two calls leave current at 1 and 2. The third reaches
		// 3, completes, saves and shows the popup. Later calls return at the isComplete check.
		if(CarCollector.current >= CarCollector.target) {         // если ачивка завершена
			CarCollector.Complete();
			if(isDebug) Debug.Log("CarCollector");
			if(isPopup) ShowMessage("CarCollector");
		}
	}

	/// <summary>
	/// One flip advances all three stunt tiers, each until its own completion. Example: the 20th
	/// call completes RookieStuntman while SemiProStuntman and StuntMaster stand at 20. After that
	/// only those two count, completing at 50 and 100.
	/// </summary>
	public void AddFlip() {              // каскадер
		// если данный предмет уже открыт, то 2-й раз его не открывать
		if(!RookieStuntman.isComplete) {
			RookieStuntman.current ++;
			if(RookieStuntman.current >= RookieStuntman.target) {
				RookieStuntman.Complete();
				if(isDebug) Debug.Log("RookieStuntman");
				if(isPopup) ShowMessage("RookieStuntman");
			}
		}

		// The checks are separate ifs, not else-if, so one call can complete several tiers if
		// their counters reach their targets together.
		if(!SemiProStuntman.isComplete) {
			SemiProStuntman.current ++;
			if(SemiProStuntman.current >= SemiProStuntman.target) {
				SemiProStuntman.Complete();
				if(isDebug) Debug.Log("SemiProStuntman");
				if(isPopup) ShowMessage("SemiProStuntman");
			}
		}
		if(!StuntMaster.isComplete) {
			StuntMaster.current++;
			if(StuntMaster.current >= StuntMaster.target) {
				StuntMaster.Complete();
				if(isDebug) Debug.Log("StuntMaster");
				if(isPopup) ShowMessage("StuntMaster");
			}
		}
	}
	/// <summary>
	/// score replaces current instead of adding to it, so callers pass a running total. Example:
	/// 1200 completes RichMan (1000) and leaves FatCat and Tycoon at 1200. A later 30000 completes
	/// FatCat only. A completed achievement keeps the score it had when it finished.
	/// </summary>
	public void AddCoin(int score) {             // богач (показывать в меню кол-во монет)
		// если данный предмет уже открыт, то 2-й раз его не открывать
		if(!RichMan.isComplete) {
			RichMan.current = score;
			if(RichMan.current >= RichMan.target) {
				RichMan.Complete();
				if(isDebug) Debug.Log("RichMan");
				if(isPopup) ShowMessage("RichMan");
			}
		}

		if(!FatCat.isComplete) {
			FatCat.current = score;
			if(FatCat.current >= FatCat.target) {
				FatCat.Complete();
				if(isDebug) Debug.Log("FatCat");
				if(isPopup) ShowMessage("FatCat");
			}
		}
		if(!Tycoon.isComplete) {
			Tycoon.current = score;
			if(Tycoon.current >= Tycoon.target) {
				Tycoon.Complete();
				if(isDebug) Debug.Log("Tycoon");
				if(isPopup) ShowMessage("Tycoon");
			}
		}
	}

	/// <summary>
	/// Adds one per call toward target 10; the tenth call completes it, and later calls return at
	/// once.
	/// </summary>
	public void AddPersistant() {        // упертый
		if(Persistent.isComplete) return;

		Persistent.current++;
		if(Persistent.current >= Persistent.target) {
			Persistent.Complete();
			if(isDebug) Debug.Log("Persistent");
			if(isPopup) ShowMessage("Persistent");
		}
	}
	/// <summary>
	/// Each call advances Racer, Lightning and Champion together. With targets 3, 6 and 12, they
	/// complete on the third, sixth and twelfth call.
	/// </summary>
	public void AddRace() {              // гонщик, молния, чемпион
		// если данный предмет уже открыт, то 2-й раз его не открывать
		if(!Racer.isComplete) {
			Racer.current++;
			if(Racer.current >= Racer.target) {
				Racer.Complete();
				if(isDebug) Debug.Log("Racer");
				if(isPopup) ShowMessage("Racer");
			}
		}
		if(!Lightning.isComplete) {
			Lightning.current++;
			if(Lightning.current >= Lightning.target) {
				Lightning.Complete();
				if(isDebug) Debug.Log("Lightning");
				if(isPopup) ShowMessage("Lightning");
			}
		}
		if(!Champion.isComplete) {
			Champion.current++;
			if(Champion.current >= Champion.target) {
				Champion.Complete();
				if(isDebug) Debug.Log("Champion");
				if(isPopup) ShowMessage("Champion");
			}
		}
	}

	/// <summary>
	/// As in AddCoin, the value overwrites current, so star is a total. It completes once star is
	/// 30 or more.
	/// </summary>
	public void AddStars(int star) {         // звездный коллекционер
		if(StarCollector.isComplete) return;

		StarCollector.current = star;
		if(StarCollector.current >= StarCollector.target) {
			StarCollector.Complete();
			if(isDebug) Debug.Log("StarCollector");
			if(isPopup) ShowMessage("StarCollector");
		}
	}
	/// <summary>
	/// Unlike the other methods, this tests equality. Example: countInAir 3 completes TripleFlip
	/// only, and 5 completes none of the three. While an achievement is incomplete, each call
	/// overwrites its current, so current holds the last value passed, not the best.
	/// </summary>
	public void AddFlip(int countInAir) {                // мастер флипов
		if(!DoubleFlip.isComplete) {
			DoubleFlip.current = countInAir;
			if(DoubleFlip.current == DoubleFlip.target) {   // success
				DoubleFlip.Complete();
				if(isDebug) Debug.Log("DoubleFlip");
				if(isPopup) ShowMessage("DoubleFlip");
			}
		}

		if(!TripleFlip.isComplete) {
			TripleFlip.current = countInAir;
			if(TripleFlip.current == TripleFlip.target) {
				TripleFlip.Complete();
				if(isDebug) Debug.Log("TripleFlip");
				if(isPopup) ShowMessage("TripleFlip");
			}
		}

		if(!QuadrupleFlip.isComplete) {
			QuadrupleFlip.current = countInAir;
			if(QuadrupleFlip.current == QuadrupleFlip.target) {
				QuadrupleFlip.Complete();
				if(isDebug) Debug.Log("QuadrupleFlip");
				if(isPopup) ShowMessage("QuadrupleFlip");
			}
		}
	}

	#endregion

	/// <summary>
	/// Shows the unlock popup for one achievement name. If GameObject.Find sees no active object
	/// named "AchievementsPopup", or that object lacks an AchievementsPopup component, nothing is
	/// shown or logged.
	/// </summary>
	void ShowMessage(string achievement) {
		GameObject go = GameObject.Find("AchievementsPopup");
		if(go == null) return;

		var popup = go.GetComponent<AchievementsPopup>();
		if(popup == null) return;

		string title = string.Empty;
		// A name outside the switch reaches popup.Show with index 0 and an empty title.
		int achIndex = 0;
		// Each case pairs a fixed index with the localization key "Achievements." plus the name;
		// the index is passed unchanged to popup.Show.
		switch(achievement) {
		case "CarCollector":
			achIndex = 10;
			title = Managers.Language.GetTextValue("Achievements.CarCollector");				// Car Collector
			break;
		case "RookieStuntman":
			achIndex = 13;
			title = Managers.Language.GetTextValue("Achievements.RookieStuntman");			// Rookie
			break;
		case "SemiProStuntman":
			achIndex = 14;
			title = Managers.Language.GetTextValue("Achievements.SemiProStuntman");			// Semi Pro
			break;
		case "StuntMaster":
			achIndex = 15;
			title = Managers.Language.GetTextValue("Achievements.StuntMaster");				// Master
			break;
		case "RichMan":
			achIndex = 4;
			title = Managers.Language.GetTextValue("Achievements.RichMan");					// Charity Donor
			break;
		case "FatCat":
			achIndex = 5;
			title = Managers.Language.GetTextValue("Achievements.FatCat");					// Fat Cat
			break;
		case "Tycoon":
			achIndex = 6;
			title = Managers.Language.GetTextValue("Achievements.Tycoon");					// Tycoon
			break;
		case "Persistent":
			achIndex = 12;
			title = Managers.Language.GetTextValue("Achievements.Persistent");				// Persistent
			break;
		case "Racer":
			achIndex = 1;
			title = Managers.Language.GetTextValue("Achievements.Racer");                    // Racer
			break;
		case "Lightning":
			achIndex = 2;
			title = Managers.Language.GetTextValue("Achievements.Lightning");				// Lightning
			break;
		case "Champion":
			achIndex = 3;
			title = Managers.Language.GetTextValue("Achievements.Champion");				// Champion
			break;
		case "StarCollector":
			achIndex = 11;
			title = Managers.Language.GetTextValue("Achievements.StarCollector");			// Star Collector
			break;
		case "DoubleFlip":
			achIndex = 7;
			title = Managers.Language.GetTextValue("Achievements.DoubleFlip");			// Double Flip
			break;
		case "TripleFlip":
			achIndex = 8;
			title = Managers.Language.GetTextValue("Achievements.TripleFlip");			// Triple Flip
			break;
		case "QuadrupleFlip":
			achIndex = 9;
			title = Managers.Language.GetTextValue("Achievements.QuadrupleFlip");			// Quadruple Flip
			break;
		}

		// Every achievement uses the same localized description; only the title and index differ.
		string description = Managers.Language.GetTextValue("Achievements.Unlocked");
		popup.Show(description, achIndex, title);
	}
}
