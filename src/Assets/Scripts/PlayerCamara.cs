/*
 * Each physics step eases a camera focus object toward the player. It then clamps the focus so the
 * orthographic view stays inside a square running from -50 to 50.
 */
using UnityEngine;

public class PlayerCamara : MonoBehaviour
{
    public Camera cam;
    
    public GameObject player;
    public GameObject camFocus;
    public float camareLerp = 0.01f;
    void Start()
    {
    }

    void Update()
    {
    }

    private void FixedUpdate()
    {
        Vector3 CamCorner = new Vector3(
            1f * cam.aspect,
            Mathf.Sqrt(2),
            0
        ) * cam.orthographicSize;

        // The easing is frame-rate independent: with camareLerp 0.01 and fixedDeltaTime 0.02, the
        // blend is 1 - 0.01^0.02 ≈ 0.088.
        Vector3 target = Vector3.Lerp(
            camFocus.transform.position,
            player.transform.position,
            1f - Mathf.Pow(camareLerp,Time.fixedDeltaTime)
        );
        target.x = Mathf.Clamp(
            target.x,
            -50f + CamCorner.x,
            +50f - CamCorner.x
        );

        // Both y limits are also shifted by minus the focus z.
        target.y = Mathf.Clamp(
            target.y,
            -50f + CamCorner.y - target.z,
            + 50f - CamCorner.y - target.z
        );

        camFocus.transform.position = target;
    }
}
