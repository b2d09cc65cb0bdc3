/// <summary>
/// Holds one achievement's ID, point value and unlocked flag, plus a display name and description
/// that start empty.
/// </summary>
public class Achievment_t
{
	public Achievement m_eAchievementID;

	public string m_strName;

	public string m_strDescription;

	public bool m_bAchieved;

	public int m_point;

	public Achievment_t(Achievement achivementID, int point)
	{
		m_eAchievementID = achivementID;
		m_strName = string.Empty;
		m_strDescription = string.Empty;
		m_bAchieved = false;
		m_point = point;
	}
}
