/*
 * Returns to ChapterSelect on the first frame any key or mouse button is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChapterComplete : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        if (Input.anyKeyDown)
        {
            SceneManager.LoadScene("ChapterSelect");
        }
    }
}
