/*
 * Runs the main menu intro. Start picks the Russian or English logo sprites, blinks the car
 * headlights twice and then starts the menu music. LightBlink fades the headlight sprites up in
 * six steps of 0.2 alpha, plays a sound, and fades them back down. _coroutineIsRun keeps Beep from
 * starting a second blink while one is running.
 */
using System.Collections;
using UnityEngine;

public class MenuActor : MonoBehaviour
{
    public GameObject DragPanel_desktop;
    public GameObject DragPanel_racing;
    public UISprite[] CarHeadLights;
    bool _coroutineIsRun;
    UISlicedSprite logoDesktop;
    UISlicedSprite logoRacing;
    string _logoDesktopPrefix = "logo_desktop_";
    string _logoRacingPrefix  = "logo_racing_";
    
    public void Localize()
    {
        logoDesktop = DragPanel_desktop.GetComponentInChildren<UISlicedSprite>();
        logoRacing = DragPanel_racing.GetComponentInChildren<UISlicedSprite>();

        string language = "en";
        // Any language other than "ru" falls back to the English sprites, and names are prefix
        // plus code, e.g. "logo_desktop_ru".
        if (Managers.Language.language == "ru") language = "ru";
            logoDesktop.spriteName = _logoDesktopPrefix + language;
            logoRacing.spriteName = _logoRacingPrefix + language;
    }

    void Start()
    {
        Localize();
        StartCoroutine("FirstBlink");
    }

    public void Beep()
    {
        if (_coroutineIsRun == false) StartCoroutine("LightBlink");   
    }

    private IEnumerator FirstBlink()
    {
        yield return new WaitForSeconds(0.5f);
        // These calls skip the _coroutineIsRun check that Beep applies.
        StartCoroutine("LightBlink");
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("LightBlink");
        yield return new WaitForSeconds(1);
        Managers.Audio.PlayMusicTrack("back_menu", 1, true);
    }


    private IEnumerator LightBlink()
    {
        _coroutineIsRun = true;
        // Each loop runs six times, 0 through 5, changing alpha by 1.2 in total, and the tiny wait
        // yields roughly one frame per step.
        for (int i=0; i<=5; i++)
        {
            yield return new WaitForSeconds(.001f);
            foreach (var light in CarHeadLights)
            {
                light.alpha += 0.2f;
            }
        }
        Managers.Audio.PlayAsync("1-2-3");
        for (int i = 0; i <= 5; i++)
        {
            yield return new WaitForSeconds(.001f);
            foreach (var light in CarHeadLights)
            {
                light.alpha -= 0.2f;
            }
        }
        _coroutineIsRun = false;
    }

    public void EnabledDragDesktop()
    {
        Managers.Audio.Play("buttonMove");
        // Enabling UICenterOnChild makes the panel snap its nearest child to the centre.
        DragPanel_desktop.GetComponentInChildren<UICenterOnChild>().enabled = true;
    }

    public void EnabledDragRacing()
    {
        Managers.Audio.Play("buttonMove");
        DragPanel_racing.GetComponentInChildren<UICenterOnChild>().enabled = true;
    }
}
