/// <summary>
/// Plain public-field record for one color entry, with no behavior.
/// </summary>
public class ColorItem
{
    public int ID;
    public string name;
    public string type;
    public string target;
    public int mapType;
    public string mapName;
    public float defaultVaule;
    public string strColor;
}
