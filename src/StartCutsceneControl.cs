/*
 * Shows the opening cutscene for 4 seconds, starts the FadeOut animation, then loads the
 * serialized next scene 1.5 seconds later, 5.5 seconds after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartCutsceneControl : MonoBehaviour
{
    [SerializeField]
    private string nextScene;

    [SerializeField]
    private Animator animator;

    void Start()
    {
        StartCoroutine(WaitForNextScene());
    }

    IEnumerator WaitForNextScene()
    {
        yield return new WaitForSeconds(4);
        animator.Play("FadeOut");
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene(nextScene);
    }
}
