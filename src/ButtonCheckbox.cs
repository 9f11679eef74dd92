/*
 * Toggle button for a sound or music setting. Each release of a press flips the state, swaps the
 * background sprite, rewrites the localized label and sends the on or off message to Target.
 * StartState and SetState only redraw and record the state, while ToggleState is the one path that
 * also sends the message.
 */
using UnityEngine;

public class ButtonCheckbox : MonoBehaviour {

    public UISprite Background;
    public UILabel Text;

    public string btnActive;
    public string btnNoactive;

    public GameObject Target;
    public string FunctionNameOn;
    public string FunctionNameOff;

    public bool isSound;

    private bool _active = true;

    public void StartState(bool state)
    {
        SetState(state);
    }

    public void SetState(bool active)
    {
        if (active)
        {
            Background.spriteName = btnActive;
            Text.text = (isSound ? Managers.Language.GetTextValue("Settings.Sound") : Managers.Language.GetTextValue("Settings.Music")) + ": " + Managers.Language.GetTextValue("Settings.On");
            _active = true;
        }
        else
        {
            Background.spriteName = btnNoactive;
            Text.text = (isSound ? Managers.Language.GetTextValue("Settings.Sound") : Managers.Language.GetTextValue("Settings.Music")) + ": " + Managers.Language.GetTextValue("Settings.Off");
            _active = false;
        }
    }

    private void ToggleState()
    {
        SetState(!_active);
        // The message name is picked after SetState has flipped _active, so it matches the new
        // state.
        Target.SendMessage(_active ? FunctionNameOn : FunctionNameOff);
    }

    void OnPress(bool pressed)
    {
        // OnPress fires on both press and release, and acting only on release gives one toggle per
        // tap.
        if (!pressed) ToggleState();
    }
}
