/*
 * Holds a shared material and three post-processing profiles, reachable through a static Instance
 * that is set in Awake. setMotionBlur turns motion blur on or off in all three profiles together.
 * Start runs a first-launch setup when the saved "isFirst" value is 0, passing a list of save and
 * role file names to PlayerSave.LocalCopy, and then always calls PlayerSave.checkPath.
 */
using UnityEngine;

public class ProFiles : MonoBehaviour {
	
	public static ProFiles Instance;
	public Material blackMat;
	public UnityEngine.PostProcessing.PostProcessingProfile Fontprofile1;
	public UnityEngine.PostProcessing.PostProcessingProfile Fontprofile2;
	public UnityEngine.PostProcessing.PostProcessingProfile Fontprofile3;
	void Awake()
	{
		// If the scene has more than one ProFiles, the last one to wake replaces the reference.
		Instance = this;
	}
	public void setMotionBlur(bool Bluron) {
		Fontprofile1.motionBlur.enabled = Bluron;
		Fontprofile2.motionBlur.enabled = Bluron;
		Fontprofile3.motionBlur.enabled = Bluron;
	}

	// Use this for initialization
	void Start () {
		// The default of 0 means a missing key also counts as a first launch.
		if(PlayerSave.loadInt ("isFirst", 0) == 0) {
			//init save
			PlayerSave.LocalCopy (PlayerSave.savepath,"BuHuaGuAI.txt",string.Empty);
			PlayerSave.LocalCopy (PlayerSave.savepath,"ClaudiaAI.txt",string.Empty);
			PlayerSave.LocalCopy (PlayerSave.savepath,"GuiNvAI.txt",string.Empty);
			PlayerSave.LocalCopy (PlayerSave.savepath,"JiXieNvAI.txt",string.Empty);
			PlayerSave.LocalCopy (PlayerSave.savepath,"LightingAI.txt",string.Empty);
			PlayerSave.LocalCopy (PlayerSave.savepath,"NvBossAI.txt",string.Empty);
			PlayerSave.LocalCopy (PlayerSave.savepath,"SugerAI.txt",string.Empty);
			PlayerSave.LocalCopy (PlayerSave.savepath,"WuNiangAI.txt",string.Empty);
			PlayerSave.LocalCopy (PlayerSave.savepath,"YulyaAI.txt",string.Empty);
			PlayerSave.LocalCopy (PlayerSave.savepath,"ZuiQuanAI.txt",string.Empty);
			//init role
			roleLocalCopy ("Yukina");
			roleLocalCopy ("Claudia");
			roleLocalCopy ("Una");
			roleLocalCopy ("Rosita");
			roleLocalCopy ("Freya");
			roleLocalCopy ("Lisa Chan");
			roleLocalCopy ("Sugar");
			roleLocalCopy ("ilham");
			roleLocalCopy ("Yulia");
			roleLocalCopy ("Wu May");
			// The creator's and the shop's starting character.
			PlayerSave.LocalCopy (PlayerSave.rolepath,"newCharactor.txt","role/");
		}
		PlayerSave.checkPath ();
	}
	/// <summary>
	/// Passes a role's .txt name and its three numbered .png names (0 to 2) to LocalCopy, using
	/// "role2d/" instead of "role/" when ServerData.style is cartoon.
	/// </summary>
	void roleLocalCopy(string name) {
		string dir;
		dir = "role/";
		if (ServerData.style == BodyType.cartoon) {
			dir = "role2d/";
		}
		PlayerSave.LocalCopy (PlayerSave.rolepath, name +".txt",dir);
		PlayerSave.LocalCopy(PlayerSave.rolepath, name +"0.png",dir);
		PlayerSave.LocalCopy(PlayerSave.rolepath, name +"1.png",dir);
		PlayerSave.LocalCopy(PlayerSave.rolepath, name +"2.png",dir);
	}
}
