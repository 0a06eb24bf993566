/*
 * Handles menu buttons: loading a named level scene, quitting the application, and toggling the
 * controls and level-choice panels.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

public class UILogic : MonoBehaviour
{
    [SerializeField]
    private GameObject controlsPanel;

    [SerializeField]
    private GameObject chooseLevelPanel;

    public void StartGame(string level)
    {
        SceneManager.LoadScene(level);
    }

    public void Quit()
    { 
        StartCoroutine(quit());
    }

    /// <summary>
    /// Restores normal time scale so the 0.25 s WaitForSeconds, which counts scaled time, can
    /// elapse even if timeScale was 0.
    /// </summary>
    IEnumerator quit()
    {
        Time.timeScale = 1;
        yield return new WaitForSeconds(0.25f);
        Application.Quit();
    }

    /// <summary>
    /// Shows the controls panel, or hides it when it shows.
    /// </summary>
    public void ViewControls()
    {
        controlsPanel.SetActive(!controlsPanel.activeSelf);
    }

    /// <summary>
    /// Flips the level-choice panel on or off, in the same way ViewControls handles the controls
    /// panel.
    /// </summary>
    public void ViewChooseLevel()
    {
        chooseLevelPanel.SetActive(!chooseLevelPanel.activeSelf);
    }
}
