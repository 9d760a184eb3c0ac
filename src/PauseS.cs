/*
 * Pause panel buttons. Each plays a click, and then Home and Return act on the single-player or
 * multiplayer controller chosen by GlobalVarS.GameMode. Leaving a match goes through
 * GplusMultiS.LeftRoom rather than a direct scene load.
 */
using UnityEngine;

public class PauseS : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    public void clickHome()
    {
        SoundManager.playSound("CLICK");
        if (GlobalVarS.GameMode == 0)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("MenuS");
        }
        else
        {
            GplusMultiS.Instance.LeftRoom();
        }
    }

    public void clickReturn()
    {
        SoundManager.playSound("CLICK");
        if (GlobalVarS.GameMode == 0)
        {
            SingleS.instance.returnGame();
        }
        else
        {
            MultiS.instance.returnGame();
        }

    }
}
