/*
 * Captures a square crop from the centre of the pinch camera's view and blends it into three
 * background textures. StartScreenShoot turns off the camera's post-processing component and
 * starts a coroutine. The coroutine renders the camera into a temporary RenderTexture, reads a
 * texsize square and rescales it to back1's size. UpdateColor composites that image over back0,
 * back1 and back2 into output0 to output2, after which post-processing is re-enabled and the pinch
 * view on the NGUI root is notified. Savepic writes whatever the three output fields hold as PNG
 * files.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class CutScreen : MonoBehaviour
{
    public Texture2D back0;
    public Texture2D back1;
    public Texture2D back2;
    public Texture2D output0;
    public Texture2D output1;
    public Texture2D output2;
    public static CutScreen Instance;
    private BWUIPinchView PinchRoot;
    private int texsize = 512;

    private void Awake()
    {
        Instance = this;
        this.output1 = new Texture2D(this.back1.width, this.back1.height, TextureFormat.RGBA32, true);
        this.output2 = new Texture2D(this.back2.width, this.back2.height, TextureFormat.RGBA32, true);
        // The crop side is 80% of screen height, e.g. a 1080-pixel-high screen gives 864.
        this.texsize = (int) (Screen.height * 0.8f);
    }

    private void Start()
    {
    }

    public void StartScreenShoot()
    {
        PinchCamera.Instance.nowpost.enabled = false;
        base.StartCoroutine(this.ScreenShootR());
    }

    private IEnumerator ScreenShootR()
    {
        // The capture waits until rendering for the current frame has finished.
        yield return new WaitForEndOfFrame();
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        Texture2D screenShot = new Texture2D(this.texsize, this.texsize, TextureFormat.RGBA32, false);
        Camera cam = PinchCamera.Instance.pinchCamera;
        cam.targetTexture = rt;
        cam.Render();
        cam.targetTexture = null;
        RenderTexture.active = rt;
        // The rectangle is centred. On a 1920x1080 screen with texsize 864 it starts at (528, 108)
        // and copies an 864x864 block to (0,0). ReadPixels reads from RenderTexture.active, which
        // is why rt is made active just before.
        screenShot.ReadPixels(new Rect((float) ((int) ((Screen.width - this.texsize) * 0.5f)), (float) ((int) ((Screen.height - this.texsize) * 0.5f)), (float) this.texsize, (float) this.texsize), 0, 0);
        screenShot.Apply();
        cam.targetTexture = null;
        RenderTexture.active = null;
        UnityEngine.Object.Destroy(rt);
        yield return 0;
        // UpdateColor samples this one image at each background pixel's own coordinates, so all
        // three outputs use the same resized capture.
        Texture2D source = this.ScaleTexture(screenShot, this.back1.width, this.back1.height);
        // back0 and back1 keep their own alpha (addmask true). back2 multiplies in the capture's
        // alpha, so it stays opaque only where the capture is.
        this.output0 = this.UpdateColor(this.back0, source, true);
        this.output1 = this.UpdateColor(this.back1, source, true);
        this.output2 = this.UpdateColor(this.back2, source, false);
        LoadingOrError.DynamicTopTipUI("ScreenShoot Complet!");
        PinchCamera.Instance.nowpost.enabled = true;
        this.Complet();
    }

    public void Savepic(string name)
    {
        byte[] bytes = this.output0.EncodeToPNG();
        // Each file is named rolepath + name + an index of 0, 1 or 2 + ".png", with the parts
        // joined directly.
        File.WriteAllBytes(PlayerSave.rolepath + name + "0.png", bytes);
        byte[] buffer2 = this.output1.EncodeToPNG();
        File.WriteAllBytes(PlayerSave.rolepath + name + "1.png", buffer2);
        byte[] buffer3 = this.output2.EncodeToPNG();
        File.WriteAllBytes(PlayerSave.rolepath + name + "2.png", buffer3);
        Debug.Log("ScreenShoot Saved!");
    }

    private void Complet()
    {
        // The pinch view is looked up on the NGUI root once and cached. If the root has none,
        // nothing is notified and the lookup repeats on the next call.
        if (PinchRoot == null)
        {
            PinchRoot = NGUITools.GetRoot(gameObject).GetComponent<BWUIPinchView>();
        }
        if (PinchRoot)
        {
            PinchRoot.PhotoComplet();
        }
    }

    /// <summary>
    /// Each pixel is lerped from the background toward the source by the source's alpha, so an
    /// opaque source pixel replaces the background colour. With addmask, alpha stays the
    /// background's; otherwise it is source.a × back.a, e.g. 0.5 × 0.8 = 0.4.
    /// </summary>
    public Texture2D UpdateColor(Texture2D back, Texture2D source, bool addmask)
    {
        Texture2D textured = new Texture2D(back.width, back.height, TextureFormat.RGBA32, true);
        Color[] colorArray = new Color[back.width * back.height];
        for (int i = 0; i < back.width; i++)
        {
            for (int j = 0; j < back.height; j++)
            {
                Color a = back.GetPixel(i, j);
                Color b = source.GetPixel(i, j);
                float t = b.a;
                // The array is filled row by row (index width·j + i), the layout SetPixels takes.
                colorArray[(back.width * j) + i] = Color.Lerp(a, b, t);
                if (addmask)
                {
                    colorArray[(back.width * j) + i].a = a.a;
                }
                else
                {
                    colorArray[(back.width * j) + i].a = b.a * a.a;
                }
            }
        }
        textured.SetPixels(colorArray);
        textured.Apply();
        return textured;
    }

    /// <summary>
    /// Each target pixel samples the source bilinearly at normalized coordinates j/width, i/height.
    /// An 864-pixel source scaled to 512 is therefore sampled every 1/512 of its extent.
    /// </summary>
    private Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D textured = new Texture2D(targetWidth, targetHeight, source.format, false);
        float u = 1f / targetWidth;
        float v = 1f / targetHeight;
        for (int i = 0; i < textured.height; i++)
        {
            for (int j = 0; j < textured.width; j++)
            {
                Color pixelBilinear = source.GetPixelBilinear(j / ((float) textured.width), i / ((float) textured.height));
                textured.SetPixel(j, i, pixelBilinear);
            }
        }
        textured.Apply();
        return textured;
    }
}
