/*
 * Lets the user draw with the mouse on a RenderTexture shown by this object's RawImage. Init must
 * run before Update, which reads the rect and texture it creates. A drag stamps the brush texture
 * along the pointer path, either with the paint material or with the eraser material in bgColor.
 * Each stroke first pushes a snapshot onto rtCache_, so CtrlZ or the Z key can restore it, and D
 * clears the canvas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VPaintCtrl : MonoBehaviour
{

    public Texture brushTexture;
    public bool isEraser = false;

    RenderTexture texRender;
    Material mat;
    Material matEraser_;
    RawImage rImage;
    RectTransform rTransform;
    Vector2 posOffset;

    public Color mColor = Color.black;
    public Color bgColor = Color.white;

    public float brushScale = 0.1f; //0.0~1.0

    public float eraserScale = 0.5f;

    private bool beginDraw_ = false;
    private Vector3 beginPos_;

    public Shader fxPaint_;
    public Shader fxEraser_;

    /// <summary>
    /// Undo snapshots, oldest first, capped at ctrlzSize_ by PushPainting; each one is released and
    /// destroyed when dropped.
    /// </summary>
    public LinkedList<RenderTexture> rtCache_;

    private int cnt;

    private Vector3 startPosition = Vector3.zero;
    private Vector3 endPosition = Vector3.zero;

    public int ctrlzSize_ = 10;
    public void Init()
    {
        SetPainting();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            CtrlZ();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            Clear(texRender);
        }
        if (Input.GetMouseButtonDown(0))
        {
            beginPos_ = Input.mousePosition;
            // Lower-left corner of the image in screen pixels, computed as if the root is centred
            // on screen. Example: screen width 1920, width 800, root scale 1 and no offset from
            // the root give 560, so mouse x 600 draws at canvas x 40.
            posOffset.Set((Screen.width - rTransform.sizeDelta.x * transform.root.localScale.x) / 2.0f
                + transform.position.x - transform.root.position.x,
                (Screen.height - rTransform.sizeDelta.y * transform.root.localScale.y) / 2.0f
                + transform.position.y - transform.root.position.y);
        }
        else if (Input.GetMouseButton(0))
        {
            if (beginDraw_ == false)
            {
                // A stroke starts only once the pointer moves more than 2 pixels from the press
                // point (squared distance over 4), so a click draws nothing and takes no snapshot.
                if ((beginPos_ - Input.mousePosition).sqrMagnitude > 4)
                {
                    beginDraw_ = true;
                    // One snapshot taken before the first stamp lets a single undo remove the
                    // whole stroke.
                    PushPainting();
                }
                else
                {
                    return;
                }
            }
            StartPainting(new Vector3(Input.mousePosition.x - posOffset.x,
               Input.mousePosition.y - posOffset.y, 0));
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Resetting the start point keeps the next stroke from being joined to this one.
            EndPainting();
            beginDraw_ = false;
        }

    }

    void OnDestroy()
    {
        if (rtCache_ != null)
        {
            foreach (RenderTexture rt in rtCache_)
            {
                rt.Release();
                Object.Destroy(rt);
            }
            rtCache_.Clear();
        }
        if (texRender != null)
        {
            texRender.Release();
            Object.Destroy(texRender);
        }
        if (mat != null)
        {
            Object.Destroy(mat);
        }
        if (matEraser_ != null)
        {
            Object.Destroy(matEraser_);
        }
    }

    public void SetPainting()
    {
        rTransform = GetComponent<RectTransform>();
        mat = new Material(fxPaint_);
        matEraser_ = new Material(fxEraser_);

        rtCache_ = new LinkedList<RenderTexture>();

        // The canvas takes the rect's size in whole pixels and is filled with bgColor.
        texRender = new RenderTexture((int)rTransform.sizeDelta.x, (int)rTransform.sizeDelta.y, 24, RenderTextureFormat.ARGB32);
        Clear(texRender);

        rImage = GetComponent<RawImage>();
        rImage.texture = texRender;

        Color imageOrgColor = rImage.color;
        // A white tint shows the texture in its own colours.
        rImage.color = Color.white;

    }

    public void PushPainting()
    {
        RenderTexture rt = new RenderTexture((int)rTransform.sizeDelta.x, (int)rTransform.sizeDelta.y, 24, RenderTextureFormat.ARGB32);
        Graphics.Blit(texRender, rt);
        rtCache_.AddLast(new LinkedListNode<RenderTexture>(rt));
        // Example: with ctrlzSize_ 10, the eleventh snapshot gives delta 1 and the oldest is
        // destroyed.
        int delta = rtCache_.Count - ctrlzSize_;
        if (delta > 0)
        {
            for (int i = 0; i < delta; i++)
            {
                LinkedListNode<RenderTexture> node= rtCache_.First;
                node.Value.Release();
                Object.Destroy(node.Value);
                rtCache_.RemoveFirst();
            }
        }
    }

    public void CtrlZ()
    {
        // Restores the newest snapshot and discards it; with none left, the canvas is cleared to
        // bgColor.
        if (rtCache_.Count > 0)
        {
            RenderTexture last = rtCache_.Last.Value;
            Clear(texRender);
            Graphics.Blit(last, texRender);
            last.Release();
            Object.Destroy(last);
            rtCache_.RemoveLast();
        }
        else
        {
            Clear(texRender);
        }
    }

    public void ToggleErase(bool toggle)
    {
        isEraser = toggle;
    }

    public void StartPainting(Vector3 pos)
    {
        endPosition = pos;
        // Vector3.zero marks that no previous point exists in this stroke, so the first point only
        // sets the start and draws nothing.
        if (startPosition.Equals(Vector3.zero))
        {
            startPosition = endPosition;

        }
        else
        {
            float distance = Vector3.Distance(startPosition, endPosition);
            // Stamps floor(distance) evenly spaced points from the previous point toward the
            // current one, and the current point becomes the next start; a move of 1 pixel or less
            // stamps nothing. Example: from (10,10) to (13,14) the distance is 5, so stamps fall
            // at ratios 0, 0.2, 0.4, 0.6 and 0.8.
            if (distance > 1)
            {
                for (int i = 0; i < (int)distance; i++)
                {
                    float seXOffset = endPosition.x - startPosition.x;
                    float seYOffset = endPosition.y - startPosition.y;

                    float ratio = (i / distance);
                    if (isEraser)
                    {
                        // Erasing paints bgColor with the eraser material and eraserScale.
                        DrawBrush(texRender, new Vector2(startPosition.x + seXOffset * ratio,
                            startPosition.y + seYOffset * ratio), brushTexture, bgColor, eraserScale, matEraser_);
                    }
                    else
                    {
                        DrawBrush(texRender, new Vector2(startPosition.x + seXOffset * ratio,
                                                             startPosition.y + seYOffset * ratio), brushTexture, mColor, brushScale, mat);
                    }
                }
            }
        }

        startPosition = endPosition;
    }

    public void EndPainting()
    {
        startPosition = Vector3.zero;
    }

    private void DrawBrush(RenderTexture destTexture, Vector2 pos, Texture sourceTexture, Color color, float scale, Material mtrl)
    {
        DrawBrush(destTexture, (int)pos.x, (int)pos.y, sourceTexture, color, scale, mtrl);
    }

    private void DrawBrush(RenderTexture destTexture, int x, int y, Texture sourceTexture, Color color, float scale, Material mtrl)
    {
        // The quad size comes from the brush texture's pixel size and is scaled below.
        DrawBrush(destTexture,
            new Rect(x, y, sourceTexture.width, sourceTexture.height), sourceTexture, color, scale, mtrl);
    }

    private void DrawBrush(RenderTexture destTexture, Rect destRect, Texture sourceTexture, Color color, float scale, Material mtrl)
    {

        Graphics.SetRenderTarget(destTexture);

        // The quad is centred on the point, because xMin and yMin hold the point, not a corner.
        // Example: a 64-pixel brush at scale 0.1 spans 6.4 pixels, 3.2 on each side.
        float left = destRect.xMin - destRect.width * scale * 0.5f;
        float right = destRect.xMin + destRect.width * scale * 0.5f;
        float top = destRect.yMin - destRect.height * scale * 0.5f;
        float bottom = destRect.yMin + destRect.height * scale * 0.5f;

        GL.PushMatrix();
        GL.LoadOrtho();

        mtrl.SetTexture("_MainTex", sourceTexture);
        mtrl.SetColor("_Color", color);
        // Texture and colour must be set before SetPass(0), which binds the material for the
        // immediate-mode quad.
        mtrl.SetPass(0);

        GL.Begin(GL.QUADS);
        GL.TexCoord2(0, 0);
        // Dividing by the rect size and root scale maps canvas pixels into the 0..1 range set by
        // GL.LoadOrtho.
        GL.Vertex3(left / (int)rTransform.sizeDelta.x / transform.root.localScale.x, top / (int)rTransform.sizeDelta.y / transform.root.localScale.y, 0);
        GL.TexCoord2(1, 0);
        GL.Vertex3(right / (int)rTransform.sizeDelta.x / transform.root.localScale.x, top / (int)rTransform.sizeDelta.y / transform.root.localScale.y, 0);
        GL.TexCoord2(1, 1);
        GL.Vertex3(right / (int)rTransform.sizeDelta.x / transform.root.localScale.x, bottom / (int)rTransform.sizeDelta.y / transform.root.localScale.y, 0);
        GL.TexCoord2(0, 1);
        GL.Vertex3(left / (int)rTransform.sizeDelta.x / transform.root.localScale.x, bottom / (int)rTransform.sizeDelta.y / transform.root.localScale.y, 0);
        GL.End();
        GL.PopMatrix();
    }

    private void Clear(RenderTexture destTexture)
    {
        Graphics.SetRenderTarget(destTexture);
        GL.PushMatrix();
        // Clears both colour and depth of the target, filling it with bgColor.
        GL.Clear(true, true, bgColor);
        GL.PopMatrix();
    }

    public void ClearAll()
    {
        // Unlike Clear, this also drops every undo snapshot, so a CtrlZ afterwards just clears.
        Clear(texRender);
        if (rtCache_ != null)
        {
            foreach (RenderTexture rt in rtCache_)
            {
                rt.Release();
                Object.Destroy(rt);
            }
            rtCache_.Clear();
        }
    }
}
