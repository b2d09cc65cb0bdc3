/// <summary>
/// Pairs an integer id with one word, both plain properties that start at 0 and null.
/// </summary>
public class SensitiveWordsData
{
    private int id;

    private string word;

    public int Id
    {
        get
        {
            return id;
        }
        set
        {
            id = value;
        }
    }

    public string Word
    {
        get
        {
            return word;
        }
        set
        {
            word = value;
        }
    }
}
