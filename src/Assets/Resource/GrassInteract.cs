/*
 * Keeps grass state in render textures painted from world positions. A downward raycast onto the
 * Ground layer gives a texture coordinate, and Paint stamps a brush there. renderTarget holds
 * pushed-down grass and fades every frame through darkenMaterial; heightTarget holds growth,
 * raised with brush or lowered with brushNeg over several physics steps. The player is painted
 * into both each frame, and bullets call TryGrowGrass and TryPushGrass on hits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrassInteract : MonoBehaviour
{
    public RenderTexture renderTarget;
    public RenderTexture renderTargetSwap;
    public RenderTexture heightTarget;
    public Material brushMaterial;
    public Material darkenMaterial;
    public Texture brush;
    public Texture brushNeg;
    public Texture brushInteract;
    Camera cam;
    public GameObject player;
    int counter = 0;

    private void Paint(RenderTexture renderTarget, Texture brush, float x, float y, float scale = 1, float alpha = 1) {
        // x and y arrive as 0–1 UVs and become pixels; non-interact brushes are shrunk by 16, so
        // scale 0.5 on a 256-pixel brush gives an 8-pixel stamp.
        x *= renderTarget.width;
        y *= renderTarget.height;
        if (brush != brushInteract)
            scale /= 16f;
        RenderTexture.active = renderTarget;
        GL.PushMatrix();
        GL.LoadPixelMatrix(0f, renderTarget.width, 0f, renderTarget.height);
        var rect = new Rect(x, y, brush.width * scale, brush.height * scale);
        // Centres the stamp on the point instead of at its corner.
        rect.position -= rect.size * 0.5f;
        // Only the growth brush on the height texture is drawn through brushMaterial.
        if (renderTarget == heightTarget && brush == this.brush)
        {
            Graphics.DrawTexture(rect, brush, brushMaterial);
        }
        else {
            Graphics.DrawTexture(rect, brush);
        }
        GL.PopMatrix();

        RenderTexture.active = null;
    }
    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main;
    }

    public void TryGrowGrass(GameObject from, bool isErase = false, float size = 0.5f, float extraLen = 0) {
        StartCoroutine(TryGrowGrassI(from, isErase, size, extraLen));
    }

    public IEnumerator TryGrowGrassI(GameObject from, bool isErase = false, float size = 0.5f, float extraLen = 0) {
        LayerMask groundMask = 1 << LayerMask.NameToLayer("Ground");
        if (from && Physics.Raycast(from.transform.position, Vector3.down, out RaycastHit target, Mathf.Infinity, groundMask))
        {
            if (target.distance < 1.5f + extraLen)
            {
                // Erasing stamps 10 times and growing stamps 20, one stamp per fixed update.
                for (int i = 0; i < (isErase ? 10 : 20); i++)
                {
                    Paint(heightTarget, isErase ? brushNeg : brush, target.textureCoord.x, target.textureCoord.y, size);
                    yield return new WaitForFixedUpdate();
                }
            }
        }
    }

    public void TryPushGrass(GameObject from, float size = 0.75f) {
        LayerMask groundMask = 1 << LayerMask.NameToLayer("Ground");
        if (from && Physics.Raycast(from.transform.position, Vector3.down, out RaycastHit target, Mathf.Infinity, groundMask))
        {
            if (target.distance < 2f)
            {
                for (int i = 0; i < 1; i++)
                {
                    Paint(renderTarget, brush, target.textureCoord.x, target.textureCoord.y, size);
                }
            }
        }
    }

    void Update()
    {
        // Darkens into the swap texture and copies it back, so push marks fade a little each
        // frame.
        Graphics.Blit(renderTarget, renderTargetSwap, darkenMaterial);
        Graphics.Blit(renderTargetSwap, renderTarget);
        // A new growth coroutine starts every frame, so stamps under the player overlap.
        TryGrowGrass(player);
        TryPushGrass(player);
    }
}
