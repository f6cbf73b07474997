/*
 * Draws one heart per point of maximum life in a row, each spaced step units apart and parented to
 * this object. It listens to the health controller and greys out every heart at or beyond the new
 * life count.
 */
using System.Collections.Generic;
using UnityEngine;

public class HealthBarControl : MonoBehaviour
{
    public GameObject heartPrefab;
    private List<GameObject> _heartList = new List<GameObject>();
    
    public HealthController healthController;
    public float step = 50f;

    void Start()
    {
        int maxHeartCount = healthController.maxLife;
        
        healthController.OnHealthChange += Hurt;
        
        for (int i = 0; i < maxHeartCount; i++)
        {
            var heart = Instantiate(
                heartPrefab,
                transform.position + new Vector3(step * i,0,0),
                Quaternion.identity);
            heart.transform.SetParent(transform);
            _heartList.Add(heart);
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }

    public void Hurt(int newLife,int delta)
    {
        // With 5 hearts and newLife 2, hearts 2, 3 and 4 get Hurt. Nothing here sets a heart back
        // to full.
        for (var i = newLife; i < _heartList.Count; i++)
        {
            var heartControl = _heartList[i].GetComponent<HeartControl>();
            if (heartControl != null)
            {
                heartControl.Hurt();
            }
        }
    }
}
