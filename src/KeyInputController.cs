/*
 * Connects one fighter to a saved controller slot and, on each update, has that controller push
 * its input into the fighter's command controller. RegisterCompoent must run before Start, because
 * Start reads the player controller that RegisterCompoent stores.
 */
using UnityEngine;

public class KeyInputController : PlayerComponent<Player>
{
    CommandController commandController;
    PlayerController playerController;
    SteamPlayerJoy currPlayerjoy;
    public override void RegisterCompoent(Player mBelongToPlayer)
    {
        belongToPlayer = mBelongToPlayer;
        commandController = belongToPlayer.CommandController;
        playerController = belongToPlayer.PlayerController;

        base.RegisterCompoent(mBelongToPlayer);
    }

    private void Start()
    {

        PlayerSave.ReadPlayerJoy();

        // Local and AI fighters take slot 0 for Player1 and slot 1 for Player2. A NetMain fighter
        // takes slot 0 under either tag.
        if (playerController.playerType == PlayerType.Local || playerController.playerType == PlayerType.AI)
        {
            if (this.tag == "Player1")
            {
                currPlayerjoy = PlayerSave.steamcontrl[0];//Player1
                currPlayerjoy.setCmd(commandController);
            }
            else if (this.tag == "Player2")
            {
                currPlayerjoy = PlayerSave.steamcontrl[1];
                currPlayerjoy.setCmd(commandController);
            }
            else
            {
                Debug.LogError("Tag is not a player");
            }
        }
        else if (playerController.playerType == PlayerType.NetMain)
        {
            if (this.tag == "Player1")
            {
                currPlayerjoy = PlayerSave.steamcontrl[0];//Player1
                currPlayerjoy.setCmd(commandController);
            }
            else if (this.tag == "Player2")
            {
                currPlayerjoy = PlayerSave.steamcontrl[0];
                currPlayerjoy.setCmd(commandController);
            }
        }



    }

    public override void BWUpdate()
    {
        base.BWUpdate();
        // && binds before ||. Input is skipped while a GameContainer exists and isFightBeginOver
        // is false, or whenever timeScale is 0; with no GameContainer, only the pause check
        // applies.
        if (GameContainer.Instance && GameContainer.Instance.isFightBeginOver == false||Time.timeScale==0)
        {
            return;
        }

        currPlayerjoy.PushInputKey();
    }
}
