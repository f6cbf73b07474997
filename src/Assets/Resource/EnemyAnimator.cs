/*
 * Switches a sprite-sheet FrameAnimation between a walk loop and an idle loop, and faces the
 * sprite left or right by the sign of its starting x scale.
 */
using UnityEngine;

public class EnemyAnimator : MonoBehaviour
{
    private FrameAnimation _animation;
    private float _originalXScale;
    private enum Status
    {
        walk,
        idel
    }
    private Status _status;
    public void Walk()
    {
        // Returning early stops repeated calls from restarting the loop at frame 0.
        if (_status == Status.walk)
            return;
        _status = Status.walk;
        if (_animation != null) {
            // end is exclusive, so walk plays frames 0–4 at 9 fps and idle plays 0–1 at 3 fps.
            _animation.end = 5;
            _animation.FrameRate = 9;
            _animation.gotoAndPlay(0);
        }
    }
    public void Idel()
    {
        if (_status == Status.idel)
            return;
        _status = Status.idel;
        if (_animation != null) {
            _animation.end = 2;
            _animation.FrameRate = 3;
            _animation.gotoAndPlay(0);
        }
    }
    public void SetDirection(bool isRight)
    {
        var s = transform.localScale;
        s.x = isRight ? _originalXScale : -_originalXScale;
        transform.localScale = s;
    }
    // Start is called before the first frame update
    void Start()
    {
        _animation = GetComponent<FrameAnimation>();
        // Captured once, so SetDirection always flips around the starting magnitude.
        _originalXScale = transform.localScale.x;
        _status = Status.idel;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
