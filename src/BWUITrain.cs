/*
 * Character-select screen for free training against an AI. Player 1's confirm shows a matching
 * message for two seconds. OnNext hides the role grids and goes straight to the "train" map, with
 * no map list. OnFight then sets up the match and loads the scene. Confirm sets steamcontrl[0].ID
 * to 1, while Open, Close and OnNext set it back to 0.
 */
using UnityEngine;

public class BWUITrain : BWUISelectView
{

    protected GameObject tipsObject;

    protected override void Initialize()
    {
        viewType = BWViewType.BWUITrain;
        base.Initialize();
    }

    protected override void FindUI()
    {
        base.FindUI();
        mapBack = transform.Find("BackCamera").gameObject;
        mapBackground = transform.Find("BackCamera/Panel/Background").GetComponent<UITexture>();
        // The tips container is shown whenever the matching label is hidden, and the reverse.
        tipsObject = transform.Find("TipsContainer").gameObject;
    }

    public override void RefreshUI()
    {
        leftGrid.gameObject.SetActive(true);
        rightGrid.gameObject.SetActive(true);
        qmarkButton.gameObject.SetActive(true);
        tipsObject.SetActive(true);
        mapBack.SetActive(false);
        base.RefreshUI();
    }

    protected override void RegisterEvent()
    {
        base.RegisterEvent();
    }

    protected override void CancelEvent()
    {
        base.CancelEvent();
    }





    protected override void Onp1confirmClick(int type, string name)
    {
        // ok1p makes repeated confirms do nothing.
        if (!ok1p)
        {
            ok1p = true;
            matchingLabel.gameObject.SetActive(true);
            matchingLabel.text = Localization.Get("msg491");
            tipsObject.SetActive(false);
            PlayerSave.steamcontrl[0].ID = 1;
            PlayerSave.steamcontrl[0].setTarget(roleItem[9]);
            // delayclose restores the tips 2 s later.
            DelayVoid.Get().SetDelay(delayclose, 2f);
        }

    }
    private void delayclose()
    {
        // The view may have closed during the 2 s delay; in that case its widgets are left as they
        // are.
        if (gameObject.activeInHierarchy)
        {
            matchingLabel.gameObject.SetActive(false);
            tipsObject.SetActive(true);
        }
    }



    public override void OnNext(int type)
    {
        leftGrid.gameObject.SetActive(false);
        rightGrid.gameObject.SetActive(false);
        qmarkButton.gameObject.SetActive(false);
        mapBack.SetActive(true);


        // Fixed map name; it also selects the background texture "BackGround/train2".
        OnMapClick(type, "train");
        PlayerSave.steamcontrl[0].ID = 0;
    }

    private void OnMapClick(int type, string name)
    {
        ScenesMansger.LoadSceneName = name;
        mapBackground.MainTexture = ObjectCache.getTexture("BackGround/" + name + "2");
        matchingLabel.gameObject.SetActive(false);
        // NextVS receives the scene name after a 1 s delay.
        DelayVoid.Get().SetDelay(NextVS, 1f, name);
    }

    public override void OnFight()
    {
        ScenesMansger.FightType = FightType.FreeTrain;
        Singleton<ServerData>.Instance.setCurrentFightMode(12);
        ScenesMansger.FightModeID = 12;
        ScenesMansger.IsGameOver = false;
        // Slot 1 is the local player with P1Save, and slot 2 is an AI with P2Save.
        Singleton<ServerData>.Instance.nativeData[1] = new NativeData(Singleton<ServerData>.Instance.playerData.PlayerName, PlayerType.Local, PlayerSave.P1Save);
        Singleton<ServerData>.Instance.nativeData[2] = new NativeData("PLAYER2", PlayerType.AI, PlayerSave.P2Save);
        AIManager.AiType = AIType.TestMode;
        EventManager.ClearAllListener();
        // LoadingLevel reads LoadSceneName before the next line clears it.
        BWUILoadingView.LoadingLevel(ScenesMansger.LoadSceneName);
        ScenesMansger.LoadSceneName = string.Empty;
    }

    public override void Open()
    {
        PlayerSave.steamcontrl[0].ID = 0;
        this.gameObject.SetActive(true);
        base.Open();
    }

    public override void Close()
    {
        PlayerSave.steamcontrl[0].ID = 0;
        this.gameObject.SetActive(false);
        base.Close();
    }
}
