/// <summary>
/// Plain holder for a task's title, reward amount and state.
/// </summary>
public class TaskInfo
{
    public string taskTitle;
    public int reward;
    public int taskState;
}
