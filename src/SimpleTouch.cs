/*
 * Turns mouse clicks on a character's touch colliders into Animator cross-fades. On press, Update
 * raycasts and matches the nearest hit against ColliderManage's touchCollider array to get a touch
 * index. On release, movement under 5 pixels counts as a tap for actionTouch. A tap blocks input
 * for 2 seconds, and a 10-second timer alternates idle variations.
 */
using UnityEngine;

public class SimpleTouch : MonoBehaviour {

	Collider[] touchCollider;
	Animator animator;
	float downX;
	float downY;
	int touchID = -1;
	bool isDrag;
	Vector2 dragDir;
	public LayerMask layerMask = 1 << 10 | 1 << 11;//10、11层
	private string[] randAni = new string[] { "touch1","touch2","touch3","touch4" };
	private bool isbusy;
	private float busytime;
	private float times;
	private int chestNum;
	private int hipNum;
	private bool change;
	// Use this for initialization
	void Start () {
		touchCollider = GetComponent<ColliderManage> ().touchCollider;
		animator = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		times += Time.deltaTime;
		if (times > 10) {
			randomAni ();
			times = 0;
		}
		if (isbusy) {
			busytime += Time.deltaTime;
			if (busytime > 2) {
				busytime = 0;
				isbusy = false;
			}
			return;
		}
		if (Input.GetMouseButtonDown (0)) {
			downX = Input.mousePosition.x;
			downY = Input.mousePosition.y;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit []rai = Physics.RaycastAll(ray,100f,layerMask);
			// RaycastAll does not order its hits, so sorting makes rai[0] the closest one.
			System.Array.Sort(rai, (a, b) => a.distance.CompareTo(b.distance));
			if (rai.Length > 0)
			{
				for(int i=0;i<touchCollider.Length;i++)
				{
					// If the nearest hit matches no entry, touchID stays -1 and the press is
					// ignored.
					if(rai[0].collider == touchCollider[i])
					{
						touchID = i;
						break;
					}
				}
			}
		}
		if (Input.GetMouseButton (0) && touchID >= 0) {
			if(Mathf.Abs (Input.mousePosition.x - downX) >= 5 || Mathf.Abs(Input.mousePosition.y - downY) >= 5)
			{
				isDrag = true;
				dragDir = new Vector2(Input.mousePosition.x - downX,Input.mousePosition.y - downY);
			}
		}
		if (Input.GetMouseButtonUp (0) && touchID >= 0) {
			if(Mathf.Abs (Input.mousePosition.x - downX) < 5 && Mathf.Abs(Input.mousePosition.y - downY) < 5)
			{
				actionTouch(touchID);
			}
			else if(isDrag)
			{
				actionDrag(touchID,dragDir);
			}
			isDrag = false;
			touchID = -1;
		}
	}
	void actionTouch(int ID)
	{
		isbusy = true;
		switch(ID)
		{
		case 0:
			// Random.Range with ints excludes the upper bound, so this picks touch1 or touch2.
			animator.CrossFade(randAni[Random.Range(0,2)],0.2f);
			break;
		case 1:
		case 2:
			chestNum++;
			// Every tenth chest tap plays angry instead and restarts the count.
			if(chestNum<10)
				animator.CrossFade(randAni[Random.Range(2,4)],0.2f);
			else
			{
				animator.CrossFade("angry",0.2f);
				chestNum = 0;
			}
			break;
		case 3:
		case 4:
			animator.CrossFade("touch5",0.2f);
			break;
		case 5:
		case 6:
			hipNum++;
			// Counts 1 to 4 play touch6 to touch9; the fifth tap only resets the count and plays
			// nothing.
			if(hipNum<5)
				animator.CrossFade("touch"+(hipNum+5),0.2f);
			else
			{
				hipNum = 0;
			}
			break;
		case 7:
			animator.CrossFade("angry",0.2f);
			break;
		}
	}
	void randomAni()
	{
		if (isbusy)
			return;
		// change starts false, so the first call cross-fades Random1 to Random3 and the next sets
		// standType to 0, 1 or 2.
		if(change)
			animator.SetInteger("standType",Random.Range(0,3));
		else
			animator.CrossFade("Random" + Random.Range(1,4),0.3f);
		change = !change;
	}
	void actionDrag(int ID,Vector2 Dir)
	{
		
	}
}
