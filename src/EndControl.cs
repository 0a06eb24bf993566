/*
 * Runs the end scene. The text canvas stays hidden for 3.5 seconds and then appears. Pressing
 * Return while it is visible hides it, plays the FadeOut animation and loads the start menu scene
 * 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

public class EndControl : MonoBehaviour
{
    [SerializeField]
    private GameObject textCanvas;

    [SerializeField]
    private string startMenu;

    [SerializeField]
    private Animator animator;

    void Start()
    {
        textCanvas.SetActive(false);

        StartCoroutine(ShowText());
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // Because of this check, Return does nothing before the text appears, and repeated
            // presses cannot start a second return to the menu.
            if (textCanvas.activeInHierarchy)
            {
                textCanvas.SetActive(false);
                animator.Play("FadeOut");
                StartCoroutine(BackToMenu());
            }
        }
    }

    IEnumerator ShowText()
    {
        yield return new WaitForSeconds(3.5f);
        textCanvas.SetActive(true);
    }

    IEnumerator BackToMenu()
    {
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene(startMenu);
    }
}
