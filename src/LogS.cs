using UnityEngine;
using UnityEngine.UI;

public class LogS : MonoBehaviour
{
    public static LogS instance;

    public Text isiT;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }

    public void displayLog(string isi)
    {
        // Text is appended with no separator, so callers add their own "\n". The text keeps
        // growing while the scene lives.
        isiT.text += isi;
    }
}
