/*
 * Drives the player snowplough on each physics step. It moves forward by a fixed distance per step
 * or brakes, turns toward the heading held in TouchController.carSliderValue, and tilts the body
 * for steering and speed changes. It also drops pooled snow masks and side snowballs behind itself
 * at distance intervals. A skin change slides the car out along local z, swaps the skin through
 * SkinsController and slides it back. SetCarEnd switches to automatic steering toward an end point
 * that stops the car, and Explode ends the run on a crash.
 */
using UnityEngine;

public class CarMove : MonoBehaviour
{
    /// <summary>
    /// Position at the previous step, which SpringAuta uses to estimate speed.
    /// </summary>
    private Vector3 lastPosition = Vector3.zero;

    /// <summary>
    /// When this is false, FixedUpdate calls BrakeMove instead of Move.
    /// </summary>
    public bool carMove = true;
    
    /// <summary>
    /// Distance moved per physics step, not per second. Move halves it while hardObst is set.
    /// </summary>
    public float speedTranslate = 0.1f;
    /// <summary>
    /// Force speed that BrakeMove captures and decays once the car stops moving.
    /// </summary>
    public float speed = 0.1f;
    public float Timer = 0.001f;

    //Wheels
    public float wheels = 200f;
    public GameObject frontWheels;
    public GameObject backWheels;

    //Go to point
    public GameObject goToPoint;
    public bool setStraight;

    //Snow Mask
    [Header ("Snow Mask")]
    private GameObject maskPrevious;
    public Transform spawnMaskPosition;
    public float heightOfSnow;
    public GameObject snowMaskParent;
    public bool StartSpawining;
    public float SpawnDistance;


    //RotationLerp
    [Header ("Car Settings")]
    public GameObject PlowGameObject;
    public GameObject PlowCollider;
    public float angle;

    [Header ("Smooth rotation")]
    public float Rotation_Smoothness;
    private float Resulting_Value_from_Input;
    private Quaternion Quaternion_Rotate_From;
    private Quaternion Quaternion_Rotate_To;

    public GameObject carBody;

    /// <summary>
    /// Speeds snapshotted on the last moving step, which BrakeMove decays toward zero.
    /// </summary>
    private float brakingSpeedTranslate;
    private float brakingSpeed;

    // Rigidbody of this car
    private Rigidbody rb;

    public GameObject carUpCollider;

    [Header ("Snow Spawn")]
    public GameObject SnowParticle;
    public Transform SpawnLeftSnow;
    public Transform SpawnRightSnow;
    /// <summary>
    /// Last snowball spawned on each side; the spacing of the next one is measured from it.
    /// </summary>
    private Transform previousLeft;
    private Transform previousRight;
    public bool spawnLeft;
    public bool spawnRight;
    public float snowSpawnDistance;


    [Header ("Change Skin")]
    public bool StartChangeSkin;
    public bool StartChangeSkinSecond;
    public GameObject AllCar;
    public GameObject snowingParticle;

    public GameObject explosionParticle;

    /// <summary>
    /// Set by Explode. CarsController and NewCarAI read it to change the end-of-level and despawn
    /// behaviour.
    /// </summary>
    public bool crashed;

    /// <summary>
    /// While true, Move covers only half the usual step.
    /// </summary>
    public bool hardObst;

    private void Start()
    {
        SnowParticle.SetActive(false);
        rb = GetComponent<Rigidbody>();
    }

