using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Returning players with a saved name skip the menu.
/// </summary>
public class StartScene : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("PlayerName")))
        {
            SceneManager.LoadScene("Town");
        }
        else
        {
            SceneManager.LoadScene("Menu");
        }
    }

}
