/*
 * Stores the per-obstacle setup that LevelGenerator applies right after instantiation: color,
 * scale, rotation, displacement and motion values. When the boomerang value exceeds 1, it also
 * drives an oscillating path each frame through the Rigidbody. The setters only fill fields or
 * change the transform; Start then records the resting world position and the time origin of the
 * swing, so the displacement and delay setters must run before Start.
 */
using UnityEngine;

namespace BumpBall
{
    public class Obstacle : MonoBehaviour
    {
        /// <summary>
        /// Grid column and row this obstacle came from, set by LevelGenerator.
        /// </summary>
        public int i, j;
        public Rigidbody rigid;
        private Vector3 rot;
        public bool isMovingObject;
        private Vector3 spdVec;
        /// <summary>
        /// Path shape for the swing: 1 and 2 add symmetricVec terms, and any other value moves in a
        /// straight line.
        /// </summary>
        private int pattern;
        private Vector3 symmetricVec;
        private float delay;
        private float bmrg;//boomerang
        /// <summary>
        /// World position recorded in Start; each frame's target is this point plus an offset.
        /// </summary>
        private Vector3 startPos;
        private bool hasContinuousMotion;
        private float startingTime;
        /// <summary>
        /// Caches the Rigidbody on this object, which is null when there is none (setScale reports
        /// that case), and adds an LODGroup if missing.
        /// </summary>
        private void Awake()
        {
            rigid = transform.GetComponent<Rigidbody>();
            if (transform.GetComponent<LODGroup>() == null)
            {
                transform.gameObject.AddComponent<LODGroup>();
            }
        }
        void Start()
        {
            // The level is tilted into place by now, so the swing runs around the world position.
            startPos = transform.position;
            // delay only shifts the time origin. Update runs from the first frame, so a swinging
            // obstacle already moves before that time, with a negative phase.
            startingTime = Time.time + delay;
        }
        void Update()
        {
            if (hasContinuousMotion)
            {//摆动动态障碍
                // At t = 0 every pattern evaluates to startPos, because the sine terms vanish and
                // pattern 1's cosine term cancels its + symmetricVec.
                switch (pattern)
                {
                    case 1:
                        //矩形轨迹位移
                        rigid.MovePosition(startPos + (spdVec * Mathf.Sin((Time.time - startingTime) * 0.5f * bmrg))
                            - (symmetricVec * Mathf.Cos((Time.time - startingTime) * 0.5f * bmrg))
                            + symmetricVec);
                        break;
                    case 2:
                        //就是椭圆轨迹位移
                        rigid.MovePosition(startPos + (spdVec * Mathf.Sin((Time.time - startingTime) * 0.5f * bmrg))
                            + (symmetricVec * bmrg * 0.2f * Mathf.Sin((Time.time - startingTime) * bmrg)));
                        break;
                    // Straight swing: the offset is spdVec · sin(0.5 · bmrg · t), with a period of
                    // 4π / bmrg seconds, e.g. about 6.3 s for a boomerang of 2. spdVec has length
                    // speed × 0.083, so speed 12 swings about 1 unit each way.
                    default:
                        //一字形轨迹位移
                        rigid.MovePosition(startPos + (spdVec * Mathf.Sin((Time.time - startingTime) * 0.5f * bmrg)));
                        break;
                }
            }
        }
        /// <summary>
        /// 描述障碍物，是索敌色还是友色
        /// </summary>
        /// <param name="isFriend"></param>
        /// <param name="mater"></param>
        public void setColor(bool isFriend, Material mater)
        {
            if (isFriend == false)
            {
                gameObject.tag = "Enemy";
                // Enemies are tagged and take the material at the current color index from
                // LevelGenerator's table.
                GetComponent<MeshRenderer>().material = MonoSingleMode<LevelGenerator>.mInstance.materials[LevelGenerator.ColorCombIndex];
            }
            else
            {
          
                GetComponent<MeshRenderer>().material = MonoSingleMode<LevelGenerator>.mInstance.materials[10];//板块yellow赋给障碍物，防止透视不同导致底色看起来不一样
            }
        }
        /// <summary>
        /// 缩放障碍物
        /// </summary>
        /// <param name="size"></param>
        public void setScale(Vector3 size)
        {
            var localScale = transform.localScale;//障碍物的缩放值

            // Multiplies the prefab's own scale, so repeated calls compound.
            transform.localScale = new Vector3(size.x * localScale.x, size.y * localScale.y, size.z * localScale.z);
            if (rigid != null)
            {
                rigid.mass *= Mathf.Sqrt(size.x * size.y * size.z);//原质量乘以平均缩放倍数开根
            }
            else
            {
                Debug.LogError("rigid 为空");
            }
        }
        /// <summary>
        /// 设置需要动态的障碍物（）
        /// </summary>
        /// <param name="offset"></param>
        public void setAsMovingObject(int offset)
        {
            isMovingObject = true;
        }
        /// <summary>
        /// 设置运动参数
        /// </summary>
        public void SetMotionElements(int entryTime, int direction, int speed, int frictionOrPattern, int boomerang, int rotation)
        {
            Debug.Log("-----------SetMotionElements--------------------");
            // Maps the older format's six values: direction becomes the xy angle with no z tilt,
            // rotation becomes angular velocity about z, and frictionOrPattern picks the path
            // pattern.
            setDelay(entryTime);
            setSpeedVector(speed, direction, 0);
            setAngularVelocity(new Vector3(0, 0, rotation));
            setBoomerangOrFriction(boomerang, frictionOrPattern);
        }

