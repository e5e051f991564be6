/*
 * Keeps one persistent sound object that plays named child AudioSources for effects and drives
 * background music through a string state that Update polls each frame. Awake keeps a single
 * instance across scene loads. Start binds the children and starts the music if the Music
 * preference is 1. StopMusic, PlayMusic and ConstantMusic only change the state that Update acts
 * on, and every effect or music start first checks the saved preference, read fresh on each call.
 */
using UnityEngine;

public class AudioManager: MonoBehaviour
{
    private AudioSource music;
    private AudioSource rollSound;
    private AudioSource jumpSound;
    private AudioSource yaySound;
    private AudioSource splashSound;
    private AudioSource awwSound;
    private AudioSource lockSound;
    private AudioSource bottleSound;
    private AudioSource ouchSound;
    private string musicState;

    private static AudioManager instance = null;

    public static AudioManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // A second copy arriving with a new scene destroys itself, so the first instance and its
        // playing music survive.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        // Each named child with an AudioSource must exist under this object; they are looked up
        // once here.
        music = transform.FindChild("Music").GetComponent<AudioSource>();
        rollSound = transform.FindChild("RollSound").GetComponent<AudioSource>();
        jumpSound = transform.FindChild("JumpSound").GetComponent<AudioSource>();
        yaySound = transform.FindChild("YaySound").GetComponent<AudioSource>();
        splashSound = transform.FindChild("SplashSound").GetComponent<AudioSource>();
        awwSound = transform.FindChild("AwwSound").GetComponent<AudioSource>();
        lockSound = transform.FindChild("LockSound").GetComponent<AudioSource>();
        bottleSound = transform.FindChild("BottleSound").GetComponent<AudioSource>();
        ouchSound = transform.FindChild("OuchSound").GetComponent<AudioSource>();

        if (getMusicEnabled())
        {
            musicState = "play";
            music.Play();
        }
        else
        {
            musicState = "mute";
        }
    }

    void Update()
    {
        // Only "stop" does work: volume drops 0.03 per frame, so from 0.6 it reaches 0 after about
        // 20 frames, and AudioSource clamps volume at 0, which lets the exact comparison match.
        // Any other state leaves the music alone, so ConstantMusic during a fade freezes it at its
        // current volume.
        switch (musicState)
        {
            case "stop":
                music.volume -= 0.03f;
                if (music.volume == 0f)
                {
                    music.Stop();
                    musicState = "stopped";
                }
            break;
        }
    }

    public void ConstantMusic()
    {
        musicState = "constant";
    }

    public void StopMusic()
    {
        musicState = "stop";
    }

    public void PlayMusic()
    {
        // Volume is reset because a previous fade leaves it at 0, and the state too, as a fade in
        // progress would stop the music again.
        if (getMusicEnabled())
        {
            musicState = "play";
            music.volume = 0.6f;
            music.Play();
        }
    }

    public bool musicIsPlaying()
    {
        return music.isPlaying;
    }

    public void roll()
    {
        if (getSoundEnabled())
            rollSound.Play();
    }

    public void jump()
    {
        if (getSoundEnabled())
            jumpSound.Play();
    }

    public void yay()
    {
        if (getSoundEnabled())
            yaySound.Play();
    }

    public void splash()
    {
        if (getSoundEnabled())
            splashSound.Play();
    }

    public void aww()
    {
        if (getSoundEnabled())
            awwSound.Play();
    }

    public void unlock()
    {
        if (getSoundEnabled())
            lockSound.Play();
    }

    public void bottle()
    {
        if (getSoundEnabled())
            bottleSound.Play();
    }

    public void ouch()
    {
        if (getSoundEnabled())
            ouchSound.Play();
    }

    public bool getSoundEnabled()
    {
        // A missing key reads as 0, so sound counts as off until a 1 is stored.
        return PlayerPrefs.GetInt("Sound") == 1;
    }

    public bool getMusicEnabled()
    {
        return PlayerPrefs.GetInt("Music") == 1;
    }

}