     private void FixedUpdate()
    {
        // Phase one lerps the car toward local z 30. Once within 5 units it jumps to z -30,
        // applies the new skin, and phase two lerps back to 0, so the car appears to drive out and
        // back in. With a 0.02 step, 5*deltaTime is 0.1, so each step covers 10% of the remaining
        // gap.
        if (StartChangeSkin) {
            AllCar.transform.localPosition = Vector3.Lerp(AllCar.transform.localPosition,new Vector3(0,0,30),5*Time.deltaTime);
            if(Mathf.Abs(AllCar.transform.localPosition.z - 30) < 5) {
                StartChangeSkin = false;
                StartChangeSkinSecond = true;
                AllCar.transform.localPosition = new Vector3(0,0,-30);
                SkinsController.instance.SetSkin();
            }
        } else if (StartChangeSkinSecond) {
            AllCar.transform.localPosition = Vector3.Lerp(AllCar.transform.localPosition,new Vector3(0,0,0),5*Time.deltaTime);
            if(Mathf.Abs(AllCar.transform.localPosition.z - 0) < 0.01f) {
                StartChangeSkinSecond = false;
            }
        }

        // Automatic steering writes carSliderValue before RotationLerp reads it later in this same
        // step.
        if(setStraight) {
            GoToPoint();
        }

        if (carMove) {
            Move();
            // Global brakingSpeedTranslate registruje posledny speedTranslate
            // Global brakingSpeed registruje posledny speed
            brakingSpeedTranslate = speedTranslate;
            brakingSpeed = speed;

            // Rotacia kolies
            frontWheels.transform.Rotate(wheels*Time.deltaTime,0,0);
            backWheels.transform.Rotate(wheels*Time.deltaTime,0,0);   
        }
        else {
            BrakeMove();
        }  
        // These run whether the car is moving or braking, so turning, tilt and the snow trails
        // continue while it slows.
        RotationLerp();
        SpringAuta();
        TimerForMask(); 
        SpawnSideSnow();
    }

    /// <summary>
    /// Hides the car model, shows the explosion and stops movement. From the next step, FixedUpdate
    /// only brakes.
    /// </summary>
    public void Explode() {
        explosionParticle.SetActive(true);
        AllCar.SetActive(false);
        carMove = false;
        crashed = true;
        // Volat pekny UI s panakom a eventom
        UIController.instance.ShowCrashed();
        
    }

    /// <summary>
    /// Takes a snowBall from the pool, places it at the spawn point's x and z at heightOfSnow with
    /// a random rotation, then registers and parents it. If the pool returns null, this returns
    /// null and the caller keeps its previous reference.
    /// </summary>
    public GameObject SpawnSnowObject(Transform spawnPosition) {
        GameObject snow = ObjectPooler.instance.SpawnFromPool("snowBall",Vector3.up,Quaternion.identity);
        if (snow == null) {
            Debug.Log("Došli masky");
            return null;
        } else {
            float height = UnityEngine.Random.Range(0,1);
            snow.transform.position = new Vector3(spawnPosition.position.x,heightOfSnow+height,spawnPosition.position.z);
            snow.transform.rotation = UnityEngine.Random.rotation;
            SnowBallController.instance.AddSnowball(snow);
            snow.transform.parent = snowMaskParent.transform;
            return snow;
        }
    }

    /// <summary>
    /// For each enabled side, spawns a snowball when none exists yet, or when the spawn point has
    /// moved more than snowSpawnDistance past the last one. The distance is the forward z gap plus
    /// the absolute x gap, not a straight-line distance: 1.5 forward and 0.8 sideways gives 2.3.
    /// Moving backward makes the z part negative and delays spawning.
    /// </summary>
    public void SpawnSideSnow() {
        if (spawnLeft) {
            if (previousLeft != null) {
                float distanceZ = SpawnLeftSnow.position.z - previousLeft.position.z;
                float distanceX = SpawnLeftSnow.position.x - previousLeft.position.x;
                if (distanceZ + Mathf.Abs(distanceX) > snowSpawnDistance) {
                    GameObject spawnedSnow = SpawnSnowObject(SpawnLeftSnow);
                    if(spawnedSnow) {
                        previousLeft = spawnedSnow.transform;
                    }
                }
            } else {
                    GameObject spawnedSnow = SpawnSnowObject(SpawnLeftSnow);
                    if(spawnedSnow) {
                        previousLeft = spawnedSnow.transform;
                    }
             }
        }
        if (spawnRight) {
            if (previousRight != null) {
                float distanceZ = SpawnRightSnow.position.z - previousRight.position.z;
                float distanceX = SpawnRightSnow.position.x - previousRight.position.x;
                if (distanceZ + Mathf.Abs(distanceX) > snowSpawnDistance) {
                    GameObject spawnedSnow = SpawnSnowObject(SpawnRightSnow);
                    if(spawnedSnow) {
                        previousRight = spawnedSnow.transform;
                    }
                }
            } else {
                    GameObject spawnedSnow = SpawnSnowObject(SpawnRightSnow);
                    if(spawnedSnow) {
                        previousRight = spawnedSnow.transform;
                    }
             }
        }

    }
    /// <summary>
    /// FixedUpdate calls GoToPoint on each step until GoToPoint clears setStraight.
    /// </summary>
    public void SetCarEnd(GameObject point) {
        goToPoint = point;
        setStraight = true;
    }

