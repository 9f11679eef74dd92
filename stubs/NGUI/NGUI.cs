// Stand-in for the NGUI widgets the game uses: plain data holders, nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour {
    public string text;
    public Color32 color;
}

public class UISprite : MonoBehaviour {
    public string spriteName;
    public float alpha = 1;
}

public class UISlicedSprite : UISprite { }

public class UISlider : MonoBehaviour {
    public float sliderValue;
}

public class UICenterOnChild : MonoBehaviour { }

public class TweenRotationOverride : MonoBehaviour { }

public class SpringPanel : MonoBehaviour {
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength) {
        // Jumps straight to pos, ignoring strength; NGUI's SpringPanel springs there over frames.
        go.transform.localPosition = pos;
        return go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
    }
}
