/*
 * Drives an NGUI colour picker: a vertical hue strip with a slider, a saturation/value square that
 * is rebuilt for the chosen hue, an alpha slider, and an eyedropper that samples a pixel from the
 * screen. Dragging over the square, moving either slider, using the eyedropper or calling setColor
 * each end in OnColorChange. That method updates the RGB labels and sends the colour to a pinch or
 * store view found on the UI root. The cursor position is held in the square's local space,
 * centred on its middle, and is turned into texture UVs whenever the colour is sampled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Palette : MonoBehaviour
{
    private Texture2D _colorZone;
    private UITexture colorPanle;
    private UITexture huePanle;
    private UISlider HueSlider;
    private UISlider AlphaSlider;
    private UISprite Cursur;
    private UISprite ColorRGB;
    private UISprite ColorA;
    protected UIButton BtnStraw;
    private UILabel labelr;
    private UILabel labelg;
    private UILabel labelb;
    private bool strawState;
    public Texture2D brush;
    public Color CurrentColor;
    private Vector3 CursurPosition;
    private Vector3 tempPosition;
    float uvx;
    float uvy;
    Ray ray;
    private Color aColor;
    private BWUIPinchView PinchRoot;
    private BWUIStoreView StoreRoot;

    /// <summary>
    /// Passed through to the views in OnColorChange; it stays -1 until setColor supplies a type.
    /// </summary>
    private int changetype = -1;

    void Awake()
    {
        FindUI();
        huePanle.MainTexture = CreateHue(20, 180);
        // Nothing in Awake fills this texture; its pixels are written by UpdateColorAtlas.
        _colorZone = new Texture2D(256, 256, TextureFormat.ARGB32 , false);
        colorPanle.MainTexture = _colorZone;
    }

    void OnEnable()
    {
        BtnStraw.onClick.Add(new EventDelegate(this.OnStrawButtonClick));
        HueSlider.onChange.Add(new EventDelegate(this.OnHueChange));
        AlphaSlider.onChange.Add(new EventDelegate(this.OnAlphaChange));
    }

    void OnDisable()
    {
        BtnStraw.onClick.Clear();
        HueSlider.onChange.Clear();
        AlphaSlider.onChange.Clear();
    }

    void FindUI()
    {
        Cursur = transform.Find("ColorZone/SelectPoint").GetComponent<UISprite>();
        colorPanle = transform.Find("ColorZone").GetComponent<UITexture>();
        huePanle = transform.Find("Hue").GetComponent<UITexture>();

        HueSlider = transform.Find("Hue").GetComponent<UISlider>();
        AlphaSlider = transform.Find("Alpha").GetComponent<UISlider>();
        ColorRGB = transform.Find("ColorRGB").GetComponent<UISprite>();
        ColorA = transform.Find("ColorRGB/ColorA").GetComponent<UISprite>();
        BtnStraw = transform.Find("BtnStraw").GetComponent<UIButton>();
        labelr = transform.Find("LabelR").GetComponent<UILabel>();
        labelg = transform.Find("LabelG").GetComponent<UILabel>();
        labelb = transform.Find("LabelB").GetComponent<UILabel>();


    }

    void OnStrawButtonClick()
    {
        Cursor.SetCursor(brush, new Vector2(0, 32), CursorMode.Auto);
        strawState = true;
    }


    void OnHueChange()
    {
        UpdateColorAtlas(HueSlider.value);
        // Maps the centred local cursor position to 0..1 UVs, e.g. width 256 and x = -64 gives
        // 0.25.
        uvx = CursurPosition.x / colorPanle.width + 0.5f;
        uvy = CursurPosition.y / colorPanle.height + 0.5f;

        CurrentColor = _colorZone.GetPixelBilinear(uvx, uvy);
        CurrentColor.a = AlphaSlider.value;
        ColorRGB.color = CurrentColor;
        OnColorChange(CurrentColor);

    }

    void OnAlphaChange()
    {
        CurrentColor.a = AlphaSlider.value;
        aColor = new Color(AlphaSlider.value, AlphaSlider.value, AlphaSlider.value);
        ColorA.color = aColor;
        OnColorChange(CurrentColor);
    }

    public void UpdateColorAtlas(float i)
    {
        // Wraps the hue into 0..1, so 1.0 becomes 0 and both ends give red.
        i = Mathf.Abs(i % 1);
        Color[] pixels = new Color[_colorZone.GetPixels().Length];
        // width * height
        int height = (int)Mathf.Sqrt(pixels.Length);
        for (int y = 0; y < _colorZone.height; y++)
        {
            for (int x = 0; x < _colorZone.width; x++)
            {
                // Columns run through saturation and rows through value, e.g. pixel (128, 64) gets
                // S 0.5, V 0.25; indexing by height works because the square is as wide as it is
                // tall.
                pixels[x + y * height] = Color.HSVToRGB(i, (float)x / _colorZone.width, (float)y / _colorZone.height);
            }
        }
        _colorZone.SetPixels(pixels);
        _colorZone.Apply();
    }

    private Texture2D CreateHue(int width, int height)
    {
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
        
        Color[] pixels = new Color[width * height];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // Hue changes only by row, so row 90 of 180 has hue 0.5 and every column in a row
                // shares one colour.
                pixels[x + y * width] = Color.HSVToRGB((float)y / (float)height, 1, 1);
            }
        }
        texture.SetPixels(pixels);
        texture.Apply();
        return texture;
    }

    void Update()
    {
        if (strawState && Input.GetMouseButtonDown(0))
        {
            StartCoroutine(CaptureScreenshot());
        }

        if (!strawState && Input.GetMouseButton(0))
        {
            Transform thistransform = colorPanle.transform;

            // Plane through the colour square, with its normal taken from the square's rotation,
            // so the mouse hit point can be turned into the square's local space.
            Plane hPlane = new Plane(thistransform.rotation * Vector3.back, thistransform.position);
            ray = UICamera.MainCamera.ScreenPointToRay(Input.mousePosition);
            float distance;
            if (hPlane.Raycast(ray, out distance))
            {
                tempPosition = thistransform.InverseTransformPoint(ray.GetPoint(distance));
                // Only hits inside the square's half extents count, so dragging outside leaves the
                // cursor and the colour unchanged.
                if (tempPosition.x <= colorPanle.width * 0.5f && tempPosition.x >= -colorPanle.width * 0.5f
                    && tempPosition.y <= colorPanle.height * 0.5f && tempPosition.y >= -colorPanle.height * 0.5f)
                {
                    CursurPosition = tempPosition;
                    uvx = CursurPosition.x / colorPanle.width + 0.5f;
                    uvy = CursurPosition.y / colorPanle.height + 0.5f;

                    CurrentColor = _colorZone.GetPixelBilinear(uvx, uvy);
                    // The swatch is set before alpha is copied in, so it shows the sampled RGB
                    // while ColorA shows opacity on its own.
                    ColorRGB.color = CurrentColor;
                    CurrentColor.a = AlphaSlider.value;
                    Cursur.transform.localPosition = CursurPosition;
                    OnColorChange(CurrentColor);
                }
                
            }
        }
    }

    IEnumerator CaptureScreenshot()
    {
        // ReadPixels has to run after rendering finishes so that the capture holds the drawn
        // frame.
        yield return new WaitForEndOfFrame();
        Texture2D m_texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24 , false);
        m_texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        m_texture.Apply();
        // Only the pixel under the mouse is used from the full-screen capture; the texture is
        // destroyed straight after.
        Color color = m_texture.GetPixel((int)Input.mousePosition.x, (int)Input.mousePosition.y);
        Destroy(m_texture);
        StartCoroutine(setColorPosition(color));

        strawState = false;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        StopCoroutine(CaptureScreenshot());
    }

    public void setColor(int type, Color color)
    {
        changetype = type;
        StartCoroutine(setColorPosition(color));
        AlphaSlider.value = color.a;
        ColorA.color = new Color(color.a, color.a, color.a);
    }

    IEnumerator setColorPosition(Color color)
    {
        float H = 0;
        float S = 0;
        float V = 0;
        Color.RGBToHSV(color, out H, out S, out V);
        // Saturation and value place the cursor, e.g. pure red gives S 1, V 1 and the corner at
        // (width/2, height/2).
        CursurPosition.x = (S - 0.5f) * colorPanle.width;
        CursurPosition.y = (V - 0.5f) * colorPanle.height;
        Cursur.transform.localPosition = CursurPosition;
        HueSlider.value = H;
        // After one frame the exact input colour is stored, so CurrentColor holds the given colour
        // and not a sample from the square.
        yield return 1;

        CurrentColor = color;
        ColorRGB.color = CurrentColor;
        StopCoroutine(setColorPosition(color));
        OnColorChange(CurrentColor);
    }

    private void OnColorChange(Color color)
    {
        labelr.text = (color.r * 255).ToString("0");
        labelg.text = (color.g * 255).ToString("0");
        labelb.text = (color.b * 255).ToString("0");

        if (PinchRoot == null)
        {
            // Looked up lazily on the NGUI root; if the root has no such view, the lookup is
            // repeated on every change.
            PinchRoot = NGUITools.GetRoot(gameObject).GetComponent<BWUIPinchView>();
        }

        if (PinchRoot)
            PinchRoot.ColorChange(changetype, color);

        if (StoreRoot == null)
        {
            StoreRoot = NGUITools.GetRoot(gameObject).GetComponent<BWUIStoreView>();
        }

        if (StoreRoot)
            StoreRoot.ColorChange(changetype, color);
    }
}
