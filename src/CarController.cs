/*
 * Drives one car along the road: taps switch its target heading between yaw 90 (world +X) and yaw
 * 180 (world −Z), and each physics step moves the car by script, keeps it on the road surface,
 * limits its tilt and checks whether it has fallen off. GameReady or InfiniteGameReady resets the
 * car and reads its tuning from the car item and level row, and CarStart then lets it move. Update
 * turns press and release into DriftLeft and DriftRight. FixedUpdate runs the handler for the
 * current state, then UpdateSpeed, DriftOnRoadFace, SureRotation and CheckDie, in that order.
 * Collision callbacks count road contacts in roadNum: the car goes to rigidbody physics as Fly
 * when the last contact ends and goes back to a drift when it lands. CheckDie ends a long fall
 * with game over, a continue panel or a multiplayer restart, depending on the mode, and touching
 * an EndPoint plays the finish animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;


/// <summary>
/// Per-car component: Awake reads a Rigidbody on the same object, and both ready methods call
/// transform.GetChild(0), so the car needs at least one child transform.
/// </summary>
public class CarController : MonoBehaviour {

    public CarItem carItem;

    //地图创建器
    public MapCreater mapCreater;

    public CarChallengeControl carChallenge;

    //是否可以移动
    bool isCanMove = false;

    //当前速度方向
    public Vector3 curMoveDir;

    //离开地面时的落地点
    public Vector3 lastLeavePos;
    public Vector3 continuePos;

    //刚体 
    [HideInInspector]
    public Rigidbody rigid;

    #region 赛车自动转弯相关
    //赛车自动转弯插件
    TweenerCore<float, float, FloatOptions> turnTweener;
    //赛车自动转弯的时间
    public float turnTime = 0.5f;

    #endregion

    /// <summary>
    /// Degrees per second by which RotateCurDir steps angleTarget; GameReady overwrites it with ID
    /// * 1.6 + 80, so ID 10 gives 96.
    /// </summary>
    public float rotateSpeed = 150;

    //赛车移动速度
    public float curMoveSpeed;
    //控制性
    public float carContrl;
    //弧度
    public float carRadian;
    //是否修改模型
    public bool IsDirftModelRot = false;
    //漂移是否贴着地面
    public bool IsDriftOnRoadFace = false;

    /// <summary>
    /// Turns the road-face snap in DriftOnRoadFace on and off: a miss of the downward ray clears
    /// it, and any collision, or a ray hit in JudgeDie while in Move, sets it again.
    /// </summary>
    bool IsOnRoadFly = false;
    
    /// <summary>
    /// Read by CarDrift on every physics step; SetState changes it and runs entry work, while
    /// EndDrift, RotateCurDir, CarDriftState, CarStart, Finish and the S key write it directly and
    /// skip that work.
    /// </summary>
    public CarState carState = CarState.Invalid;
    CarState lastState = CarState.Invalid;

    /// <summary>
    /// Number of continue panels left in normal mode; CheckDie takes one off each time it shows the
    /// panel, so the default of 2 allows two continues before GameOver.
    /// </summary>
    [HideInInspector]
    public int continueTimes = 2;//死亡判定
    

    //当前碰撞道路个数
    public int roadNum = 0;

    //赛车轮
    public CarWheel[] carWheels;

    public bool isDie = false;

    public bool isFinish = false;

    /// <summary>
    /// Set by CarStart and cleared on death or finish; while it is false, Update ignores tap input
    /// and FixedUpdate does nothing.
    /// </summary>
    bool isStart = false;

    /// <summary>
    /// Seconds the downward ray may keep missing before JudgeDie reports death; a ray hit resets it
    /// to 1.5 and a collision sets it to 2.0.
    /// </summary>
    public float dieWaitTime = 1.5f;

    public ParticleSystem[] smokePs;
    //拖尾特效
    public TrailRenderer[] trails;

    //道路最大速度
    public float roadMaxSpeed = 0;
    //终点角度
    public float finishAngle = 0;

    /// <summary>
    /// Set by the ready methods; it decides whether OnTriggerEnter collects pickups and which
    /// game-over path CheckDie takes.
    /// </summary>
    public GameModel gameModel;
    /// <summary>
    /// Random.Range with int bounds leaves out the upper bound, so CarStart plays one of the sounds
    /// Car1 to Car5.
    /// </summary>
    private int bgIndex;

    /// <summary>
    /// True while the road-face ray last hit Road; when it is false, UpdateSpeed gives the move
    /// direction a y of −0.2, so the car sinks.
    /// </summary>
    public bool IsOnRoad;
    /// <summary>
    /// IsOnRoadFly starts from the inspector flag, so the road snap is on from the first step only
    /// when IsDriftOnRoadFace is set.
    /// </summary>
    private void Awake()
    {
        rigid = GetComponent<Rigidbody>();
        IsOnRoadFly = IsDriftOnRoadFace;
    }

    /// <summary>
    /// Turns looping on and starts every smoke system; StopSmokePS turns looping off 0.01 s later,
    /// so each system plays its current cycle (0.5 s after GameReady) and then stops instead of
    /// running on.
    /// </summary>
    public void PlaySmokePS()
    {
        if (smokePs != null)
        {
            for (int i = 0; i < smokePs.Length; i++)
            {
                smokePs[i].loop = true;
                smokePs[i].Play();
            }
        }
        StartCoroutine(StopSmokePS());
    }

    IEnumerator StopSmokePS()
    {
        yield return new WaitForSeconds(0.01f);
        if (smokePs != null)
        {
            for (int i = 0; i < smokePs.Length; i++)
            {
                smokePs[i].loop = false;
            }
        }
    }

    public void PlayTrail()
    {
        if (trails != null)
        {
            for (int i = 0; i < trails.Length; i++)
            {
                trails[i].enabled = true;
            }
        }
    }

    public void StopTrail()
    {
        if (trails != null)
        {
            for (int i = 0; i < trails.Length; i++)
            {
                trails[i].enabled = false;
            }
        }
    }

    Vector3 tempRoadFaceRot;


    // Use this for initialization
    void Start () {
        curMoveDir = transform.forward;
        // Yaw is frozen for the rigidbody, so collisions cannot turn the car; only script writes
        // to transform.eulerAngles change its heading.
        rigid.constraints = RigidbodyConstraints.FreezeRotationY;
        rigid.centerOfMass = new Vector3(0, 0.3f, 0.25f);
        // Starting the target at the spawn yaw keeps CarMoveState from easing the car toward an
        // old target.
        stateTargetAngle = transform.eulerAngles.y;
    }
    /// <summary>
    /// Resets the car for a normal or multiplayer run: works out handling from carItem.ID, picks
    /// roadMaxSpeed, sets speed and contact count to zero, turns the car to yaw 90 and rebuilds the
    /// wheel, smoke and trail arrays from its children.
    /// </summary>
    public void GameReady(GameModel gamemodel = GameModel.normal)
    {
        CarGameController.Instance.gameModel = gamemodel;
        bgIndex = UnityEngine.Random.Range(1, 6);
        gameModel = gamemodel;

        // Entering Invalid sets curMoveSpeed to zero, but SetState ignores the call if the car is
        // already Invalid, which is why speed is also set to zero further down.
        SetState(CarState.Invalid);

        Debug.Log("控制性--------：" + SlotManager.Instance.GetCarItemById(carItem.ID).driftcontrol);
        rotateSpeed = carItem.ID * 1.6f + 80;
        // CarDriftState divides by carContrl, so a smaller value gives a tighter and faster arc:
        // ID 0 gives 0.6, and ID 50 gives 0.3, which turns twice as fast.
        carContrl = 0.6f - carItem.ID * 0.006f;
        // The row comes from the single-player or the multiplayer level ID; if no row is found,
        // roadMaxSpeed keeps its previous value.
        roadData data = Table<roadData>.Find(gamemodel == GameModel.normal ? GameData.Instance.currentLevelID : GameData.Instance.currentMultLevelID);
        if (data != null)
        {
            Debug.Log(data.speedmax);
        }
        if (data != null)
        {
            roadMaxSpeed = data.speedmax;
            // In normal mode the speed cap is the level's speedmax; other modes use the car's own
            // Speed.
            roadMaxSpeed = gamemodel == GameModel.normal ? data.speedmax : carItem.Speed;
        }
        curMoveSpeed = 0f;
        roadNum = 0;
        isCanMove = false;
        // Yaw 90 points transform.forward along world +X, the same heading the release input
        // (stateTargetAngle 90) aims for.
        transform.eulerAngles = new Vector3(0, 90, 0);
        isDie = false;
        isFinish = false;
        stateTargetAngle = transform.eulerAngles.y;
        curMoveDir = transform.forward;
        //获取轮子数组
        carWheels = GetComponentsInChildren<CarWheel>();
        //获取特效数组
        smokePs = GetComponentsInChildren<ParticleSystem>();
        trails = GetComponentsInChildren<TrailRenderer>();
        // The wheels must be collected first, because StopWheels loops over carWheels.
        StopWheels();
        //重置拖尾特效
        for (int i = 0; i < trails.Length; i++)
        {
            trails[i].gameObject.layer = 0;
            trails[i].time = 0;
            trails[i].enabled = false;
        }
        //重置刹车特效
        for (int i = 0; i < smokePs.Length; i++)
        {
            smokePs[i].gameObject.layer = 0;
            ParticleSystem.MainModule main = smokePs[i].main;
            main.duration = 0.5f;
            smokePs[i].startLifetime = 0.5f;
            
        }
        //重置灯队数据
        if (transform.GetChild(0).Find("CarLight") != null)
        {
            // Challenge lights are set up only for cars that have a CarLight under their first
            // child.
            carChallenge.InitLight(transform.GetChild(0).Find("CarLight"));
        }
    }

    //无尽模式初始化
    public void InfiniteGameReady(roadData roaddata)
    {
        // Endless-mode version of GameReady: the caller passes the roadData row, and the car
        // starts at its own Speed, clamped to 0..speedmax, instead of from zero. Example: Speed 40
        // on a row with speedmax 30 starts at 30.
        bgIndex = UnityEngine.Random.Range(1, 6);
        gameModel = GameModel.Infinite;
        CarGameController.Instance.gameModel = gameModel;
        SetState(CarState.Invalid);
        curMoveSpeed = SlotManager.Instance.GetCarItemById(carItem.ID).Speed;
        Debug.Log("控制性--------：" + SlotManager.Instance.GetCarItemById(carItem.ID).driftcontrol);
        rotateSpeed = carItem.ID * 1.6f + 80;
        carContrl = 0.6f - carItem.ID * 0.006f;
        if (roaddata != null)
        {
            Debug.Log(roaddata.speedmax);
        }
        if (roaddata != null)
        {
            roadMaxSpeed = roaddata.speedmax;
            curMoveSpeed = Mathf.Clamp(curMoveSpeed, 0, roadMaxSpeed);
        }
        roadNum = 0;
        isCanMove = false;
        transform.eulerAngles = new Vector3(0, 90, 0);
        isDie = false;
        isFinish = false;
        stateTargetAngle = transform.eulerAngles.y;
        curMoveDir = transform.forward;
        //获取轮子数组
        carWheels = GetComponentsInChildren<CarWheel>();
        //获取特效数组
        smokePs = GetComponentsInChildren<ParticleSystem>();
        trails = GetComponentsInChildren<TrailRenderer>();
        StopWheels();
        //重置拖尾特效
        for (int i = 0; i < trails.Length; i++)
        {
            trails[i].gameObject.layer = 0;
            trails[i].time = 0;
            trails[i].enabled = false;
        }
        //重置刹车特效
        for (int i = 0; i < smokePs.Length; i++)
        {
            smokePs[i].gameObject.layer = 0;
            ParticleSystem.MainModule main = smokePs[i].main;
            main.duration = 0.5f;
            smokePs[i].startLifetime = 0.5f;
           
        }
        //重置灯队数据
        if (transform.GetChild(0).Find("CarLight") != null)
        {
            carChallenge.InitLight(transform.GetChild(0).Find("CarLight"));
        }
    }

    //赛车开始
    public void CarStart()
    {
        // Sets Move directly instead of through SetState, so SureRotateY does not snap the yaw;
        // isStart is the flag that lets Update and FixedUpdate react. A ready method must run
        // first, because it fills trails.
        isCanMove = true;
        curMoveDir = transform.forward;
        carState = CarState.Move;
        StartWheels();
        UpdateWheelSpeed(roadMaxSpeed);

        isStart = true;
        Debug.Log("速度：" + curMoveSpeed);
        SoundControl.Instance.PlaySoundBG("Car" + bgIndex);
        //开启拖尾特效
        for (int i = 0; i < trails.Length; i++)
        {
            trails[i].time = 0.3f;
            trails[i].enabled = true;

        }

    }



    /// <summary>
    /// R, S, E and Q are keyboard shortcuts: R restarts the map, S forces Move at speed 20, E stops
    /// movement and Q toggles the challenge lights. A press of Space or the left mouse button aims
    /// for yaw 180 (world −Z), and a release aims for yaw 90 (world +X). The returns on !isStart,
    /// Finish or Die leave Update entirely, so nothing after them runs that frame.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            CarGameController.Instance.mapCreater.StarGame();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            {
                isCanMove = true;
                curMoveDir = transform.forward;
                carState = CarState.Move;
                StartWheels();
                UpdateWheelSpeed(curMoveSpeed);
                curMoveSpeed = 20;
            }
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            isCanMove = false;
            StopWheels();
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            carChallenge.SetLightState();
        }

        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
        {
            if (!isStart) return;
            if (carState == CarState.Finish)
            {
                return;
            }
            if (carState == CarState.Die)
            {
                return;
            }

            // In the air only the yaw tween runs and the state stays Fly; on the ground, entering
            // DriftLeft starts the same tween toward world −Z.
            if (carState == CarState.Fly)
            {
                StartCarTurn(Vector3.right, Vector3.back);
            }
            else
            {
                SetState(CarState.DriftLeft);
            }
            // angleTarget is the heading in RotateCurDir's frame, where 90 is world +X and 0 is
            // world −Z; yaw 90 maps to 90 and yaw 180 maps to 0.
            angleTarget = 180 - transform.eulerAngles.y;
            // Stored so that CarMoveState eases toward it and OnCollisionEnter picks the matching
            // drift when the car lands.
            stateTargetAngle = 180;
            PlaySmokePS();
            if (carState == CarState.DriftLeft || carState == CarState.DriftRight)
            {
               SoundControl.Instance.PlaySound("Drift01");
            }
            // Position where the drift starts; EndDrift logs the distance covered from here.
            driftPos = transform.position;

        }
        if (Input.GetKeyUp(KeyCode.Space) || Input.GetMouseButtonUp(0))
        {
            if (!isStart) return;
            if (carState == CarState.Finish)
            {
                return;
            }
            if (carState == CarState.Die)
            {
                return;
            }
            if (carState == CarState.Fly)
            {
                // Mirrors the press branch, with the car heading back toward world +X.
                StartCarTurn(Vector3.back, Vector3.right);
            }
            else
            {
                SetState(CarState.DriftRight);
            }
            angleTarget = 180 - transform.eulerAngles.y;
            stateTargetAngle = 90;
            PlaySmokePS();
            if (carState == CarState.DriftLeft || carState == CarState.DriftRight)
            {
               SoundControl.Instance.PlaySound("Drift01");
            }
            driftPos = transform.position;
         
        }
    }

    /// <summary>
    /// Time.deltaTime returns the fixed step when read inside FixedUpdate, so every timedelta below
    /// is the length of one physics step.
    /// </summary>
    private void FixedUpdate()
    {
        if (!isStart) return;
        CarDrift(Time.deltaTime);
    }

    float timerCarContrl;
    //漂移
    void CarDrift(float timedelta)
    {
        // Runs in order: the state handler updates curMoveDir and speed, UpdateSpeed moves the car
        // along them, DriftOnRoadFace snaps its height after the move, SureRotation limits its
        // tilt, and CheckDie judges the final position.
        CarState state = carState;
        switch (state)
        {
            case CarState.Move:
                    CarMoveState(timedelta);
                break;
            case CarState.DriftLeft:
                CarDriftState(timedelta);
                break;
            case CarState.DriftRight:
                CarDriftState(timedelta);
                break;
            case CarState.Fly:
                CarFlyState(timedelta);
                break;
            case CarState.Invalid:
                break;
            case CarState.Die:
                break;
            case CarState.Finish:
                break;
            default:
                break;
        }

        UpdateSpeed();
        DriftOnRoadFace();
        SureRotation();

        CheckDie();
    }

    //赛车漂移
    public float angleTarget = 0;
    //漂移目标角度
    public float stateTargetAngle;
    //差值旋转角度
    float angleDelta;
    //记录漂移位置
    Vector3 driftPos;
    //差值旋转角度
    float stateAngleDelta;
    //当前旋转角度
    Vector3 stateAngle;
    //飞行时的角度
    Vector3 flyAngle;


    /// <summary>
    /// Casts a ray 500 units down the Road layer from 1 unit above the car and sets the car's y to
    /// the hit point, keeping it on the surface. A miss stops the snapping until IsOnRoadFly is set
    /// again and marks the car as off the road.
    /// </summary>
    void DriftOnRoadFace() {
        if (!isCanMove)
            return;

        if (IsDriftOnRoadFace == true && IsOnRoadFly== true)
        {
            RaycastHit hit;
            // Starting the ray 1 unit higher means it still hits a surface the car has sunk
            // slightly into.
            Vector3 star = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
            Ray ray = new Ray(star, Vector3.down);
            int layers = LayerMask.GetMask(new string[] { "Road" });
            if (Physics.Raycast(ray, out hit, 500, layers))
             {                 
                 transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
                IsOnRoad = true;
            }
            else {
                IsOnRoadFly = false;
                 IsOnRoad = false;
            }
        }
    }

    /// <summary>
    /// Speed cancels out of the turn step: radian = ±(speed·dt)/(speed·carContrl) = ±dt/carContrl,
    /// so the turn rate depends only on carContrl. Example: dt 0.02 and carContrl 0.54 give about
    /// 0.037 rad (about 2.1°) per step, positive for DriftLeft. The zero-speed check avoids
    /// dividing 0 by 0.
    /// </summary>
    void CarDriftState(float timedelta)
    {
        if (curMoveSpeed == 0)
        {
            carState = CarState.Move;
            return;
        }

        //根据速度计算漂移弧度
        float vertical_distance = curMoveSpeed * timedelta;
        //先计算转圈的半径
        float r = curMoveSpeed * carContrl;

        float radian = (carState == CarState.DriftLeft ? 1 : -1) * vertical_distance / r;

        carRadian = radian;

        // Chooses between two turn models: rotate curMoveDir by the arc and let EndDrift stop at
        // the axis, or step angleTarget in RotateCurDir at rotateSpeed.
        if (IsDirftModelRot == false)
        {
            curMoveDir = RotateByY2(curMoveDir, radian);
            EndDrift();
        }
        else {
            RotateCurDir();
        }
        
    }

    /// <summary>
    /// Rotates dir about the Y axis by rad radians in the X-Z plane and leaves y unchanged; a
    /// positive rad turns +X toward −Z. Example: (1,0,0) with rad π/2 gives (0,0,−1).
    /// </summary>
    static Vector3 RotateByY2(Vector3 dir, float rad)
    {
        float cosV = (float)Math.Cos(rad);
        float sinV = (float)Math.Sin(rad);
        Vector3 tempdir = dir;
        tempdir.z = dir.z * cosV - dir.x * sinV;
        tempdir.x = dir.z * sinV + dir.x * cosV;
        return tempdir;
    }
    //赛车正常移动
    void CarMoveState(float timedelta)
    {
        // The direction follows the model's forward on each step, and yaw eases toward
        // stateTargetAngle at 20° per second without going past it. Example: yaw 170, target 180
        // and dt 0.02 give 170.4.
        curMoveDir = transform.forward;

        if (carState == CarState.Move && transform.eulerAngles.y != stateTargetAngle)
        {
            stateAngle = transform.eulerAngles;
            //当前y大于目标角度
            if (stateAngle.y > stateTargetAngle)
            {
                stateAngle.y -= 20 * timedelta;
                if (stateAngle.y < stateTargetAngle)
                {
                    stateAngle.y = stateTargetAngle;
                }
            }
            else
            {
                stateAngle.y += 20 * timedelta;
                if (stateAngle.y > stateTargetAngle)
                {
                    stateAngle.y = stateTargetAngle;
                }
            }

            transform.eulerAngles = stateAngle;
        }
         
        AddMoveSpeed(timedelta);

    }

    /// <summary>
    /// Adds roadMaxSpeed / (2/3), that is 1.5 × roadMaxSpeed per second, so from rest the car
    /// reaches the cap in 2/3 s. Example: cap 30 and dt 0.02 add 0.9 per step. The second check
    /// cuts any excess, including a speed that was already above the cap.
    /// </summary>
    void AddMoveSpeed(float timedelta)
    {
        if (curMoveSpeed < roadMaxSpeed)
        {
             curMoveSpeed += roadMaxSpeed / (2f / 3f) * timedelta ;
        }
        if (curMoveSpeed > roadMaxSpeed)
        {
            curMoveSpeed = roadMaxSpeed;
        }
        
    }
    //飞行时的控制状态
    void CarFlyState(float timedelta)
    {
        // Pitch is read as a signed angle. While it is negative, the car is turned toward level at
        // (−x/60)·100 degrees per second, limited to 30..450. Example: x −30 gives 50°/s, so a
        // 0.02 step brings it to −29. With IsDriftOnRoadFace set, pitch is also capped at 5 and
        // roll is cleared; flyAngle.z is set to zero only before that second write.
        flyAngle = MyExtension.ClampAngle180(transform.eulerAngles);
        if (carState == CarState.Fly)
        {
            if (flyAngle.x < 0)
            {
                flyAngle.x += Mathf.Clamp((-flyAngle.x / 60) * 100, 30, 450) * timedelta;
                flyAngle.x = Mathf.Clamp(flyAngle.x, -60, 25);
                transform.eulerAngles = flyAngle;
            }
        }
        flyAngle.z = 0;
        if (carState == CarState.Fly)
        {
            if (IsDriftOnRoadFace)
            {
                flyAngle.x = Mathf.Clamp(flyAngle.x, -60, 5);
                transform.eulerAngles = flyAngle;
            }

        }
        
            
    }

    /// <summary>
    /// Second turn model: the direction is (sin a, 0, −cos a) for a = angleTarget, so 90 is world
    /// +X and 0 is world −Z. DriftLeft steps a down to 0 and DriftRight steps it up to 90, at
    /// rotateSpeed degrees per second, and then switches to Move. Example: rotateSpeed 96 and dt
    /// 0.02 give 1.92° per step, about 47 steps for 90°.
    /// </summary>
    void RotateCurDir()
    {

        if (carState == CarState.DriftLeft)
        {
            angleTarget -= rotateSpeed * Time.deltaTime;
            if (angleTarget <= 0)
            {
                angleTarget = 0;
                carState = CarState.Move;
            }
            this.curMoveDir.z = -(float)Math.Cos(Math.PI * angleTarget / 180);
            this.curMoveDir.x = (float)Math.Sin(Math.PI * angleTarget / 180);
        }

        if (carState == CarState.DriftRight)
        {
            angleTarget += rotateSpeed * Time.deltaTime;
            if (angleTarget >= 90)
            {
                angleTarget = 90;
                carState = CarState.Move;
            }

            this.curMoveDir.z = -(float)Math.Cos(Math.PI * angleTarget / 180);
            this.curMoveDir.x = (float)Math.Sin(Math.PI * angleTarget / 180);
        }
    }



    /// <summary>
    /// Ends an arc drift once the direction reaches its target axis: DriftLeft stops when x falls
    /// to 0 or below (pointing along −Z), and DriftRight stops when z rises to 0 or above (pointing
    /// along +X). Until then it returns whether the remaining component is under 0.05, and after
    /// that it returns true. It writes the state directly, so the tween kill in SetState and
    /// SureRotateY are skipped.
    /// </summary>
    bool EndDrift()
    {

        float checkAngle = 0;
        if (carState == CarState.DriftLeft)
        {
            if (curMoveDir.x > checkAngle)
            {
                return curMoveDir.x - checkAngle < 0.05f;
            }
            carState = CarState.Move;
            Debug.Log("-----------------坐标差值X：" + Mathf.Abs(transform.position.x - driftPos.x));
        }
        if (carState == CarState.DriftRight)
        {
            if (curMoveDir.z < checkAngle)
            {
                return checkAngle - curMoveDir.z < 0.05f;
            }
            carState = CarState.Move;
            Debug.Log("-----------------坐标差值Z：" + Mathf.Abs(transform.position.z - driftPos.z));
        }
        return true;
    }



    /// <summary>
    /// Ignores a repeat of the current state and every request for Finish, which only Finish()
    /// sets. Leaving a drift, including switching from one drift to the other, kills the yaw tween
    /// first; then lastState keeps the old state and ApplyState runs the entry work for the new
    /// one.
    /// </summary>
    void SetState(CarState carstate)
    {
        if (carState == carstate || carstate == CarState.Finish)
        {
            return;
        }

        if (carState == CarState.DriftLeft || carState == CarState.DriftRight)
        {
            StopCarTurn();
        }

        if (carstate == CarState.Move)
        {
            Debug.Log("----------------------------------------");
        }
        lastState = carState;
        carState = carstate;

        ApplyState();
    }

    /// <summary>
    /// Runs the entry work for the new state: a drift starts the yaw tween, Fly sets the
    /// direction's y to zero, Die and Finish stop movement, Invalid sets speed to zero and Move
    /// snaps the yaw.
    /// </summary>
    void ApplyState()
    {
        switch (carState)
        {
            case CarState.Invalid:
                TurnInvalidState();
                break;
            case CarState.Move:
                TurnMoveState();
                break;
            case CarState.DriftLeft:
                TurnDriftLeftState();

                break;
            case CarState.DriftRight:
                TurnDriftRightState();

                break;
            case CarState.Fly:
                TurnFlyState();
                break;
            case CarState.Die:
                TurnDieState();
                break;
            case CarState.Finish:
                TurnFinishState();
                break;
        }
    }

    void TurnMoveState()
    {
        SureRotateY();
    }

    void TurnDriftLeftState()
    {
        StartCarTurn(Vector3.right, Vector3.back);
    }

    void TurnDriftRightState()
    {
        StartCarTurn(Vector3.back, Vector3.right);
    }

    void TurnFlyState()
    {
        curMoveDir.y = 0;
    }

    void TurnDieState()
    {
        isCanMove = false;
    }

    void TurnFinishState()
    {
        isCanMove = false;
    }
    void TurnInvalidState()
    {
        curMoveSpeed = 0;
    }

    /// <summary>
    /// Snaps yaw to 90 when forward's dot product with world +X is smaller than its dot product
    /// with world −Z, and to 180 otherwise; pitch and roll stay as they are.
    /// </summary>
    void SureRotateY()
    {
        Debug.Log("++++");
        float tempfloat1 = Vector3.Dot(transform.forward, Vector3.right);
        float tempfloat2 = Vector3.Dot(transform.forward, Vector3.back);
        Vector3 tempRot = transform.eulerAngles;
        if (tempfloat1 < tempfloat2)
        {
            tempRot.y = 90;
        }
        else
        {
            tempRot.y = 180;
        }
        Debug.Log(tempfloat1 + "-" + tempfloat2);
        transform.eulerAngles = tempRot;
    }

    //更新赛车速度
    void UpdateSpeed()
    {
        // Moves the car by script rather than by physics, except in Fly and Finish. It sets
        // rigidbody velocity to zero on each step, so contacts add no motion of their own. The
        // step is divided by cos(pitch), so it is longer on slopes: pitch 30°, speed 30 and dt
        // 0.02 give 0.6 / 0.866 ≈ 0.69. SureRotation keeps pitch within −85..40, where the cosine
        // stays above 0.08.
        if (isCanMove)
        {
            float deltaTime = curMoveSpeed * Time.deltaTime;
            if (carState != CarState.Fly && carState != CarState.Finish)
            {
                deltaTime /= Mathf.Cos(Mathf.PI * transform.eulerAngles.x / 180f);
                rigid.velocity = Vector3.zero;
                if (!IsOnRoad)
                {
                    curMoveDir.y = -0.2f;
                }
                transform.Translate(curMoveDir * deltaTime, Space.World);
            }
        }
    }

    /// <summary>
    /// Wraps the angle once by 360, shifts anything still above max down by 360, then clamps it.
    /// Example: 350 with limits −40..40 becomes −10; 200 becomes −160 and is clamped to −40.
    /// </summary>
    float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
        {
            angle += 360;
        }
        if (angle > 360)
        {
            angle -= 360;
        }
        if (angle > max)
        {
            angle -= 360;
        }

        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// Works out how far pitch and roll are outside their limits and corrects both with one
    /// local-space Rotate. Example: pitch 50 gives xAddAngle −10, and roll −60 gives zAddAngle +15.
    /// </summary>
    void SureRotation()
    {      
        //转换成-180 ~ 180 方便维度处理
        Vector3 angle = MyExtension.ClampAngle180(transform.eulerAngles);
        float xAddAngle = 0;
        float zAddAngle = 0;
        //X轴最大上坡角度40度，最小下坡85度
        if (angle.x > 40)
        {
            xAddAngle = 40 - angle.x;
        }
        else if (angle.x < -85)
        {
            xAddAngle = -85 - angle.x;
        }

        //Z轴最大下坡角度45度，最大上坡角度45度
        if (angle.z > 45)
        {
            zAddAngle = 45 - angle.z;
        }
        else if (angle.z < -45)
        {
            zAddAngle = -45 - angle.z;
        }

        if (xAddAngle != 0 || zAddAngle != 0)
        {
            transform.Rotate(xAddAngle, 0, zAddAngle);
        }

    }

    void UpdatePosition(float deltaTime)
    {
    }

    /// <summary>
    /// The wheel helpers loop over carWheels, which the ready methods fill.
    /// </summary>
    void StartWheels()
    {
        for (int i = 0; i < carWheels.Length; i++)
        {
            carWheels[i].StartTurn();
        }
    }

    void StopWheels()
    {
        for (int i = 0; i < carWheels.Length; i++)
        {
            carWheels[i].StopTurn();
        }
    }

    void UpdateWheelSpeed(float speed)
    {
        for (int i = 0; i < carWheels.Length; i++)
        {
            carWheels[i].UpdateSpeed(speed);
        }
    }




    /// <summary>
    /// Tweens a local yaw value from the current yaw to the yaw ForwardToAngle gives for targetDir
    /// over turnTime; OutBack easing makes the turn go slightly past the target before it settles.
    /// Each update writes that yaw and a roll of zero to the transform, except after Finish. Any
    /// earlier tween held in turnTweener is killed first, and no tween starts if the car is already
    /// at the target yaw.
    /// </summary>
    void StartCarTurn(Vector3 fromDir, Vector3 targetDir)
    {
        StopCarTurn();

        float fromAngle = transform.eulerAngles.y;
        if (fromAngle == MyExtension.ForwardToAngle(targetDir).y)
        {
            return;
        }

        turnTweener = DOTween.To(() => fromAngle, v => fromAngle = v, MyExtension.ForwardToAngle(targetDir).y, turnTime).SetEase(Ease.OutBack, 1.7f);
        turnTweener.OnUpdate(() =>
        {
            if (carState != CarState.Finish)
            {
                Vector3 angle = transform.eulerAngles;
                angle.y = fromAngle;
                angle.z = 0;
                transform.eulerAngles = angle;
            }
        });
    }

    /// <summary>
    /// Kill stops the tween where it is, and the car keeps the yaw it has reached.
    /// </summary>
    void StopCarTurn()
    {
        if (turnTweener != null)
        {
            turnTweener.Kill();
        }
    }
    //碰撞状态添加
    void OnCollisionExit(Collision collision)
    {
        // roadNum counts current contacts. When the last one ends, the car becomes Fly, its leave
        // point is stored, and the rigidbody takes over with a forward launch at speed + 2.05
        // (speed 30 gives 32.05). The count is held at 0 if exits outnumber enters, and cars that
        // are dead or finished keep their state.
        roadNum--;
        if (roadNum <= 0)
        {
            roadNum = 0;
            StopCarTurn();
            if (carState != CarState.Die && !isFinish)
            {
                SetState(CarState.Fly);
                lastLeavePos = transform.position;
            }
            curMoveDir.y = 0;
            rigid.velocity = transform.forward * (curMoveSpeed + 2.05f);
            StopTrail();
        }
    }

    /// <summary>
    /// The first contact after being in the air, or after a reset, counts as a landing: the car
    /// goes back into the drift that matches the last input (stateTargetAngle 180 means DriftLeft
    /// toward −Z), and the trails resume. Every contact sets rigidbody velocity to zero, turns the
    /// road snap back on, cancels the timer named CheckDie and gives a 2 s fall allowance. Touching
    /// an EndPoint at y ≥ 0 finishes the run.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        TimerManager.Destroy("CheckDie");
        IsOnRoadFly = true;
        if (roadNum <= 0)
        {
            curMoveDir = transform.forward;
            if (stateTargetAngle == 180)
            {
                SetState(CarState.DriftLeft);
            }
            else
            {
                SetState(CarState.DriftRight);
            }
            PlayTrail();
        }
        roadNum++;

        rigid.velocity = Vector3.zero;
        dieWaitTime = 2.0f;

        if (collision.gameObject.GetComponent<EndPoint>() != null && transform.position.y >= 0)
        {
            Finish();
        }
    }
    
    /// <summary>
    /// Pickups count only in endless mode: a coin adds 50 × coinSpeed to the run's coins, and a
    /// diamond adds 1. In that mode the coin update event fires for every trigger, carrying the
    /// stored coin total.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("赛车触发器："+other.gameObject.name);
        if (gameModel == GameModel.Infinite)
        {
            if (other.gameObject.GetComponent<CoinInScene>() != null)
            {
                SoundControl.Instance.PlaySound("CoinGet");
                other.gameObject.GetComponent<CoinInScene>().Eat();
                EndLessMapCreater.Instance.getCoin+= 50 * GameData.Instance.coinSpeed;
            }
            if (other.gameObject.GetComponent<DiamondInScene>() != null)
            {
                SoundControl.Instance.PlaySound("DiamondGet");
                other.gameObject.GetComponent<DiamondInScene>().Eat();
                EndLessMapCreater.Instance.getDiamond++;
            }
            CarGameController.EventDispatcher.DispatchEvent("event_updatecoin", (double)GameData.Instance.coinNum);
        }
     
    }

    /// <summary>
    /// Uses the same 500-unit Road ray as DriftOnRoadFace. A hit resets the allowance to 1.5 s, and
    /// each miss takes off one step, so with 0.02 s steps it reports death after 75 misses in a row
    /// (100 after a collision's 2.0).
    /// </summary>
    public bool JudgeDie()
    {
        bool bDie = false;
        RaycastHit hit;
        Vector3 star = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
        Ray ray = new Ray(star, Vector3.down);
        int layers = LayerMask.GetMask(new string[] { "Road" });
        if (Physics.Raycast(ray, out hit, 500, layers))
        {
            dieWaitTime = 1.5f;
            if (carState == CarState.Move)
            {
                IsOnRoadFly = true;
            }
            bDie = false;
        }
        else
        {
            dieWaitTime -= Time.deltaTime;
            if (dieWaitTime <= 0)
            {
                bDie = true;
            }
        }

        // 失败检测
        return bDie;
    }
    /// <summary>
    /// Runs at most once per life, because isDie blocks repeats. Disabling the object stops Update
    /// and FixedUpdate and calls OnDisable. In normal mode, level 1 shows the guide's failure
    /// screen and the av_1 package ends the game; otherwise a continue panel appears if
    /// continueTimes remains and either ads are open or the channel tag is present, and if not, the
    /// game ends. Endless mode ends the challenge, and any other mode restarts through the map
    /// creator.
    /// </summary>
    public void CheckDie()
    {
        if (!isDie && !isFinish && JudgeDie())
        {
            SetState(CarState.Die);
            isStart = false;
            isDie = true;
            Debug.Log("失败，死亡");
            
            SoundControl.Instance.StopBG();
            //关闭拖尾特效
            for (int i = 0; i < trails.Length; i++)
            {
                trails[i].time = 0;
                trails[i].enabled = false;
            }
            gameObject.SetActive(false);
            if (gameModel == GameModel.normal)
            {
                if (GameData.Instance.currentLevelID == 1)
                {
                    Debug.Log("新手引导");
                    CarGameController.Instance.guidePanel.GameFail();
                }
                else if (CarGameController.Instance.packageType == CarGameController.CheckADPackageType.av_1)
                {
                     CarGameController.Instance.GameOver();

                }
                else
                {
                    if (TJCfg.adOpen)
                    {
                        if (continueTimes > 0)
                        {
                            --continueTimes;
                            CarGameController.Instance.DiaplayContinuePanel();

                        }
                        else
                        {
                            CarGameController.Instance.GameOver();
                        }
                    }
                    else
                    {
                        if (TJAds.tags.Contains(TJAds.Tag.channel))
                        {
                            if (continueTimes > 0)
                            {
                                --continueTimes;
                                CarGameController.Instance.DiaplayContinuePanel();

                            }
                            else
                            {
                                CarGameController.Instance.GameOver();
                            }
                        }
                        else
                        {
                            CarGameController.Instance.GameOver();
                        }
                       
                    }
                }
            }
            else if (gameModel == GameModel.Infinite)
            {
                CarGameController.Instance.ChallengeGameOver();
            }
            else
            {
                MultiContinueGame();
            }
        }
    }

    //多人对战继续
    void MultiContinueGame()
    {
        mapCreater.MultiContinueGame();
    }

    /// <summary>
    /// Sets the contact count to zero, so the first collision after the car is enabled again counts
    /// as a landing.
    /// </summary>
    void OnDisable()
    {
        roadNum = 0;
    }

    #region 终点相关
    //终点

    public void Finish()
    {
        // Sets Finish directly, because SetState refuses it; the isFinish check means further
        // EndPoint contacts do nothing. Clearing isStart stops input and the FixedUpdate chain, so
        // only the tweens in FinishAnim move the car.
        if (!isFinish)
        {
            isStart = false;
          
            isFinish = true;
            isCanMove = false;
            carState = CarState.Finish;
            CarGameController.Instance.guidePanel.GameSuccess();
            FinishAnim();
        }

    }



    //终点动画
    void FinishAnim()
    {
       
        // Slides the car 7 units along world −Z when finishAngle is 180, and along +X otherwise,
        // over 1 s. At the same time it turns the yaw to finishAngle + 180 in 0.5 s and sends the
        // camera to the same end point. When the move completes, it stops rigidbody motion, the
        // wheels and the music and sets the trail time to zero.
        Vector3 pos=new Vector3();
        if (finishAngle == 180)
        {
            pos = Vector3.back * 7;
        }
        else
        {
            pos = Vector3.right * 7;
        }
        Debug.Log("车角度：" + transform.eulerAngles.y + "终点角度：" + finishAngle);
        transform.DORotate(new Vector3(transform.eulerAngles.x, finishAngle + 180, transform.eulerAngles.z), 0.5f).SetEase(Ease.OutBack);
        CarGameController.Instance.FinishCamAnim(transform.position + pos);
        transform.DOMove(transform.position + pos, 1).OnComplete(() =>
        {
            rigid.velocity = Vector3.zero;
            StopWheels();
            SoundControl.Instance.StopBG();
            //关闭拖尾特效
            for (int i = 0; i < trails.Length; i++)
            {
                trails[i].time = 0;
            }
        }); 
            
    }
    #endregion
}
