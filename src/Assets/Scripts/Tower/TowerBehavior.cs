/*
 * Reacts to health changes from a HealthController on the same object, raising the material's
 * _Height as life drops. On the first change that leaves zero or less life, it tips the tower over
 * and grows and pushes grass through the main camera's GrassInteract. It then restarts a text
 * display with a closing message.
 */
using UnityEngine;

public class TowerBehavior : MonoBehaviour
{
    private HealthController _healthController;
    private GrassInteract grassInteract => Camera.main.GetComponent<GrassInteract>();
    private bool triggered;

    public MeshRenderer gr;
    public TextDisplay txt;
    
    private void onHurt(int remain,int delta)
    {
        // For example, life 3 of maxLife 10 gives 0.2 * 0.7 = 0.14; the * 1f forces float
        // division.
        gr.material.SetFloat("_Height",0.2f * (1f - _healthController.life * 1f / _healthController.maxLife));
        
        if (remain <= 0)
        {
            if (triggered) return;
            GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<Rigidbody>().MoveRotation
                (Quaternion.FromToRotation(Vector3.up, Vector3.up + (Vector3.forward + Vector3.left) * 0.8f));
            triggered = true;
            grassInteract.TryGrowGrass(gameObject, false, 1000.8f, 100f);
            grassInteract.TryPushGrass(gameObject, 1.8f);
            txt.text = "感谢游玩!//本游戏由青山团队（阿甲和阿乙）为您献上！--FutureJam2022";
            txt.Restart();
        }
    }
    
    void Start()
    {
        triggered = false;
        if (GetComponent<HealthController>() != null)
        {
            _healthController = GetComponent<HealthController>();
            _healthController.OnHealthChange += onHurt;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
