/*
 * Lets the player grab a ball with one finger, drag it, and flick it upward to throw it with
 * physics; otherwise the ball returns to its resting spot in front of the camera. Update moves a
 * held ball toward the finger, starts a hold when a new touch's ray hits this ball, and on release
 * either throws or rests. Only after that does it store the touch position, so lastMouseX and
 * lastMouseY still hold the previous frame's point when a release is handled. A throw schedules
 * Rest three seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pokeball : MonoBehaviour {
    [SerializeField]
	float throwSpeed = 320f, curveSpeed = 2f, minCurveAmoutToCurveBall = 1f,
		  maxCurveAmount = 25f, maxlinity=504;
	float speed, lastMouseX, lastMouseY;
	[SerializeField]
	bool thrown = false, holding = false, curve;
	Rigidbody _rigidbody;
	Vector3 newPosition;
	[SerializeField]
	float curveAmount = 0;
	/// <summary>
	/// Starts as a zero-size rectangle at screen centre and grows to enclose every single-touch
	/// position seen.
	/// </summary>
	Rect circlingBox;
    [SerializeField]
    Camera mainCamera;

    public bool isTouch;

    [SerializeField]
    float minlimitY;
    Vector3 oldPosition;
    public bool isNotReset = false;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        _rigidbody = GetComponent<Rigidbody>();
        _rigidbody.maxAngularVelocity = curveAmount * 8;

        circlingBox = 
            new Rect(Screen.width / 2, Screen.height / 2, 0, 0);
        oldPosition = transform.localPosition;
        Rest();
    }

    float startmoveTime;

    // Update is called once per frame
    void Update () {
		
		if (holding){
            // A hold that loses its single finger (a second finger, a cancel) puts the ball back.
            if (Input.touchCount != 1)
                Rest();
            else
                OnTouch();
		}

        if (Input.touchCount == 1)
        {

            Touch mytouch=Input.GetTouch(0);

            if (mytouch.phase == TouchPhase.Began)
            {
                Ray ray = mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hit;
                if(Physics.Raycast(ray,out hit,100))
                {
                    Debug.Log("hit.transform  : " + hit.transform.name);
                    if(hit.transform==transform)
                    {
                        holding = true;
                        startmoveTime = Time.realtimeSinceStartup;
                        Debug.Log("startmoveTime : " +startmoveTime);
                        // Unparenting makes localPosition equal to world position, which OnTouch
                        // relies on when it lerps toward a world point.
                        transform.SetParent(null);
                    }

                }

                
            }
			else if(mytouch.phase==TouchPhase.Ended && holding)
			{
				

				// lastMouseY is still the previous frame's value here, so this checks that the
				// last movement before release went up or stayed level.
				bool isAdd=(lastMouseY <= Input.GetTouch(0).position.y)   ;
				Debug.Log("   lastMouseY : " + lastMouseY +"    "+Input.GetTouch(0).position.y +"      "+isAdd +"      "+(Time.realtimeSinceStartup-startmoveTime) );

				// Only a held ball: throws on an upward finish within 1 second of the grab;
				// otherwise the ball returns to rest.
				if (isAdd&& Time.realtimeSinceStartup-startmoveTime<1 )
				{
					ThrowBall(Input.GetTouch(0).position);
				}
				else
				{
					holding = false;
					thrown = true;
					Rest();
				}

			}

			

			
            

        }


        if (Input.touchCount == 1)
        {

            lastMouseX = Input.GetTouch(0).position.x;
            lastMouseY = Input.GetTouch(0).position.y;

            if (lastMouseX < circlingBox.x)
                circlingBox.x = lastMouseX;
            if (lastMouseX > circlingBox.xMax)
                circlingBox.xMax = lastMouseX;
            if (lastMouseY < circlingBox.y)
                circlingBox.y = lastMouseY;
            if (lastMouseY > circlingBox.yMax)
                circlingBox.yMax = lastMouseY;
        }
    }

    void Rest()
    {
		if (isNotReset)
		{
			return;
		}
		Debug.Log("Reset");
		transform.parent = mainCamera.transform;
		curveAmount = 0;
		CancelInvoke();
		// A pending DoReset of an earlier throw would reset the next one.
		StopAllCoroutines();
		transform.position = mainCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.04f, mainCamera.nearClipPlane * 7.5f));
		transform.localPosition = oldPosition;
		newPosition = transform.position;
		thrown = holding = false;
		RigidbodySleep();
		isTouch = false;
		transform.localRotation = Quaternion.Euler(25, 25, 0);
		if (Collect.Instance != null)
			Collect.Instance.Reset();
    }

	public void RigidbodySleep()
	{
		_rigidbody.useGravity = false;
		_rigidbody.velocity = Vector3.zero;
		_rigidbody.angularVelocity = Vector3.zero;
		_rigidbody.Sleep();
	}

	void OnTouch()
	{
        isTouch = true;
        Vector3 guicurr = Input.GetTouch(0).position;
		// The grab depth is 7.5 times the near clip distance: a near plane of 0.3 keeps the ball
		// 2.25 units in front of the camera.
		guicurr.z = mainCamera.nearClipPlane * 7.5f;
        newPosition = mainCamera.ScreenToWorldPoint(guicurr);
		// The lerp factor 50 × deltaTime is about 0.83 at 60 fps; at 50 fps or slower it reaches 1
		// and the ball snaps to the finger.
		transform.localPosition = Vector3.Lerp(transform.localPosition, newPosition, 50.0f * Time.deltaTime);
    }

    void CalcCurveAmount()
    {
        Vector2 old = new Vector2(lastMouseX, lastMouseY);
        Vector2 newV = Input.GetTouch(0).position;
        Vector2 center = circlingBox.center;
        if (old == newV) return;
        bool right = (old.x - center.x)*(newV.y - center.y) - (old.y - center.y) * (newV.x - center.x) > 0;

        if (right)
            curveAmount -= Time.deltaTime * curveSpeed;
        else
            curveAmount += Time.deltaTime * curveSpeed;
        curveAmount = Mathf.Clamp(curveAmount, -maxCurveAmount, maxCurveAmount);
    }

    void ThrowBall(Vector2 mousePos)
    {
		transform.parent=mainCamera.transform.parent;

		if(SoundMgr.Instance!=null)
		{
			SoundMgr.Instance.PlayBallSound();
		}

		_rigidbody.useGravity = true;

        // v is the last frame's vertical finger travel as a percentage of screen height, and it is
        // subtracted from 投球速度 to get the force. For example, 96 px on a 1920 px screen gives 5.
        float v = (mousePos.y -lastMouseY ) / Screen.height * 100;
        speed =Collect.Instance.投球速度- v;
        float h = (mousePos.x - lastMouseX) / Screen.width;

        // The base direction (0, 1, 1) points 45 degrees up and forward. It is turned about the up
        // axis by h × 180 degrees, so sideways travel of a tenth of the screen width turns it 18
        // degrees, and is then converted from camera to world space.
        Vector3 dir = (Quaternion.AngleAxis(h * 180, Vector3.up) * new Vector3(0, 1, 1));

		dir = mainCamera.transform.TransformDirection(dir);

		Debug.Log("direction : " +dir +"   speed:"+speed +"    "+(dir* speed));

        _rigidbody.AddForce(dir * speed);
        holding = false;
        thrown = true;

        StartCoroutine(DoReset());

		if(Collect.Instance!=null)
			Collect.Instance.ThrowBall();
    }

    IEnumerator DoReset()
    {
        yield return new WaitForSeconds(3.0f);
        Rest();
    }

}
