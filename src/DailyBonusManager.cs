/*
 * Runs a daily reward countdown. Progress is kept as one space-separated line (day number, ready
 * flag, target time in ticks) in the file at Managers.Progress.FileDailyPath. Start loads it,
 * writing a default file first if none exists. Each LateUpdate compares the target ticks with the
 * current time: while time remains it pushes an hh:mm:ss string to the view, and once the time
 * passes it marks the current day as ready. Collect pays that day's reward, advances the day,
 * restarts the countdown and saves.
 */
using UnityEngine;

public class DailyBonusManager : MonoBehaviour
{
    private DailyBonusView _dailyBonusView;
    private bool isCollect = false;
    private long targetTicks;

    public DailyBonusView view
    {
        get
        {
            if (_dailyBonusView == null) _dailyBonusView = FindObjectOfType(typeof(DailyBonusView)) as DailyBonusView;
            return _dailyBonusView;
        }
    }

    private int ActiveDay = 1;
    public bool IsCollected { get { return isCollect; }}

    private System.DateTime timeTarget = new System.DateTime();
    private char SEP = ' ';

	void Start ()
	{
        // A fresh target is set first, and LoadDailyProgress then overwrites it with the saved
        // value when the file has a line.
        targetTicks = System.DateTime.Now.AddMinutes(Managers.GameOps.GetDailyTime()).Ticks;
        LoadDailyProgress();
	}

// Update is called once per frame
    void LateUpdate()
    {
        Timer();
    }

    private void Timer()
    {
        // isCollect is set true when the countdown ends and the reward is waiting, so the timer
        // stops until Collect clears it.
        if ((isCollect == true) || (targetTicks <= 0))
            return;

        System.DateTime CurrentTime = System.DateTime.Now;
        long diff = targetTicks - CurrentTime.Ticks;
        if (diff < 0)
        {
            AvailableCollect();
            isCollect = true;
        }
        else
        {
            System.TimeSpan span = new System.TimeSpan(diff);
            // TotalHours is used so spans longer than a day still show in full, e.g. 26 h 5 min 3
            // s gives "26:05:03".
            var time = string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
            view.SetTimer(time);
        }
    }

    void AvailableCollect()
    {
        view.SetDays(ActiveDay, true);
    }

    public void Collect()
    {
        Managers.Progress.Coins += Managers.GameOps.GetDailyReward(ActiveDay);
        Managers.Progress.SaveShopProgress();
        // Days cycle 1 to 5: from 5 the value drops to 0 and the increment below yields 1, while 3
        // simply becomes 4.
        if (ActiveDay == 5)
        {
            ActiveDay = 0;
        }
        ActiveDay++;
        view.SetDays(ActiveDay, false);
        timeTarget = System.DateTime.Now.AddMinutes(Managers.GameOps.GetDailyTime());
        targetTicks = timeTarget.Ticks;
        isCollect = false;
        Managers.Audio.Play("shopBuy");
        if (Managers.iOS)
        {
            IOSNotificationController.instance.ScheduleNotification(Managers.GameOps.GetDailyTime() * 60, Managers.Language.GetTextValue("Daily.Push"), true);
        }
        // Saved after the new target is set, so a restart resumes this countdown.
        SaveDailyProgress(ActiveDay, isCollect, timeTarget.Ticks);
    }

    public void LoadDailyProgress()
    {
        var counter = 3;
        // When the file is missing, a default file is written and the method re-enters to read it.
        if (!System.IO.File.Exists(Managers.Progress.FileDailyPath) && counter > 0)
        {
            counter--;
            ResetDailyProgress();
            LoadDailyProgress();
            return;
        }

        using var _file = new System.IO.StreamReader(Managers.Progress.FileDailyPath);
        var _line = _file.ReadLine();
        if (_line == null) { _file.Close(); return; }

        string[] splitString = _line.Split(SEP);
        
        // The line format is "day flag ticks" as written by SaveDailyProgress, and bool.Parse
        // reads the "True" or "False" text that formatting a bool produces.
        ActiveDay = int.Parse(splitString[0]);
        isCollect = bool.Parse(splitString[1]);
        targetTicks = long.Parse(splitString[2]);
	
        _file.Close();

	timeTarget = new System.DateTime(targetTicks);

        view.SetDays(ActiveDay, isCollect);
    }

    public void SaveDailyProgress(int activeDay, bool isCollect, long timeTargetTicks)
    {
        // The old file is deleted and rewritten whole, so it holds just the one latest line.
        if (System.IO.File.Exists(Managers.Progress.FileDailyPath))
            System.IO.File.Delete(Managers.Progress.FileDailyPath);

        var _file = new System.IO.StreamWriter(Managers.Progress.FileDailyPath);
        if (_file == null) 
        {
            Debug.LogWarning("Warning! StreamWriter == null");
            return; 
        }

        _file.WriteLine(string.Format("{0}" + SEP + "{1}" + SEP + "{2}", activeDay, isCollect, timeTargetTicks));
        _file.Close();
    }

    public void ResetDailyProgress()
    {
        // Defaults are day 1, not ready, and a target one daily period from now. On iOS, pending
        // notifications are replaced by one for that time.
        SaveDailyProgress(1, false, System.DateTime.Now.AddMinutes(Managers.GameOps.GetDailyTime()).Ticks);
        if (Managers.iOS)
        {
            IOSNotificationController.instance.CancelNotifications();
            IOSNotificationController.instance.ScheduleNotification(Managers.GameOps.GetDailyTime() * 60, Managers.Language.GetTextValue("Daily.Push"), true);
        }
    }
}