    private void GoToPoint() {
        Vector3 relativePoint = transform.InverseTransformPoint(goToPoint.transform.position);
        // The sideways share of the direction to the target times 30. A point at local (1, 0, 1)
        // gives 0.707 * 30, about 21.2, which is added to the current yaw to make an absolute
        // heading.
        float steerAngle = (relativePoint.x / relativePoint.magnitude) * 30f;
        TouchController.instance.carSliderValue = steerAngle + transform.rotation.eulerAngles.y;
        // Stops once the car is within 0.21 of x = 0 and already past the point in z. Zeroing the
        // slider straightens the car.
        if(Mathf.Abs(transform.position.x) < 0.21f && transform.position.z - goToPoint.transform.position.z > 0) {
            TouchController.instance.carSliderValue = 0;
            setStraight = false;
            carMove = false;
            SoundController.instance.StopEngineSound();
        }
        
    }

    /// <summary>
    /// Each step the step speed keeps 1 - 5*deltaTime of its value (90% at a 0.02 step), and the
    /// force speed decays four times faster. The force is the forward target minus the current
    /// velocity, which damps the motion.
    /// </summary>
    private void BrakeMove() {
        brakingSpeedTranslate = Mathf.Lerp(brakingSpeedTranslate,0,Time.deltaTime*5);
        brakingSpeed = Mathf.Lerp(brakingSpeed,0,Time.deltaTime*20);
        transform.Translate(new Vector3(0,0,brakingSpeedTranslate));
        rb.AddRelativeForce(Vector3.forward * brakingSpeed - rb.velocity);
    }

    /// <summary>
    /// Spacing here is by distance travelled, using the same z plus absolute x measure as the side
    /// snow, checked against SpawnDistance.
    /// </summary>
    private void TimerForMask() {
        if (StartSpawining) {
         if (maskPrevious) {
                float distanceZ = spawnMaskPosition.transform.position.z - maskPrevious.transform.position.z;
                float distanceX = spawnMaskPosition.transform.position.x - maskPrevious.transform.position.x;
                if (distanceZ + Mathf.Abs(distanceX) > SpawnDistance) {
                    DespawnSnow();
                }
            } else {
                DespawnSnow();
            }
         }
    }

    /// <summary>
    /// Lays a pooled LayerMask flat, 90 degrees on x, at snow height under the spawn point and
    /// turned to its yaw. It then becomes the reference for the next spacing check.
    /// </summary>
    void DespawnSnow() {
        GameObject mask = ObjectPooler.instance.SpawnFromPool("LayerMask",Vector3.up,Quaternion.identity);
        if (mask == null) {
            Debug.Log("Došli masky");
            return;
        }
        mask.transform.position = new Vector3(spawnMaskPosition.position.x,heightOfSnow,spawnMaskPosition.position.z);
        mask.transform.eulerAngles = new Vector3(90,spawnMaskPosition.eulerAngles.y,0);
        mask.transform.parent = snowMaskParent.transform;
        maskPrevious = mask;
    }

