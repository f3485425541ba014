/*
 * Builds a level from a text resource of ';'-separated fields. CreateLevel picks a random color
 * combination, destroys the previous obstacles and calls the reset methods of Movement,
 * CameraMovement and GameManager. It then loads the text through GetLevelFromResources and
 * getTextData into a string table. createObstacles2 derives the grid geometry from that table,
 * places the finish line and calls one row builder per data row, chosen by the format tag in row
 * 1, column 0. Each builder parses a cell into shape, color, scale, rotation, displacement and
 * optional motion values, then configures an Obstacle on each instantiated prefab. Obstacles are
 * placed while the generator sits untilted at the origin, and the whole group is tilted and moved
 * afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using static UnityEngine.Random;

namespace BumpBall
{
    public class LevelGenerator : MonoSingleMode<LevelGenerator>
    {
        /// <summary>
        /// Level table, one row per text line and one column per ';' field. Row 0 is a header whose
        /// first cell carries the friendly color code as its second character. Row 1, column 0
        /// holds the format tag. The row builders never read column 0; each later cell describes
        /// one obstacle slot.
        /// </summary>
        public string[,] data;
        /// <summary>
        /// createObstacles2 first sets this to the table width minus one for the centering math,
        /// then raises it back to the full width, so the row loops visit columns 1 to width - 1.
        /// </summary>
        int data_line_length;
        /// <summary>
        /// Number of table rows, header included; also copied into gameOverLine.
        /// </summary>
        public int data_column_length;
        float total_width;
        float screen_width;
        float obs_width;

        /// <summary>
        /// Blank space between neighboring grid cells: the screen width left after the obstacle
        /// area, split into regularCount parts.
        /// </summary>
        public float gap_width;
        /// <summary>
        /// Columns by which the data grid is wider than regularCount on each side, found by integer
        /// division; it shifts column indices so that cell positions center around x = 0.
        /// </summary>
        int offset;
        /// <summary>
        /// Distance between the centers of neighboring grid cells: obs_width plus gap_width.
        /// </summary>
        float step;

        /// <summary>
        /// Starting x for the column formula; for regularCount 7 it is step / 2 - 3 · step = -2.5 ·
        /// step.
        /// </summary>
        float startPos_x;
        /// <summary>
        /// Height of row 1; each later row sits one step lower.
        /// </summary>
        float startPos_y;
        float halfCamHeight;

        int regularCount=7;//每行要放置障碍物常规数（7个）

        /// <summary>
        /// Static copy of the table's row count; the row loop in createObstacles2 stops just before
        /// it.
        /// </summary>
        public static int gameOverLine;
        /// <summary>
        /// Root objects of every instantiated obstacle, kept so the next CreateLevel can destroy
        /// them before building again.
        /// </summary>
        List<GameObject> allObstacles;
        /// <summary>
        /// Prefabs indexed by the shape index; index 13 is used instead of shape 0 when its three
        /// sizes differ. When a prefab has no Obstacle, its child at index 0 receives one, and that
        /// object also needs a MeshRenderer and a Rigidbody.
        /// </summary>
        public GameObject[] obstacles;
        /// <summary>
        /// Read with index type (0 or 1) in the older format, with ColorCombIndex for enemies and
        /// with 10 for friends in Obstacle.setColor, so it needs at least 11 entries.
        /// </summary>
        public Material[] materials;
        /// <summary>
        /// Drawn at random in CreateLevel and read by Obstacle.setColor, so it must be set before
        /// any obstacle is created.
        /// </summary>
        public static int ColorCombIndex;
        public string[] levelOrder;
        public string levelNumber;

        // Use this for initialization
        void Start()
        {
            // CreateLevel iterates this list, so it can only run after Start has created it.
            allObstacles = new List<GameObject>();
            allObstacles.Clear();
            screen_width = Camera.main.orthographicSize * 2 * Camera.main.aspect;
            screen_width = 10;
            Debug.Log("screen_width:" + screen_width);

            // The resource number is GetCurLevel() + 1, e.g. 0 loads Levels/_001.
            CreateLevel(GameManager.GetCurLevel() + 1);
        }

        // Update is called once per frame
        void Update()
        {

        }
        Dictionary<string, int> SharpMap;
        /// <summary>
        /// Maps a shape letter in either case to a prefab index from 0 to 13; any other string
        /// gives 0.
        /// </summary>
        int getShapeIndex(string s)
        {
            switch (s)
            {
                case "K":
                case "k":
                    return 0;
                case "C":
                case "c":
                    return 1;
                case "D":
                case "d":
                    return 2;
                case "U":
                case "u":
                    return 3;
                case "S":
                case "s":
                    return 4;
                case "H":
                case "h":
                    return 5;
                case "X":
                case "x":
                    return 6;
                case "A":
                case "a":
                    return 7;
                case "W":
                case "w":
                    return 8;
                case "Z":
                case "z":
                    return 9;
                case "Q":
                case "q":
                    return 10;
                case "G":
                case "g":
                    return 11;
                case "P":
                case "p":
                    return 12;
                case "B":
                case "b":
                    return 13;
            }
            return 0;

        }
        int value;
        /// <summary>
        /// Character form used by the older format. It only knows letters up to Q (0 to 10), so G,
        /// P, B and any other character give 0.
        /// </summary>
        int getShapeIndex(char s)
        {
            switch (s)
            {
                case 'K':
                case 'k':
                    return 0;
                case 'C':
                case 'c':
                    return 1;
                case 'D':
                case 'd':
                    return 2;
                case 'U':
                case 'u':
                    return 3;
                case 'S':
                case 's':
                    return 4;
                case 'H':
                case 'h':
                    return 5;
                case 'X':
                case 'x':
                    return 6;
                case 'A':
                case 'a':
                    return 7;
                case 'W':
                case 'w':
                    return 8;
                case 'Z':
                case 'z':
                    return 9;
                case 'Q':
                case 'q':
                    return 10;
            }
            return 0;

        }
        void OnDisable()
        {

        }
        void OnDestroy()
        {

        }
        ///随机变换的时候需要修改(背景颜色，新改得平台颜色)
        void MainCameraBackGroundColorChange(int index)
        {
            // Cases 0 to 5 cover every value ColorCombIndex can take; any other index gives white.
            switch (index)
            {
                case 0: Camera.main.backgroundColor = new Color(85f / 255f, 41f / 255f, 137f / 255f); break;
                case 1: Camera.main.backgroundColor = new Color(27f / 255f, 47f / 255f, 138f / 255f); break;
                case 2: Camera.main.backgroundColor = new Color(0 / 255f, 0 / 255f, 0 / 255f); break;
                case 3: Camera.main.backgroundColor = new Color(140f / 255f, 14f / 255f, 67f / 255f); break;
                case 4: Camera.main.backgroundColor = new Color(0 / 255f, 0 / 255f, 0 / 255f); break;
                case 5: Camera.main.backgroundColor = new Color(0 / 255f, 0 / 255f, 0 / 255f); break;
                default: Camera.main.backgroundColor = new Color(1, 1, 1, 1); break;

            }
        }
        /// <summary>
        /// Rebuilds the whole level for the one-based resource number index. Colors come first
        /// because Obstacle.setColor reads ColorCombIndex. Old obstacles are then destroyed and the
        /// generator is returned to the origin with no rotation, so the world positions passed to
        /// Instantiate equal local positions. After the build the generator is tilted and moved,
        /// carrying every obstacle with it.
        /// </summary>
        public void CreateLevel(int index = 1)
        {
            Debug.Log("CreateLevel:" + index);

            // Random.Range with ints excludes the upper bound, so the index is 0 to 5.
            ColorCombIndex = Random.Range(0, 6);
            PlatfromColorManage.mInstance.ChangePlatfromColorMaterial(ColorCombIndex);
            MainCameraBackGroundColorChange(ColorCombIndex);//变换背景色
            foreach (var item in allObstacles)
            {
                // An entry may already have been destroyed elsewhere; Unity's overloaded null
                // check is true for those, so they are skipped.
                if (item != null && item.gameObject != null)
                {
                    Destroy(item.gameObject);
                }
            }
            allObstacles.Clear();
            transform.position = new Vector3(0, 0, 0);
            transform.eulerAngles = new Vector3(0, 0, 0);
            Movement.mInstance.ResetPlayer();
            CameraMovement.mInstance.ResetCamera();
            GameManager.gm.RestGame();
            // Three-digit zero padding: 7 becomes "007" and 120 stays "120"; numbers above 999
            // keep all their digits.
            string levelNo = index.ToString("000");
            Debug.Log("temp:" + levelNo);

            // Throws FileNotFoundException when no resource exists for that number; the color
            // changes, destruction and resets above have already happened by then.
            data = getTextData(levelNo);//生成障碍物信息


            Debug.Log("date:" + data.Length);

            createObstacles2(data, () => { });
            GameManager.gm.RefreshLevelSumLength();

            // The tilt comes only after every obstacle is parented, so the layout computed in the
            // flat frame turns with the generator.
            transform.eulerAngles = new Vector3(90, 0, 0);
            transform.position = new Vector3(0, 3f, -12.5f);
        }

        /// <summary>
        /// Builds row j in the older format. A cell splits at '@' into a base part and motion
        /// values. The base part splits at '|' into a two-character code (shape letter, color
        /// letter), a scale written AxBxC and a rotation in degrees. Empty cells are skipped.
        /// </summary>
        public void CreateObstaclesOnALine2(int j)
        {
            for (int i = 1; i < data_line_length; i++)
            {

                if (!string.IsNullOrEmpty(data[j, i].Trim()))
                {
                    string[] parts = data[j, i].TrimSplit('@');
                    string[] args = parts[0].TrimSplit('|');
                    for (int k = 0; k < parts.Length; k++)
                    {
                        Debug.Log(j + "----参数---" + parts[k]);
                    }


                    // The code must have at least two characters; the second decides friend or
                    // enemy.
                    char shapeCode = args[0][0];
                    char colorCode = args[0][1];

                    int shape = getShapeIndex(shapeCode);
                    // type 0 marks a friend (same letter as data[0, 0][1]) and also selects
                    // materials[0]; anything else is 1.
                    int type = (colorCode == data[0, 0][1]) ? 0 : 1;
                    Vector3 scale = Vector3.one;
                    // An empty scale field leaves Vector3.one; a non-empty one needs three parts,
                    // e.g. "2x1x1" gives (2, 1, 1).
                    string[] scaleParts = args[1].TrimSplit('x');


                    Debug.Log("----------strArray3[0]-----------" + scaleParts[0]);
                    // A scale containing '+' skips the cell entirely, and nothing is created for
                    // it.
                    if (!scaleParts[0].Contains("+"))
                    {
                        if (!string.IsNullOrEmpty(scaleParts[0]))
                        {
                            scale.x = scaleParts[0].ToInt("no additional info");
                            scale.y = scaleParts[1].ToInt("no additional info");
                            scale.z = scaleParts[2].ToInt("no additional info");
                        }

                        // Same grid as the v1 builder: x = startPos_x + (i - offset - 1.5) · step,
                        // y drops one step per row from startPos_y, and z is fixed at 3.5 in the
                        // flat frame.
                        Vector3 pos = new Vector3(startPos_x + (i - offset - 1.5f) * step, startPos_y - step * (j - 1), 3.5f);
                        float rot = 0.0f;
                        if (!string.IsNullOrEmpty(args[2]))
                        {
                            rot = args[2].ToInt("no additional info");
                        }
                        // Instantiate with a parent treats pos as a world position; since
                        // CreateLevel reset the generator to the origin, it is also the local
                        // position.
                        GameObject newObj = Instantiate(obstacles[shape], pos, transform.rotation, transform);

                        newObj.GetComponentInChildren<MeshRenderer>().material = materials[0];//设置黄色，防止底色不一致，相交导致背景色与底色一致

                        // Prefabs without an Obstacle get one on their first child, which the
                        // GetComponentInChildren calls below then find.
                        if (newObj.GetComponentInChildren<Obstacle>() == null)
                        {
                            newObj.transform.GetChild(0).gameObject.AddComponent<Obstacle>();
                        }


                        // Rotates the root about its local z axis by the parsed degrees; the
                        // Obstacle child turns with it.
                        newObj.transform.Rotate(0, 0, rot);


                        allObstacles.Add(newObj);
                        newObj.GetComponentInChildren<Obstacle>().i = i;
                        newObj.GetComponentInChildren<Obstacle>().j = j;

                        bool isf = false;
                        if (type == 0)
                        {
                            isf = true;
                        }
                        // setType multiplies the child's scale, scales its mass and applies
                        // materials[type] over the material set above.
                        newObj.GetComponentInChildren<Obstacle>().setType(scale, isf, materials[type]);
                        if (data[j, i].Contains("@"))
                        {
                            // Up to six integers after '@' fill these slots in the order
                            // SetMotionElements reads them. Missing ones stay 0, and a seventh
                            // would index past the array.
                            int[] motionElements = new int[6];

                            for (int k = 1; k < parts.Length; k++)
                            {
                                motionElements[k - 1] = parts[k].ToInt("no additional info");
                            }

                            newObj.GetComponentInChildren<Obstacle>().SetMotionElements(
                                        motionElements[0], motionElements[1], motionElements[2], motionElements[3], motionElements[4], motionElements[5]);

                        }

                    }

                }
                else
                {
                    Debug.Log("数据为空");
                }
            }
        }
        /// <summary>
        /// Coroutine copy of CreateBetterObstaclesOnALine that first waits one frame. It reads
        /// data, offset and step only when it resumes, so these must still describe the same level
        /// then.
        /// </summary>
        private System.Collections.IEnumerator DelayCreateBetterObstaclesOnALine(int j, System.Action act = null)
        {
            yield return null;
            for (int i = 1; i < data_line_length; i++)
            {

                if (!string.IsNullOrEmpty(data[j, i].Trim()))
                {
                    string[] parts = data[j, i].TrimSplit('@');
                    string[] args = parts[0].TrimSplit('|');

                    if (args[0] == string.Empty || args[1] == "-1")
                    {
                        continue;
                    }
                    int shape = getShapeIndex(args[0]);

                    int type = (args[1] == data[0, 0].Substring(1, 1)) ? 0 : 1;//判断当前障碍物的目标色还是索敌色
                    Vector3 scale = Vector3.one;
                    scale.x = args[2].ToInt("scale.x: " + levelNumber);
                    scale.y = args[3].ToInt("scale.y: " + levelNumber);
                    scale.z = args[4].ToInt("scale.z : " + levelNumber);
                    if (shape == 1 && args[2] != args[3] && args[2] != args[4] && args[3] != args[4])
                    {
                        continue;
                    }
                    else
                    {
                        if (shape == 0)
                        {
                            if (Mathf.Abs(scale.x - scale.y) > Mathf.Epsilon || Mathf.Abs(scale.x - scale.z) > Mathf.Epsilon)
                            {
                                shape = 13;
                            }
                        }
                        int rotation = args[5].ToInt("no additional info");//旋转角度
                        Vector3 displacement = Vector3.zero;
                        displacement.x = args[6].ToInt("displacement.x: " + levelNumber) / 10f * step;//位移修正
                        displacement.y = args[7].ToInt("displacement.x: " + levelNumber) / 10f * step;
                        displacement.z = args[8].ToInt("displacement.x : " + levelNumber) / 10f * step;
                        int mergeNum = args[9].ToInt("explosionRange of L: " + levelNumber);//合并数量

                        if (mergeNum < 2)
                        {

                            Vector3 pos = new Vector3(startPos_x + (i - offset - 1.5f) * step, startPos_y - step * (j - 1), 3.5f);


                            GameObject newObj = Instantiate(obstacles[shape], pos, transform.rotation, transform);
                            Debug.Log("父物体localPosition" + transform.localPosition);
                            Debug.Log("父物体localRotation" + transform.localRotation);
                            if (newObj.GetComponentInChildren<Obstacle>() == null)
                            {
                                newObj.transform.GetChild(0).gameObject.AddComponent<Obstacle>();
                            }

                            allObstacles.Add(newObj);
                            Obstacle ob = newObj.GetComponentInChildren<Obstacle>();
                            ob.i = i;
                            ob.j = j;
                            bool isFriend = type == 0 ? true : false;
                            ob.setColor(isFriend, materials[type]);//设置障碍物颜色

                            ob.setRotation(rotation);
                            ob.setScale(scale);
                            ob.setDisplacement(displacement);
                            if (parts.Length > 1)
                            {//动态障碍
                                string[] dynamic = parts[1].TrimSplit('|');//障碍若为动态的，则将动态参数分离
                                float entryTime = dynamic[0].ToFloat("entryTime of L: " + levelNumber);//进入时间
                                int directionXY = dynamic[1].ToInt("directionXY of L: " + levelNumber);//xy方向
                                int directionZ = dynamic[2].ToInt("directionZ of L:" + levelNumber);//z方向
                                int speed = dynamic[3].ToInt("speed of L: " + levelNumber);//速度
                                int friction = dynamic[4].ToInt("friction of L:  " + levelNumber);//频率/摩擦力
                                int boomerang = dynamic[5].ToInt("boomerang of L:  " + levelNumber);//来回偏击（320）/只程度（1）
                                Vector3 angularVelocity = Vector3.zero;
                                angularVelocity.x = dynamic[6].ToInt("angularVelocity.x of L: " + levelNumber);//角速度
                                angularVelocity.y = dynamic[7].ToInt("angularVelocity.y of L: " + levelNumber);//角速度
                                angularVelocity.z = dynamic[8].ToInt("angularVelocity.z of L:  " + levelNumber);//角速度

                                ob.setAsMovingObject(offset);//将物体注册为动态障碍物
                                ob.setDelay(entryTime);
                                ob.setSpeedVector(speed, directionXY, directionZ);
                                ob.setAngularVelocity(angularVelocity);
                                ob.setBoomerangOrFriction(boomerang, friction);
                            }
                        }
                        else
                        {
                            string pattern = args[10];
                            scale.x /= mergeNum;
                            scale.y /= mergeNum;
                            scale.z /= mergeNum;
                            float gap = (mergeNum - 1) / 2f;
                            for (int j1 = 0; j1 < pattern.Length; j1++)
                            {
                                if (args[10].Substring(j1, 1) != "4")//为4的话便不出现
                                {
                                    type = (args[10].Substring(j1, 1) == data[0, 0].Substring(1, 1)) ? 0 : 1;//判断当前障碍物的目标色还是索敌色
                                    Vector3 pos = new Vector3(startPos_x + (i - offset - 1.5f) * step + ((j1 % mergeNum) - gap) * step / mergeNum, startPos_y - step * (j - 1) - ((j1 / mergeNum) - gap) * step / mergeNum, 3.5f);
                                    GameObject newObj = Instantiate(obstacles[shape], pos, transform.rotation, transform);
                                    if (newObj.GetComponentInChildren<Obstacle>() == null)
                                    {
                                        newObj.transform.GetChild(0).gameObject.AddComponent<Obstacle>();
                                    }

                                    allObstacles.Add(newObj);
                                    Obstacle ob = newObj.GetComponentInChildren<Obstacle>();
                                    ob.i = i;
                                    ob.j = j;
                                    bool isFriend = type == 0 ? true : false;
                                    ob.setColor(isFriend, materials[type]);
                                    ob.setRotation(rotation);
                                    ob.setScale(scale);
                                    ob.setDisplacement(displacement);
                                    if (parts.Length > 1)
                                    {//动态障碍
                                        string[] dynamic = parts[1].TrimSplit('|');//障碍若为动态的，则将动态参数分离
                                        float entryTime = dynamic[0].ToFloat("entryTime of L: " + levelNumber);//进入时间
                                        int directionXY = dynamic[1].ToInt("directionXY of L:" + levelNumber);//xy方向
                                        int directionZ = dynamic[2].ToInt("directionZ of L: " + levelNumber);//z方向
                                        int speed = dynamic[3].ToInt("speed of L:" + levelNumber);//速度
                                        int friction = dynamic[4].ToInt("friction of L:  " + levelNumber);//频率/摩擦力
                                        int boomerang = dynamic[5].ToInt("boomerang of L:  " + levelNumber);//来回偏击（320）/只程度（1）
                                        Vector3 angularVelocity = Vector3.zero;
                                        angularVelocity.x = dynamic[6].ToInt("angularVelocity.x of L: " + levelNumber);//角速度
                                        angularVelocity.y = dynamic[7].ToInt("angularVelocity.y of L: " + levelNumber);//角速度
                                        angularVelocity.z = dynamic[8].ToInt("angularVelocity.z of L:  " + levelNumber);//角速度

                                        ob.setAsMovingObject(offset);//将物体注册为动态障碍物
                                        ob.setDelay(entryTime);
                                        ob.setSpeedVector(speed, directionXY, directionZ);
                                        ob.setAngularVelocity(angularVelocity);
                                        ob.setBoomerangOrFriction(boomerang, friction);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds row j in the v1 format. Separated by '|', the base part holds shape letter, color
        /// code, scale x/y/z, rotation in degrees, displacement x/y/z in tenths of a step, merge
        /// count and, when merged, a pattern string. An optional part after '@' holds nine motion
        /// values. A cell with fewer fields throws when a missing index is read.
        /// </summary>
        public void CreateBetterObstaclesOnALine(int j)
        {
            for (int i = 1; i < data_line_length; i++)
            {

                if (!string.IsNullOrEmpty(data[j, i].Trim()))//data数据字段有障碍物需求
                {

                    string[] parts = data[j, i].TrimSplit('@');//障碍若为动态的，可以这样分离，1用来生成，2用来做其他工作
                    string[] args = parts[0].TrimSplit('|');//碍物的基本生成字段

                    if (args[0] == string.Empty || args[1] == "-1")
                    {
                        continue;
                    }
                    int shape = getShapeIndex(args[0]);

                    // The code is compared with the header's second character: a match (type 0) is
                    // a friend, anything else an enemy. The merged branch compares each pattern
                    // character the same way.
                    int type = (args[1] == data[0, 0].Substring(1, 1)) ? 0 : 1;//判断当前障碍物的目标色还是索敌色
                    Vector3 scale = Vector3.one;
                    scale.x = args[2].ToInt("scale.x of L: " + levelNumber);
                    scale.y = args[3].ToInt("scale.y of L: " + levelNumber);
                    scale.z = args[4].ToInt("scale.z of L: " + levelNumber);
                    // Shape 1 is dropped when all three scale strings differ from one another.
                    // Strings are compared, so "2" and "02" count as different.
                    if (shape == 1 && args[2] != args[3] && args[2] != args[4] && args[3] != args[4])
                    {
                        continue;
                    }
                    else
                    {
                        //当X,Y,Z三个方向尺寸不一致时候，由球体变成长方体
                        if (shape == 0)
                        {
                            // Example: scale (2, 2, 1) differs in z, so the prefab at index 13 is
                            // used instead of 0.
                            if (Mathf.Abs(scale.x - scale.y) > Mathf.Epsilon || Mathf.Abs(scale.x - scale.z) > Mathf.Epsilon)
                            {
                                shape = 13;
                            }
                        }
                        int rotation = args[5].ToInt("no additional info");//旋转角度
                        Vector3 displacement = Vector3.zero;
                        // Displacement is given in tenths of a grid step: with step 10/7, a value
                        // of 5 moves about 0.71 units.
                        displacement.x = args[6].ToInt("displacement.x of L:  " + levelNumber) / 10f * step;//位移修正
                        displacement.y = args[7].ToInt("displacement.x of L: " + levelNumber) / 10f * step;
                        displacement.z = args[8].ToInt("displacement.x of L:  " + levelNumber) / 10f * step;
                        // Values below 2, including 0 and negatives, create a single obstacle. A
                        // value of 2 or more splits the cell into a mergeNum × mergeNum grid of
                        // smaller pieces.
                        int mergeNum = args[9].ToInt("explosionRange of L:  " + levelNumber);//合并数量

                        if (mergeNum < 2)
                        {
                            // Worked example with screen_width 10 and a table ten fields wide:
                            // step = 10/7 and offset = 1, so x = step · (i - 5). That gives about
                            // -5.71 at column 1, 0 at column 5 and 5.71 at column 9.
                            Vector3 pos = new Vector3(startPos_x + (i - offset - 1.5f) * step, startPos_y - step * (j - 1), 3.5f);

                            GameObject newObj = Instantiate(obstacles[shape], pos, transform.rotation, transform);
                            if (newObj.GetComponentInChildren<Obstacle>() == null)
                            {
                                newObj.transform.GetChild(0).gameObject.AddComponent<Obstacle>();
                            }
                            allObstacles.Add(newObj);
                            // The setters run in a set order: color, rotation about local z, scale
                            // (which also scales mass), then displacement of the world position.
                            // Displacement must come before the obstacle's Start, which records
                            // its resting position.
                            Obstacle ob = newObj.GetComponentInChildren<Obstacle>();
                            ob.i = i;
                            ob.j = j;
                            bool isFriend = type == 0 ? true : false;
                            ob.setColor(isFriend, materials[type]);
                            ob.setRotation(rotation);
                            ob.setScale(scale);
                            ob.setDisplacement(displacement);
                            if (parts.Length > 1)
                            {//动态障碍
                                // Nine values are read by position: entry time (a float),
                                // direction in the xy plane and tilt toward z in degrees, speed,
                                // friction/pattern, boomerang and angular velocity x, y, z.
                                string[] dynamic = parts[1].TrimSplit('|');//障碍若为动态的，则将动态参数分离
                                float entryTime = dynamic[0].ToFloat("entryTime: " + levelNumber);//进入时间
                                int directionXY = dynamic[1].ToInt("directionXY: " + levelNumber);//xy方向
                                int directionZ = dynamic[2].ToInt("directionZ: " + levelNumber);//z方向
                                int speed = dynamic[3].ToInt("speed  : " + levelNumber);//速度
                                int friction = dynamic[4].ToInt("friction: " + levelNumber);//频率/摩擦力
                                int boomerang = dynamic[5].ToInt("boomerang: " + levelNumber);//来回偏击（320）/只程度（1）
                                Vector3 angularVelocity = Vector3.zero;
                                angularVelocity.x = dynamic[6].ToInt("angularVelocity.x : " + levelNumber);//角速度
                                angularVelocity.y = dynamic[7].ToInt("angularVelocity.y : " + levelNumber);//角速度
                                angularVelocity.z = dynamic[8].ToInt("angularVelocity.z  : " + levelNumber);//角速度

                                // Only sets a flag; the swing itself runs in Obstacle.Update once
                                // setBoomerangOrFriction receives a boomerang above 1.
                                ob.setAsMovingObject(offset);//将物体注册为动态障碍物
                                ob.setDelay(entryTime);
                                ob.setSpeedVector(speed, directionXY, directionZ);
                                ob.setAngularVelocity(angularVelocity);
                                ob.setBoomerangOrFriction(boomerang, friction);
                            }
                        }
                        else
                        {
                            // The pattern gives one character per piece, row by row: a color code,
                            // or "4" for an empty slot.
                            string pattern = args[10];
                            // Each piece gets 1/mergeNum of the cell size, e.g. scale 2 with
                            // mergeNum 2 gives 1 per piece.
                            scale.x /= mergeNum;
                            scale.y /= mergeNum;
                            scale.z /= mergeNum;
                            // Center of the piece grid in piece units: 0.5 for mergeNum 2, 1 for
                            // mergeNum 3.
                            float gap = (mergeNum - 1) / 2f;
                            for (int j1 = 0; j1 < pattern.Length; j1++)
                            {
                                if (args[10].Substring(j1, 1) != "4")//为4的话便不出现
                                {
                                    type = (args[10].Substring(j1, 1) == data[0, 0].Substring(1, 1)) ? 0 : 1;//判断当前障碍物的目标色还是索敌色
                                    // Piece j1 sits in column j1 % mergeNum and row j1 / mergeNum
                                    // of the sub-grid. For mergeNum 2, j1 = 0 is shifted (-0.25,
                                    // +0.25) steps (upper left) and j1 = 3 is shifted (+0.25,
                                    // -0.25) steps (lower right). Rows go downward as j1 grows.
                                    Vector3 pos = new Vector3(startPos_x + (i - offset - 1.5f) * step + ((j1 % mergeNum) - gap) * step / mergeNum, startPos_y - step * (j - 1) - ((j1 / mergeNum) - gap) * step / mergeNum, 3.5f);
                                    GameObject newObj = Instantiate(obstacles[shape], pos, transform.rotation, transform);
                                    if (newObj.GetComponentInChildren<Obstacle>() == null)
                                    {
                                        newObj.transform.GetChild(0).gameObject.AddComponent<Obstacle>();
                                    }

                                    allObstacles.Add(newObj);
                                    // Each piece is set up like a single obstacle, with its own
                                    // friend or enemy type but the shared rotation, reduced scale
                                    // and displacement.
                                    Obstacle ob = newObj.GetComponentInChildren<Obstacle>();
                                    ob.i = i;
                                    ob.j = j;
                                    bool isFriend = type == 0 ? true : false;
                                    ob.setColor(isFriend, materials[type]);
                                    ob.setRotation(rotation);
                                    ob.setScale(scale);
                                    ob.setDisplacement(displacement);
                                    if (parts.Length > 1)
                                    {//动态障碍
                                        // Every piece of a merged cell gets the same motion
                                        // values.
                                        string[] dynamic = parts[1].TrimSplit('|');//障碍若为动态的，则将动态参数分离
                                        float entryTime = dynamic[0].ToFloat("entryTime : " + levelNumber);//进入时间
                                        int directionXY = dynamic[1].ToInt("directionXY" + levelNumber);//xy方向
                                        int directionZ = dynamic[2].ToInt("directionZ  " + levelNumber);//z方向
                                        int speed = dynamic[3].ToInt("speed " + levelNumber);//速度
                                        int friction = dynamic[4].ToInt("friction of L: " + levelNumber);//频率/摩擦力
                                        int boomerang = dynamic[5].ToInt("boomerang of L:" + levelNumber);//来回偏击（320）/只程度（1）
                                        Vector3 angularVelocity = Vector3.zero;
                                        angularVelocity.x = dynamic[6].ToInt("angularVelocity.x of L: " + levelNumber);//角速度
                                        angularVelocity.y = dynamic[7].ToInt("angularVelocity.y of L: " + levelNumber);//角速度
                                        angularVelocity.z = dynamic[8].ToInt("angularVelocity.z of L:  " + levelNumber);//角速度

                                        ob.setAsMovingObject(offset);//将物体注册为动态障碍物
                                        ob.setDelay(entryTime);
                                        ob.setSpeedVector(speed, directionXY, directionZ);
                                        ob.setAngularVelocity(angularVelocity);
                                        ob.setBoomerangOrFriction(boomerang, friction);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 创建障碍物
        /// </summary>
        /// <param name="data">障碍物数据集</param>
        /// <param name="act">回调</param>
        private void createObstacles2(string[,] data, System.Action act = null)
        {
            //横向数据长度
            data_line_length = data.GetLength(1) - 1;//右侧最后一列多余
            //纵向数据长度
            data_column_length = data.GetLength(0);
            // Layout for regularCount 7: with screen_width 10, total_width 8.75 leaves obs_width
            // 1.25 and gap_width about 0.179, so step = 10/7 ≈ 1.43.
            total_width = screen_width / 8 * 7;//四周各留有间距
            obs_width = total_width / regularCount;//障碍物区域边长
            gap_width = (screen_width - total_width) / regularCount;//空白区域边长
            // Uses the width minus one, so a table ten fields wide gives (9 - 7) / 2 = 1.
            offset = (data_line_length - regularCount) / 2;//假定的数据区域左右间距
            step = gap_width + obs_width;
            startPos_x = step / 2;
            // regularCount / 2 is the integer 3, so startPos_x = step / 2 - 3 · step ≈ -3.57.
            startPos_x -= step * (regularCount / 2);
            startPos_y = halfCamHeight;
            // Each table row, header included, adds one step, e.g. 12 rows give halfCamHeight + 12
            // · 10/7 ≈ halfCamHeight + 17.1.
            startPos_y += (data_column_length) * step;
            placeFinishLine(startPos_y);
            // From here data_line_length equals the full table width, so the row loops reach the
            // last column.
            data_line_length += 1;//再加上黄球区域
            // Rows 1 to data_column_length - 1 are built; row 0 is the header.
            gameOverLine = data_column_length;//越过底线游戏失败
            // Any tag other than exactly "v1", including an empty cell, selects the older format.
            string formatTag = data[1, 0];
            for (int j = 1; j < gameOverLine; j++)
            {//纵向
                if (formatTag == "v1")
                {
                    CreateBetterObstaclesOnALine(j);
                }
                else
                {
                    Debug.Log("------------CreateObstaclesOnALine2--------------");

                    CreateObstaclesOnALine2(j);
                }
            }
        }
        void ToInt(string s)
        {

        }
        /// <summary>
        /// 将文本中的数据集合起来
        /// </summary>
        /// <param name="level">关卡数字</param>
        /// <returns></returns>
        private string[,] getTextData(string level)
        {

            // Every row must have at least as many ';' fields as the first line. A shorter row
            // makes fields[fieldIndex] throw.
            string[] lines = GetLevelFromResources(level).TrimSplit('\n');

            // The first line fixes the column count. Every row gets that many columns, and later
            // lines' extra fields are ignored.
            int lineCount = lines.Length;
            int fieldCount = lines[0].TrimSplit(';').Length;
            string[,] table = new string[lineCount, fieldCount];
            // Empty fields are stored as string.Empty, never left null, so the row builders can
            // call Trim on every cell.
            for (int lineIndex = 0; lineIndex < lineCount; ++lineIndex)
            {
                string[] fields = lines[lineIndex].TrimSplit(';');
                for (int fieldIndex = 0; fieldIndex < fieldCount; ++fieldIndex)
                {
                    //如果这个字符串有意义，那把它放下来
                    if (!string.IsNullOrEmpty(fields[fieldIndex]))
                    {
                        table[lineIndex, fieldIndex] = fields[fieldIndex];
                    }
                    else
                    {
                        //如果没有，置为空字符串
                        table[lineIndex, fieldIndex] = string.Empty;
                    }

                }

            }
            return table;
        }
        /// <summary>
        /// 从资源加载关卡数据
        /// </summary>
        /// <param name="levelNo">level number</param>
        /// <returns></returns>
        private string GetLevelFromResources(string levelNo)
        {

            // E.g. "007" becomes "Levels/_007", loaded as a TextAsset from a Resources folder.
            string path = "Levels/_" + levelNo;
            try
            {
                // Resources.Load returns null for a missing asset, and reading .text then throws.
                // That is caught and reported as the missing level text.
                var textAsset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
                return textAsset.text;
            }
            catch (System.NullReferenceException ex)
            {
                Debug.Log("Caught:   " + ex);
                // The caught exception becomes the inner exception, and the missing path is named
                // in the message.
                throw new System.IO.FileNotFoundException("Level text not found: " + path, ex);
            }
        }

        /// <summary>
        /// place the finish line at the end of the level
        /// </summary>
        /// <param name="value">y position</param>
        private void placeFinishLine(float value)
        {

            // Only the y component is used: value + 4.
            Vector3 v3POs = Vector2.up * value + Vector2.up * 4;

            // Uses the same -12.5 shift as the generator's final position, putting the finish at
            // height 1.1 and world z = startPos_y + 4 - 12.5.
            GameManager.gm.FinishObj.transform.position = new Vector3(0, 1.1f, v3POs.y-12.5f);
        }
    }
}
