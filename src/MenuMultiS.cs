using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuMultiS : MonoBehaviour
{
    public MenuS menuS;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clickMatchMaking() {
        // GameMode must be 1 before MultiS runs, because PauseS and AdsManager branch on it.
        GlobalVarS.GameMode = 1;
        SceneManager.LoadScene("MultiS");
    }

    public void clickClose() {
        menuS.clickCloseMulti();
    }
}
