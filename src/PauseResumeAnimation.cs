using UnityEngine;

public class PauseResumeAnimation : MonoBehaviour {

    private Animation anim;

    public ComicScreen comicScreen;

    private int animId = 3;

    // Use this for initialization
    void Start()
    {
        anim = animation;
        anim.Play();
    }

    // Update is called once per frame
    void Update () {
        if (!(anim.isPlaying))
        {
            comicScreen.showContinueMessage = true;

            if (!SceneLoader.Inst.Loading && Input.GetMouseButtonUp(0))
            {
                Continue();
            }
        }
	}

    // public for it to be called from javascript
    public void Continue()
    {
        comicScreen.showContinueMessage = false;
        ++animId;
        if (animId <= 13)
        {
            anim.Play("pause" + animId);
        }
        else
        {
            comicScreen.ended = true;
            AudioManager.Inst.StopMusic();
            SceneManager.Inst.GoToMenu();
        }
    }
}
