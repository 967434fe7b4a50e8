using System;
using System.Collections.Generic;

/// <summary>
/// 广告位配置（ad/conf 下发的 slots）
/// </summary>
[Serializable]
public class SlotInfo
{
    public string slot_id; //广告位ID
    public string type; //广告类型：reward, instl, flow, fullvideo, splash
    public List<AdInfo> ads; //上层平台广告位
}

/// <summary>
/// 预加载配置（ad/conf 下发的 pre_load，客户端没有读取它的字段）
/// </summary>
[Serializable]
public class Preload
{
}

/// <summary>
/// 分级策略中一个用户等级可用的流量分组（apk/reward.json 等的 levels）
/// </summary>
[Serializable]
public class Level
{
    public int level; //从这个用户等级起使用这一档
    public List<int> groups; //流量分组名，按ecpm从低到高排列
}

/// <summary>
/// 向上取分组的一层：上次真实ecpm达到 ecpm 时使用分组 group
/// </summary>
[Serializable]
public class Layer
{
    public float ecpm;
    public int group;
}
