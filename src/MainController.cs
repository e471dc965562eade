/*
 * Runs a driving session from on-screen controls. Awake sets up ads and hides the car and map,
 * Start finds the game-menu images and restores the saved drive type, and setCar starts a session
 * for car 1, 2 or 3. The button handlers only set flags, and each FixedUpdate turns those flags
 * into a speed and a direction, passes them to CarController.Move and turns the cabin dials. Reset
 * ends the session by restoring positions, hiding objects and stopping sounds and the engine-start
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainController : MonoBehaviour
{

    /// <summary>
    /// Null until setCar first gets past the locked-car check; FixedUpdate and Reset check it
    /// before touching the dials, but ChangeCam does not.
    /// </summary>
    Car.Cabin currentCar;

    AudioSource[] allMyAudioSources;

    CarController car;
    Image buttonEngine;
    Image buttonWheel;
    Image buttonAcc;
    Image buttonArrow;
    Image buttonLever;

    GameObject iconSteer;
    GameObject iconWheel;

    /// <summary>
    /// Becomes true only once the startEngine delay has run out; FixedUpdate does nothing while it
    /// is false.
    /// </summary>
    [HideInInspector]
    public bool engineOn;
    /// <summary>
    /// False means drive (lever D) and true means reverse (lever R); it decides whether gas pushes
    /// speed toward 1 or toward -1.
    /// </summary>
    bool reverse;

    /// <summary>
    /// Set by the Down handlers and cleared by the Up handlers, so each one is true only while its
    /// button is held.
    /// </summary>
    bool brake;
    bool gas;
    bool left;
    bool right;

    public Sprite engineOnSprite;
    public Sprite engineOffSprite;
    public Sprite wheelOnSprite;
    public Sprite wheelOffSprite;
    public Sprite accOnSprite;
    public Sprite accOffSprite;
    public Sprite arrowOnSprite;
    public Sprite arrowOffSprite;
    public Sprite leverDSprite;
    public Sprite leverRSprite;

    /// <summary>
    /// Car index 1 to 3, used to build the names "cabin", "start_" and "horn_" plus the number, and
    /// to pick the dial zero angles and the body colour.
    /// </summary>
    [HideInInspector]
    public int choose = 1;

    Enums.DriveType driveType = Enums.DriveType.Arrows;

    public GameObject ads;
    public CameraFolowTarger cameraFollow;
    public GameObject cameraIn;
    public GameObject map;
    [HideInInspector]
    public static AdmobController adMob;

    public static MainController instance;

    void Awake() { 
    

        instance = this;
        adMob = ads.GetComponent<AdmobController>();
        adMob.Init(true);
        car = FindObjectOfType<CarController>();
        car.gameObject.SetActive(false);
        map.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
        buttonEngine = SFun.getChildGameObject(ScreenController.instance.gameMenu, "engine").GetComponent<Image>();
        buttonWheel = SFun.getChildGameObject(ScreenController.instance.gameMenu, "icon_wheel").GetComponent<Image>();
        buttonAcc = SFun.getChildGameObject(ScreenController.instance.gameMenu, "icon_acc").GetComponent<Image>();
        buttonArrow = SFun.getChildGameObject(ScreenController.instance.gameMenu, "icon_arrows").GetComponent<Image>();
        buttonLever = SFun.getChildGameObject(ScreenController.instance.gameMenu, "lever").GetComponent<Image>();
        iconSteer = SFun.getChildGameObject(ScreenController.instance.gameMenu, "icons_steer");
        iconWheel = SFun.getChildGameObject(ScreenController.instance.gameMenu, "wheel");

        // A stored 0 (also what an unset key returns) counts as never chosen, so it saves 3
        // (Arrows), which matches the field's default. Stored 1, 2 and 3 map to Wheel, Acc and
        // Arrows, the same values ChangeType writes.
        if (PlayerPrefs.GetInt("drivetype") == 0)
        {
            PlayerPrefs.SetInt("drivetype", 3);
        }
        else
        {
            switch (PlayerPrefs.GetInt("drivetype"))
            {
                case 1:
                    driveType = Enums.DriveType.Wheel;
                    break;
                case 2:
                    driveType = Enums.DriveType.Acc;
                    break;
                case 3:
                    driveType = Enums.DriveType.Arrows;
                    break;
            }
        }
    }
    public void setCar(int ch)
    {
        choose = ch;


        // && binds tighter than ||, so this reads as car 2 locked or car 3 locked, where a car is
        // locked while its "choose2" or "choose3" key is 0. Car 1 is never locked here, and a
        // locked choice shows the popup and changes nothing else but choose.
        if(choose == 2 && PlayerPrefs.GetInt("choose2") == 0 || choose == 3 && PlayerPrefs.GetInt("choose3") == 0)
        {
            GetComponent<ScreenController>().ShowPopup();
            return;
        }

        car.gameObject.SetActive(true);
        map.SetActive(true);

        currentCar = new Car.Cabin();
        // The cabin is found by name, e.g. choose 2 looks up "cabin2". The dial and wheel children
        // may be missing, since rotateArrows null-checks each one.
        currentCar.cabin = SFun.getChildGameObject(GetComponent<ScreenController>().gameMenu, "cabin" + choose);
        currentCar.speedArrow = SFun.getChildGameObject(currentCar.cabin, "speed_arrow");
        currentCar.tachoArrow = SFun.getChildGameObject(currentCar.cabin, "taho_arrow");
        currentCar.wheel = SFun.getChildGameObject(currentCar.cabin, "wheel_inner");

        rotateArrows();

        GetComponent<ScreenController>().showScreen(Enums.ScreenState.GameScreen);
        engineOn = false;
        reverse = false;
        // Reapplies the saved drive type so the button sprites and the steering icons match it for
        // this session.
        switch (driveType)
        {
            case Enums.DriveType.Acc:
                ChangeType(2);
                break;
            case Enums.DriveType.Arrows:
                ChangeType(3);
                break;
            case Enums.DriveType.Wheel:
                ChangeType(1);
                break;
        }

        // The engine starts on its own: engineOn turns true 2 seconds later, while the button
        // already shows the on sprite.
        startEngineCor = startEngine(2);
        StartCoroutine(startEngineCor);
        SoundManager.instance.Play("start_" + choose);
        buttonEngine.sprite = engineOnSprite;
        buttonLever.sprite = leverDSprite;
        // A session opens in the outside view; these settings are the same ones the outside branch
        // of ChangeCam applies.
        currentCar.cabin.SetActive(false);
        GetComponent<Camera>().enabled = true;
        cameraFollow.followVelocity = true;
        cameraIn.SetActive(false);
        cameraFollow.turnSpeed = 1f;
        cameraFollow.moveSpeed = 50;
        SFun.getChildGameObject(car.gameObject, "car_body").SetActive(true);
        MeshRenderer[] rends = SFun.getChildGameObject(car.gameObject, "color_body").GetComponentsInChildren<MeshRenderer>();

        // Tints the first material of each renderer under "color_body": white for car 1, red for
        // car 2, black for car 3.
        foreach (MeshRenderer rend in rends)
        {
            switch (choose)
            {
                case 1:
                    rend.materials[0].color = Color.white;
                    break;
                case 2:
                    rend.materials[0].color = Color.red;
                    break;
                case 3:
                    rend.materials[0].color = Color.black;
                    break;
            }
        }
    }
    public void StopDown()
    {
        brake = true;
        if (engineOn)
        {
            SoundManager.instance.Play("tormoz");
        }

    }
    public void StopUp()
    {
        brake = false;
    }
    /// <summary>
    /// Turning off takes effect at once. Turning on does nothing while a start delay is still
    /// running, so repeated taps during the 2 seconds don't queue more coroutines.
    /// </summary>
    public void CheckEnngine()
    {
        if (engineOn)
        {
            SoundManager.instance.Stop("start_" + choose);
            buttonEngine.sprite = engineOffSprite;
            engineOn = false;
        }
        else
        {
            if (startEngineCor == null)
            {
                SoundManager.instance.Play("start_" + choose);
                startEngineCor = startEngine(2);
                StartCoroutine(startEngineCor);
                buttonEngine.sprite = engineOnSprite;
            }
        }
    }

    /// <summary>
    /// Non-null while a start delay is running; the coroutine clears it itself, and Reset stops and
    /// clears it.
    /// </summary>
    IEnumerator startEngineCor;
    IEnumerator startEngine(float time)
    {
        yield return new WaitForSeconds(time);
        engineOn = true;
        startEngineCor = null;
    }
    public void CheckLever()
    {
        if (reverse)
        {
            buttonLever.sprite = leverDSprite;
            reverse = false;
        }
        else
        {
            reverse = true;
            buttonLever.sprite = leverRSprite;
        }
    }

    public void GasDown()
    {
        gas = true;
    }
    public void GasUp()
    {
        gas = false;
    }

    public void LeftDown()
    {
        left = true;
    }
    public void LeftUp()
    {
        left = false;
    }
    public void RightDown()
    {
        right = true;
    }
    public void RightUp()
    {
        right = false;
    }


    /// <summary>
    /// Speed is the throttle given to car.Move, kept in [0,1] for drive and in [-1,0] for reverse,
    /// except while braking. Direction is the steering value.
    /// </summary>
    float speed;
    float direction;

    /// <summary>
    /// Rate per second: gas ramps at 1x, coasting decays at 2x, braking at 5x and arrow steering
    /// moves at 4x. With 0.3, going from 0 to full gas takes about 3.3 seconds.
    /// </summary>
    public float speedConst = 0.3f;

    void Update()
    {
        
        // Escape, which is also the Android back key, goes back one screen, or quits the app when
        // the start screen is showing.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!GetComponent<ScreenController>().startScreen.activeSelf)
            {
                GetComponent<ScreenController>().Back();
            }
            else
            {
                Application.Quit(); 
            }
        }
    }

    void FixedUpdate()
    {

        if (!engineOn)
        {
            return;
        }
        if (!reverse)
        {
            if (gas)
            {
                speed += Time.deltaTime * speedConst;
                speed = Mathf.Clamp01(speed);
            }
            else
            {
                if (brake)
                {
                    // Braking in drive removes 1.5 per second at the default rate. It clamps only
                    // once the car's CurrentSpeed is at or below 0, so until then speed can go
                    // below 0 and act as a backward force.
                    speed -= Time.deltaTime * speedConst * 5;
                    if (car.CurrentSpeed <= 0)
                    {
                        speed = Mathf.Clamp01(speed);
                    }

                }
                else
                {
                    speed -= Time.deltaTime * speedConst * 2;
                    speed = Mathf.Clamp01(speed);
                }
            }
        }
        else
        {
            // Reverse mirrors drive: gas pushes speed toward -1 and clamps it to [-1,0].
            if (gas)
            {
                speed -= Time.deltaTime * speedConst;
                speed = Mathf.Clamp(speed, -1f, 0f);
            }
            else
            {
                if (brake)
                {
                    speed += Time.deltaTime * speedConst * 5;
                    // Braking in reverse sets speed to exactly 0 once CurrentSpeed is no longer
                    // negative.
                    if (car.CurrentSpeed >= 0)
                    {
                        speed = 0;
                    }

                }
                else
                {
                    speed += Time.deltaTime * speedConst * 2;
                    speed = Mathf.Clamp(speed, -1f, 0f);
                }
            }
        }
        switch (driveType)
        {
            case Enums.DriveType.Acc:
                // Tilt steering doubles the sideways acceleration and doesn't clamp it, so a
                // strong tilt can go past ±1.
                direction = Input.acceleration.x * 2;
                break;
            case Enums.DriveType.Arrows:
                if (left)
                {
                    direction -= Time.deltaTime * speedConst * 4;
                    direction = Mathf.Clamp(direction, -1f, 0f);
                }
                else
                {
                    if (right)
                    {
                        direction += Time.deltaTime * speedConst * 4;
                        direction = Mathf.Clamp01(direction);
                    }
                    else
                    {
                        // With no arrow held, direction moves back toward 0 at the steering rate,
                        // and the clamp stops it from passing the centre.
                        if (direction > 0)
                        {
                            direction -= Time.deltaTime * speedConst * 4;
                            direction = Mathf.Clamp01(direction);
                        }
                        else
                        {
                            direction += Time.deltaTime * speedConst * 4;
                            direction = Mathf.Clamp(direction, -1f, 0f);
                        }

                    }
                }
                break;
            case Enums.DriveType.Wheel:
                // The wheel widget's angle divided by 180, so a full lock of ±180° gives ±1.
                direction = iconWheel.GetComponent<Wheel>().GetRotationNorm();
                break;
        }

        // In the editor the keyboard axes replace both computed values, but only while the engine
        // is on, because of the early return above.
        if (Application.isEditor)
        {
            direction = Input.GetAxis("Horizontal");
            speed = Input.GetAxis("Vertical");
        }
        car.Move(direction, speed);

        if(currentCar != null)
        {
            rotateArrows();
        }
       

    }

    /// <summary>
    /// Puts the dials and the cabin wheel in line with the current state. A choose value outside 1
    /// to 3 leaves both zero angles at 0°.
    /// </summary>
    void rotateArrows()
    {
        int speedZero = 0;
        int tachoZero = 0;
        switch (choose)
        {
            case 1:
                speedZero = 40;
                tachoZero = -37;
                break;
            case 2:
                speedZero = -50;
                tachoZero = -44;
                break;
            case 3:
                speedZero = -55;
                tachoZero = -55;
                break;
        }


        if (currentCar.speedArrow != null)
        {
            // Speed dial angle is the car's zero (40° for car 1) minus 5° per speed unit, e.g. speed 10 gives -10° on car 1.
            currentCar.speedArrow.transform.rotation = Quaternion.Euler(0,0, speedZero - (car.CurrentSpeed * 5));
        }
        if (currentCar.tachoArrow != null)
        {
            // Tacho angle is the car's zero (-37° for car 1) minus 200° per unit of RevsFactor, e.g. 0.5 gives -137° on car 1.
            currentCar.tachoArrow.transform.rotation = Quaternion.Euler(0,0, (tachoZero - car.RevsFactor * 200));
        }
        if (currentCar.wheel != null)
        {
            // The cabin wheel turns against the sign of direction, by half a turn at full lock:
            // direction 1 gives -180°.
            currentCar.wheel.transform.rotation = Quaternion.Euler(0, 0, -direction * 180);
        }
    }

    public void beepButton() {
        SoundManager.instance.Play("horn_" + choose);
    }
    /// <summary>
    /// The ResetPosition calls come before the objects are deactivated, because
    /// GetComponentsInChildren skips inactive children by default. Stopping the start coroutine
    /// keeps it from setting engineOn back to true after the reset.
    /// </summary>
    public void Reset()
    {
        direction = 0;
        speed = 0;
        if (car.gameObject.activeSelf)
        {
            car.GetComponent<ResetPosition>().Reset();
        }
        car.gameObject.SetActive(false);
        if (map.activeSelf)
        {
            ResetPosition[] obstacles = map.GetComponentsInChildren<ResetPosition>();
            foreach (ResetPosition g in obstacles)
            {
                g.Reset();
            }
        }
        map.SetActive(false);
        engineOn = false;
        if (currentCar != null)
        {
            rotateArrows();
            currentCar.cabin.SetActive(false);
        }
        SoundManager.instance.StopAll();
        if (startEngineCor != null)
        {
            StopCoroutine(startEngineCor);
        }

        startEngineCor = null;
        StopAllCoroutines();
    }
    /// <summary>
    /// Switches between the cabin view and the outside view. The cabin view shows the cabin panel,
    /// turns on cameraIn, hides car_body and makes the follow camera turn and move faster. Needs
    /// currentCar, so setCar must have started a session first.
    /// </summary>
    public void ChangeCam()
    {
        if (!currentCar.cabin.activeSelf)
        {
            currentCar.cabin.SetActive(true);
            GetComponent<Camera>().enabled = false;
            cameraFollow.followVelocity = false;
            cameraFollow.turnSpeed = 100;
            cameraFollow.moveSpeed = 100;
            cameraIn.SetActive(true);
            SFun.getChildGameObject(car.gameObject, "car_body").SetActive(false);
        }
        else
        {
            currentCar.cabin.SetActive(false);
            GetComponent<Camera>().enabled = true;
            cameraFollow.followVelocity = true;
            cameraIn.SetActive(false);
            cameraFollow.turnSpeed = 1f;
            cameraFollow.moveSpeed = 50;
            SFun.getChildGameObject(car.gameObject, "car_body").SetActive(true);
        }
    }
    /// <summary>
    /// Sets every button to off and hides both steering icons before turning on the chosen one: 1
    /// is Wheel, 2 is Acc (no icon) and 3 is Arrows. Any other value is still saved but leaves all
    /// buttons off and driveType unchanged.
    /// </summary>
    public void ChangeType(int i)
    {
        buttonWheel.sprite = wheelOffSprite;
        buttonAcc.sprite = accOffSprite;
        buttonArrow.sprite = arrowOffSprite;
        iconWheel.SetActive(false);
        iconSteer.SetActive(false);

        PlayerPrefs.SetInt("drivetype", i);
        switch (i)
        {
            case 1:
                iconWheel.SetActive(true);
                buttonWheel.sprite = wheelOnSprite;
                driveType = Enums.DriveType.Wheel;
                break;
            case 2:
                buttonAcc.sprite = accOnSprite;
                driveType = Enums.DriveType.Acc;
                break;
            case 3:
                iconSteer.SetActive(true);
                buttonArrow.sprite = arrowOnSprite;
                driveType = Enums.DriveType.Arrows;
                break;

        }
    }

}
