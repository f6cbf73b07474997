/*
 * Plays a horizontal sprite strip by sliding the material's texture offset one frame at a time.
 * The steps are timed by InvokeRepeating at FrameRate calls per second, not by Update.
 */
using UnityEngine;

public class FrameAnimation : MonoBehaviour
{
    public int framesTotal = 1;
    public int initFrameRate = 10;
    public bool running = true;
    public bool repeat = true;
    public int end = 1;
    public int currentFrame = 0;
    public int start = 0;

    private int _frameRate = 10;
    public int FrameRate { 
        get { return _frameRate; }
        // Setting FrameRate restarts the repeating timer, which gotoAndPlay relies on to resume
        // playback at once.
        set { _frameRate = value; CancelInvoke("DoFrame"); InvokeRepeating("DoFrame", 0, 1.0f / _frameRate); }
    }

    Material _material;
    public void gotoAndStop(int i) { 
        currentFrame = i;
        running = false;
        DoFrame();
    }
    public void gotoAndPlay(int i) {
        currentFrame = i;
        running = true;
        FrameRate = _frameRate;
    }

    // Start is called before the first frame update
    void Start()
    {
        _material = GetComponent<MeshRenderer>().material;
        FrameRate = initFrameRate;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void DoFrame() {
        // Each frame is one of framesTotal equal slices; for example, framesTotal 4 and frame 2
        // give an offset of 0.5.
        _material.SetTextureScale("_MainTex", new Vector2(1.0f/ framesTotal, 1));
        _material.SetTextureOffset("_MainTex", new Vector2(currentFrame * 1.0f / framesTotal, 0));
        if (!running) {
            return;
        }
        currentFrame++;
        if (currentFrame >= end)
        {
            // With end 5, frames run 0–4; without repeat the frame holds at end - 1.
            currentFrame = repeat ? start : currentFrame - 1;
        }
    }
}
