/*
 * Controls the battle camera. A drag that misses every collider pans the map, and pinch or scroll
 * sets a zoom target in pixels per meter. After 2 s without dragging, the camera follows the
 * front-most troop of the watched team. Position and zoom both ease toward their targets each
 * frame.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public static GameCamera instance;

	public Camera uiCamera;

	public float freeTime;

	public bool follow = true;

	public int isLeft;

	private DFE gm;
	private tk2dCamera tk2dCam;
	Vector3 targetPosition;
	bool canMoveMap;

	private float ppm = 200;

	private Vector3 hit_position = Vector3.zero;
	private Vector3 current_position = Vector3.zero;
	private Vector3 camera_position = Vector3.zero;

	void Awake()
	{
		instance = this;

		tk2dCam = GetComponent<tk2dCamera>();

		EasyTouch.On_PinchIn += new EasyTouch.PinchInHandler(On_PinchIn);
		EasyTouch.On_PinchOut += new EasyTouch.PinchOutHandler(On_PinchOut);
	}

	// Use this for initialization
	void Start()
	{
		gm = DFE.instance;
	}

	void On_PinchIn(Gesture ges)
	{
		// Zoom targets stay within 100 to 300 pixels per meter. The real camera moves 10% of the
		// remaining gap each frame.
		ppm -= ges.deltaPinch * 2;
		ppm = Mathf.Clamp(ppm, 100, 300);
	}
	
	void On_PinchOut(Gesture ges)
	{
		ppm += ges.deltaPinch * 2;
		ppm = Mathf.Clamp(ppm, 100, 300);
	}
	
	void Update()
	{
        if (!gm.gameRunning)
        {
            return;
        }

		if (Input.GetMouseButtonDown(0))
		{
			var ray = uiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// Only a press that hits no collider through the UI camera starts a drag, so clicks on
			// UI buttons do not pan.
			if (!Physics.Raycast(ray, out hit, 1000))
			{
				canMoveMap = true;
                
				hit_position = Input.mousePosition;
				camera_position = transform.position;
			}
		}

		if (Input.GetMouseButton(0) && canMoveMap)
		{
			current_position = Input.mousePosition;
			MoveMap();
		}

		if (Input.GetMouseButtonUp(0))
		{
			canMoveMap = false;
		}
		
		DoFollow();

		if (Input.GetAxis("Mouse ScrollWheel") < 0)
		{
			ppm -= 10;
		}
		if (Input.GetAxis("Mouse ScrollWheel") > 0)
		{
			ppm += 10;
		}
		ppm = Mathf.Clamp(ppm, 100, 300);
		tk2dCam.CameraSettings.orthographicPixelsPerMeter += (ppm - tk2dCam.CameraSettings.orthographicPixelsPerMeter) * 0.1f;
	}
	
	void MoveMap()
	{
		Vector3 position = Camera.main.ScreenToWorldPoint(current_position) - Camera.main.ScreenToWorldPoint(hit_position);
		// The sign flip makes the map follow the finger; the 1.5 factor pans farther than the drag
		// itself.
		position = position * -1 * 1.5f;
		
		targetPosition = camera_position + position;
		targetPosition.z = 0;

        freeTime = 2f;
	}

	void DoFollow()
	{
        float speed = 0.2f;

		if (freeTime > 0)
		{
			freeTime -= Time.deltaTime;
		}
		else if(follow)
		{
            // While following, the camera eases more slowly (4% per frame) than after a drag
            // (20%).
            speed = 0.04f;
			Troop target = null;
			// The watched side's front-most troop is the largest x for team A and the smallest x
			// for team B.
			if (isLeft == 1)
			{
				float px = float.NegativeInfinity;
				foreach (Troop t in gm.teamA)
				{
					if (t.transData.x > px)
					{
						px = t.transData.x;
						target = t;
					}
				}
			}
			else
			{
				float nx = float.PositiveInfinity;
				foreach (Troop t in gm.teamB)
				{
					if (t.transData.x < nx)
					{
						nx = t.transData.x;
						target = t;
					}
				}
			}

			if (target != null)
			{
				targetPosition = target.transform.position;
				targetPosition.z = 0;
			}
		}

		targetPosition.x = Mathf.Clamp(targetPosition.x, -7.5f, 7.5f);
		targetPosition.y = Mathf.Clamp(targetPosition.y, -4f, 4f);

		// The target is kept within x ±7.5 and y ±4, and the camera sits 5 units back on z.
		transform.position += (targetPosition + new Vector3(0, 0, -5) - transform.position) * speed;
	}
}
