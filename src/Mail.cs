/// <summary>
/// Holds one mail message's id, theme, content, sender label, attachments string, receive flag and
/// state as plain properties. There is no constructor, so strings start as null and integers at 0
/// until set. The public constants addMail, deleteMail, isreceieve and read are compile-time values
/// 0, 1, 2 and 4. Being const, they are copied into any code that uses them.
/// </summary>
public class Mail
{
    public const int addMail = 0;

    public const int deleteMail = 1;

    public const int isreceieve = 2;

    public const int read = 4;

    private int id;

    private string mailTheme;

    private string content;

    private string fromWhere;

    private string attachments;

    private int isReceive;

    private int state;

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

    public string MailTheme
    {
        get
        {
            return mailTheme;
        }
        set
        {
            mailTheme = value;
        }
    }

    public string Content
    {
        get
        {
            return content;
        }
        set
        {
            content = value;
        }
    }

    public string FromWhere
    {
        get
        {
            return fromWhere;
        }
        set
        {
            fromWhere = value;
        }
    }

    public string Attachments
    {
        get
        {
            return attachments;
        }
        set
        {
            attachments = value;
        }
    }

    public int IsReceive
    {
        get
        {
            return isReceive;
        }
        set
        {
            isReceive = value;
        }
    }

    public int State
    {
        get
        {
            return state;
        }
        set
        {
            state = value;
        }
    }
}
