/*
 * Shows a text one character at a time, splitting it into pages at the separator. NextChar runs on
 * a timer, adds one character at a time and pauses at each separator or at the end, showing the
 * next sign. A click or space either reveals the rest of the current page at once, or, when the
 * page is paused, skips the separator and starts the next page. End hides the panel once no text
 * is left.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TextDisplay : MonoBehaviour
{
    private string _textBuff = "";
    
    [NonSerialized]public float charTimeInterval = 0.1f;
    [NonSerialized]public string separator = "//";
    [NonSerialized]public bool playAtStart = true;

    public string text;
    public Text textShow;
    public GameObject nextSign;
    public GameObject charaterShow;
    
    public Animator panelAnimator;
    private static readonly int IsGone = Animator.StringToHash("IsGone");

    private int _currentPos;
    private bool _isPaused;
    private AudioSource _typingSound;

    void Start()
    {
        _typingSound = GetComponent<AudioSource>();
        if (_typingSound != null)
        {
            _typingSound.loop = true;
        }

        if (playAtStart) Play();
    }

    public void Play()
    {
        // NextChar keeps repeating every charTimeInterval seconds from the start, and _isPaused
        // decides whether it adds anything.
        InvokeRepeating("NextChar", 0.0f, charTimeInterval);
        Unpause();
    }

    public void Restart()
    {
        panelAnimator.SetBool(IsGone, false);
        textShow.gameObject.SetActive(true);
        charaterShow.SetActive(true);
        // Play is not called again here, so typing resumes through the NextChar calls already
        // scheduled.
        _currentPos = 0;
        _textBuff = "";
        Unpause();
    }

    private void Update()
    {
        // is pause
        if (Time.timeScale == 0)
        {
            // A time scale of 0 counts as a paused game, so clicks are ignored.
            return;
        }
        
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown("space"))
        {
            JumpNext();
        }
    }

    void Synch()
    {
        textShow.text = _textBuff;
    }

    private void Pause()
    {
        if (_typingSound != null)
        {
            _typingSound.Stop();
        }
        _isPaused = true;
        nextSign.SetActive(true);
        Synch();
    }

    private void Unpause()
    {
        if (_typingSound != null)
        {
            _typingSound.Play();
        }
        
        // The buffer is cleared so each page is shown on its own.
        _textBuff = "";
        _isPaused = false;
        nextSign.SetActive(false);
        Synch();
    }

    void JumpNext()
    {
        if (_isPaused)
        {
            // Take the text "Hi//Yo". After "Hi", _currentPos is 2, and 2+2 < 6, so it moves to 4
            // and types "Yo". After "Yo", 6+2 ≥ 6, so End runs.
            if (_currentPos + separator.Length >= text.Length)
            {
                End();
                return;
            }
            _currentPos += separator.Length;
            Unpause();
            return;
        }

        // While the page is still typing, everything up to the next separator is added at once.
        // For "Hi//Yo" at position 1, nextPos is 2, so "i" is added.
        int nextPos = text.IndexOf(separator, _currentPos, StringComparison.CurrentCulture);
        if (nextPos == -1)
        {
            nextPos = text.Length;
        }
        _textBuff += text.Substring(_currentPos, nextPos - _currentPos);
        _currentPos = nextPos;
        Pause();
    }

    void NextChar()
    {
        if (Time.timeScale == 0)
        {
            return;
        }
        
        if (_isPaused)
        {
            return;
        }

        // Typing stops when the text runs out or a separator starts exactly at the current
        // position.
        if (_currentPos >= text.Length || text.IndexOf(separator, _currentPos, StringComparison.CurrentCulture) == _currentPos)
        {
            Pause();
            return;
        }
        
        _textBuff += text[_currentPos].ToString();
        Synch();
        _currentPos += 1;
    }

    void End()
    {
        panelAnimator.SetBool(IsGone, true);
        nextSign.SetActive(false);
        textShow.gameObject.SetActive(false);
        charaterShow.SetActive(false);
    }
}
