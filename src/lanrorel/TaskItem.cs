/*
 * Shows one task row. SyncTaskInfo stores the task, writes its label, progress text and slider,
 * and sets the claim, skip and claimed widgets from the task's count and completion flag. The
 * claim and ad-claim buttons only invoke GetRewardAction and GetRewardByADAction, which the owner
 * assigns; an unassigned action does nothing.
 */
using UnityEngine;
using UnityEngine.UI;


namespace lanrorel
{
    public class TaskItem : MonoBehaviour
    {

        public Text taskName;
        public Text taskProgress;
        public Slider taskSlider;
        public GameObject taskGetBtn;
        public GameObject taskSkipBtn;
        public GameObject taskHasGet;
        public GameObject taskCoinPos;
        public Text taskCoinText;
        private TaskPanel.Task _task;
        public System.Action GetRewardAction;
        public System.Action GetRewardByADAction;

        void Start()
        {

        }

        void Update()
        {

        }


        public void SyncTaskInfo(TaskPanel.Task task, bool needShowAD)
        {
            _task = task;
            // The score task's label reads _task.totleCouint, so _task must be assigned first, as
            // it is on the line above.
            taskName.text = GetTaskString(task.taskType);

            if (task.taskComplete)
            {
                taskProgress.text = task.totleCouint + "/" + task.totleCouint;
                taskSlider.value = 1;
            }
            else
            {
                // Progress past the target is shown clamped: a count of 900 against 700 displays
                // 700/700 with a full slider.
                if (task.Count > task.totleCouint)
                {
                    taskProgress.text = task.totleCouint + "/" + task.totleCouint;
                    taskSlider.value = 1;
                }
                else
                {
                    taskProgress.text = task.Count + "/" + task.totleCouint;
                    taskSlider.value = (float)task.Count / task.totleCouint;
                }


            }

            // Claim appears once the count reaches the target and the task is not complete; skip
            // appears while the target is unmet and ads are allowed. The two conditions exclude
            // each other, so at most one of these buttons shows.
            taskGetBtn.SetActive(!task.taskComplete && !(task.Count < task.totleCouint));
            taskSkipBtn.SetActive(!task.taskComplete && needShowAD && task.Count < task.totleCouint);
            taskHasGet.SetActive(task.taskComplete);
            // The reward amount comes from the task itself and is shown as "X" followed by the
            // number.
            taskCoinText.text = "X" + task.TaskReward().ToString();
        }

        private string GetTaskString(TaskPanel.Task.TaskType taskType)
        {
            switch (taskType)
            {
                case TaskPanel.Task.TaskType.onLine5Min:
                    return "累计在线5分钟";
                case TaskPanel.Task.TaskType.normalGame3Times:
                    return "完成3局经典模式";
                case TaskPanel.Task.TaskType.Get700ScoreInNormalMode:
                    return "经典模式中获得" + _task.totleCouint + "分";
                case TaskPanel.Task.TaskType.onLine10Min:
                    return "累计在线10分钟";
                case TaskPanel.Task.TaskType.play8Games:
                    return "完成8局任意模式";
                case TaskPanel.Task.TaskType.hitOn1:
                    return "完成1次正中靶心";
                case TaskPanel.Task.TaskType.onLine15Min:
                    return "累计在线15分钟";
                case TaskPanel.Task.TaskType.play3cqpz:
                    return "完成3局碰撞模式";
                case TaskPanel.Task.TaskType.play8lxjm:
                    return "完成3局解谜模式";
          
                // Task types without a case get an empty label.
                default:
                    return "";
            }
        }

        public void GetReward()
        {
            if (GetRewardAction != null)
            {
                GetRewardAction();
            }
        }

        public void GetRewardByAD()
        {
            if (GetRewardByADAction != null)
            {
                GetRewardByADAction();
            }
        }

    }
}
