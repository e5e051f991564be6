/*
 * Loads the ChapterSelect scene on the frame the Cancel input button goes down.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackToChapterSelect : MonoBehaviour
{
    void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            SceneManager.LoadScene("ChapterSelect");
        }
    }
}
