using UnityEngine;

/// <summary>
/// Launches the ball by swipe or click while it is at rest, and stops it on collision, spawn
/// timeout or start click.
/// </summary>
public class BallScript : MonoBehaviour {

    //Colours
    public int colour;
    SpriteRenderer spriteRenderer;

    //The ball's rigidbody
    Rigidbody2D rigidBod;

    //Options for controlling the ball
    bool swipeJustTouched;
    int controlType;
    bool hasHadTouchStart;
    Vector3 touchStart;

    public float launchRadius;
    public float startBounds;

    bool hadStart = false;
    bool checkBounds;
    bool inBounds;

    bool hasLaunched;
    bool stationary = false;
    bool stopBallMoving = false;

    public delegate void OnBallLaunchAction();
    public static event OnBallLaunchAction OnBallLaunch;

    // Use this for initialization
    void Start() {
        rigidBod = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Launch state resets on every enable, since the same ball object is reused.
    /// </summary>
    private void OnEnable() {
        controlType = SettingsWindowScript.CheckCurrentControlType();
        hasLaunched = false;
        stationary = false;
        stopBallMoving = false;
        hasHadTouchStart = false;

        SegmentScript.OnCollision += StopBallMovement;
        TimeScript.OnBallSpawnTimeOut += StopBallMovement;
        MenuControllerScript.OnStartClick += StopBallMovement;
    }

    private void OnDisable() {
        // Recentres the ball so the next enable starts at the origin.
        transform.position = new Vector3 (0f, 0f, 0f);

        SegmentScript.OnCollision -= StopBallMovement;
        TimeScript.OnBallSpawnTimeOut -= StopBallMovement;
        MenuControllerScript.OnStartClick -= StopBallMovement;
    }

    // Update is called once per frame
    void Update() {

        // Input is read only while the ball is at rest, not stopped, and the game is not paused.
        if (rigidBod.velocity.x == 0 && rigidBod.velocity.y == 0 && stopBallMoving == false) {
            if (Mathf.Approximately(Time.timeScale, 0) == false) {
                switch (controlType) {
                    case 0:
                        MoveBallSwipeCircle();
                        break;
                    case 1:
                        MoveBallMouse();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Has no body and is not called from this class.
    /// </summary>
    public void BallLauncher() {

    }

    //ball movement control when collision occurs.
    private void StopBallMovement() {
        // The flag stays set until the next OnEnable, so the ball cannot relaunch after stopping.
        stopBallMoving = true;
        //update velocity to zero
        rigidBod.velocity = new Vector2(0, 0);
    }


    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z) {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
        float distance;
        // The result of Raycast is ignored; a ray parallel to the plane gives distance 0,
        // returning the ray origin.
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }

    void MoveBallMouse() {

        if (Input.GetMouseButtonDown(0)) {

            Vector2 direction;

            Vector3 beginPoint = GetWorldPositionOnPlane(Input.mousePosition, 0);

            // Only clicks inside a 5.6 by 6 box round the origin launch; a click exactly at the
            // origin gives mag 0 and a NaN direction.
            if (beginPoint.x < 2.8 && beginPoint.x > -2.8 && beginPoint.y < 3 && beginPoint.y > -3) {

                float mag = Mathf.Sqrt(beginPoint.x * beginPoint.x + beginPoint.y * beginPoint.y);

                direction.x = beginPoint.x / mag;
                direction.y = beginPoint.y / mag;

                // Launch speed is fixed at 8 units per second towards the click.
                rigidBod.velocity = direction * 8;

                if (OnBallLaunch != null) {
                    OnBallLaunch();
                }
            }

        }
    }

    //another control method
    void MoveBall() {
        if (Input.touchCount > 0) {
            Vector2 direction;


            Vector2 beginPoint = GetWorldPositionOnPlane(Input.GetTouch(0).position, 0);

            if (beginPoint.x < 2.8 && beginPoint.x > -2.8 && beginPoint.y < 3 && beginPoint.y > -3) {

                float mag = Mathf.Sqrt(beginPoint.x * beginPoint.x + beginPoint.y * beginPoint.y);

                direction.x = beginPoint.x / mag;
                direction.y = beginPoint.y / mag;

                rigidBod.velocity = direction * 8;
            }
        }
    }

    //Updated swipe control ensures no jumping and deceleration in the centre.
    void MoveBallSwipeCircle() {
        if (Input.touchCount > 0) {

            Touch touch = Input.touches[0];

            switch (touch.phase) {
                //When touch begins
                case TouchPhase.Began:
                    //The initial touch
                    touchStart = GetWorldPositionOnPlane(Input.GetTouch(0).position, 0);
                    hasHadTouchStart = true;
                    break;
                //When particular instance of touch moves
                case TouchPhase.Moved:
                    //calculate the vector            
                    Vector3 endPoint = GetWorldPositionOnPlane(Input.GetTouch(0).position, 0) - touchStart;

                    //make sure that a moved touch follows a touch began, must register.
                    if (hasHadTouchStart) {
                        //Use the magnitude of that vector to detemine whether it is near the origin
                        float touchMagnitude = endPoint.magnitude;

                        float speed = 4.5f * Time.deltaTime;

                        //move position towards endpoint location
                        transform.position = Vector3.MoveTowards(transform.position, endPoint, speed);

                        //Had a ball had enough movement to launch?
                        if(touchMagnitude > launchRadius) {
                            //The current ball velocity direction is based upon the current touch
                            //Multiply the normalised vector by howMuch
                            Vector3 velocity = 8 * endPoint.normalized;
                            //Set the velocity by casting to a vector2
                            rigidBod.velocity = (Vector2)velocity;
                            hasLaunched = true;

                            if (OnBallLaunch != null) {
                                OnBallLaunch();
                            }
                        }
                        //Check whether the ball is still in the center; if so ensure it cannot launch from here
                        if(touchMagnitude < 0.1f) {
                            stationary = true;
                        } else {
                            stationary = false;
                        }
                    }
                break;
                //When touch phases end
                case TouchPhase.Ended:
                            // Launches on release for drags that never passed launchRadius, as
                            // long as the finger moved off the centre.
                            if (hasLaunched == false && stationary == false && hasHadTouchStart) {
                            //recalculate this vector
                            endPoint = GetWorldPositionOnPlane(Input.GetTouch(0).position, 0) - touchStart;
                            //same as snippet above
                            Vector3 velocity = 8 * endPoint.normalized;
                            rigidBod.velocity = (Vector2)velocity;
                            hasLaunched = true;
                            if (OnBallLaunch != null) {
                                OnBallLaunch();
                            }

                        }
                    break;
            }
        }   
    }
}
