/*
 * Draws the daily bonus window: a row of DailyDayCheck slots, a collect button and an animated
 * candy. DailyBonusManager drives SetDays, which colours past days green and later days blue, and
 * colours the current day orange when its reward is ready. The collect label doubles as the
 * countdown text through SetTimer.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyBonusView : MonoBehaviour
{
    public UILabel captionText;
    public BoxCollider ColliderCollect;
    public UISprite CollectBgSprite;
    public UILabel CollectLabel;
    public GameObject windowContainer;

    public TweenRotationOverride candyRatation;
    public GameObject candyShine;

    private DailyBonusManager _dailyBonusManager;

    public DailyBonusManager manager
    {
        get
        {
            if (_dailyBonusManager == null) _dailyBonusManager = FindObjectOfType(typeof(DailyBonusManager)) as DailyBonusManager;
            return _dailyBonusManager;
        }
    }

    public List<DailyDayCheck> DailyDay = new List<DailyDayCheck>();
    Color32 c_orange = new Color32(100, 0, 0, 255);
    Color32 c_blue = new Color32(20, 67, 135, 255);

    void Localize()
    {
        captionText.text = Managers.Language.GetTextValue("Daily.DailyBonus");
        // Index 0 is skipped here and in SetDays, so list indices match day numbers from 1 upward.
        for (int i = 1; i < DailyDay.Count; i++)
        {
            DailyDay[i].Localize(i);
        }
        // While the button is disabled the label shows the countdown, so it is relabelled only
        // when the button is enabled.
        if(ColliderCollect.enabled) CollectLabel.text = Managers.Language.GetTextValue("Daily.Collect");
    }

    public void SetDays(int current_day, bool available)
    {
        for(int i = 1; i < DailyDay.Count; i++)
        {
            if(i < current_day)
            {
                DailyDay[i].SetColor("green");
            }
            else
            {
                DailyDay[i].SetColor("blue");
            }
        }
        // Applied after the loop, so it overrides the blue given to the current day; for day 3
        // ready, days 1–2 are green, 3 orange and the rest blue.
        if (available) DailyDay[current_day].SetColor("orange");
        
        CollectButtonState(available);
        SetCandyState(available);
    }

    public void CollectButtonState(bool active)
    {
        // With the collider disabled, the button cannot be pressed.
        ColliderCollect.enabled = active;
        if (active)
        {
            CollectBgSprite.spriteName = "dailyBonus_btn_body_0002";
            CollectLabel.color = c_orange;
            CollectLabel.text = Managers.Language.GetTextValue("Daily.Collect");
        }
        else
        {
            CollectBgSprite.spriteName = "dailyBonus_btn_body_0001";
            CollectLabel.color = c_blue;
        }
    }

    public void SetTimer(string second)
    {
        CollectLabel.text = second;
    }

    public void SetCandyState(bool active)
    {
        candyRatation.enabled = active;
        candyShine.SetActive(active);
    }

    public void Show()
    {
        Localize();
        windowContainer.SetActive(true);
        SetCandyState(false);
        Managers.Audio.Play("candy", 0.6f, false);
    }

    public void Hide()
    {
        windowContainer.SetActive(false);
        // After closing, the candy animates only if a reward is waiting.
        SetCandyState(manager.IsCollected);
    }
}
