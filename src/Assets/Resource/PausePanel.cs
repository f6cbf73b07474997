/*
 * Shows a pause panel on Cancel and freezes time through Time.timeScale. When canResume is false
 * the panel offers Restart instead, and Cancel no longer closes it. Resume then reloads the active
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PausePanel : MonoBehaviour
{
    public GameObject panel;

    private bool _isPaused = false;
    public bool canResume = true;
    public Text text;

    // Start is called before the first frame update
    void Start()
    {
        panel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            if (!_isPaused)
            {
                Pause();
            }
            else 
            {
                if (canResume)
                {
                    Resume();
                }
            }
        }
    }

    public void Pause() 
    {
        // The label is set on each Pause call, so it reflects canResume at the moment of pausing.
        text.text = (canResume)? "Resume" : "Restart";
        Debug.Log("Pause");
        panel.SetActive(true);
        Time.timeScale = 0;
        _isPaused = true;
    }

    public void Resume()
    {
        // Time.timeScale is global and a scene load does not reset it, so it is set back to 1
        // before reloading.
        if (!canResume)
        {
            panel.SetActive(false);
            Time.timeScale = 1;
            _isPaused = false;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        else {
            Debug.Log("Resume");
            panel.SetActive(false);
            Time.timeScale = 1;
            _isPaused = false;
        }
    }

    public void Quit() {
        Application.Quit();
    }
}