    /// <summary>
    /// Moves the rigidbody by moveSpeed along its forward each step. carUpCollider takes the car's
    /// x and z but keeps its own height.
    /// </summary>
    private void Move() {
        float moveSpeed = speedTranslate;
        if(hardObst) {
            moveSpeed /= 2;
        }
        rb.MovePosition(transform.position + transform.forward * moveSpeed);  
        carUpCollider.transform.position = new Vector3(transform.position.x,carUpCollider.transform.position.y,transform.position.z);   
    }
    public void RotationLerp()
    {
        // Here you would get input from the player through means such as
        // Cross Platform Input/ Joysticks
        // The result would then be stored in this float: Resulting_Value_from_Input
        if(TouchController.instance.carSliderValue < 0) {
            angle = TouchController.instance.carSliderValue + 360;
        }
        else {
            angle = TouchController.instance.carSliderValue;
        }
        // Odstranenie diery pri otočení auta
        if(angle < 320 && angle > 120) {
            angle = 320;
        }
        else if(angle > 40 && angle < 120) {
            angle = 40;
        }
        Resulting_Value_from_Input = angle;
 
        //save the initial rotation
        Quaternion_Rotate_From = transform.rotation;
 
        //The issue is that we dont want the object to rotate to exactly the angle the player points in,
        //Rather we want it to smoothly rotate towards that value
 
        //This adds your current rotation to the Resulting Value you got from the user input and stores it in RotationTo,
        Quaternion_Rotate_To = Quaternion.Euler(0f, Resulting_Value_from_Input - transform.rotation.eulerAngles.y, 0f);
        PlowGameObject.transform.localRotation = Quaternion.Lerp(Quaternion_Rotate_From, Quaternion_Rotate_To, Time.deltaTime * 25.0f);
        //from that minus the angles you already are at, This gives you a vector difference between where you are for the target, and where you want to be (Vector from Quat?), 
        //so now you just add that to your current rotation, and you let the Lerp work from there.
 
        // Here the values are reset for the actual use of the rotation.
        Quaternion_Rotate_To = Quaternion.Euler(0f, Resulting_Value_from_Input, 0f);
        // The body turns a fraction Time.deltaTime*Rotation_Smoothness of the remaining gap each
        // step, so larger values turn faster.
        rb.rotation = Quaternion.Lerp(Quaternion_Rotate_From, Quaternion_Rotate_To, Time.deltaTime * Rotation_Smoothness);
    }

    /// <summary>
    /// Tilts carBody only for looks. The roll comes from the gap between the yaw and the slider
    /// heading, and the pitch from the change in speed between steps.
    /// </summary>
    private void SpringAuta() {
        // smerovanie auta
        float deltaAngle = transform.eulerAngles.y - TouchController.instance.carSliderValue;
        // Wraps negative gaps into 0..360, so -10 becomes 350, which is a 10 degree roll the other
        // way.
        if (deltaAngle < 0) {
            deltaAngle = deltaAngle + 360;
        }
        carBody.transform.localRotation = Quaternion.Lerp(carBody.transform.localRotation,Quaternion.Euler(0,carBody.transform.localRotation.y+180,deltaAngle),Time.deltaTime*3);

        // Zrýchlenie na stranu
        // Pohyb
        float velocity = (transform.position - lastPosition).magnitude*10; // normalized on 1 frame only
        // The speed drop times 70, with the sign flipped. Going from 2 to 1.8 gives -14, which
        // wraps to 346 and pitches the body 14 degrees one way; speeding up pitches it the other
        // way.
        float distribution = (lastSpeedCar - velocity)*70*-1;
        lastPosition = transform.position;
        lastSpeedCar = velocity;

        if (distribution < 0) {
            distribution = distribution + 360;
        }
        carBody.transform.localRotation = Quaternion.Lerp(carBody.transform.localRotation,Quaternion.Euler(distribution,carBody.transform.localRotation.y+180,carBody.transform.localRotation.z),Time.deltaTime*3);
    
    }

  #region Legacy

  /// <summary>
  /// Speed from the previous step, in the same scaled units that SpringAuta computes.
  /// </summary>
  private float lastSpeedCar;

    #endregion

}
