/*
 * One day slot in the daily bonus row. Localize writes the day caption and that day's reward
 * amount from Managers.GameOps. SetColor switches all three labels and the background sprite to
 * one of three looks, and the shine is shown for the orange look alone.
 */
using UnityEngine;

public class DailyDayCheck : MonoBehaviour
{
    public UISprite bg_sprite;
    public GameObject shine;
    public UILabel coinsLabel;
    public UILabel coinsValueLabel;
    public UILabel dayLabel;

    [HideInInspector] public int dayNumber;

    Color32 c_green = new Color32(0, 100, 0, 255);
    Color32 c_orange = new Color32(100, 0, 0, 255);
    Color32 c_blue = new Color32(20, 67, 135, 255);

    public void Localize(int dayNumber)
    {
        dayLabel.text = Managers.Language.GetTextValue("Daily.Day") + " " + dayNumber;
        coinsLabel.text = Managers.Language.GetTextValue("GetCoins.Coins");
        coinsValueLabel.text = Managers.GameOps.GetDailyReward(dayNumber).ToString();
    }

    /// <summary>
    /// Any name other than "green", "orange" or "blue" leaves the slot unchanged.
    /// </summary>
    public void SetColor(string color)
    {
        switch(color)
        {
            case "green":
                coinsValueLabel.color = coinsLabel.color = dayLabel.color = c_green;
                bg_sprite.spriteName = "dailyBonus_slot_body_0004";
                SetShineState(false);
                break;

            case "orange":
                coinsValueLabel.color = coinsLabel.color = dayLabel.color = c_orange;
                bg_sprite.spriteName = "dailyBonus_slot_body_0003";
                SetShineState(true);
                break;

            case "blue":
                coinsValueLabel.color = coinsLabel.color = dayLabel.color = c_blue;
                bg_sprite.spriteName = "dailyBonus_slot_body_0002";
                SetShineState(false);
                break;
        }
    }
    
    public void SetShineState(bool active)
    {
        shine.SetActive(active);
    }
}
