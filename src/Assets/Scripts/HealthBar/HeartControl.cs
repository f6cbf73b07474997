using UnityEngine;

public class HeartControl : MonoBehaviour
{
    private static readonly int IsFull = Animator.StringToHash("isFull");
    private Animator _animator;
    
    // Start is called before the first frame update
    void Start()
    {
        _animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Hurt()
    {
        _animator.SetBool(IsFull, false);
    }
}
