/*
 * Toggles a static pause flag from the Escape key or a button click, then freezes or resumes game
 * time and shows or hides the pause menu to match.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenuController : MonoBehaviour
{
    [SerializeField] private GameObject pauseMenu;
    [SerializeField] private string startMenu;

    /// <summary>
    /// Static, so it is shared by every instance and can be read without a reference to this
    /// component.
    /// </summary>
    public static bool gameIsPaused;

    void Start()
    {
        pauseMenu.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameIsPaused = !gameIsPaused;
            PauseGame();
        }
    }

    public void PauseOnClick()
    {
        gameIsPaused = !gameIsPaused;
        PauseGame();
    }

    public void LoadStartMenu()
    {
        gameIsPaused = !gameIsPaused;
        // Time.timeScale is global and persists across scene loads, so it is reset before loading.
        Time.timeScale = 1f;
        SceneManager.LoadScene(startMenu);
    }

    void PauseGame()
    {
        if (gameIsPaused)
        {
            Time.timeScale = 0f;
            pauseMenu.SetActive(true);
        }
        else
        {
            Time.timeScale = 1f;
            pauseMenu.SetActive(false);
        }
    }
}