        /// <summary>
        /// 设置偏移
        /// </summary>
        /// <param name="displacement"></param>
        public void setDisplacement(Vector3 displacement)
        {
            Vector3 pos = transform.position;
            pos.x += displacement.x;
            pos.y += displacement.y;
            // Works on the world position; z is negated, so a positive value moves toward negative
            // world z.
            pos.z += -1 * displacement.z;
            transform.position = pos;
        }
        //设置障碍颜色
        public void setType(Vector3 scale, bool isFriend, Material mat)
        {
            GetComponent<MeshRenderer>().material = mat;

            Vector3 localScale = GetComponent<Transform>().localScale;

            transform.localScale = new Vector3(localScale.x * scale.x, localScale.y * scale.y, localScale.z * scale.z);
            // Mass grows by the square root of the volume factor, e.g. (2, 2, 2) gives √8 ≈ 2.83
            // times.
            rigid.mass *= Mathf.Sqrt(scale.x * scale.y * scale.z);
            if (isFriend == false)
            {
                gameObject.tag = "Enemy";
            }
        }
        /// <summary>
        /// 设置初始速度
        /// </summary>
        public void setSpeedVector(int speed, int directionXY, int directionZ)
        {
            //水平面xoy内和竖直方向的矢量(由正z指向背z)叠加，则为了计算，负乘
           spdVec = speed * Mathf.Cos(Mathf.PI * directionXY / 180) * Vector3.right * 0.083f * Mathf.Cos(Mathf.PI * (directionZ) / 180) + speed * Mathf.Sin(Mathf.PI *  directionXY / 180) * Vector3.up * 0.083f * Mathf.Cos(Mathf.PI * (directionZ) / 180) + speed * Mathf.Sin(Mathf.PI * (directionZ) / 180) * Vector3.back * 0.083f;

        }
        /// <summary>
        /// 设置障碍物的delay
        /// </summary>
        /// <param name="entryTime"></param>
        public void setDelay(float entryTime)
        {
            Debug.Log("------setDelay---------" + entryTime);
            // Must be set before Start, which adds it to the current time to form startingTime.
            delay = entryTime;
        }
        public void setRotation(float rotation)
        {
            // Degrees about the local z axis, added to the current rotation.
            transform.Rotate(0, 0, rotation);
        }
        public void setAngularVelocity(Vector3 angularVelocity)
        {
            // Stores a sixth of the given values.
            rot = angularVelocity / 6;
        }
        public void setBoomerangOrFriction(int boomerang, int frictionOrPattern)
        {
            // A boomerang above 1 swings the obstacle back and forth at that rate.
            bmrg = boomerang;
            // The second argument also serves as the path pattern that Update switches on.
            pattern = frictionOrPattern;
            hasContinuousMotion = boomerang > 1;
        }
    }
}
