// Stand-in for RichTextProcessing (NGUI rich text): inline atlas images, clickable links, typewriter display.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

// Shows marked-up text in the UILabel of its object. "*#img=NAME#*" adds sprite NAME of the first
// atlas as a child; "*#select=TEXT,TYPE,VALUE#*" shows TEXT as a link ([url=n] in the label) whose
// click raises EventOnClickHyperlinks(TYPE, VALUE). Other text is shown as written.
public class RichTextProcessing : MonoBehaviour
{
    public enum HyperlinksType
    {
        Item,
        Player,
        Url
    }

    private class Piece
    {
        public string text = string.Empty;
        public int link = -1;
        public string image;
    }

    private static readonly Regex Markup = new Regex(@"\*#(img|select)=(.*?)#\*");

    public static event Action<HyperlinksType, string> EventOnClickHyperlinks;

    // Seconds per character when typing out.
    public float charInterval = 0.05f;

    private bool writing;
    private readonly List<KeyValuePair<HyperlinksType, string>> links = new List<KeyValuePair<HyperlinksType, string>>();
    private readonly List<GameObject> images = new List<GameObject>();

    public bool IsWriting()
    {
        return writing;
    }

    // Replaces the shown text; with typewriter the characters appear one at a time.
    public IEnumerator ShowStr(string str, UIAtlas[] atlas, bool typewriter = false)
    {
        writing = true;
        UILabel label = GetComponent<UILabel>();
        if (label == null)
        {
            label = gameObject.AddComponent<UILabel>();
        }
        foreach (GameObject image in images)
        {
            if (image != null)
            {
                Destroy(image);
            }
        }
        images.Clear();
        links.Clear();
        List<Piece> pieces = Parse(str);
        int total = 0;
        foreach (Piece piece in pieces)
        {
            total += piece.image != null ? 1 : piece.text.Length;
        }
        for (int shown = typewriter ? 1 : total; ; shown++)
        {
            label.text = Compose(pieces, shown, atlas);
            if (shown >= total)
            {
                break;
            }
            yield return new WaitForSeconds(charInterval);
        }
        writing = false;
    }

    // Coroutines end when the object is deactivated, and the writing with them.
    private void OnDisable()
    {
        writing = false;
    }

    // Raises the click event for a link of the label; url is the link's [url=n] value.
    public void ClickHyperLinks(string url)
    {
        int index;
        if (int.TryParse(url, out index) && index >= 0 && index < links.Count && EventOnClickHyperlinks != null)
        {
            EventOnClickHyperlinks(links[index].Key, links[index].Value);
        }
    }

    private List<Piece> Parse(string str)
    {
        List<Piece> pieces = new List<Piece>();
        int at = 0;
        foreach (Match match in Markup.Matches(str))
        {
            pieces.Add(new Piece { text = str.Substring(at, match.Index - at) });
            at = match.Index + match.Length;
            string value = match.Groups[2].Value;
            if (match.Groups[1].Value == "img")
            {
                pieces.Add(new Piece { image = value });
                continue;
            }
            // TEXT may hold commas: TYPE and VALUE are the last two fields.
            string[] fields = value.Split(',');
            int type;
            if (fields.Length < 3 || !int.TryParse(fields[fields.Length - 2], out type))
            {
                pieces.Add(new Piece { text = match.Value });
                continue;
            }
            links.Add(new KeyValuePair<HyperlinksType, string>((HyperlinksType)type, fields[fields.Length - 1]));
            pieces.Add(new Piece { text = string.Join(",", fields, 0, fields.Length - 2), link = links.Count - 1 });
        }
        pieces.Add(new Piece { text = str.Substring(at) });
        return pieces;
    }

    // The label text with the first count characters shown; images are added as they are reached.
    private string Compose(List<Piece> pieces, int count, UIAtlas[] atlas)
    {
        StringBuilder text = new StringBuilder();
        int imageIndex = 0;
        foreach (Piece piece in pieces)
        {
            if (count <= 0)
            {
                break;
            }
            if (piece.image != null)
            {
                if (imageIndex == images.Count)
                {
                    UISprite sprite = atlas != null && atlas.Length > 0 ? NGUITools.AddSprite(gameObject, atlas[0], piece.image) : null;
                    images.Add(sprite != null ? sprite.gameObject : null);
                }
                imageIndex++;
                count--;
                continue;
            }
            string shown = piece.text.Substring(0, Math.Min(count, piece.text.Length));
            count -= shown.Length;
            text.Append(piece.link < 0 ? shown : "[url=" + piece.link + "]" + shown + "[/url]");
        }
        return text.ToString();
    }
}
