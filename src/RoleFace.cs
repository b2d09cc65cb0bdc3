/// <summary>
/// Plain record for a face setting with two string channel arrays.
/// </summary>
public class RoleFace
{
    public int ID;
    public string name;
    public string type;

    public string[] channel;

    public string[] channel2;
}
