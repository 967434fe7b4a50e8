using UnityEngine;

// 任务数据
[System.Serializable]
public class ClockInData
{
	public int issue;//任务期数
	public int status;//任务状态,1开始,2结束
	public string date;//日期yyyyMMdd
	public int amount;//任务人数
	public int applicants;//当前报名
	public int punch;//当天的打卡数
	public int eliminate;//为0时扣赏金

	/// <summary>
	/// Parameterless constructor, leaving all fields at their defaults until filled.
	/// </summary>
	public ClockInData(){}
}
