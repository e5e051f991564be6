/*
 * Scrolls the sprite's material texture sideways by time since level load times scrollSpeed; at
 * 0.1 it shifts one full texture width every 10 seconds.
 */
using UnityEngine;

public class Wave : MonoBehaviour
{

    public SpriteRenderer rend;
    public float scrollSpeed = 0.1f;

    void Start()
    {
        rend = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        float offset = Time.timeSinceLevelLoad * scrollSpeed;
        rend.material.SetTextureOffset ("_MainTex", new Vector2(offset, 0));
    }
}
