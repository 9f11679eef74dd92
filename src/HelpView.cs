/*
 * Fills the help panel's four labels with localized text once at Start, then polls each frame for
 * Escape and asks the scene's InterfaceContainer to hide the help.
 */
using UnityEngine;

public class HelpView : MonoBehaviour
{
    [SerializeField] UILabel 
        controlsLabel,
        tutboLabel,
        rightLabel,
        leftLabel;
    
    InterfaceContainer _interfaceContainer;
    public InterfaceContainer interfaceContainer {
        get {
            // The container is found by a scene-wide search on first access and cached; if none
            // exists the search repeats on each access and returns null.
            if (_interfaceContainer == null) _interfaceContainer = (InterfaceContainer)FindObjectOfType(typeof(InterfaceContainer));
            return _interfaceContainer;
        }
    }
    
    void Localize()
    {
        controlsLabel.text = Managers.Language.GetTextValue("Help.Controls");
        tutboLabel.text = Managers.Language.GetTextValue("Help.TurboAcceleration");
        rightLabel.text = Managers.Language.GetTextValue("Help.BalanceRight");
        leftLabel.text = Managers.Language.GetTextValue("Help.BalanceLeft");
    }

    private void Start()
    {
        Localize();
    }
    
    public void Update()
    {
        UpdateInput();
    }
    
    private void UpdateInput()
    {
        // GetKeyDown is true only on the frame the key goes down, so holding Escape requests
        // hiding once.
        if (Input.GetKeyDown(KeyCode.Escape))
            HideHelp();
    }
    
    private void UpdateTestInput()
    {
        if (Input.GetKeyDown(KeyCode.Space))
            HideHelp();
    }
    
    private void HideHelp()
    {
        interfaceContainer.HideHelp();
    }
    
    private void Hide()
    {
        // Deactivates only this object, bypassing the container.
        this.gameObject.SetActive(false);
    }
}
