/*
 * Drives the ball along a spline. FixedUpdate advances moveFloat by speed and places the ball at
 * that fraction of curvySpline, while Update turns horizontal mouse drags into a clamped sideways
 * offset applied through offsetXTran. MapStart resets a round, StartBall arms it, and the next
 * press calls Create, which computes maxJumpCount and spawns rings at random slots. Trigger
 * contacts add combo score, reset the combo or score the end target. Ring collisions pause once
 * for a revive and end the game after that. AddCount tracks progress, and at maxJumpCount EndMove
 * flies the ball along endCurvySpline before Gameover reports to JZGameCtrl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace lanrorel
{
    public class BallMove : MonoBehaviour
    {
        public int Score = 0;
        public int level;
        public GameObject EndEff;
        public Text scoreText;
        public MainUI mainUI;
        /// <summary>
        /// Pattern rows for Create: entries are joined at random, and each character other than '0'
        /// at a slot index spawns a ring in that slot.
        /// </summary>
        public string[] s = new string[]
        {
            "010100110100","010101001010","010010010010","010001101010", "010011100110","001001010010","001010001010", "001001101010","001110100110","000101000100", "000110110010","000111001110"
        };

        public GameObject endFly;
        /// <summary>
        /// Allows one pause-and-revive per round; MapStart sets it and the first ring collision
        /// clears it.
        /// </summary>
        public bool CanRevive = false;

        public MeshRenderer[] meshRenderers;
        public SpriteRenderer endSprite;
        public ParticleSystem[] needSyncParticles;
        
        public bool needCamMove;
        public CamMove camMove;
        public CurvySpline curvySpline;
        public CurvySpline endCurvySpline;
        public CurvySpline tuoweiCurvySpline;
        public CurvySplineSegment curvySplineSegmentPrefab;
        public GameObject _Object;
        public Transform endHelpPoint;

        public void SetSameMat()
        {
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                // Every listed renderer is given the material read from _Object's child renderer,
                // so they all match the ball body.
                meshRenderers[i].material = _Object.GetComponentInChildren<MeshRenderer>().material;
            }

            endSprite.color = ColorManager.ins.ballColor;
        }
        
        public void SyncParticleColor()
        {
            for (int i = 0; i < needSyncParticles.Length; i++)
            {
                needSyncParticles[i].startColor = ColorManager.ins.ballColor;
            }
        }

        public void MapStart(int mapLevel)
        {
            StartCoroutine(_MapStart(mapLevel));
        }

        /// <summary>
        /// Resets the per-round flags and counters, then waits one frame before placing the ball at
        /// startFloat along curvySpline and clearing the drag state. Score is only shown here, not
        /// reset; Gameover zeroes it after a loss.
        /// </summary>
        private IEnumerator _MapStart(int mapLevel)
        {
            CanRevive = true;
            _Object.gameObject.SetActive(true);
            EndEff.SetActive(false);
            endFly.SetActive(false);
            compo = 0;
            mainUI.ShowScore(0, Score,0);
            level = mapLevel;
            startMove = false;
            speed = 0.37f;
            yield return 1;
            moveFloat = startFloat;
            ballAni.enabled = true;
            ballAni.Play("BallIdle");
            transform.position = curvySpline.GetExtrusionPoint((startFloat) / curvySpline.Length, 0, 0) + ballOffset;
            offsetX = 0;
            lastoffset = 0;
            offsetXTran.transform.localPosition = Vector3.right * offsetX;
            isEnd = false;
            needCamMove = true;
        }
        private Vector3 vector3;
        public bool startMove;
        public bool isEnd = false;

        private float moveFloat = 0;
        public float speed;
        public Vector3 ballOffset;
        public float startFloat;
        

        public float offsetX;
        public float maxoffset;

        public Transform offsetXTran;

        public Animator ballAni;

        public GameObject ringPrefab;
        public Transform tingRoot;
        List<GameObject> rings = new List<GameObject>();
        List<CurvySplineSegment> csslist = new List<CurvySplineSegment>();
        private void FixedUpdate()
        {
            if (startMove)
            {
                moveFloat += speed;
                // Clamped so the fraction passed below never exceeds 1; the ball then stays at the
                // spline end.
                if (moveFloat >= curvySpline.Length)
                {
                    moveFloat = curvySpline.Length;
                }

                transform.position = curvySpline.GetExtrusionPoint((moveFloat) / curvySpline.Length, 0, 0) + ballOffset;
                offsetXTran.transform.localPosition = Vector3.right * offsetX;
            }
        }

        private Vector3 downVector3;
        /// <summary>
        /// Sentinel meaning no drag is active; Update skips the drag branch while downVector3
        /// equals it.
        /// </summary>
        private Vector3 downVector3Default = new Vector3(999, 999, 999);
        public float lastoffset = 0;

        bool canStartBall = false;
        private void Update()
        {
            if (isEnd)
            {
                return;
            }
            
            // Each press also tries to start the run, but _StartBall only acts after StartBall has
            // armed it.
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                _StartBall();
                downVector3 = Input.mousePosition;
            }

            if (Input.GetKeyUp(KeyCode.Mouse0))
            {
                // Releasing ends the drag and keeps the current offset as the base for the next
                // drag.
                downVector3 = downVector3Default;
                lastoffset = offsetX;
            }

            if (Input.GetKey(KeyCode.Mouse0) && !downVector3.Equals(downVector3Default) && !needRevive)
            {
                // The offset is the base offset plus the drag distance in pixels divided by 80.
                // Example: base 0 and a 120 pixel drag to the right gives 1.5.
                offsetX = lastoffset + (Input.mousePosition.x - downVector3.x) / 80;
                
                if (offsetX >= maxoffset)
                {
                    // At the edge the drag anchor moves to the cursor, so dragging back moves the
                    // ball off the edge at once instead of first undoing the overshoot. Example:
                    // maxoffset 2, base 0 and 240 pixels to the right gives 3, which is clamped to
                    // 2 and the anchor is reset.
                    offsetX = maxoffset;
                    downVector3 = Input.mousePosition;
                    lastoffset = offsetX;
                }
                
                if (offsetX <= -maxoffset)
                {
                    offsetX = -maxoffset;
                    downVector3 = Input.mousePosition;
                    lastoffset = offsetX;
                }
            }
            
        }
        
        public void _StartBall()
        {
            // One arming allows one start; the flag is cleared even when the run is already
            // moving.
            if(canStartBall)
            {
                canStartBall = false;
                if (!startMove)
                {
                    mainUI.CloseGameGuide();
                    startMove = true;
                    ballAni.Play("BallRun");
                    // Create reads speed to size the run, so the speed in place at this point
                    // decides maxJumpCount.
                    Create();
                    speed = 0.37f;
                }
            }
            
        }

        public void StartBall()
        {
            if(!startMove)
                canStartBall = true;
        }

        private void SyncPos()
        {
        }

        private int hitLevel = 0;
        public int maxCount = 0;
        /// <summary>
        /// Sizes the run and schedules rings. maxJumpCount is (length/speed*0.02 - 0.25)/0.5,
        /// truncated. Example: length 100 and speed 0.37 give (5.405 - 0.25)/0.5 = 10.31, so 10.
        /// Then rad = 10/12 = 0, so 2 patterns (24 characters) are joined, which is enough to reach
        /// the highest slot index maxJumpCount-2.
        /// </summary>
        public void Create()
        {
            SetSameMat();
            jumpCount = 0;
            maxJumpCount = (int)((curvySpline.Length/speed * 0.02f - 0.25f) / 0.5f);
            int rad = maxJumpCount / 12;
            string rand = "";
            for (int i = 0; i <= rad + 1; i++)
            {
                rand += s[UnityEngine.Random.Range(0, s.Length)];
            }
            
            // Slots 0, 1 and the last slot never get a ring.
            for (int i = 2; i < maxJumpCount-1; i++)
            {
                if (!rand[i].Equals('0'))
                {
                    // The loop variable is copied so each timer closure keeps its own slot index.
                    var i1 = i;
                    var ting = Instantiate(ringPrefab, tingRoot);
                    rings.Add(ting);
                    // The delay grows by 0.4 per slot, so slot 10 waits 2.4. The target distance
                    // (0.25+0.5*i)/0.02*0.37 + startFloat inverts the maxJumpCount formula at
                    // speed 0.37, which puts slot i's ring 3 units above that spline point. The
                    // null check covers rings that Gameover destroyed before the timer fired.
                    TimerManager.AddDelayTimer("WaitRing"+(i1), ((0.15f+0.3f*i1))/0.75f-1.8f, (object[] args) =>
                    {
                        if (ting != null)
                        {
                            ting.GetComponent<RingMove>().SetTargetPos(
                                curvySpline.GetExtrusionPoint(((0.25f + 0.5f * i1) / 0.02f * 0.37f + startFloat) / curvySpline.Length, 0,
                                    0) + ballOffset + 3 * Vector3.up,
                                _Object.GetComponentInChildren<MeshRenderer>().material);
                        }
                        
                    });
                }
            }
        }

        /// <summary>
        /// The first ring hit while CanRevive holds pauses the ball, opens the revive UI, keeps the
        /// ring for Continue and drops the active drag. Later hits end the game unless the revive
        /// UI is still showing.
        /// </summary>
        private void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.GetComponent<RingMove>())
            {
                collision.gameObject.GetComponent<RingMove>().OnBreak();
                if (CanRevive)
                {
                    CanRevive = false;
                    speed = 0;
                    JZGameCtrl.ins.OpenRevive();
                    ballAni.enabled = false;
                    lastRingPrefab = collision.gameObject;
                    needRevive = true;
                    downVector3 = downVector3Default;
                    lastoffset = offsetX;
                }
                else
                {
                    if (!JZGameCtrl.ins.reviveUI.gameObject.activeInHierarchy)
                    {
                        GameOver();
                    }
                }
            }
        }

        public GameObject lastRingPrefab;
        public bool needRevive = false;

        /// <summary>
        /// Resumes after a revive: removes the ring that caused the pause and restores the run
        /// speed.
        /// </summary>
        public void Continue()
        {
            Destroy(lastRingPrefab);
            speed = 0.37f;
            ballAni.enabled = true;
        }

        int maxJumpCount;

        private int compo =0;

        /// <summary>
        /// BallPoint contacts raise the combo before scoring, so the first pickup scores at combo
        /// 1. Side contacts reset the combo and break their ring through OnBreak(false).
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            if(other.gameObject.GetComponent<BallPoint>())
            {
                AddCompo();
                AddScore();
                other.gameObject.GetComponent<BallPoint>().GetBall(_Object.GetComponentInChildren<MeshRenderer>().material);
            }

            if (other.gameObject.GetComponent<Side>())
            {
                ClearCompo();
                other.gameObject.GetComponent<Side>().ringMove.OnBreak(false);
            }

            if (other.gameObject.GetComponent<EndPoint>())
            {
            }

            if (other.gameObject.GetComponent<BaZi>())
            {
                // Stored for Gameover through DelayGameover; the target has already added its own
                // points to Score.
                hitLevel = other.gameObject.GetComponent<BaZi>().OnHit(endHelpPoint.transform.position, level, this);
                
            }
        }

        /// <summary>
        /// Final jump, started by AddCount. It freezes the run and the camera, then shifts
        /// endCurvySpline's approximation points so the first one sits at endHelpPoint. The ball is
        /// tweened along those points for 1.5 s while the body squashes, restores and shrinks.
        /// </summary>
        private void EndMove()
        {
            SoundControl.Instance.PlaySound("LongJump",1);
            startMove = false;
            isEnd = true;
            needCamMove = false;
            ballAni.enabled = false;
            Vector3[] points = endCurvySpline.GetApproximation();
            Vector3 distanceVector3 = points[0] - endHelpPoint.transform.position;
            // Zeroing x keeps the path's own sideways positions, so only height and depth are
            // aligned.
            distanceVector3.x = 0;
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = points[i] - distanceVector3;
            }

            var updateCount = 0;
            endHelpPoint.transform.localPosition = ballAni.transform.localPosition;
            endFly.SetActive(true);
            
            _Object.transform.DOScale(new Vector3(2,0.1f,2),0.1f).OnComplete(() =>
            {
                _Object.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.InQuad).OnComplete(() =>
                {
                    _Object.transform.DOScale(Vector3.zero,0.2f);
                    endHelpPoint.DOScale(1.7f,0.15f);
                });
            });
            transform.DOPath(points, 1.5f, PathType.Linear, PathMode.Full3D, 10).OnStart(() =>
            {
                
            }).SetEase(Ease.InQuad).OnComplete(() =>
            {
                // When the flight ends, the trail segments are removed and the win is reported
                // half a second later.
                foreach (var curvySplineSegment in csslist)
                {
                    tuoweiCurvySpline.Delete(curvySplineSegment);
                }
                csslist.Clear();
                StartCoroutine(DelayGameover());
            }).OnUpdate(() =>
            {
                updateCount++;
                // The first six tween updates add no trail point. After that, each update appends
                // one point at endHelpPoint and, once past maxCount, deletes the oldest, so the
                // trail holds at most maxCount points.
                if (updateCount > 6)
                {
                    var cs = tuoweiCurvySpline.Add(null);
                    cs.Position = endHelpPoint.transform.position;
                    csslist.Add(cs);
                    if (csslist.Count > maxCount)
                    {
                        tuoweiCurvySpline.Delete(csslist[0],true);
                        Destroy(csslist[0].gameObject);
                        csslist.Remove(csslist[0]);
                    }
                }
            });
        }

        public IEnumerator DelayGameover()
        {   
            yield return new WaitForSeconds(0.5f);
            Gameover(true,hitLevel);
        }
        /// <summary>
        /// Counts completed jumps for the progress bar and is ignored once the run has ended. The
        /// exact match with maxJumpCount triggers EndMove only once.
        /// </summary>
        public void AddCount()
        {
            if (isEnd)
            {
                return;
            }
            jumpCount++;
            mainUI.UpdateProgress((float) jumpCount/(float)maxJumpCount);
            if (jumpCount == maxJumpCount)
            {
                EndMove();    
            }
        }

        public void GameOver()
        {
            Debug.Log("GameOver");
            isEnd = true;
            EndEff.SetActive(true);
            SoundControl.Instance.PlaySound("TargetSplat",1);
            _Object.gameObject.SetActive(false);
            ballAni.enabled = false;
            // Slows the ball to a stop over 0.3 s before reporting a loss.
            DOTween.To(()=> speed,
                    x => speed = x, 
                    0,
                    0.3f)
                .SetEase(Ease.OutCubic)
                .OnUpdate(() =>   // 设置进度更新的回调
                {
                    
                })
                .OnComplete(() => {
                    Gameover(false);
                });
        }
        
        private int jumpCount = 0;

        public void Gameover(bool win = true, int hitLevel = 0)
        {
            startMove = false;
            // Score is reported before a loss zeroes it, so the controller receives the round's
            // score. Progress is completed jumps divided by maxJumpCount.
            JZGameCtrl.ins.GameOver(Score, win, (float)jumpCount / (float)maxJumpCount, hitLevel);
            if (!win)
            {
                Score = 0;
            }
            if (rings.Count != 0)
            {
                foreach (GameObject ring in rings)
                {
                    Destroy(ring);
                }
                rings.Clear();   
            }
            tuoweiCurvySpline.Refresh();

            // Undoes EndMove's scaling of the body and the helper point.
            _Object.transform.localScale = Vector3.one;
            endHelpPoint.localScale = Vector3.zero;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        

        public void AddCompo()
        {
            compo++;
        }

        public void ClearCompo()
        {
            compo = 0;
        }
        
        public void AddScore()
        {
            var currentS = GetCurrentScore();
            Score += currentS;
            TaskPanel.AddTaskCount(TaskPanel.Task.TaskType.Get700ScoreInNormalMode, currentS);
            mainUI.ShowScore(currentS,Score, compo);
        }

        /// <summary>
        /// Points per pickup depend on the combo: below 3 gives level, 3 to 7 gives
        /// level*(compo-2), and above 7 is capped at 5*level. Example: level 2 and combo 5 give
        /// 2+2*2 = 6.
        /// </summary>
        public int GetCurrentScore()
        {
            int score = 0;
            if (compo < 3)
            {
                score = level;
            }else if (compo >= 3 && compo<= 7)
            {
                score = level + level *(compo - 3);
            }
            else
            {
                score = level + level*4;
            }
            return score;
        }
    }
}
