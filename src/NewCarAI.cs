/*
 * Drives one AI car that trails a leader along the Path waypoints, brakes or speeds up by its
 * distance to carToFollow, and tilts its body like the player car. While starting, FixedUpdate
 * runs a straight scripted drive toward the leader's position captured in SetUnblock, and then the
 * chain is rebuilt. Otherwise, unless the car is stopped, it runs the full loop of move, waypoint
 * pick, steer, sensors, brake and spring. Stopped cars left behind the player show a bad emoji.
 * Despawn deactivates cars that fell, strayed far sideways, or stayed stopped after the player
 * halted.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewCarAI : MonoBehaviour {

    
    [Header ("Set speed")]
    public float speedTranslate;
    public float speed;
    /// <summary>
    /// On each step speedUp is set, this is added to the force speed and one hundredth of it to the
    /// step speed.
    /// </summary>
    public float startingBoost = 1;
    /// <summary>
    /// Its z decides the next waypoint, which is the first one ahead of it.
    /// </summary>
    public Transform followPoint;
    /// <summary>
    /// Vector3.zero means no target yet, so CheckWaypointDistance takes the first waypoint.
    /// </summary>
    private Vector3 goToPosition = Vector3.zero;

    [Header ("Sensors")]
    public GameObject carToFollow;
    public bool isBraking;

    [Header ("Steering")]
    public float maxSteerAngle = 45;
    public float turnSpeed = 30f;

    public float deltaMultiplier = 100f;
    [Header ("Car spring")]
    public GameObject carBody;
    
    public float forwardSmooth = 3;

    [Header ("AfterUnblock")]
    public bool stop;
    public bool starting;
    public float unblockSpeed;
    /// <summary>
    /// StartingMove ends once the car's x is within this distance of the target.
    /// </summary>
    public float rideDistance = 0.5f;

    [Header ("Finish")]
    public Vector3 firstPoint;
    public Vector3 secondPoint;
    public bool finish;
    public bool reachedEnd;

    [Header ("Finish")]
    public GameObject Emoji;
    /// <summary>
    /// Set once the player passes a stopped car, so the bad emoji shows only once.
    /// </summary>
    public bool forgot;

    

   #region Private

   

    private Rigidbody rb;

    private float targetSteerAngle;

    private float brakingSpeedTranslate;
    private float brakingSpeed;

    /// <summary>
    /// Current eased speeds while driving, which Move lerps toward speedTranslate and speed.
    /// </summary>
    private float startingSpeedTranslate, startingSpeed;

    private bool speedUp;
    #endregion

    #region Legacy
    private Vector3 lastPosition = Vector3.zero;
    private List<GameObject> skins = new List<GameObject>();

    private float lastSpeedCar;

    /// <summary>
    /// Heading fixed in SetUnblock and reapplied on every StartingMove step.
    /// </summary>
    private Quaternion rotation;

    #endregion



    private void Start()
     {
        rb = GetComponent<Rigidbody>();
        SetVisual();
    }

    void FixedUpdate () {
        // The starting drive takes priority; the follow loop runs only for cars that are neither
        // starting nor stopped.
        if (starting) {
            StartingMove();
            RotateEmoji();
        } else if (!stop) {
            #region  CarsControls


            // Order matters here. Sensors sets isBraking after Move and before Brake, so Brake
            // acts on this step's reading and Move on the last step's. ApplySteer writes a
            // relative angle that LerpToSteerAngle turns into an absolute yaw, which Spring then
            // reads.
            Move();
            CheckWaypointDistance();
            ApplySteer();
            LerpToSteerAngle();
            Sensors(); 
            Brake();
            Spring();
            RotateEmoji();
        }
            #endregion
         if(stop && !forgot) {
             CheckIfForgot();
         }
        Despawn();
    }

    void CheckIfForgot() {
        // The player being more than 3.5 units past the car in z counts as leaving it behind.
        if( CarsController.instance.player.transform.position.z > transform.position.z + 3.5f ){
            forgot = true;
            ShowBadEmoji();
        }
    }

    public void RotateEmoji() {
        // Turns the emoji toward the main camera, so a camera tagged MainCamera must exist.
        Emoji.transform.LookAt(Camera.main.transform);
    }

    public void ShowGoodEmoji() {
        // The int version of Random.Range excludes the upper bound, so the index runs from 0 to
        // Count-1.
        Emoji.GetComponent<SpriteRenderer>().sprite = ObjectsAndObsatcles.instance.goodEmojis[UnityEngine.Random.Range(0, ObjectsAndObsatcles.instance.goodEmojis.Count)];
        Emoji.transform.parent.GetComponent<Animator>().SetTrigger("Show");
    }

    public void ShowCrashEmoji() {
        Emoji.GetComponent<SpriteRenderer>().sprite = ObjectsAndObsatcles.instance.crashEmojis[UnityEngine.Random.Range(0, ObjectsAndObsatcles.instance.crashEmojis.Count)];
        Emoji.transform.parent.GetComponent<Animator>().SetTrigger("Show");
    }

    public void ShowBadEmoji() {
          RotateEmoji();
        Emoji.GetComponent<SpriteRenderer>().sprite = ObjectsAndObsatcles.instance.badEmojis[UnityEngine.Random.Range(0, ObjectsAndObsatcles.instance.badEmojis.Count)];
        Emoji.transform.parent.GetComponent<Animator>().SetTrigger("Show");
    }

    void OnCollisionEnter(Collision collision) {
        // Ignored while the car is starting or once the player has crashed, so a crash triggers
        // only once. Making the car kinematic stops physics from moving it after the hit.
        if (collision.gameObject.tag == "Player" && !starting && !CarsController.instance.player.GetComponent<CarMove>().crashed) {
            CarsController.instance.player.GetComponent<CarMove>().Explode();
            CarsController.instance.CarExploded();
            GetComponent<Rigidbody>().isKinematic = true;
            Debug.Log("Narafali");
        }
    }

    #region  Control

    private void Despawn() {
        // Deactivates a car that fell below -10, or one more than 110 units sideways once the
        // player has stopped. Any stopped car is also deactivated when the player halts without
        // crashing.
        if ((transform.position.y < -10) || (Mathf.Abs(transform.position.x) > 110 && !CarsController.instance.player.GetComponent<CarMove>().carMove)) {
            gameObject.SetActive(false);
        }
        if(!CarsController.instance.player.GetComponent<CarMove>().carMove && stop && !CarsController.instance.player.GetComponent<CarMove>().crashed) {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the flags for reuse. A null carToFollow makes Sensors fall back to the player, and
    /// scaling the emoji to zero hides it.
    /// </summary>
    public void Init() {
        isBraking = false;
        carToFollow = null;
        stop =false;
        starting =false;
        finish = false;
        reachedEnd = false;
        Emoji.transform.localScale = Vector3.zero;
         forgot = false;
    }

    /// <summary>
    /// Collects the children of the first child as skins once, then hides them all and shows one at
    /// random.
    /// </summary>
    public void SetVisual() {
        if (skins.Count == 0) {
           foreach (Transform child in transform.GetChild(0).transform) {
               skins.Add(child.gameObject);
           }
        }
        for (int i = 0; i < skins.Count; i ++) {
            skins[i].SetActive(false);
        }
        int actualSkin = UnityEngine.Random.Range(0,skins.Count);
        skins[actualSkin].SetActive(true);
    }

    /// <summary>
    /// From now on, CheckWaypointDistance targets startPos until the car's x is within 1 of it,
    /// then endPos, and Sensors no longer keeps the car braking.
    /// </summary>
    public void SetFinish(Vector3 startPos,Vector3 endPos) {
        finish = true;
        firstPoint = startPos;
        secondPoint = endPos;
        ShowGoodEmoji();
    }

    
    /// <summary>
    /// carToFollow must be set. Its position is captured once, so the leader moving later does not
    /// change this drive's target. The car snaps to face the player's plow and keeps that heading.
    /// </summary>
    public void SetUnblock() {
        // Nastavenie ciela na cieľ
        goToPosition = carToFollow.transform.position;
        // Otocenie auta natvrdo
        transform.LookAt(CarsController.instance.player.GetComponent<CarMove>().PlowGameObject.transform);
        rotation = transform.rotation;
        starting = true;
        stop = false;
        targetSteerAngle = transform.rotation.y;
        ShowGoodEmoji();
    }


    void StartingMove() {
        // Only x is compared, so the drive ends when the car lines up sideways with the target,
        // whatever the z gap. On arrival, gravity is turned on and the whole chain is re-sorted.
        if (Mathf.Abs(transform.position.x - goToPosition.x) > rideDistance) {
            transform.rotation = rotation;
            transform.Translate(Vector3.forward * unblockSpeed * Time.deltaTime);
            Debug.DrawLine(transform.position,goToPosition,Color.green);
        } else {
            starting = false;
            GetComponent<Rigidbody>().useGravity = true;
            CarsController.instance.SetAllCarsParent();
        }
    }

    /// <summary>
    /// The thresholds shrink when following another AI car. Braking starts under 12.5 (11 behind a
    /// car), speed-up starts above 16.5 (14.25), and braking is released above 20 (15.5) or near
    /// the finish. Between these distances isBraking keeps its previous value.
    /// </summary>
    void Sensors() {

        if (carToFollow == null) {
            carToFollow = CarsController.instance.player;
        }
        
        
        float distance = 0;
        if (carToFollow.CompareTag("CarAI")) {
            distance = 1.5f;
        }

        if (Vector3.Distance(transform.position,carToFollow.transform.position) < 12.5f - distance && !reachedEnd) {
            isBraking = true;
        } 
        if (Vector3.Distance(transform.position,carToFollow.transform.position) > 16.5f - (distance * 1.5f)) {
            speedUp = true;
        } else {
            speedUp = false;
        }
        if (Vector3.Distance(transform.position,carToFollow.transform.position) > (20f - (distance * 3f)) || reachedEnd || finish) {
            isBraking = false;
        }

        // Ak má success event "starting" = true, brzdi
        if(carToFollow.CompareTag("CarAI")) {
            // A leader still doing its scripted start makes this car wait.
            if (carToFollow.GetComponent<NewCarAI>().starting) {
                isBraking = true;
            } 
        }


    }

    #endregion
    /// <summary>
    /// Tilts the body the same way as the player car. The roll comes from the gap between the yaw
    /// and targetSteerAngle, and the pitch is the speed drop times deltaMultiplier: a drop of 0.2
    /// at 100 gives 20 degrees.
    /// </summary>
    private void Spring() {
        // smerovanie auta
        float deltaAngle = transform.eulerAngles.y - targetSteerAngle;
        if (deltaAngle < 0) {
            deltaAngle = deltaAngle + 360;
        }
        carBody.transform.localRotation = Quaternion.Lerp(carBody.transform.localRotation,Quaternion.Euler(carBody.transform.localRotation.x,carBody.transform.localRotation.y,deltaAngle),Time.deltaTime*3);


        // Zrýchlenie na stranu
        // Pohyb
        float velocity = (transform.position - lastPosition).magnitude*10; // normalized on 1 frame only
        float distribution = (lastSpeedCar - velocity) * deltaMultiplier;
        lastPosition = transform.position;
        lastSpeedCar = velocity;

        if (distribution < 0) {
            distribution = distribution + 360;
        }
        
        carBody.transform.localRotation = Quaternion.Lerp(carBody.transform.localRotation,Quaternion.Euler(distribution,carBody.transform.localRotation.y,carBody.transform.localRotation.z),Time.deltaTime*forwardSmooth);
    


    }
  
  /// <summary>
  /// While speedUp holds, the boost is added before easing each step, so the car runs above its
  /// base speed until the gap closes.
  /// </summary>
  void Move () {
        // Priebežné nastavenie pre možnosť zastavenia sekvencie + ostatné efekty
        if (isBraking)
            return;
        // Global brakingSpeedTranslate registruje posledny speedTranslate
        // Global brakingSpeed registruje posledny speed
        brakingSpeedTranslate = speedTranslate;
        brakingSpeed = speed;
        if (speedUp) {
            startingSpeedTranslate = startingSpeedTranslate + (startingBoost/100);
            startingSpeed = startingSpeed + startingBoost;
        }

        //Interpolacia rychlosti
        startingSpeedTranslate =  Mathf.Lerp(startingSpeedTranslate,speedTranslate,Time.deltaTime*5);
        startingSpeed = Mathf.Lerp(startingSpeed,speed,Time.deltaTime*20);

        // The translation is per step. The force pulls velocity toward startingSpeed along the
        // local forward axis.
        transform.Translate(new Vector3(0,0,startingSpeedTranslate));
        rb.AddRelativeForce(Vector3.forward * startingSpeed - rb.velocity);
        

    }

    /// <summary>
    /// Resets the eased speeds to base, so driving resumes from there. It then decays the braking
    /// speeds captured in Move, with the force speed decaying four times faster than the step
    /// speed.
    /// </summary>
    void Brake () {
        if (!isBraking)
            return;
        // Decceleration / Acceleration
        startingSpeedTranslate =  speedTranslate;
        startingSpeed = speed;
        brakingSpeedTranslate = Mathf.Lerp(brakingSpeedTranslate,0,Time.deltaTime*5);
        brakingSpeed = Mathf.Lerp(brakingSpeed,0,Time.deltaTime*20);

        transform.Translate(new Vector3(0,0,brakingSpeedTranslate));
        rb.AddRelativeForce(Vector3.forward * brakingSpeed - rb.velocity);

    }

    private void ApplySteer()
    {
        // Použi globalnu waypointposition
        Vector3 localVector = transform.InverseTransformPoint(goToPosition);
        // The sideways share of the direction to the target times maxSteerAngle. With the default
        // 45, a target at local (1, 0, 1) gives about 31.8.
        float newSteer = (localVector.x / localVector.magnitude) * maxSteerAngle;
        targetSteerAngle = newSteer;
    }

    /// <summary>
    /// Picks the waypoint after the first one whose z lies beyond followPoint, or that waypoint
    /// itself if it is the last. If none is ahead, goToPosition keeps its value.
    /// </summary>
    private void CheckWaypointDistance()
    {
        if (!finish) {
        for (int i = 0 ; i < Path.instance.points.Count ; i++) {
            if (goToPosition == Vector3.zero) {
                goToPosition = Path.instance.points[i];
            }
            if (Path.instance.points[i].z > followPoint.position.z) {
                goToPosition = Path.instance.points[i];
                if (i + 1 < Path.instance.points.Count) {
                    goToPosition = Path.instance.points[i + 1];     
                }
                return;
            }
        }
        }
        else {
          if (!reachedEnd) {
              goToPosition = firstPoint;
              if (Mathf.Abs(transform.position.x - goToPosition.x) < 1) {
                  reachedEnd = true;
              }
          } else {
              goToPosition = secondPoint;
          }
        }
    }

    /// <summary>
    /// Clears the finish state, turns off gravity, deactivates the car and picks a new skin for its
    /// next use.
    /// </summary>
    void PoolAway() {
        finish = false;
        stop = true;
        reachedEnd = false;
        GetComponent<Rigidbody>().useGravity = false;
        gameObject.SetActive(false);
        SetVisual();
    }
        

     private void LerpToSteerAngle() {
            targetSteerAngle = targetSteerAngle + transform.eulerAngles.y;
            if (targetSteerAngle < 0) {
                targetSteerAngle = targetSteerAngle + 360;
            }
            Quaternion startRot = transform.rotation;
            Quaternion targetRot = Quaternion.Euler(0,targetSteerAngle,0);
            // Turns a fraction deltaTime*turnSpeed of the gap each step, which is 60% with a 0.02
            // step and the default 30.
            transform.rotation = Quaternion.Lerp(startRot, targetRot, Time.deltaTime * turnSpeed);
        }

}
