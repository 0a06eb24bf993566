/*
 * Shows a transition scene and loads the serialized next scene 2.5 seconds after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TransitionControl : MonoBehaviour
{
    [SerializeField]
    private string nextScene;

    [SerializeField]
    private Animator animator;

    void Start()
    {
        StartCoroutine(WaitForNextScene());
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a time scale of 0 would hold this scene indefinitely.
    /// </summary>
    IEnumerator WaitForNextScene()
    {
        yield return new WaitForSeconds(2.5f);
        SceneManager.LoadScene(nextScene);
    }
}
