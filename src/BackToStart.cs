/*
 * Two methods each load a fixed scene, Start or ChapterSelect; Start does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackToStart : MonoBehaviour
{
    void Start()
    {
    }

    public void backToStart()
    {
        SceneManager.LoadScene("Start");
    }

    public void backToChapterSelect()
    {
        SceneManager.LoadScene("ChapterSelect");
    }
}
