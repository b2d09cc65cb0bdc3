/*
 * Keeps a player's roles keyed by Roleid and tracks which one is current through each role's Isuse
 * flag.
 */
using System.Collections.Generic;

public class Roles
{
    private Dictionary<int, PlayerRole> playerRoles;

    public Roles()
    {
        playerRoles = new Dictionary<int, PlayerRole>();
    }

    public void AddRole(PlayerRole role)
    {
        playerRoles[role.Roleid] = role;
    }

    public Dictionary<int, PlayerRole> GetPlayerRoles()
    {
        return playerRoles;
    }

    public PlayerRole GetNowRole()
    {
        // Returns the first in-use role in dictionary order, or a new blank role if none is in
        // use, so the result is never null.
        PlayerRole result = new PlayerRole();
        foreach (PlayerRole value in playerRoles.Values)
        {
            if (value.Isuse)
            {
                result = value;
                break;
            }
        }
        return result;
    }

    public void SetNowRole(string rolename)
    {
        int characterId = Singleton<ServerData>.Instance.GetCharacterId(rolename);
        // Marks the role with the matching id and clears all others; a name that matches no role
        // leaves none in use.
        foreach (PlayerRole value in playerRoles.Values)
        {
            if (value.Roleid == characterId)
            {
                value.Isuse = true;
            }
            else
            {
                value.Isuse = false;
            }
        }
    }

    public bool RoleIsUse(int roleid)
    {
        // Throws KeyNotFoundException for an id that was never added.
        return playerRoles[roleid].Isuse;
    }
}
