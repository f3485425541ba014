using System;
using System.Collections.Generic;
using UnityEngine;

namespace lanrorel
{
    /// <summary>
    /// Daily task list. Each task's count and claimed flag are saved and cleared on a new day; the
    /// online tasks count the minutes played today.
    /// </summary>
    public class TaskPanel : MonoBehaviour
    {
        public class Task
        {
            public enum TaskType
            {
                onLine5Min,
                normalGame3Times,
                Get700ScoreInNormalMode,
                onLine10Min,
                play8Games,
                hitOn1,
                onLine15Min,
                play3cqpz,
                play8lxjm,
            }

            public TaskType taskType;
            public int totleCouint;

            public Task(TaskType _taskType, int _totleCount)
            {
                taskType = _taskType;
                totleCouint = _totleCount;
            }

            public int Count
            {
                get { return PlayerPrefs.GetInt("TaskCount" + taskType, 0); }
                set { PlayerPrefs.SetInt("TaskCount" + taskType, value); }
            }

            // Set once the reward has been taken.
            public bool taskComplete
            {
                get { return PlayerPrefs.GetInt("TaskGet" + taskType, 0) == 1; }
                set { PlayerPrefs.SetInt("TaskGet" + taskType, value ? 1 : 0); }
            }

            // Coins grow with the effort: online 5/10/15 min pay 20/40/60, 3 classic or 3 bump
            // rounds 30, 700 points or a bull's-eye 50, 8 rounds of any mode or 8 puzzles 80.
            public int TaskReward()
            {
                switch (taskType)
                {
                    case TaskType.onLine5Min:
                        return 20;
                    case TaskType.onLine10Min:
                        return 40;
                    case TaskType.onLine15Min:
                        return 60;
                    case TaskType.normalGame3Times:
                    case TaskType.play3cqpz:
                        return 30;
                    case TaskType.Get700ScoreInNormalMode:
                    case TaskType.hitOn1:
                        return 50;
                    default:
                        return 80;
                }
            }
        }

        // Targets are the numbers the task names carry.
        private List<Task> tasks = new List<Task>
        {
            new Task(Task.TaskType.onLine5Min, 5),
            new Task(Task.TaskType.normalGame3Times, 3),
            new Task(Task.TaskType.Get700ScoreInNormalMode, 700),
            new Task(Task.TaskType.onLine10Min, 10),
            new Task(Task.TaskType.play8Games, 8),
            new Task(Task.TaskType.hitOn1, 1),
            new Task(Task.TaskType.onLine15Min, 15),
            new Task(Task.TaskType.play3cqpz, 3),
            new Task(Task.TaskType.play8lxjm, 8),
        };

        public GameObject taskItemPrefab;
        public Transform taskRoot;
        public CoinUnit coinUnit;
        public TitleUI titleUI;

        private List<TaskItem> taskItems = new List<TaskItem>();
        // Unscaled time already added to today's online time.
        private float countedTime;

        public static void AddTaskCount(Task.TaskType taskType, int count)
        {
            PlayerPrefs.SetInt("TaskCount" + taskType, PlayerPrefs.GetInt("TaskCount" + taskType, 0) + count);
        }

        /// <summary>
        /// Counts, claims and online time belong to the saved day; a different day clears them.
        /// </summary>
        public void CheckNewDay()
        {
            string today = DateTime.Now.ToString("yyyyMMdd");
            if (PlayerPrefs.GetString("TaskDay") == today)
            {
                return;
            }
            foreach (Task task in tasks)
            {
                task.Count = 0;
                task.taskComplete = false;
            }
            PlayerPrefs.SetFloat("TaskOnlineTime", 0);
            PlayerPrefs.SetString("TaskDay", today);
        }

        /// <summary>
        /// Adds the play time since the last call to today's online time; each whole minute it
        /// passes adds one to the three online tasks.
        /// </summary>
        void CountOnlineTime()
        {
            float last = PlayerPrefs.GetFloat("TaskOnlineTime", 0);
            float now = last + Time.unscaledTime - countedTime;
            countedTime = Time.unscaledTime;
            PlayerPrefs.SetFloat("TaskOnlineTime", now);
            int minutes = (int)(now / 60) - (int)(last / 60);
            if (minutes > 0)
            {
                AddTaskCount(Task.TaskType.onLine5Min, minutes);
                AddTaskCount(Task.TaskType.onLine10Min, minutes);
                AddTaskCount(Task.TaskType.onLine15Min, minutes);
            }
        }

        public void InitTask()
        {
            if (taskItems.Count == 0)
            {
                foreach (Task task in tasks)
                {
                    GameObject obj = Instantiate(taskItemPrefab, taskRoot);
                    obj.SetActive(true);
                    TaskItem item = obj.GetComponent<TaskItem>();
                    item.GetRewardAction = () =>
                    {
                        coinUnit.AddCoin(task.TaskReward(), item.taskCoinPos.transform.position, 0);
                        task.taskComplete = true;
                        RefreshTask();
                    };
                    item.GetRewardByADAction = () =>
                    {
                        TJAds.Param param = new TJAds.Param();
                        // The ad skips the task to its target; the reward is then claimed.
                        param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
                        {
                            task.Count = task.totleCouint;
                            RefreshTask();
                        });
                        TJAds.ShowReward(param);
                    };
                    taskItems.Add(item);
                }
            }
            RefreshTask();
        }

        void RefreshTask()
        {
            CountOnlineTime();
            bool showAD = JZGameCtrl.ins.CheckCanShowVedio();
            for (int i = 0; i < taskItems.Count; i++)
            {
                taskItems[i].SyncTaskInfo(tasks[i], showAD);
            }
        }

        /// <summary>
        /// True when some task has reached its target and its reward is not taken yet.
        /// </summary>
        public bool CheckHasCanGetTask()
        {
            CountOnlineTime();
            foreach (Task task in tasks)
            {
                if (!task.taskComplete && task.Count >= task.totleCouint)
                {
                    return true;
                }
            }
            return false;
        }

        private void OnEnable()
        {
            CheckNewDay();
            RefreshTask();
        }

        public void Close()
        {
            titleUI.CheckTaskRedPoint();
            gameObject.SetActive(false);
        }
    }
}
